/*
 * Checks the thresholds and edge cases that the play tests rely on. These are idle and delay
 * times, reach distances, fresh presses of A, counts that must trigger once, and input that must
 * be ignored after a change. Each test builds its scene with the inherited World helpers, moves
 * time with Run and Step, and checks values just before and just after the boundary it names.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// The rules, branches and edges that the play tests rest on.
/// </summary>
public class RuleTests : World
{
    [Fact]
    public void The_title_starts_by_itself_after_4_idle_seconds()
    {
        Program.Title();
        ColorCorrectionCurves curves = Camera.main.GetComponent<ColorCorrectionCurves>();
        Run(4);
        // At 4 seconds idle the curve is untouched, and by 4.1 seconds it has begun to shrink.
        Assert.Equal(1f, curves.zCurve.keys[1].value);
        Run(0.1f);
        Assert.True(curves.zCurve.keys[1].value < 1);
    }

    [Fact]
    public void A_held_from_before_picks_nothing_only_a_fresh_press_does()
    {
        Program.Level1();
        pad.SetAxis("A", 1);
        Step();
        RudeBear.Bear.transform.position = new Vector3(27, 0);
        Run(0.1f);
        // A has been held since before the bear reached the plant, so 0.1 seconds there starts no
        // eating. Only releasing and pressing again does.
        Assert.False(RudeBear.Bear.n.GetBool("Eating"));
        pad.SetAxis("A", 0);
        Step();
        pad.SetAxis("A", 1);
        Step();
        Assert.True(RudeBear.Bear.n.GetBool("Eating"));
    }

    [Fact]
    public void The_dark_bear_reaches_a_plant_within_4_picks_a_dark_berry_and_throws_it()
    {
        RudeBear b = Level(5, new Vector3(4.5f, 0));
        GameObject dark = Prefab("Dark berry");
        Add<AutoSort>(dark);
        Add<Reward>(dark).reward = Reward.rewardType.berry;
        Plant p = Add<Plant>(Place("Plant", 0, 0).gameObject);
        p.darkBerry = dark;
        p.myBerry = Sprite("Plant berry", p.gameObject);
        pad.SetAxis("A", 1);
        Run(0.1f);
        // 4.5 units from the plant is out of reach; 3.5 units is in reach.
        Assert.True(b.carrying == null);
        pad.SetAxis("A", 0);
        b.transform.position = new Vector3(3.5f, 0);
        Step();
        pad.SetAxis("A", 1);
        Run(0.1f);
        Assert.Equal("Dark berry(Clone)", b.carrying.name);
        Transform berry = b.carrying.transform;
        // The dark berry is carried 4 units above the bear.
        Assert.Equal(4, berry.position.y, 2);
        pad.SetAxis("A", 0);
        Step();
        pad.SetAxis("A", 1);
        Step();
        Assert.True(b.carrying == null);
        Run(2);
        // Thrown from x = 3.5, the berry comes to rest near x = 7.5 within 2 seconds, 4 units on.
        Assert.Equal(7.5f, berry.position.x, 1);
    }

    [Fact]
    public void An_untouched_reward_creeps_to_the_bear_only_after_3_seconds()
    {
        Level(0);
        Reward r = Item(Reward.rewardType.cake, 10, 0);
        Run(2.9f);
        // At 2.9 seconds the reward has not moved. By 3.4 seconds it has crept less than 0.4
        // toward the bear.
        Assert.Equal(10, r.transform.position.x);
        Run(0.5f);
        Assert.InRange(r.transform.position.x, 9.6f, 9.99f);
    }

    [Fact]
    public void Extra_berries_stop_at_the_last_slot_in_order_and_the_quest_ends_once()
    {
        RudeBear b = Level(2);
        IDesire v = Villager(3, 0, Reward.rewardType.berry);
        v.berriesForEveryone = Prefab("Given berry");
        Transform[] spots = { Place("Spot", 3, 6), Place("Spot", 8, 6) };
        v.desireBerries = new[] { spots[0].gameObject, spots[1].gameObject };
        b.berriesCollected = 3;
        Run(3);
        // Three berries with two slots give only two. The quest still ends with a single gift.
        Assert.Equal(2, b.berriesGiven);
        Assert.Equal(2, Count("Given berry(Clone)"));
        Assert.Equal(1, Count("Gift(Clone)"));
        Transform[] given = Engine.Live<Transform>().FindAll(t => t.name == "Given berry(Clone)").ToArray();
        for (int i = 0; i < 2; i++)
        {
            // The given berries stay in slot order, each within 0.2 of its spot's local point (0,
            // -1, 0).
            Assert.True(Vector2.Distance(given[i].position, spots[i].TransformPoint(0, -1, 0)) < 0.2f);
        }
    }

    [Fact]
    public void Two_of_one_kind_do_not_open_the_gate_all_three_kinds_do()
    {
        RudeBear b = Level(0);
        Wizard(2, 0);
        Ritual(100, 0);
        // The second present is a duplicate kind, so the gate must still be shut after three items
        // and open only after the fourth.
        Reward.rewardType[] kinds = { Reward.rewardType.present, Reward.rewardType.present, Reward.rewardType.cake, Reward.rewardType.flowers };
        Reward[] items = new Reward[4];
        for (int i = 0; i < 4; i++) items[i] = Item(kinds[i], 0, 50);
        Step();
        for (int i = 0; i < 4; i++)
        {
            Assert.False(Gate.canDis);
            b.Pickup(items[i].gameObject);
            Step();
        }
        Assert.True(Gate.canDis);
    }

    [Fact]
    public void Minions_swarm_the_light_bear_and_flee_it_while_it_casts()
    {
        RudeBear b = Level(0, Mid);
        EvilMinion m = Minion(Mid.x + 4, Mid.y);
        b.rudeYo = true;
        Run(0.3f);
        float near = Vector2.Distance(m.transform.position, Mid);
        // The light bear draws the minion within 4 units in 0.3 seconds. While casting, the bear
        // drives it farther away.
        Assert.True(near < 4);
        b.casting = true;
        Run(1.5f);
        Assert.True(Vector2.Distance(m.transform.position, Mid) > near);
    }

    [Fact]
    public void Only_the_twelfth_minion_death_leaves_the_gift_and_a_minion_dies_once()
    {
        Level(5, Mid);
        EvilMinion[] minions = new EvilMinion[13];
        for (int i = 0; i < 13; i++) minions[i] = Minion(Mid.x + i, Mid.y + 20);
        Step();
        // Killing minion 0 twice must count once. That leaves 11 distinct deaths and no gift,
        // until minions[11] makes the twelfth. The thirteenth gives no second gift.
        minions[0].Die();
        minions[0].Die();
        for (int i = 1; i < 11; i++) minions[i].Die();
        Assert.Equal(0, Count("Gift(Clone)"));
        minions[11].Die();
        minions[12].Die();
        Assert.Equal(1, Count("Gift(Clone)"));
    }

    [Fact]
    public void The_rain_god_dies_at_the_third_hit_and_ignores_hits_after_death()
    {
        Level(0);
        RainGod rg = God(10, 10);
        Rigidbody2D body = rg.GetComponent<Rigidbody2D>();
        Step();
        rg.Damage();
        rg.Damage();
        Step();
        // Two hits leave gravity at 0. The third sets it to 12 at once and turns the wind off.
        Assert.Equal(0, body.gravityScale);
        rg.Damage();
        Assert.Equal(12, body.gravityScale);
        Assert.False(GloriousWind.gw.enabled);
        Run(0.7f);
        Assert.Equal(1, Count("Heart(Clone)"));
        rg.Damage();
        Run(0.7f);
        // A hit after death adds no heart, and within 0.7 seconds gravity is back at 0.
        Assert.Equal(0, body.gravityScale);
        Assert.Equal(1, Count("Heart(Clone)"));
    }

    [Fact]
    public void A_bolt_stuns_the_bear_unless_the_shield_is_held_in_mode_6()
    {
        RudeBear b = Level(6);
        b.rudeYo = true;
        God(30, 30);
        Bolt(0, 3).GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
        Run(0.1f);
        Assert.False(b.InputAllowed());
        Run(1.1f);
        // Mode 0 with A held is still stunned.
        b.controlMode = 0;
        pad.SetAxis("A", 1);
        Bolt(0, 3).GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
        Run(0.1f);
        Assert.False(b.InputAllowed());
        Run(1.1f);
        // A is still held from before, so in mode 6 the shield blocks this bolt and moves it to
        // layer 16.
        b.controlMode = 6;
        GameObject last = Bolt(0, 3);
        last.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -30);
        Run(0.1f);
        Assert.True(b.InputAllowed());
        Assert.Equal(16, last.layer);
    }

    [Fact]
    public void The_wind_pushes_only_in_the_dark_world_and_not_the_held_shield()
    {
        RudeBear b = Level(6);
        Wind();
        Run(1);
        Assert.Equal(0, b.transform.position.x);
        b.rudeYo = true;
        pad.SetAxis("A", 1);
        Run(1);
        // Without the dark world, or with the shield held in it, the bear stays at x = 0.
        // Releasing A lets the wind push it.
        Assert.Equal(0, b.transform.position.x);
        pad.SetAxis("A", 0);
        Run(1);
        Assert.True(b.transform.position.x > 0.01f);
    }

    [Fact]
    public void Shifting_back_skips_what_the_dark_world_destroyed()
    {
        RudeBear b = Level(0);
        Ritual(100, 0);
        GameObject tree = Dark(Place("Tree", 5, 0).gameObject);
        Add<DisappearingTree>(tree);
        Step();
        b.CastWorldShift(b.transform.position);
        Run(2.1f);
        // The first shift destroys the tree. The second must still bring back the light world and
        // its music without the tree.
        Assert.True(tree == null);
        b.CastWorldShift(b.transform.position);
        Run(2.1f);
        Assert.False(b.rudeYo);
        Assert.Equal("light world", Engine.Live<Deeco>()[0].GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void Cat_and_flying_cat_read_angles_across_the_180_degree_seam()
    {
        RudeBear b = Level(4, new Vector3(-8.8f, 7.89f));
        CatTree start = Add<CatTree>(Place("Tree", 0, 0).gameObject);
        start.LinkedTrees = new[] { Add<CatTree>(Place("Up left", -10, 1.76f).gameObject), Add<CatTree>(Place("Right", 10, 0).gameObject) };
        GameObject g = Place("Cat", 1.2f, 12).gameObject;
        Add<SpriteRenderer>(g);
        Cat cat = Add<Cat>(g);
        cat.currentTree = start;
        CatZip zip = Add<CatZip>(Body("Cat zip", 1.2f, 12));
        zip.catSpots = new[] { Place("Spot", 1.2f, 12), Place("Up left", -8.8f, 13.76f), Place("Right", 11.2f, 12) };
        zip.currentSpot = zip.catSpots[0];
        Run(0.2f);
        g.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
        zip.SendMessage("darkOn");
        Run(0.1f);
        // Seen from the bear at (-8.8, 7.89), the up-left targets lie across the 180 degree seam.
        // The flying cat must still head right, and the cat must pick the right tree.
        Assert.True(zip.GetComponent<Rigidbody2D>().velocity.x > 0);
        Run(1);
        Assert.Same(start.LinkedTrees[1], cat.currentTree);
    }
}
