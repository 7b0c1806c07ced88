/*
 * Checks whole game behaviours end to end. Each test builds a small scene with the World helpers
 * it inherits, or with a Program scene builder, then sets stick and button axes on pad. It moves
 * time forward with Run for a span, or with Step between an input and its check, and asserts on
 * the components' resulting state. Clones are counted by the prefab's name plus "(Clone)". Static
 * state such as RudeBear.Bear, WizardSpot.chosen, Gate.canDis and GloriousWind.gw is read
 * directly.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// One test for each thing the game does, through its own classes as a scene joins them.
/// </summary>
public class PlayTests : World
{
    [Fact]
    public void Title_shrinks_the_curve_fades_and_activates_level_1()
    {
        Program.Title();
        bool level1 = false;
        // Replacing the level 1 builder with a flag setter lets the test see the load without
        // building level 1.
        Engine.levels[1] = () => level1 = true;
        ColorCorrectionCurves curves = Camera.main.GetComponent<ColorCorrectionCurves>();
        Run(1);
        // With no input for 1 second, the second key of the depth curve must still be at 1.
        Assert.Equal(1f, curves.zCurve.keys[1].value);
        pad.SetAxis("A", 1);
        Run(0.04f);
        // 0.04 seconds after A is pressed, the key has dropped to 0.97, compared to 4 decimal
        // places.
        Assert.Equal(0.97f, curves.zCurve.keys[1].value, 4);
        Run(2.6f);
        AudioSource music = Engine.Live<Deeco>()[0].GetComponent<AudioSource>();
        Assert.True(music.volume < 1);
        // At 2.64 seconds after the press the music is already fading, but the level must not load
        // yet. It must load within the next 0.9 seconds.
        Assert.False(level1);
        Run(0.9f);
        Assert.True(level1);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void The_stick_steers_the_bear_but_not_while_stunned_and_A_holds_the_shield()
    {
        RudeBear b = Level(6);
        pad.SetAxis("Horizontal", 0.9f);
        Run(1);
        // With the stick at 0.9, the bear's x speed settles at 15 within 1 second, compared to 1
        // decimal place.
        Assert.Equal(15, b.r.velocity.x, 1);
        b.Stun();
        Step();
        Assert.False(b.InputAllowed());
        // Stun must freeze the bear at once: one Step later input is refused and its speed is 0.
        Assert.Equal(0, b.r.velocity.magnitude, 3);
        Run(1.5f);
        // The stick is still held, so once the stun has worn off within 1.5 seconds the bear runs
        // right again.
        Assert.True(b.r.velocity.x > 10);
        Assert.False(b.holdingTrue);
        pad.SetAxis("A", 1);
        Step();
        // The shield flag follows A in the same step it is pressed.
        Assert.True(b.holdingTrue);
    }

    [Fact]
    public void The_camera_leads_the_bear_zooms_tilts_shakes_and_ends()
    {
        RudeBear b = Level(0);
        Camerapan pan = Camera.main.GetComponent<Camerapan>();
        Transform cam = pan.transform;
        pad.SetAxis("Horizontal", 1);
        Run(1.5f);
        // Holding right for 1.5 seconds must put the camera more than 1 unit ahead of the bear,
        // while its z stays at -10 and its size at 11.
        Assert.True(cam.position.x > b.transform.position.x + 1);
        Assert.Equal(-10, cam.position.z, 3);
        Assert.Equal(11, Camera.main.orthographicSize);
        float tilt = cam.rotation.eulerAngles.z;
        // The camera also leans a little, between 0.01 and 2 degrees, while following.
        Assert.InRange(tilt, 0.01f, 2);
        Vector3 before = cam.position;
        Vlambeer.Screenshake(before + new Vector3(5, 0), 1);
        // A shake of strength 1, centred 5 units to the right, must move the camera 1 unit left
        // and add 3 degrees of tilt, with no Step in between.
        Assert.Equal(before.x - 1, cam.position.x, 3);
        Assert.Equal(tilt + 3, cam.rotation.eulerAngles.z, 2);
        pan.Win();
        Assert.True(pan.anim.GetBool("End"));
    }

    [Fact]
    public void Sprites_sort_by_height_and_by_their_parent()
    {
        Place("Camera", 0, 0).gameObject.AddComponent<Camera>();
        GameObject tree = Place("Tree", 0, 2.34f).gameObject;
        SpriteRenderer trunk = Add<SpriteRenderer>(tree);
        Add<AutoSort>(tree).mod = 5;
        SpriteRenderer leaf = Sprite("Leaf", tree);
        Add<SortByParent>(leaf.gameObject).mod = 3;
        SortChildren children = Add<SortChildren>(tree);
        children.spriteRends = new[] { Sprite("Apple", tree) };
        children.mods = new[] { -2 };
        Step();
        // Each child follows its parent's order plus its own mod. The trunk is at -2300+5, the
        // leaf at -2295+3 = -2292, and the apple at -2295-2 = -2297.
        Assert.Equal(new[] { -2295, -2292, -2297 }, new[] { trunk.sortingOrder, leaf.sortingOrder, children.spriteRends[0].sortingOrder });
        tree.transform.position = new Vector3(0, -1);
        Step();
        // After moving the tree down to y = -1, the same offsets hold around 1000, so a lower
        // sprite gets a higher order.
        Assert.Equal(new[] { 1005, 1008, 1003 }, new[] { trunk.sortingOrder, leaf.sortingOrder, children.spriteRends[0].sortingOrder });
    }

    [Fact]
    public void Sprite_looks_cycle_splat_hide_track_height_randomise_and_grow()
    {
        Sprite[] first = { new Sprite(), new Sprite(), new Sprite() }, second = { new Sprite() };
        GameObject bush = Place("Bush", 0, 0).gameObject;
        SpriteRenderer look = Add<SpriteRenderer>(bush);
        CycleSprites cycle = Add<CycleSprites>(bush);
        cycle.sprites = first;
        cycle.sprites2 = second;
        Splat splat = Add<Splat>(Sprite("Splat", bush).gameObject);
        splat.sprites = first;
        SpriteRenderer hidden = Sprite("Hidden", bush);
        Add<MakeInvisible>(hidden.gameObject);
        Transform jumper = Place("Jumper", 3, 0);
        // The jumper's z of 1.5 is the height that TrackHeight reads for the shadow parented under
        // it.
        jumper.position = new Vector3(3, 0, 1.5f);
        Transform shadow = Place("Shadow", 0, 0);
        shadow.parent = jumper;
        Add<TrackHeight>(shadow.gameObject);
        Transform circle = Place("Circle", 0, 0);
        circle.localScale = new Vector3(2, 2, 2);
        Add<RitualCircle>(circle.gameObject);
        Run(0.12f);
        // The frame shown after 0.12 seconds sets the start of the cycle. 0.1 seconds later the
        // next one must show, so from index 2 it wraps to first[0].
        int i = Array.IndexOf(first, look.sprite);
        Run(0.1f);
        Assert.Same(first[(i + 1) % 3], look.sprite);
        cycle.on2 = true;
        Run(0.1f);
        Assert.Same(second[0], look.sprite);
        Assert.Contains(splat.GetComponent<SpriteRenderer>().sprite, first);
        Assert.False(hidden.enabled);
        // The shadow sits 3 units below the jumper, whose z is 1.5.
        Assert.Equal(-3, shadow.localPosition.y, 3);
        // The ritual circle, started at scale 2, has reached scale 1 within 0.32 seconds.
        Assert.Equal(1, circle.localScale.x, 3);
        TreeYo yo = Add<TreeYo>(bush);
        yo.s1 = second;
        yo.s2 = second;
        yo.doThis = true;
        // Sending the editor hook by message reaches TreeYo among the bush's components. It must
        // clear doThis, give CycleSprites the new sprites and leave an x scale of size 1, whose
        // sign may be flipped.
        bush.SendMessage("OnDrawGizmosSelected");
        Assert.False(yo.doThis);
        Assert.Same(second, cycle.sprites);
        Assert.Equal(1, Math.Abs(bush.transform.localScale.x));
    }

    [Fact]
    public void A_at_the_plant_eats_a_berry_that_regrows()
    {
        Program.Level1();
        Step();
        RudeBear b = RudeBear.Bear;
        Plant plant = Engine.Live<Plant>()[0];
        b.transform.position = new Vector3(27, 0);
        pad.SetAxis("A", 1);
        Step();
        // One fresh press of A at x = 27 starts eating, plays sound 6, hides the plant's berry and
        // spawns one berry clone.
        Assert.True(b.n.GetBool("Eating"));
        Assert.Same(b.sounds[6], b.GetComponent<AudioSource>().clip);
        Assert.False(plant.myBerry.enabled);
        Assert.Equal(1, Count("Berry(Clone)"));
        Run(0.6f);
        Assert.False(b.n.GetBool("Eating"));
        // Within 0.6 seconds the eating ends and the spawned berry is gone. The plant's berry
        // shows again within a further 1.5 seconds.
        Assert.Equal(0, Count("Berry(Clone)"));
        Run(1.5f);
        Assert.True(plant.myBerry.enabled);
    }

    [Fact]
    public void Basket_berries_go_one_by_one_to_the_villager_who_finishes_his_quest()
    {
        RudeBear b = Level(2);
        GameObject berry = Prefab("Berry");
        Add<AutoSort>(berry);
        foreach (float x in new[] { 2f, -2f })
        {
            Plant p = Add<Plant>(Place("Bush", x, 0).gameObject);
            p.berryToSpawn = berry;
            p.myBerry = Sprite("Bush berry", p.gameObject);
        }
        IDesire v = Villager(30, 0, Reward.rewardType.berry);
        v.berriesForEveryone = Prefab("Given berry");
        v.desireBerries = new[] { Place("Spot", 30, 4).gameObject, Place("Spot", 31, 4).gameObject };
        // Each round presses A once and then releases it, so the bear picks from a plant every
        // round. Its start near the two bushes at x = 2 and x = -2 is set by Level(2).
        for (int i = 0; i < 2; i++)
        {
            pad.SetAxis("A", 1);
            Step();
            pad.SetAxis("A", 0);
            Run(0.6f);
        }
        Assert.Equal(2, b.berriesCollected);
        b.transform.position = new Vector3(27, 0);
        Step();
        // Moving within reach of the villager at x = 30 hands over one berry at once.
        Assert.Equal(1, b.berriesGiven);
        Run(0.3f);
        Assert.Equal(1, b.berriesGiven);
        Run(0.2f);
        // The second berry follows 0.3 to 0.5 seconds after the first, and then the quest is shown
        // as done: a cyan replacement sprite and one gift.
        Assert.Equal(2, b.berriesGiven);
        Assert.Same(v.replacement, v.desire.sprite);
        Assert.Equal(Color.cyan, v.desire.color);
        Assert.Equal(1, Count("Gift(Clone)"));
    }

    [Fact]
    public void The_bear_carries_a_wanted_thing_to_the_villager_and_it_falls_to_its_spot()
    {
        RudeBear b = Level(0);
        Reward cat = Item(Reward.rewardType.cat, 1, 0);
        IDesire v = Villager(20, 0, Reward.rewardType.cat);
        Step();
        pad.SetAxis("A", 1);
        Step();
        Assert.Same(cat.gameObject, b.carrying);
        Step();
        // The carried thing rides 4 units above the bear.
        Assert.Equal(4, cat.transform.position.y - b.transform.position.y, 3);
        b.transform.position = new Vector3(17, 0);
        Step();
        // Reaching x = 17, three units from the villager who wants it, drops the cat as a gift.
        Assert.True(b.carrying == null);
        Assert.Equal(Color.cyan, v.desire.color);
        Assert.Equal(1, Count("Gift(Clone)"));
        Run(2);
        // Within 2 seconds the cat lands at (21, -1), one unit right of and one below the villager
        // at (20, 0).
        Assert.Equal(21, cat.transform.position.x, 1);
        Assert.Equal(-1, cat.transform.position.y, 1);
    }

    [Fact]
    public void Rain_sends_the_rain_man_back_and_without_it_he_walks_home()
    {
        RudeBear b = Level(3);
        GameObject drop = Engine.MakePrefab(Body("Drop", 0, 0, 0.2f, 0.5f));
        Add<SpriteRenderer>(drop);
        Add<RainDrop>(drop);
        CloudRainShit cloud = Add<CloudRainShit>(Place("Cloud", 0, 6).gameObject);
        Add<SpriteRenderer>(cloud.gameObject);
        cloud.rainDrop = drop;
        IDesire quest = Villager(1, 0, Reward.rewardType.cat);
        quest.GetComponent<BoxCollider2D>().size = new Vector2(20, 2);
        quest.GetComponent<Rigidbody2D>().drag = 10;
        RainMan man = Add<RainMan>(quest.gameObject);
        man.startPlace = Place("Start", 1, 0);
        man.endPlace = Place("Home", 10, 0);
        Run(0.2f);
        // The cloud has dropped 3 raindrops within 0.2 seconds, and each is tilted 4 to 7 degrees.
        Assert.Equal(3, Count("Drop(Clone)"));
        Transform first = Engine.Live<RainDrop>()[0].transform;
        Assert.InRange(first.rotation.eulerAngles.z, 4, 7);
        Run(0.6f);
        // An x scale of -1 means the rain man is moving right, as the patrol test below pairs a
        // negative scale with positive speed. He walks toward home at x = 10.
        Assert.Equal(-1, man.transform.localScale.x);
        cloud.SendMessage("darkOn");
        Run(6);
        // darkOn must stop the rain man's walk home. The first drop is gone and his quest is shown
        // done within 6 seconds.
        Assert.True(first == null);
        Assert.Equal(Color.cyan, quest.desire.color);
    }

    [Fact]
    public void The_cat_jumps_away_from_the_bear_and_leaves_the_real_cat_on_the_last_tree()
    {
        Level(0, new Vector3(-1, 10));
        CatTree start = Add<CatTree>(Place("Tree", 0, 0).gameObject);
        CatTree left = Add<CatTree>(Place("Left tree", -10, 0).gameObject);
        CatTree last = Add<CatTree>(Place("Last tree", 10, 0).gameObject);
        start.LinkedTrees = new[] { left, last };
        last.specialLast = true;
        GameObject g = Place("Cat", 1.2f, 12).gameObject;
        Add<SpriteRenderer>(g);
        Add<BoxCollider2D>(g).isTrigger = true;
        Cat cat = Add<Cat>(g);
        cat.currentTree = start;
        cat.realCat = Prefab("Real cat");
        Run(1);
        // The bear is left of the cat, so the cat jumps to the last tree at x = 10. It keeps its
        // 1.2 offset, hides its sprite and leaves one real cat.
        Assert.Equal(11.2f, g.transform.position.x, 2);
        Assert.Equal(1, Count("Real cat(Clone)"));
        Assert.False(g.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void The_wizard_goes_to_the_chosen_spot_takes_three_items_and_the_gate_fades()
    {
        RudeBear b = Level(0, new Vector3(18, 0));
        IDesire wiz = Wizard(0, 0);
        Ritual(100, 0);
        WizardSpot far = Add<WizardSpot>(Place("Far spot", -40, 0).gameObject);
        far.firstChosen = true;
        WizardSpot near = Add<WizardSpot>(Place("Near spot", 20, 0).gameObject);
        Gate gate = Add<Gate>(Body("Gate", 40, 0));
        Add<SpriteRenderer>(gate.gameObject);
        Reward[] items = { Item(Reward.rewardType.present, 0, 50), Item(Reward.rewardType.cake, 0, 50), Item(Reward.rewardType.flowers, 0, 50) };
        Run(3);
        // Though the far spot starts as chosen, after 3 seconds the near spot at x = 20 is chosen,
        // and the wizard stands within 1 unit of it.
        Assert.Same(near, WizardSpot.chosen);
        Assert.True(Vector2.Distance(wiz.transform.position, near.transform.position) < 1);
        foreach (Reward item in items)
        {
            // The gate may not open before all three items are given, so this is checked before
            // each pickup.
            Assert.False(Gate.canDis);
            b.Pickup(item.gameObject);
            Step();
            Assert.True(item.delivered);
        }
        Assert.Same(wiz.gate[0], wiz.things[2].sprite);
        Run(1.5f);
        // The gate at x = 40 stays while the bear is at x = 18. Once the bear moves to x = 32 it
        // is destroyed within 1.5 seconds.
        Assert.True(gate != null);
        b.transform.position = new Vector3(32, 0);
        Run(1.5f);
        Assert.True(gate == null);
    }

    [Fact]
    public void The_world_shift_darkens_everything_burns_the_ritual_items_and_the_wizard_runs()
    {
        RudeBear b = Level(0);
        IDesire wiz = Wizard(0, 0);
        Ritual(100, 0);
        WizardSpot spot = Add<WizardSpot>(Place("Spot", 0, 0).gameObject);
        spot.special = spot.firstChosen = true;
        House house = Add<House>(Dark(Body("House", 10, 0)));
        Add<SpriteRenderer>(house.gameObject);
        house.collapse = new Sprite();
        GameObject tree = Dark(Place("Tree", -10, 0).gameObject);
        Add<DisappearingTree>(tree);
        Reward present = Item(Reward.rewardType.present, 0, 50);
        Step();
        // Because the wizard's spot is both special and first chosen, the bear is casting from the
        // first Step.
        Assert.True(b.casting);
        b.Pickup(present.gameObject);
        Step();
        Run(2);
        // Two seconds after the present, the world is dark. The house shows its collapse sprite
        // and loses its collider, the tree is gone, the present burns and the dark music plays.
        Assert.True(b.rudeYo);
        Assert.False(b.casting);
        Assert.Same(house.collapse, house.GetComponent<SpriteRenderer>().sprite);
        Assert.False(house.GetComponent<Collider2D>().enabled);
        Assert.True(tree == null);
        Assert.True(present.burn);
        Assert.Equal("dark world", Engine.Live<Deeco>()[0].GetComponent<AudioSource>().clip.name);
        Run(1);
        Assert.True(WizardSpot.scarpered);
        // One second later the wizard has run off past x = -5.
        Assert.True(wiz.transform.position.x < -5);
    }

    [Fact]
    public void Dark_minions_flee_the_dark_bear_stop_at_a_berry_splat_and_die_at_its_touch()
    {
        RudeBear b = Level(5, Mid);
        EvilMinion m = Minion(Mid.x + 4, Mid.y);
        b.rudeYo = true;
        Run(0.5f);
        // Within 0.5 seconds the dark bear has turned off the minion's villager walk and pushed it
        // past 4.5 units away.
        Assert.False(m.GetComponent<RegularDude>().enabled);
        Assert.True(Vector2.Distance(m.transform.position, b.transform.position) > 4.5f);
        Berry berry = Add<Berry>(Place("Dark berry", m.transform.position.x, Mid.y).gameObject);
        berry.splatter = Prefab("Splatter");
        // A hit vector of -0.5 in y leaves the berry whole; one of -5 splats it.
        berry.gameObject.SendMessage("OnCollisionEnter", new Collision(new Vector3(0, -0.5f)));
        Step();
        Assert.True(berry != null);
        berry.gameObject.SendMessage("OnCollisionEnter", new Collision(new Vector3(0, -5)));
        // The minion stops as soon as the berry splats, before any Step.
        Assert.Equal(Vector2.zero, m.GetComponent<Rigidbody2D>().velocity);
        Step();
        Assert.True(berry == null);
        Assert.Equal(1, Count("Splatter(Clone)"));
        m.transform.position = b.transform.position;
        Step();
        Assert.False(m.enabled);
        // Touching the dark bear kills the minion: it is disabled, shows its second dead sprite
        // and leaves one splat.
        Assert.Same(m.dead2, m.childThing.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(1, Count("Splat(Clone)"));
    }

    [Fact]
    public void The_flying_cat_flies_off_drops_its_rider_when_hit_swoops_back_and_dies_at_the_third_hit()
    {
        RudeBear b = Level(4, new Vector3(-5, 0));
        GameObject g = Dark(Body("Cat zip", 0, 0, 2, 2));
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        g.GetComponent<Rigidbody2D>().drag = 5;
        CatZip zip = Add<CatZip>(g);
        zip.catSpots = new[] { Place("Spot", 0, 0), Place("Right spot", 30, 0), Place("Left spot", -30, 0) };
        zip.currentSpot = zip.catSpots[0];
        zip.catThing = Sprite("Cat", g).transform;
        Add<Animator>(zip.catThing.gameObject);
        zip.catGirl = Sprite("Rider", zip.catThing.gameObject).transform;
        zip.catHead = Prefab("Cat head");
        zip.splat = Prefab("Splat");
        Step();
        g.SendMessage("darkOn");
        Run(1.5f);
        // After darkOn the flying cat has moved to the right spot within 1.5 seconds.
        Assert.Same(zip.catSpots[1], zip.currentSpot);
        b.transform.position = g.transform.position;
        Step();
        // The bear's touch unparents the rider and turns off the cat's collider.
        Assert.True(zip.catGirl.parent == null);
        Assert.False(g.GetComponent<Collider2D>().enabled);
        Run(3);
        // Within 3 seconds the rider is back on the cat.
        Assert.Same(zip.catThing, zip.catGirl.parent);
        g.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
        Assert.Equal(0, Count("Cat head(Clone)"));
        g.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
        // Counting the touch above as the first hit, the third trigger is the one that leaves the
        // cat head.
        Assert.Equal(1, Count("Cat head(Clone)"));
    }

    [Fact]
    public void The_shield_reflects_the_rain_gods_bolts_until_he_dies_and_the_wind_pushes()
    {
        RudeBear b = Level(6, new Vector3(50, 0));
        b.rudeYo = true;
        RainGod rg = God(57, 8);
        rg.endPos = Place("End", 50, 0);
        rg.rudeStart = Place("Box start", 0, -10);
        rg.rudeEnd = Place("Box end", 40, 10);
        Run(3);
        // In the dark world the wind pushes the bear right of its start at x = 50 within 3
        // seconds.
        Assert.True(b.transform.position.x > 50.1f);
        pad.SetAxis("A", 1);
        Run(8);
        Assert.True(b.InputAllowed());
        // With the shield held for 8 seconds, the reflected bolts kill the god. One heart is left
        // and the wind is switched off.
        Assert.Equal(1, Count("Heart(Clone)"));
        Assert.False(GloriousWind.gw.enabled);
    }

    [Fact]
    public void The_dark_ritual_takes_three_items_shifts_the_world_back_and_ends_the_game()
    {
        RudeBear b = Level(5);
        b.rudeYo = true;
        Ritual(0, 0);
        GameObject drop = Engine.MakePrefab(Body("Drop", 0, 0));
        Add<RainDrop>(drop);
        Add<SpriteRenderer>(drop);
        CloudRainShit cloud = Add<CloudRainShit>(Dark(Place("Cloud", 0, 100).gameObject));
        cloud.rainDrop = cloud.rain2 = drop;
        SpriteRenderer cloudLook = Add<SpriteRenderer>(cloud.gameObject);
        cloudLook.enabled = false;
        Reward[] items = { Item(Reward.rewardType.catHead, 0, 40), Item(Reward.rewardType.heart, 0, 40), Item(Reward.rewardType.bloodVial, 0, 40) };
        Step();
        foreach (Reward item in items)
        {
            Assert.False(b.casting);
            b.Pickup(item.gameObject);
            Step();
        }
        // The third dark item starts the cast.
        Assert.True(b.casting);
        Run(2);
        Assert.False(b.rudeYo);
        Assert.True(cloudLook.enabled);
        Assert.True(items[0].burn);
        // Two seconds later the world is light again and the cloud shows, but the ending animation
        // waits until the third second.
        Assert.False(Camera.main.GetComponent<Camerapan>().anim.GetBool("End"));
        Run(1);
        Assert.True(Camera.main.GetComponent<Camerapan>().anim.GetBool("End"));
    }

    [Fact]
    public void Music_plays_a_clip_at_full_volume_and_fades_out()
    {
        Deeco d = Program.Music();
        Step();
        AudioSource a = d.GetComponent<AudioSource>();
        Deeco.Play(1);
        Assert.Same(d.clips[1], a.clip);
        Assert.Equal(0.65f, a.volume);
        Deeco.FadeOut();
        Step();
        // One Step of FadeOut brings 0.65 down to 0.585, a tenth lower.
        Assert.Equal(0.585f, a.volume, 4);
    }

    [Fact]
    public void A_patrolling_villager_wanders_near_its_start_facing_its_way()
    {
        Program.Input();
        GameObject g = Body("Villager", 5, 5);
        RegularDude dude = Add<RegularDude>(g);
        dude.currentMode = RegularDude.Mode.patrol;
        dude.wanderDistance = 4;
        float farthest = 0;
        for (int i = 0; i < 400; i++)
        {
            Step();
            Vector2 v = g.GetComponent<Rigidbody2D>().velocity;
            // While moving, the villager must face its way: positive x speed goes with a negative
            // x scale.
            Assert.True(Math.Abs(v.x) < 0.01f || (v.x > 0) == (g.transform.localScale.x < 0));
            farthest = Math.Max(farthest, Vector2.Distance(g.transform.position, new Vector2(5, 5)));
        }
        // Over 400 steps it strays at least 0.1 from its start but no more than 3.2, though its
        // wanderDistance is 4.
        Assert.InRange(farthest, 0.1f, 3.2f);
    }

    [Fact]
    public void The_skull_flies_the_stick_s_way_keeps_its_heading_and_flips()
    {
        Program.Input();
        GameObject g = Body("Skull", 0, 0);
        SkullControl skull = Add<SkullControl>(g);
        skull.s = Sprite("Skull sprite", g).transform;
        pad.SetAxis("Horizontal", -1);
        Run(1);
        // Full left stick gives an x speed of -24 and flips the sprite.
        Assert.Equal(-24, SkullControl.r.velocity.x, 1);
        Assert.True(skull.s.localScale.x < 0);
        pad.SetAxis("Horizontal", 0);
        Run(0.5f);
        // Letting go of the stick keeps the speed of -24, and the sprite has turned.
        Assert.Equal(-24, SkullControl.r.velocity.x, 1);
        Assert.NotEqual(0, skull.s.rotation.eulerAngles.z);
    }
}
