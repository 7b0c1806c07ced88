// The start: does the engine's part for the title and level 1 on the stand-in engine. Each
// input line holds the player's stick for a stretch: <seconds> <Horizontal> <Vertical> <A>.
using System;
using System.Globalization;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Program
{
    static void Main()
    {
        // Level 1's builder is registered before the title is built, because Engine.Step looks it
        // up by index when a load of level 1 is activated, and a missing entry would throw.
        Engine.levels[1] = Level1;
        Title();
        // Values set on this Player stay until they are set again, so each stick setting holds
        // until a later valid line replaces it.
        Rewired.Player pad = Rewired.ReInput.players.GetPlayer(0);
        bool eating = false;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A null separator splits on any whitespace and empty entries are dropped. For
            // example, "1.5  0.9 0 1" gives four parts: 1.5 s of stick at 0.9 right, 0 up, with A
            // pressed.
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            float[] v = new float[4];
            bool ok = parts.Length == 4;
            // The loop stops at the first part that fails to parse. The invariant culture makes
            // "." the decimal mark whatever the machine's locale.
            for (int i = 0; ok && i < 4; i++) ok = float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
            if (!ok)
            {
                Console.WriteLine("skipped \"" + line + "\": not <seconds> <Horizontal> <Vertical> <A>");
                continue;
            }
            pad.SetAxis("Horizontal", v[1]);
            pad.SetAxis("Vertical", v[2]);
            pad.SetAxis("A", v[3]);
            // The stretch becomes whole fixed steps of 0.02 s, so 1.5 s gives 75 steps. A time
            // under half a step gives none, though the axes above are already set for later lines.
            for (int i = 0; i < Math.Round(v[0] / Time.fixedDeltaTime); i++)
            {
                Engine.Step();
                // Once a simulated second, and when the bear starts or stops eating.
                bool eatingNow = RudeBear.Bear != null && RudeBear.Bear.n.GetBool("Eating");
                // Time.time is the step count times 0.02, so dividing and rounding recovers the
                // count. Every 50th step, one per simulated second, prints a report, and so does
                // any change in the Eating flag.
                if (Math.Round(Time.time / Time.fixedDeltaTime) % 50 == 0 || eatingNow != eating) Report();
                eating = eatingNow;
            }
        }
    }

    static void Report()
    {
        // loadedLevel stays 0 until a level load has been activated, so reports from the title
        // show level 0.
        string text = "t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " level " + Application.loadedLevel;
        RudeBear b = RudeBear.Bear;
        if (b != null)
        {
            // rudeYo true is reported as the dark world, matching the dark music clip that
            // RudeBear's world shift picks.
            text += " bear " + b.transform.position + " carrying " + (b.carrying ? b.carrying.name : "nothing") + " eating " + b.n.GetBool("Eating")
                + " berries " + b.berriesCollected + (b.rudeYo ? " dark" : " light") + " world";
        }
        Console.WriteLine(text);
    }

    public static void Title()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<ColorCorrectionCurves>();
        Music();
        Input();
        GameObject title = new GameObject("Title");
        title.AddComponent<SpriteRenderer>().sprite = new Sprite();
        title.AddComponent<Title>();
    }

    public static void Level1()
    {
        // Mode 0 is the eating mode in RudeBear's list, and the bear starts at the origin.
        Bear(new Vector3(0, 0, 0), 0);
        MainCamera();
        Input();
        Music();
        // The berry is made a prefab so it stays out of the scene and appears only as copies; the
        // plant keeps it as berryToSpawn.
        GameObject berry = Engine.MakePrefab(new GameObject("Berry"));
        berry.AddComponent<SpriteRenderer>().sprite = new Sprite();
        berry.AddComponent<AutoSort>();
        Plant plant = new GameObject("Plant").AddComponent<Plant>();
        // The plant sits 30 units right of the bear. At the walk speed of 15 units a second, that
        // is about two seconds of full right stick once the eased velocity has built up.
        plant.transform.position = new Vector3(30, 1, 0);
        plant.berryToSpawn = berry;
        plant.myBerry = Sprite("Berry on the plant", plant.transform);
    }

    // The pieces of a scene, shared with the tests.
    public static RudeBear Bear(Vector3 at, int controlMode)
    {
        RudeBear bear = Body("Bear", at, new Vector2(4, 3)).AddComponent<RudeBear>();
        bear.controlMode = controlMode;
        bear.n = bear.gameObject.AddComponent<Animator>();
        bear.s = Sprite("Bear sprite", bear.transform);
        bear.basket = Sprite("Basket", bear.transform);
        bear.basket.gameObject.AddComponent<Animator>();
        bear.gameObject.AddComponent<AudioSource>();
        // PlaySound picks a clip by index into this array, so ids 0 to 7 are the valid ones.
        bear.sounds = new AudioClip[8];
        for (int i = 0; i < bear.sounds.Length; i++) bear.sounds[i] = new AudioClip { name = "sound " + i };
        return bear;
    }

    public static Camerapan MainCamera()
    {
        GameObject cam = new GameObject("Main Camera");
        // At z -10 with the default orthographicSize of 5, isVisible counts a sprite as on screen
        // within 5 units up or down and about 8.9 units sideways.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        // Gravity scale 0 keeps Rigidbody2D.Step from pulling the camera down at 9.81 units per
        // second squared.
        cam.AddComponent<Rigidbody2D>().gravityScale = 0;
        Camerapan pan = cam.AddComponent<Camerapan>();
        pan.anim = cam.AddComponent<Animator>();
        return pan;
    }

    public static void Input()
    {
        new GameObject("InputMan").AddComponent<InputMan>();
    }

    public static Deeco Music()
    {
        GameObject music = new GameObject("Music");
        music.AddComponent<AudioSource>();
        Deeco deeco = music.AddComponent<Deeco>();
        // The order matters: RudeBear's world shift plays clip 1 in the dark world and clip 0 in
        // the light one.
        deeco.clips = new[] { new AudioClip { name = "light world" }, new AudioClip { name = "dark world" } };
        return deeco;
    }

    // A blank sprite, as the art is not part of the project.
    public static SpriteRenderer Sprite(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        // Setting localPosition after parenting puts the sprite exactly on its parent's position.
        g.transform.localPosition = new Vector3(0, 0, 0);
        SpriteRenderer s = g.AddComponent<SpriteRenderer>();
        s.sprite = new Sprite();
        return s;
    }

    // An object with a top-down body (no gravity) and a box collider.
    public static GameObject Body(string name, Vector3 at, Vector2 size)
    {
        GameObject g = new GameObject(name);
        g.transform.position = at;
        g.AddComponent<Rigidbody2D>().gravityScale = 0;
        g.AddComponent<BoxCollider2D>().size = size;
        return g;
    }
}
