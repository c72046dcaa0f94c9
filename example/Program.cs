// The host's part: builds the two scenes in code, as Unity's scenes hold them (placeholders, no art),
// and plays them with the player's keys and clicks, one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Every frame the host runs lasts this long, so Wait turns a duration into whole frames of it:
    /// "wait 1" runs 50 frames.
    /// </summary>
    const float Step = 0.02f;

    static void Main()
    {
        // Prints the name of each object whose sound starts; the tests replace this hook with one
        // that records the names.
        AudioSource.started = a => Console.WriteLine("sound " + a.gameObject.name);
        Boot();
        Show();
        // Reading stops at the end of input or once the game has called Application.Quit; the
        // state is printed again only after lines that Run accepted.
        for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
            if (Run(line))
                Show();
    }

    // The scenes as the build settings list them; the main menu loads.
    public static void Boot()
    {
        // LoadScene only records index 0; the menu is built at the end of the next frame.
        SceneManager.scenes = new Action[] { Menu, Level };
        SceneManager.LoadScene(0);
        // Two frames are needed: the first ends by building the menu, and the second runs the new
        // scene's Start methods.
        Wait(2 * Step);
    }

    public static bool Run(string line)
    {
        // Empty entries are dropped, so repeated spaces do not change the word count.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float s = 0;
        // A line is timed only when it has exactly two words and the second parses as an
        // invariant-culture float: "d 2" holds D for 2 s, while "d" or "d x" falls through to the
        // unknown branch.
        bool timed = w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s);
        switch (w.FirstOrDefault())
        {
            case "d" when timed: Hold(KeyCode.D, s); break;
            case "a" when timed: Hold(KeyCode.A, s); break;
            case "wait" when timed: Wait(s); break;
            // These keys are held for one frame, so GetKeyDown sees them for exactly that frame.
            case "e": Hold(KeyCode.E, Step); break;
            case "f": Hold(KeyCode.F, Step); break;
            case "space": Hold(KeyCode.Space, Step); break;
            // The guard itself performs the click; when no script declares the method, the line is
            // reported as unknown and no frame passes.
            case "click" when w.Length == 2 && Click(w[1]): Wait(Step); break;
            default:
                Console.WriteLine("unknown: " + line);
                // Returning false makes Main skip the printout and makes the tests' Play fail on
                // this line.
                return false;
        }
        return true;
    }

    /// <summary>
    /// GetKey is true for every frame of the hold, and GetKeyDown is true only for the first,
    /// because the frame clears the pressed set at its end.
    /// </summary>
    static void Hold(KeyCode key, float seconds)
    {
        Input.Press(key);
        Wait(seconds);
        Input.Release(key);
    }

    static void Wait(float seconds)
    {
        // Example: 0.5 / 0.02 gives 25 frames, and durations under half a step run no frame at
        // all.
        for (int i = 0; i < Math.Round(seconds / Step); i++)
            PlayerLoop.Frame(Step);
    }

    // As a Button does: the public method of the script in the scene that has it.
    static bool Click(string method)
    {
        // Only behaviours on active objects are searched, in creation order, and the first match
        // wins.
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
        {
            // DeclaredOnly limits the search to the script's own class, so inherited public
            // methods such as StartCoroutine cannot be clicked.
            var m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (m != null)
            {
                m.Invoke(b, null);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The Character's x is printed only in the level; the menu has no Character.
    /// </summary>
    static void Show()
    {
        var c = GameObject.Find("Character");
        Console.WriteLine($"scene {SceneManager.scene}, time {Time.time:0.00}" + (c == null ? "" : $", Character x {c.transform.position.x:0.00}"));
        // The pistols are listed only while active, followed by the names of the particle systems
        // that are playing.
        var props = new[] { "pistolOnGround", "pistolInHand" }.Where(n => GameObject.Find(n) != null)
            .Concat(Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.gameObject.name));
        Console.WriteLine("  sees: " + string.Join(", ", Ui(GameObject.Find("Canvas").transform).Concat(props)));
        // For each active Animator, a name is listed when it is set as a bool or is the current
        // state.
        Console.WriteLine("  animations: " + string.Join(", ", Object.FindObjectsOfType<Animator>().SelectMany(a => new[] { "Running", "Died", "Armature|Shoot" }
            .Where(s => a.GetBool(s) || a.GetCurrentAnimatorStateInfo(0).IsName(s)).Select(s => a.gameObject.name + " " + s))));
        // The sound settings disable AudioSources, and this line lists the ones that are off.
        Console.WriteLine("  switched off: " + string.Join(", ", Object.FindObjectsOfType<AudioSource>().Where(a => !a.enabled).Select(a => a.gameObject.name)));
    }

    // The UI elements that show: active, not faded out, a Text only while enabled.
    static IEnumerable<string> Ui(Transform t)
    {
        // Depth-first walk over the Canvas tree; a hidden element's children are skipped with it,
        // because the continue comes before the recursion.
        for (int i = 0; i < t.childCount; i++)
        {
            var g = t.GetChild(i).gameObject;
            var text = g.GetComponent<Text>();
            // An element with no CanvasGroup gives null for alpha, so the comparison is false and
            // the element counts as shown.
            if (!g.activeSelf || g.GetComponent<CanvasGroup>()?.alpha <= 0 || text?.enabled == false)
                continue;
            // A Text shows its string in quotes, and a Button is marked when it has been selected.
            yield return text != null ? $"{g.name} \"{text.text}\"" : g.GetComponent<Button>()?.selected == true ? g.name + " (selected)" : g.name;
            foreach (var s in Ui(g.transform))
                yield return s;
        }
    }

    /// <summary>
    /// Builds the menu scene: the fields of MainMenuScript are wired to the panels, the four sound
    /// and music buttons, and the fade-in panel.
    /// </summary>
    public static void Menu()
    {
        var ui = Obj("Canvas").transform;
        var m = Obj("MainMenu").AddComponent<MainMenuScript>();
        m.menuPanel = Obj("menuPanel", 0, ui);
        m.settingsPanel = Obj("settingsPanel", 0, ui);
        var s = m.settingsPanel.transform;
        m.soundOn = Add<Button>("soundOn", s);
        m.soundOff = Add<Button>("soundOff", s);
        m.musicOn = Add<Button>("musicOn", s);
        m.musicOff = Add<Button>("musicOff", s);
        // The settings panel is hidden only after its buttons are attached, so they still become
        // its children.
        m.settingsPanel.SetActive(false);
        m.girisPaneli = Faded<CanvasGroup>("girisPaneli", ui).gameObject;
        m.girisPaneli.SetActive(false);
        // The song is on when it plays here, because the source is enabled and active at this
        // point.
        Add<AudioSource>("mainmenusong").Play();
    }

    // Along x from the Character: four notes, the debris, the pistol, the enemy, the finish.
    public static void Level()
    {
        var ui = Obj("Canvas").transform;
        // These eight are children 0 to 7 in this order, the indices the tests use (subtitle is
        // 3); only the subtitle starts active.
        foreach (var n in new[] { "pressE", "pressF", "note1", "subtitle", "note2", "note3", "note4", "pressEPistol" })
            Obj(n, 0, ui).SetActive(n == "subtitle");
        // Child 3 is the subtitle; its Text starts disabled, so the subtitle shows nothing until
        // the scripts enable it.
        ui.GetChild(3).gameObject.AddComponent<Text>().enabled = false;
        // The blood image and pressSpace follow as children 8 and 9.
        var blood = Faded<CanvasGroup>("bloodImage", ui).gameObject;
        var space = Add<Text>("pressSpace", ui);
        space.enabled = false;

        // Templates under an inactive parent are not found by FindObjectsOfType, so they never
        // update or collide, while their clones have no parent and are active.
        var prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        var bullet = Obj("Bullet", 0, prefabs.transform);
        // The player's bullet is a trigger, so it reports overlaps with the enemy's box; the enemy
        // bullet has no collider.
        bullet.AddComponent<BoxCollider>().isTrigger = true;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BulletDamage>();
        var enemyBullet = Obj("EnemyBullet", 0, prefabs.transform);
        enemyBullet.AddComponent<Rigidbody>();

        var cam = Obj("Main Camera");
        // The tag is what lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CreatingTankNoises>();
        // The sandstorm and dust systems are the camera's children 0 and 1, which the tests read
        // by index.
        Add<ParticleSystem>("sandstorm", cam.transform);
        Add<ParticleSystem>("dust", cam.transform);

        var c = Obj("Character");
        // Hand runs before the Character gets any other child, so Armature becomes its child 0;
        // the pistol in hand stays hidden until it is taken.
        var weapon = Obj("pistolInHand", 0, Hand(c.transform));
        weapon.AddComponent<AudioSource>();
        weapon.SetActive(false);
        c.AddComponent<Animator>();
        c.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        c.AddComponent<AudioSource>();
        // In the tests, holding D for 1 s moves the Character about 4 units at this speed.
        c.AddComponent<Animations>().speed = 4;
        var reading = c.AddComponent<NoteReading>();
        reading.weapon = weapon;
        reading.bulletprefab = bullet;
        reading.bloodImage = blood;
        var t = c.AddComponent<TakeWeapon>();
        // While disabled, TakeWeapon gets neither Start nor Update from the frame loop, though
        // trigger messages still reach it.
        t.enabled = false;
        t.weapon = weapon;
        t.bulletprefab = bullet;
        t.pressSpace = space;

        foreach (var s in new[] { "Sandstorm", "paper", "garbage", "pistolswap", "shot1", "shot2", "shot3", "finishmusic" })
            Add<AudioSource>(s);
        // Only these two sources start with the level; the others wait for the scripts.
        Add<AudioSource>("weirdnoise").Play();
        Add<AudioSource>("ambient").Play();

        // A note box is 2 wide and the Character is 1 wide, so they overlap while |x − note| <
        // 1.5; walking 2 s at speed 4 from 0 reaches the first note at 8.
        foreach (var x in new[] { 8f, 16, 24, 30 })
            Trigger("note", x, "Note");
        Trigger("debris", 38, "Enkaz");
        Trigger("pistol", 46, "Tabanca");
        t.weaponInGround = Obj("pistolOnGround", 46);

        // The enemy's children are Armature (0), enemyWeapon (1) and noticeZone (2).
        var e = Obj("enemy", 62);
        e.tag = "Enemy";
        e.AddComponent<Animator>();
        e.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        Hand(e.transform);
        var ai = e.AddComponent<EnemyAI>();
        ai.weapon = Add<AudioSource>("enemyWeapon", e.transform).gameObject;
        ai.bulletprefab = enemyBullet;
        ai.bloodImage = blood;
        // A zone 16 wide at 62 overlaps the Character while |x − 62| < 8.5, that is for x between
        // 53.5 and 70.5.
        Trigger("noticeZone", 62, "Untagged", 16, e.transform).gameObject.AddComponent<NoticeEnemyAI>();

        // The finish panel is added without Faded, so it starts opaque at alpha 1, and the texts
        // and skip button start hidden.
        var f = Trigger("finish", 80, "Untagged").gameObject.AddComponent<Finish>();
        f.finishPanel = Add<CanvasGroup>("finishPanel", ui).gameObject;
        f.text1 = Faded<Text>("text1", ui);
        f.text2 = Faded<Text>("text2", ui);
        f.credits = Faded<Text>("credits", ui);
        f.btnskip = Faded<Button>("btnskip", ui);
    }

    /// <summary>
    /// The parent is set before the position, so x is a world position and the Transform stores it
    /// as an offset from the parent.
    /// </summary>
    static GameObject Obj(string name, float x = 0, Transform parent = null)
    {
        var g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent;
        g.transform.position = new Vector3(x, 0, 0);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Obj(name, 0, parent).AddComponent<T>();

    /// <summary>
    /// A CanvasGroup is faded directly; any other component gets a CanvasGroup added beside it.
    /// </summary>
    static T Faded<T>(string name, Transform parent) where T : Component, new()
    {
        var c = Add<T>(name, parent);
        (c as CanvasGroup ?? c.gameObject.AddComponent<CanvasGroup>()).alpha = 0;
        return c;
    }

    // Child 0/0/0: the hand that a shooter's bullets leave from, 1 above the body.
    static Transform Hand(Transform body)
    {
        var x = body.position.x;
        // The three levels start at the body's x; the hand is then raised 1, so bullets leave at y
        // 1.
        var hand = Obj("hand", x, Obj("spine", x, Obj("Armature", x, body).transform).transform).transform;
        hand.position += new Vector3(0, 1, 0);
        return hand;
    }

    /// <summary>
    /// The box is size wide along x and 2 by 2 across, and as a trigger it reports overlaps with
    /// any collider.
    /// </summary>
    static BoxCollider Trigger(string name, float x, string tag, float size = 2, Transform parent = null)
    {
        var g = Obj(name, x, parent);
        g.tag = tag;
        var b = g.AddComponent<BoxCollider>();
        b.isTrigger = true;
        b.size = new Vector3(size, 2, 2);
        return b;
    }
}
