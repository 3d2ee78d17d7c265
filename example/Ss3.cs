/*
 * Builds scene ss3 in code and plays it frame by frame through the stub host. Open registers Build
 * under that name and loads it. Play holds keys and the Horizontal axis across Host.Frame calls,
 * and Status reads the live scene back by name and tag into one line. Build makes the prefab
 * templates first, then the camera, the managers, the gate, the zone, the planet and the two
 * cannons that point at those templates. Open has to run before Status, because Status looks up
 * the objects named sound, GameManagar and UI, which only Build makes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part for scene ss3: builds its objects in code, as the scene holds them, and
/// plays keys as frames. The starter cannon at the origin faces +y; straight ahead are the gate, a
/// plain helper zone and the goal cannon; the planet lies off to the right.
/// </summary>
public static class Ss3
{
    /// <summary>
    /// Counts runs of Build. Host.Load calls the registered builder again when a script asks for
    /// LoadScene, so each reload adds one, and Status prints the count.
    /// </summary>
    public static int built;

    /// <summary>Registers ss3, so that LoadScene("ss3") builds it afresh, and builds it.</summary>
    public static void Open()
    {
        // Host.Load looks the builder up by name in SceneManager.scenes, so registering has to
        // come first; a name that was never registered throws KeyNotFoundException.
        SceneManager.Register("ss3", Build);
        Host.Load("ss3");
    }

    /// <summary>Holds the keys and the Horizontal axis for frames; a key goes down in the first.</summary>
    public static void Play(int frames, float horizontal, params KeyCode[] keys)
    {
        // Press marks each key as going down at the next frame number, and TryAdd ignores a key
        // that is already held. So GetKeyDown is true only in the first played frame, while GetKey
        // stays true through all of them.
        foreach (KeyCode key in keys)
        {
            Input.Press(key);
        }
        Input.SetAxis("Horizontal", horizontal);
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
        }
        // Because keys are released after the last frame, the next Play call presses them afresh,
        // which gives a new GetKeyDown even for the same key.
        foreach (KeyCode key in keys)
        {
            Input.Release(key);
        }
        // The axis goes back to 0, so a later line with no Horizontal word plays with no steering.
        Input.SetAxis("Horizontal", 0);
    }

    public static string Status()
    {
        // The cannon shown as in control is the first live cannon-tagged object, in creation
        // order, whose Cannon has haveBullet set. With none, the name prints as none and the
        // forward and ring fields print empty.
        Cannon active = GameObject.FindGameObjectsWithTag("cannon").Select(g => g.GetComponent<Cannon>()).FirstOrDefault(c => c.haveBullet);
        GameObject shot = GameObject.FindGameObjectWithTag("bullet");
        Camera cam = Camera.main;
        AudioMixer mixer = GameObject.Find("sound").GetComponent<SorManagar>().mixer;
        GameManager manager = GameObject.Find("GameManagar").GetComponent<GameManager>();
        var volumes = new List<string>();
        for (int i = 1; i <= 6; i++)
        {
            // Reads 01_Vol to 06_Vol, the six parameters that Build exposes at -80.
            mixer.GetFloat("0" + i + "_Vol", out float volume);
            volumes.Add(volume.ToString("F1", CultureInfo.InvariantCulture));
        }
        // Placeholder 12, the panel scales, prints before placeholder 11, the build count,
        // although it comes last in the argument list.
        return string.Format(CultureInfo.InvariantCulture,
            "frame {0} | control {1} forward {2} ring {3:F2} | shot {4} | guides {5} | camera {6} size {7:F2} | vol {8} | GOver {9:F2} GWin {10:F2} | UI {12} | ss3 built {11}",
            Time.frameCount, active?.gameObject.name ?? "none", active?.transform.forward, active?.MarkBrown.transform.localScale.x,
            shot?.transform.position.ToString() ?? "none", GameObject.FindGameObjectsWithTag("GuideBullet").Length,
            cam.transform.position, cam.orthographicSize, string.Join(" ", volumes), manager.GOver.alpha, manager.GWin.alpha, built,
            string.Join(" ", GameObject.Find("UI").GetComponent<UIManager>().seque.Select(p => p.rectTransform.localScale.x.ToString("F1", CultureInfo.InvariantCulture))));
    }

    static void Build()
    {
        built++;
        GameObject camera = Make("Main Camera", new Vector3(0, 0, -10));
        // Camera.main searches for the MainCamera tag, and Status reads the camera's position and
        // size through it.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CameraBehav view = camera.AddComponent<CameraBehav>();
        view.camTarget = new List<Transform>();
        view.offset = new Vector3(0, 0, -10);
        view.maxZoom = 10;
        view.minZoom = 20;
        view.zoomLimit = 40;

        // The objects made by Prefab are templates: isPrefab keeps them and their children out of
        // frame messages and physics. Instantiate's copies do not carry isPrefab, so the clones
        // are live.
        GameObject waveRing = Prefab("WaveRing", "Wave");
        waveRing.AddComponent<Renderer>().sharedMaterial = new Material();
        waveerrerer ring = waveRing.AddComponent<waveerrerer>();
        ring.waveSize = 3;
        ring.apexTime = 0.5f;
        GameObject bgWave = Make("BGWave", new Vector3(0, 0, 100));
        wave spawner = bgWave.AddComponent<wave>();
        spawner.wavePrefabs = waveRing;
        spawner.waveTime = 1;
        GameManager manager = Make("GameManagar", Vector3.zero).AddComponent<GameManager>();
        manager.BGWave = bgWave;
        manager.GOver = Hidden("GOver");
        manager.GWin = Hidden("GWin");

        var mixer = new AudioMixer();
        SorManagar sound = Make("sound", Vector3.zero).AddComponent<SorManagar>();
        sound.mixer = mixer;
        sound.maxVol = new List<float>();
        sound.minVol = new List<float>();
        // Each of the six mixer parameters starts at -80 and gets a matching entry at index i-1 in
        // maxVol (0) and minVol (-80), so list index 0 pairs with 01_Vol.
        for (int i = 1; i <= 6; i++)
        {
            mixer.Expose("0" + i + "_Vol", -80);
            sound.maxVol.Add(0);
            sound.minVol.Add(-80);
        }

        UIManager ui = Make("UI", Vector3.zero).AddComponent<UIManager>();
        ui.seque = new List<Image>();
        for (int i = 0; i < 8; i++)
        {
            // Passing RectTransform gives the panel the RectTransform that Image.rectTransform
            // casts to. The zero scale makes Status print 0.0 for all eight panels until something
            // changes it.
            var panel = new GameObject("Panel" + i, typeof(RectTransform));
            panel.transform.localScale = Vector3.zero;
            ui.seque.Add(panel.AddComponent<Image>());
        }

        GameObject trail = Prefab("Trail", "Trail");
        GameObject shot = Prefab("Bullet", "bullet");
        shot.AddComponent<Rigidbody>();
        // The stub physics skips any pair of colliders in which neither side has a Rigidbody. The
        // bullet's Rigidbody therefore makes it the moving side in every contact here.
        Sphere(shot, 0.5f, false);
        PlayerBehav live = shot.AddComponent<PlayerBehav>();
        live.maxTime = 0.1f;
        // trail, and in MakeCannon bullets and Guidance, are private fields, so they are set
        // through reflection.
        SetSerialized(live, "trail", trail);
        GameObject guide = Prefab("Guide", "GuideBullet");
        guide.AddComponent<Rigidbody>();
        Sphere(guide, 0.5f, false);
        guideCon guided = guide.AddComponent<guideCon>();
        guided.paringPreb = Prefab("Paring", "Paring");
        guided.guideTrail = Prefab("GuideTrail", "GuideTrail");
        guided.maxTime = 0.1f;

        // Children come before their parents, so that their Start runs first.
        var gatePosition = new Vector3(0, 21, 0);
        GameObject checker = Make("Checker", gatePosition);
        Sphere(checker, 4, true);
        checker.AddComponent<OpenerHelperZone>().checker = true;
        GameObject path = Make("Path", gatePosition);
        path.transform.localScale = Vector3.one * 0.5f;
        path.AddComponent<maskControl>();
        // Open starts inactive. live checks activeSelf up the parent chain, so Open and anything
        // under it get no messages until SetActive(true).
        GameObject open = Make("Open", gatePosition);
        open.SetActive(false);
        // Make reparents children while keeping their world position, so each child built at
        // gatePosition ends with local position zero under Gate, in the order given.
        GameObject gate = Make("Gate", gatePosition, checker, path, Make("Frame", gatePosition), open);
        Sphere(gate, 1, true);
        gate.AddComponent<PathOpener>().ลำดับ = 1;

        GameObject zone = Make("Zone", new Vector3(0, 34, 0));
        // The zone sits at y 34, between the gate at 21 and the goal at 46. A 0.5 bullet on the y
        // axis touches this trigger once its centre is within 4.5.
        Sphere(zone, 4, true);
        zone.AddComponent<OpenerHelperZone>();

        // A shot flying straight up x = 0 comes no nearer than 10 to the planet's centre. That is
        // beyond the 5.5 contact distance of the field plus the bullet.
        var planetPosition = new Vector3(10, 8, 0);
        GameObject satellite = Make("Satellite", new Vector3(12, 8, 0), Moon(new Vector3(12, 9, 0)), Moon(new Vector3(12, 7, 0)));
        satellite.AddComponent<sat_Orbit>();
        GameObject field = Make("Field", planetPosition);
        Sphere(field, 5, true);
        GravityZone gravity = field.AddComponent<GravityZone>();
        gravity.GravityForce = 50;
        gravity.matt_mask = new List<Material> { new Material(), new Material() };
        gravity.matt_not_mask = new List<Material> { new Material(), new Material() };
        Make("Planet", planetPosition, satellite, field);

        GameObject starterRing = Marker(Vector3.zero);
        Cannon starter = MakeCannon("Cannon", Vector3.zero, starterRing, camera, shot, guide);
        // The starter is the only cannon with haveBullet set at the start, so Status first reports
        // Cannon as in control.
        starter.isStarter = true;
        starter.haveBullet = true;
        Cannon goal = MakeCannon("Goal", new Vector3(0, 46, 0), Marker(new Vector3(0, 46, 0)), camera, shot, guide);
        goal.ลำดับ = 2;
        goal.winBool = true;
        goal.MarkBrown2 = starterRing;
        // This Add works only because MakeCannon has already given the goal a fresh listToFocus.
        goal.listToFocus.Add(gate);
    }

    static Cannon MakeCannon(string name, Vector3 position, GameObject ring, GameObject camera, GameObject shot, GameObject guide)
    {
        // The ring is passed first among the children, so GetChild(0) of a cannon is its
        // MarkBrown, followed by Barrel, Base and Lock.
        GameObject g = Make(name, position, ring, Make("Barrel", position), Make("Base", position), Make("Lock", position));
        g.tag = "cannon";
        // Turned so that its forward is world +y.
        g.transform.rotation = Quaternion.Euler(-90, 0, 0);
        // The cannon has a solid sphere of radius 1. A 0.5 bullet whose centre comes within 1.5
        // sends OnCollisionEnter to both sides in the first frame they overlap.
        Sphere(g, 1, false);
        Cannon cannon = g.AddComponent<Cannon>();
        cannon.RotationParameter = 1;
        cannon.listToFocus = new List<GameObject>();
        cannon.mainCam = camera;
        cannon.MarkBrown = ring;
        SetSerialized(cannon, "bullets", shot);
        SetSerialized(cannon, "Guidance", guide);
        return cannon;
    }

    /// <summary>Makes an object at a world position and hangs the given children under it, in order.</summary>
    static GameObject Make(string name, Vector3 position, params GameObject[] children)
    {
        var g = new GameObject(name);
        g.transform.position = position;
        foreach (GameObject child in children)
        {
            child.transform.parent = g.transform;
        }
        return g;
    }

    static GameObject Prefab(string name, string tag)
    {
        return new GameObject(name) { tag = tag, isPrefab = true };
    }

    static GameObject Marker(Vector3 position)
    {
        GameObject ring = Make("MarkBrown", position);
        ring.tag = "Marker";
        // Status prints this scale as ring 3.00 until something changes it.
        ring.transform.localScale = Vector3.one * 3;
        ring.AddComponent<maskControl>().step = 0.2f;
        return ring;
    }

    static GameObject Moon(Vector3 position)
    {
        GameObject moon = Make("Moon", position);
        moon.AddComponent<Renderer>().sharedMaterial = new Material();
        return moon;
    }

    static CanvasGroup Hidden(string name)
    {
        CanvasGroup group = Make(name, Vector3.zero).AddComponent<CanvasGroup>();
        // The CanvasGroup setter clamps alpha to 0..1. Status shows this 0 as GOver and GWin 0.00
        // at the start.
        group.alpha = 0;
        return group;
    }

    static void Sphere(GameObject g, float radius, bool trigger)
    {
        Collider collider = g.AddComponent<Collider>();
        // Two spheres touch when the distance between their centres is less than the sum of their
        // radii.
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    // Sets a [SerializeField] private field, as the scene does.
    static void SetSerialized(object target, string field, object value)
    {
        // GetField searches only the target's runtime type for a non-public instance field, so
        // private fields of base classes are not found. A wrong name gives null, and SetValue then
        // throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
