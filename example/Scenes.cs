/*
 * Builds everything the game needs in code. Register hands Host the layer names, the asset builder
 * and one builder per build scene, and a scene's builder runs when that scene loads. MakeAssets
 * fills one ManagerVars resource with placeholder clips, effects, materials, camera poses and
 * clone objects. It also keeps the cube template in a static field that Playground later hands to
 * the spawner. Each scene builder but Video starts with CanvasAndAudio, then lays out its objects
 * with Make and Box, adding each game behaviour after the children it sits over. Positions use x
 * east, y up and z north.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The host's part that the Unity editor would hold: the assets, with blank placeholders for the
/// art, and the build's scenes, each built from code when it loads.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name becomes an empty AudioClip added to ManagerVars.Clips in this order, so a clip's
    /// list index is its place here, from CloseClip at 0 to WinClip at 13.
    /// </summary>
    private static readonly string[] clipNames =
    {
        "CloseClip", "OpenClip", "PopClip", "TransferClip", "ReflectClip", "ExitClip", "PressKeyClip",
        "BGM", "RuptureClip", "FallClip", "TimeClip", "BreakClip", "PromptClip", "WinClip"
    };
    /// <summary>
    /// Cube template set by MakeAssets and read by Playground; it stays null until the assets are
    /// made.
    /// </summary>
    private static GameObject cube;

    /// <summary>
    /// Registers the layers, the assets and the build scenes: 0 the hub, 1–10 the levels, 8 the
    /// intro video and 10 the physics playground.
    /// </summary>
    public static void Register()
    {
        // Layer names by index: 0 is Default and 1 is box; the cube template is put on layer 1.
        Host.Layers = new[] { "Default", "box" };
        Host.MakeAssets(MakeAssets);
        Host.AddScene("Assets/Scenes/Main.unity", Hub);
        for (int i = 1; i <= 10; i++)
        {
            // Copied on each pass because a C# for loop shares one variable across passes: a
            // lambda capturing i would see 11 whenever a level loads.
            int n = i;
            // Build index 8 gets OpenVideo.unity and every other index LevelN.unity, including
            // Level10.unity, whose builder is Playground; indices 1 to 7 and 9 use Level(n).
            Host.AddScene(n == 8 ? "Assets/Scenes/OpenVideo.unity" : "Assets/Scenes/Level" + n + ".unity", n == 8 ? Video : n == 10 ? Playground : () => Level(n));
        }
    }

    private static void MakeAssets()
    {
        // One ManagerVars holds all these shared assets and is registered under the resource name
        // CreatManagerVarsContainer.
        ManagerVars vars = ScriptableObject.CreateInstance<ManagerVars>();
        foreach (string clip in clipNames)
        {
            vars.Clips.Add(new AudioClip { name = clip });
        }
        // The break effect is effects[0] and carries DestorySelf itself. The four effects named
        // after it are effects[1] to effects[4], each an empty parent over a Particles child that
        // holds the ParticleSystem.
        GameObject breakEffect = new GameObject("BreakEffect");
        breakEffect.AddComponent<ParticleSystem>();
        breakEffect.AddComponent<DestorySelf>();
        vars.effects.Add(breakEffect);
        foreach (string name in new[] { "FinishedSparkles", "UnfinishedSparkles", "WaveEffect", "ParticleEffect" })
        {
            GameObject effect = new GameObject(name);
            Make("Particles", Vector3.zero, effect.transform).AddComponent<ParticleSystem>();
            vars.effects.Add(effect);
        }
        for (int i = 0; i < 4; i++)
        {
            // Material0 to Material3 at list indices 0 to 3.
            vars.materials.Add(new Material { name = "Material" + i });
        }
        for (int i = 0; i < 10; i++)
        {
            // CameraPose1 to CameraPose10 sit at x = 0, 6, …, 54, y 1, z −7. Pose n is 7 units
            // south of hub sign n, which Hub puts at x = (n−1)·6, z 0; for example pose 3 is at
            // (12, 1, −7) and sign 3 at (12, 1, 0).
            vars.cameraPoses.Add(Make("CameraPose" + (i + 1), new Vector3(i * 6, 1, -7)).transform);
        }
        // Plain empty objects with no components besides their transforms.
        vars.PlayerClone = new GameObject("PlayerClone");
        vars.ClonePoint = new GameObject("ClonePoint");
        Host.AddResource("CreatManagerVarsContainer", vars);

        // A solid unit box, not a trigger, tagged Object, on layer 1 and given a rigidbody with
        // drag 5.
        cube = Box("Cube", Vector3.zero, Vector3.one, false);
        cube.tag = "Object";
        cube.layer = 1;
        cube.AddComponent<Rigidbody>().drag = 5;
    }

    private static GameObject Make(string name, Vector3 localPosition, Transform parent = null, string tag = "Untagged")
    {
        // The parent is set before the local position, so the position is relative to the parent,
        // or world when there is none.
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    private static GameObject Box(string name, Vector3 localPosition, Vector3 size, bool trigger, Transform parent = null)
    {
        GameObject go = Make(name, localPosition, parent);
        // The size becomes the local scale, so children placed under a box have their offsets and
        // scale multiplied by it.
        go.transform.localScale = size;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// The pause menu's canvas and the sound hub, in every scene but the video.
    /// </summary>
    private static void CanvasAndAudio()
    {
        // Canvas tagged Canvas. The names below are what the click and slide commands look for:
        // continue, restart, home, setCamera and playerCenter as buttons, and BGMVolume and
        // GameVolume as sliders.
        Transform canvas = Make("Canvas", Vector3.zero, null, "Canvas").transform;
        GameObject back = Make("Image", Vector3.zero, canvas);
        // A fully transparent image whose child text holds the control hint.
        back.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        Make("Text", Vector3.zero, back.transform).AddComponent<Text>().text = "WASD 移动  Shift 加速  Q/E 旋转  Esc 暂停";
        Make("Image (1)", Vector3.zero, canvas).AddComponent<Image>().color = new Color(0, 0, 0, 0);
        GameObject panel = Make("panel", Vector3.zero, canvas);
        panel.AddComponent<Image>();
        panel.AddComponent<Animator>();
        Make("Text", Vector3.zero, panel.transform).AddComponent<Text>();
        Transform buttons = Make("buttons", Vector3.zero, canvas).transform;
        // complete is a Text, not a Button, so click cannot target it.
        Make("complete", Vector3.zero, buttons).AddComponent<Text>();
        foreach (string name in new[] { "continue", "restart", "home", "setCamera", "playerCenter" })
        {
            Make(name, Vector3.zero, buttons).AddComponent<Button>();
        }
        Make("BGMVolume", Vector3.zero, buttons).AddComponent<Slider>();
        Make("GameVolume", Vector3.zero, buttons).AddComponent<Slider>();
        // Added only after the whole canvas hierarchy exists.
        canvas.gameObject.AddComponent<CanvasController>();

        // AudioCenter has its own AudioSource plus three child sources, UIAudio, GameAudio and
        // GameAudio2, all made before the behaviour is added.
        GameObject audio = Make("AudioCenter", Vector3.zero);
        audio.AddComponent<AudioSource>();
        foreach (string name in new[] { "UIAudio", "GameAudio", "GameAudio2" })
        {
            Make(name, Vector3.zero, audio.transform).AddComponent<AudioSource>();
        }
        audio.AddComponent<AudioCenter>();
    }

    /// <summary>
    /// The hub: the camera with the level selection, a sign before each camera pose, and the cube.
    /// </summary>
    private static void Hub()
    {
        CanvasAndAudio();
        // Starts at (0, 1, −7), the same spot as CameraPose1.
        GameObject camera = Make("Main Camera", new Vector3(0, 1, -7), null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<GameController>();
        for (int n = 1; n <= 10; n++)
        {
            // Each sign has two texts half a unit apart, a Cube renderer one unit below, and a
            // levelCanvas holding its number.
            GameObject sign = Make("Level " + n, new Vector3((n - 1) * 6, 1, 0));
            Make("Text", Vector3.zero, sign.transform).AddComponent<Text>();
            Make("Text (1)", new Vector3(0, -0.5f, 0), sign.transform).AddComponent<Text>();
            Make("Cube", Vector3.zero, Make("GameObject (1)", new Vector3(0, -1, 0), sign.transform).transform).AddComponent<MeshRenderer>();
            sign.AddComponent<levelCanvas>().levelInt = n;
        }
        // One step west of sign 1, at x −6, with a child light of range 0.
        GameObject levelCube = Make("levelCube", new Vector3(-6, 1, 0));
        Make("Light", Vector3.zero, levelCube.transform).AddComponent<Light>().range = 0;
        levelCube.AddComponent<levelCube>();
    }

    private static void Video()
    {
        GameObject video = Make("OpenVideo", Vector3.zero);
        Make("Image", Vector3.zero, video.transform).AddComponent<Image>().color = new Color(0, 0, 0, 0);
        // Placeholder clip named Intro with length 3.
        video.AddComponent<VideoPlayer>().clip = new VideoClip { name = "Intro", length = 3 };
        video.AddComponent<OpenVideo>();
    }

    /// <summary>
    /// A level: the player starts at the origin, the camera looks north (W). South of the start is
    /// a hint, east a floating marker, west a vacuum zone, north the goal; north-east a stream runs
    /// into a fragile block; north-west a stream feeds a mirror (two streams in level 2);
    /// south-west a pair of portals.
    /// </summary>
    private static void Level(int n)
    {
        CanvasAndAudio();
        // The floor is 100 by 100, and its top face lies at y 0 because its centre is half a unit
        // down.
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100), false);
        // The player is a unit box centred at y 0.5, so it rests on the floor.
        GameObject player = Box("Player", new Vector3(0, 0.5f, 0), Vector3.one, false);
        player.tag = "Player";
        Rigidbody body = player.AddComponent<Rigidbody>();
        body.mass = 5;
        body.drag = 3;
        Make("Model", Vector3.zero, player.transform).AddComponent<Animator>();
        player.AddComponent<PlayerController>();
        GameObject rig = Make("CameraRotate", Vector3.zero);
        // The rig is tilted 35.2° down. Turned by that tilt, the camera's local (0, −1, −35) puts
        // it at about (0, 19.4, −29.2) in the world, facing north and down along the rig.
        rig.transform.rotation = Quaternion.Euler(35.2f, 0, 0);
        GameObject camera = Make("Main Camera", new Vector3(0, -1, -35), rig.transform, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMove>();
        rig.AddComponent<CameraRotate>();

        // Hint trigger 4 units south of the start, 2 units on each side, marked by a child light.
        GameObject prompt = Box("PromptTrigger", new Vector3(0, 0.5f, -4), new Vector3(2, 2, 2), true);
        Make("Mark", Vector3.zero, prompt.transform).AddComponent<Light>();
        prompt.AddComponent<PromptTrigger>().Str = "碰到光流可以切换波与粒子";
        // Floating sits 6 units east and raised to y 2, Vacuum 6 west, and the goal 16 north.
        GameObject floating = Box("Floating", new Vector3(6, 2, 0), new Vector3(4, 4, 4), true);
        Make("Light", Vector3.zero, floating.transform).AddComponent<Light>();
        floating.AddComponent<Floating>().str = "真空中无法行走";
        Box("Vacuum", new Vector3(-6, 0.5f, 0), new Vector3(3, 3, 3), true).AddComponent<Vacuum>();
        GameObject goal = Box("Complete", new Vector3(0, 1, 16), new Vector3(2, 2, 2), true);
        Make("Light", Vector3.zero, goal.transform).AddComponent<Light>();
        goal.AddComponent<Complete>();

        // Yaw 0 points this stream north; the fragile block stands 4 units further north, at z 10.
        Stream("Stream", new Vector3(10, 0.5f, 6), 0, true);
        GameObject block = Box("fragile", new Vector3(10, 0.5f, 10), Vector3.one, false);
        Make("Model", Vector3.zero, block.transform).AddComponent<Animator>();
        block.AddComponent<fragile>();

        // The mirror is 14 north and 10 west. Its passages use dir 0 to 3: F at yaw 0 faces north,
        // L at −90 west, R at 90 east and B at 180 south. Each starts with length 0 and IsOff set.
        GameObject mirror = Box("Mirror", new Vector3(-10, 0.5f, 14), Vector3.one, true);
        string[] sides = { "PassageF", "PassageL", "PassageR", "PassageB" };
        for (int i = 0; i < 4; i++)
        {
            WavePassage passage = Passage(sides[i], mirror.transform, i, new[] { 0, -90, 90, 180 }[i], true);
            passage.length = 0;
            passage.IsOff = true;
        }
        mirror.AddComponent<Mirror>();
        // Stream (1) sits 4 units north of the mirror, and yaw 180 turns it south, toward the
        // mirror.
        Stream("Stream (1)", new Vector3(-10, 0.5f, 18), 180, true);
        if (n == 2)
        {
            // Only level 2 adds this second feed, 4 units west of the mirror, turned east by yaw
            // 90 and starting with wave false.
            Stream("Stream (2)", new Vector3(-14, 0.5f, 14), 90, false);
        }

        // The portals stand 8 units apart at z −8, at x −6 and −14, each linked to the other. A
        // centre at y 1.5 with height 3 puts their bottoms on the floor.
        Potral anode = Portal("Potral", new Vector3(-6, 1.5f, -8), false);
        Potral cathode = Portal("Potral (1)", new Vector3(-14, 1.5f, -8), true);
        anode.anotherPotral = cathode;
        cathode.anotherPotral = anode;
    }

    /// <summary>
    /// A stream of length 6 turned by yaw: touching its box toggles the form. Its passage's
    /// kinematic body lets it touch mirrors and fragile blocks.
    /// </summary>
    private static void Stream(string name, Vector3 position, float yaw, bool wave)
    {
        // The trigger box holds the Animator, its child Cube holds the kinematic Rigidbody, and
        // under that comes the WavePassage; WaveParticle is added last.
        GameObject stream = Box(name, position, Vector3.one, true);
        stream.transform.rotation = Quaternion.Euler(0, yaw, 0);
        stream.AddComponent<Animator>();
        GameObject cube = Make("Cube", Vector3.zero, stream.transform);
        cube.AddComponent<Rigidbody>().isKinematic = true;
        Passage("WavePassage", cube.transform, 0, 0, wave).length = 6;
        stream.AddComponent<WaveParticle>();
    }

    private static WavePassage Passage(string name, Transform parent, int dir, float yaw, bool wave)
    {
        // A trigger unit box under parent, turned by yaw in the parent's frame; its AudioSource is
        // added before the WavePassage.
        GameObject go = Box(name, Vector3.zero, Vector3.one, true, parent);
        go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        go.AddComponent<AudioSource>();
        WavePassage passage = go.AddComponent<WavePassage>();
        passage.dir = dir;
        passage.IsWave = wave;
        return passage;
    }

    /// <summary>
    /// Both portals of a pair face south, so a player walking north through one goes on north out
    /// of the other.
    /// </summary>
    private static Potral Portal(string name, Vector3 position, bool cathode)
    {
        GameObject go = Box(name, position, new Vector3(2, 3, 1), true);
        // Yaw 180 turns the portal's forward to −z, which is south.
        go.transform.rotation = Quaternion.Euler(0, 180, 0);
        Potral portal = go.AddComponent<Potral>();
        portal.IsCathode = cathode;
        portal.minUpSpeed = 5;
        return portal;
    }

    /// <summary>
    /// The physics playground: the spawner's cubes on a floor under two orbiting cameras.
    /// </summary>
    private static void Playground()
    {
        CanvasAndAudio();
        // 40 by 40, centred on the same x 4.5, z 0.5 column as Target.
        Box("Floor", new Vector3(4.5f, -0.5f, 0.5f), new Vector3(40, 1, 40), false);
        Transform target = Make("Target", new Vector3(4.5f, 2, 0.5f)).transform;
        GameObject camera = Make("Main Camera", new Vector3(4.5f, 12, -18), null, "MainCamera");
        // Looking from (4.5, 12, −18) at (4.5, 2, 0.5) gives a view straight north tilted about
        // 28.4° down.
        camera.transform.LookAt(target.position);
        camera.AddComponent<Camera>();
        camera.AddComponent<MouseCmera>().target = target;
        // Faces the target from the north side, at yaw 180 and about 27.2° down; it carries only
        // MouseCmera1 and no Camera component.
        GameObject orbit = Make("Orbit Camera", new Vector3(4.5f, 12, 20));
        orbit.transform.LookAt(target.position);
        orbit.AddComponent<MouseCmera1>().target = target;
        ObjectSpawner spawner = Make("ObjectSpawner", Vector3.zero).AddComponent<ObjectSpawner>();
        // Needs MakeAssets to have run first, or the spawner gets a null cube.
        spawner.cube = cube;
        spawner.Force = 20;
        spawner.gravity = new Vector3(0, -10, 0);
    }
}
