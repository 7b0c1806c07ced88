/*
 * Gives each test an empty scene and helpers to build one. The constructor empties the engine's
 * live objects, resets static fields the game scripts keep, and zeroes the pad's axes. The helpers
 * create objects, through Program's builders or directly, and fill the fields the game components
 * read. A test builds its scene this way, advances it with Step or Run, and checks the result, for
 * example by counting live objects by name.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in engine is one shared world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Clears the stand-in engine and the game's statics before each test, and builds the pieces of
/// a scene the way the example does.
/// </summary>
public abstract class World
{
    /// <summary>
    /// Player 0 is a static shared by every test, so the constructor zeroes its axes for each new
    /// test.
    /// </summary>
    protected static readonly Rewired.Player pad = Rewired.ReInput.players.GetPlayer(0);
    protected static readonly Vector3 Mid = new Vector3(15.33f, 151.46f);

    /// <summary>
    /// xUnit creates a new instance of the test class for each test, so this reset runs before each
    /// test builds anything. Without it, static state from an earlier test, such as the dark list,
    /// the minion list or the chosen wizard spot, would carry over.
    /// </summary>
    protected World()
    {
        Engine.Clear();
        DarkSwitch.darks = null;
        EvilMinion.evilMinions = null;
        WizardSpot.chosen = null;
        Gate.canDis = false;
        // The collected field on IDesire is static and non-public, so it is reached by reflection
        // and set to null.
        typeof(IDesire).GetField("collected", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        foreach (string axis in new[] { "Horizontal", "Vertical", "A" }) pad.SetAxis(axis, 0);
    }

    protected static void Step()
    {
        Engine.Step();
    }

    protected static void Run(float seconds)
    {
        Engine.Run(seconds);
    }

    protected static int Count(string name)
    {
        // Matches exact object names. Item names its object after the reward type, so Count("cat")
        // counts cat rewards.
        return Engine.Live<Transform>().Count(t => t.name == name);
    }

    protected static T Add<T>(GameObject g) where T : Component, new()
    {
        return g.AddComponent<T>();
    }

    // The bear with what every level has: the camera, the input and the music.
    protected static RudeBear Level(int controlMode, Vector3 at = default(Vector3))
    {
        // The bear is created first and returned. The camera, input and music objects are only
        // created here, not returned.
        RudeBear bear = Program.Bear(at, controlMode);
        Program.MainCamera();
        Program.Input();
        Program.Music();
        return bear;
    }

    protected static GameObject Body(string name, float x, float y, float w = 1, float h = 1)
    {
        return Program.Body(name, new Vector3(x, y), new Vector2(w, h));
    }

    protected static SpriteRenderer Sprite(string name, GameObject parent)
    {
        return Program.Sprite(name, parent.transform);
    }

    protected static Transform Place(string name, float x, float y)
    {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y);
        return g.transform;
    }

    protected static GameObject Prefab(string name)
    {
        // Builds a body at the origin, turns it into a prefab through Engine.MakePrefab, and adds
        // a SpriteRenderer to the returned object.
        GameObject g = Engine.MakePrefab(Body(name, 0, 0));
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    protected static GameObject Dark(GameObject g)
    {
        g.AddComponent<DarkSwitch>();
        return g;
    }

    protected static Reward Item(Reward.rewardType type, float x, float y)
    {
        Transform t = Place(type.ToString(), x, y);
        t.gameObject.AddComponent<SpriteRenderer>();
        // A trigger collider reports overlaps without blocking movement.
        t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        Reward r = t.gameObject.AddComponent<Reward>();
        r.reward = type;
        return r;
    }

    protected static IDesire Villager(float x, float y, Reward.rewardType wants)
    {
        // Builds a 1 by 2 body and fills each field this helper sets on IDesire. The gift prefab
        // is set alongside giveGift.
        IDesire d = Add<IDesire>(Body("Villager", x, y, 1, 2));
        d.desiredReward = wants;
        d.speech = Add<Animator>(d.gameObject);
        d.desire = Sprite("Desire", d.gameObject);
        d.replacement = new Sprite();
        d.giveGift = true;
        d.gift = Prefab("Gift");
        return d;
    }

    protected static IDesire Wizard(float x, float y)
    {
        // Builds on a villager that wants a cat, then marks it as the wizard and gives it three
        // item sprites and one gate sprite.
        IDesire w = Villager(x, y, Reward.rewardType.cat);
        w.IAmWizard = true;
        w.things = new[] { Sprite("Present", w.gameObject), Sprite("Cake", w.gameObject), Sprite("Flowers", w.gameObject) };
        w.gate = new[] { new Sprite() };
        return w;
    }

    protected static SatanSpot Ritual(float x, float y)
    {
        SatanSpot s = Add<SatanSpot>(Place("Ritual", x, y).gameObject);
        s.speech = Add<Animator>(s.gameObject);
        s.things = new[] { Sprite("Head", s.gameObject), Sprite("Heart", s.gameObject), Sprite("Vial", s.gameObject) };
        return s;
    }

    protected static EvilMinion Minion(float x, float y)
    {
        // Dark adds DarkSwitch to the body before the minion components are added.
        GameObject g = Dark(Body("Minion", x, y));
        Add<RegularDude>(g);
        EvilMinion m = Add<EvilMinion>(g);
        m.childThing = Add<CycleSprites>(Sprite("Minion sprite", g).gameObject);
        // Both sprite sets share the same one-sprite array.
        m.childThing.sprites = m.childThing.sprites2 = new[] { new Sprite() };
        m.dead2 = new Sprite();
        m.deathSplat = Prefab("Splat");
        m.deathGift = Prefab("Gift");
        return m;
    }

    protected static GameObject Bolt(float x, float y)
    {
        GameObject g = Body("Bolt", x, y);
        // Layer 9 is the layer that God tells physics to ignore against the god's layer 10.
        g.layer = 9;
        Add<SpriteRenderer>(g);
        Add<RainDrop>(g).lightning = true;
        return g;
    }

    // The boss on layer 10, which its own bolts (layer 9) pass through, far from its box.
    protected static RainGod God(float x, float y)
    {
        Physics2D.IgnoreLayerCollision(9, 10);
        GameObject g = Body("Rain god", x, y, 3, 3);
        g.layer = 10;
        RainGod rg = Add<RainGod>(g);
        rg.rudeStart = rg.rudeEnd = Place("Far", 1000, 1000);
        // The bolt template comes from Bolt at the origin, so it is on layer 9 and has a lightning
        // RainDrop.
        rg.thunderBolt = Engine.MakePrefab(Bolt(0, 0));
        rg.cloud = Place("Cloud", x, y + 3).gameObject;
        // Setting the parent keeps the cloud's world position, 3 units above the god, and from
        // then on the cloud moves with the god.
        rg.cloud.transform.parent = g.transform;
        rg.splat = Prefab("Splat");
        rg.heart = Prefab("Heart");
        rg.thor = Sprite("Thor", g);
        // Every call to God adds another wind object.
        Wind();
        return rg;
    }

    protected static void Wind()
    {
        GameObject wind = Place("Wind", 0, 0).gameObject;
        Add<BoxCollider2D>(wind).isTrigger = true;
        // The 400 by 400 trigger is centred on the origin, so any object within 200 units on each
        // axis lies inside it.
        wind.GetComponent<BoxCollider2D>().size = new Vector2(400, 400);
        Add<GloriousWind>(wind);
    }
}
