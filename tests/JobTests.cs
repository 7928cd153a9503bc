using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, played through the example's scenes with typed commands.
/// </summary>
public class JobTests
{
    private static GameObject Canvas(string path) => Game.Find("Canvas").transform.Find(path).gameObject;

    [Fact]
    public void IntroVideoPlaysOnFirstLaunchOnly()
    {
        Game.Start(0, introSeen: false);
        Game.Run("wait 3");
        // On first launch the intro scene 8 plays, and openVideo is saved so that a later launch
        // skips it.
        Assert.Equal(8, Game.Scene);
        Assert.True(Game.Find("Image").GetComponent<Image>().color.a > 0.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("openVideo"));
        Game.Run("wait 1");
        Assert.Equal(0, Game.Scene);
        Game.Run("wait 1");
        // The second check shows that the hub stays loaded and the video does not start again.
        Assert.Equal(0, Game.Scene);
    }

    [Fact]
    public void HubSelectsLevelAndEasesCamera()
    {
        Game.Start(0);
        Game.Run("A");
        // With no saved choice, the selection starts at level 1, and A steps back from it,
        // wrapping round to 10.
        Assert.Equal(10, PlayerPrefs.GetInt("selectedLevel"));
        Game.Run("wait 2");
        Assert.True(Game.Find("Main Camera").transform.position.x > 50);
    }

    [Fact]
    public void SpaceEntersSelectedLevel()
    {
        Game.Start(0);
        // D moves the choice from level 1 to 2, which is why Space ends in scene 2.
        Game.Run("D", "wait 0.2", "Space");
        Assert.Equal(1, Game.Said("♪ UIAudio: PressKeyClip"));
        Assert.True(Canvas("Image (1)").activeSelf);
        Game.Run("wait 0.5");
        Assert.Equal(2, Game.Scene);
    }

    [Fact]
    public void SignsShowFinishedLevels()
    {
        Game.Start(0);
        PlayerPrefs.SetInt("level3", 1);
        // The scene is reloaded so that the signs read the level3 save written just above.
        Host.Load(0);
        Game.Run("wait 1");
        Transform three = Game.Find("Level 3").transform, one = Game.Find("Level 1").transform;
        Assert.Equal("<3>\nLevel3", three.Find("Text").GetComponent<Text>().text);
        Assert.Equal("—— 已完成 ——", three.Find("Text (1)").GetComponent<Text>().text);
        Assert.Equal("Material2", three.Find("GameObject (1)/Cube").GetComponent<MeshRenderer>().material.name);
        Assert.NotNull(three.Find("FinishedSparkles"));
        Assert.Equal("(按空格以开始)", one.Find("Text (1)").GetComponent<Text>().text);
        Assert.Equal("Material3", one.Find("GameObject (1)/Cube").GetComponent<MeshRenderer>().material.name);
        Assert.NotEqual(1f, one.position.y, 2);
    }

    [Fact]
    public void HubCubeSpinsBobsAndLightsUp()
    {
        Game.Start(0);
        Game.Run("wait 1");
        Transform cube = Game.Find("levelCube").transform;
        Assert.Equal(22.5f, cube.rotation.eulerAngles.y, 0);
        Assert.Equal(5f, cube.GetComponentInChildren<Light>().range, 0);
        Assert.Equal(1 + Mathf.Sin(Mathf.PI * 1.5f + 1) * 0.25f, cube.position.y, 1);
    }

    [Fact]
    public void EscapeOpensAndClosesPauseMenu()
    {
        Game.Start(1);
        Game.Run("Escape", "wait 1");
        Assert.True(Canvas("Image").activeSelf);
        Assert.True(Canvas("buttons/setCamera").activeSelf);
        Assert.True(Canvas("buttons").transform.localPosition.y < 60);
        Game.Run("W x30");
        // The player's z staying at 0 shows that movement keys are ignored while the menu is open.
        Assert.Equal(0f, Game.Player.z, 2);
        Game.Run("click continue", "wait 2");
        Assert.False(Canvas("buttons/continue").activeSelf);
        Assert.False(Canvas("Image").activeSelf);
    }

    [Fact]
    public void RestartReloadsLevel()
    {
        Game.Start(3);
        GameObject player = Game.Find("Player");
        Game.Run("Escape", "wait 0.5", "click restart", "wait 0.6");
        // The count is 2: one load from Start and one from the restart.
        Assert.Equal(2, Game.Said("scene 3 loaded"));
        // This uses == rather than Assert.Null, since a destroyed object only equals null through
        // Unity's overloaded operator.
        Assert.True(player == null);
    }

    [Fact]
    public void HomeGoesBackToHub()
    {
        Game.Start(3);
        Game.Run("Escape", "wait 0.5", "click home", "wait 0.6");
        Assert.Equal(1, Game.Said("♪ UIAudio: ExitClip"));
        Assert.Equal(0, Game.Scene);
    }

    [Fact]
    public void SlidersSetVolumes()
    {
        Game.Start(1);
        Game.Run("wait 0.1");
        Assert.Equal(1f, Game.Get<Slider>("BGMVolume").value);
        // These are the values before anything is saved: BGM at full and game volume at half.
        Assert.Equal(0.5f, Game.Get<Slider>("GameVolume").value);
        Game.Run("Escape", "wait 0.5", "slide GameVolume 0.3", "slide BGMVolume 0.7");
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("GameVolume"));
        Assert.Equal(0.7f, Game.Get<AudioSource>("AudioCenter").volume);
        // UIAudio takes the game slider as set, GameAudio half of it and GameAudio2 a quarter, so
        // 0.3 gives 0.3, 0.15 and 0.075.
        Assert.Equal(new[] { 0.3f, 0.15f, 0.075f }, new[] { "UIAudio", "GameAudio", "GameAudio2" }.Select(n => Game.Get<AudioSource>(n).volume));
        // The stream's source plays at twice the game slider, so 0.3 gives 0.6.
        Assert.Equal(0.6f, Game.Find("Stream").GetComponentInChildren<AudioSource>().volume, 3);
    }

    [Fact]
    public void EventsPlayTheirSounds()
    {
        Game.Start(0);
        Game.Run("Space", "wait 1");
        Assert.Equal(2, Game.Said("♪ AudioCenter: BGM"));
        EventCenter.Broadcast(EventType.AudioFall);
        Assert.Equal(1, Game.Said("♪ UIAudio: FallClip"));
        Assert.True(Game.Said("null摔落") > 0);
    }

    [Fact]
    public void SetCameraGlidesBack()
    {
        Game.Start(1);
        Game.Run("drag 0 2 2", "scroll 0.05", "wait 1");
        Assert.Equal(-8f, Game.Find("Main Camera").transform.localPosition.x, 1);
        Game.Run("Escape", "wait 0.5", "click setCamera", "wait 2");
        Assert.Equal(1, Game.Said("♪ UIAudio: PressKeyClip"));
        // setCamera returns the camera to its starting local position exactly, whatever the
        // earlier pan and zoom.
        Assert.Equal(new Vector3(0, -1, -35), Game.Find("Main Camera").transform.localPosition);
    }

    [Fact]
    public void PlayerCentredCameraFollowsPlayer()
    {
        Game.Start(1);
        Game.Run("Escape", "wait 0.5", "click playerCenter", "Escape", "D x60", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("playerCenter"));
        Transform rig = Game.Find("CameraRotate").transform;
        Assert.True(Vector3.Distance(Game.Player + Vector3.up, rig.position) < 0.05f);
        Assert.Equal(30f, rig.rotation.eulerAngles.x, 1);
        Assert.Equal(-12f, Game.Find("Main Camera").transform.localPosition.z, 1);
    }

    [Fact]
    public void DragPansAndWheelZoomsWithinLimits()
    {
        Game.Start(1);
        Game.Run("drag 1 -5 0", "scroll 1", "wait 2");
        Transform camera = Game.Find("Main Camera").transform;
        // An oversized drag and scroll stop at the limits, x = 10 for the pan and z = -10 for the
        // zoom.
        Assert.Equal(10f, camera.localPosition.x, 1);
        Assert.Equal(-10f, camera.localPosition.z, 1);
    }

    [Fact]
    public void QTurnsViewByFortyFiveDegrees()
    {
        Game.Start(1);
        Game.Run("Q", "Q", "wait 1");
        Vector3 angles = Game.Find("CameraRotate").transform.rotation.eulerAngles;
        Assert.Equal(45f, angles.y, 1);
        Assert.Equal(35.2f, angles.x, 1);
    }

    [Fact]
    public void OrbitCamerasTurnAndZoomWithinLimits()
    {
        Game.Start(10);
        Game.Run("drag 1 0 -50", "scroll 10", "wait 2");
        Vector3 target = Game.Find("Target").transform.position;
        Transform main = Game.Find("Main Camera").transform, orbit = Game.Find("Orbit Camera").transform;
        // The pitch stops at 90 degrees. The zoom brings the main camera onto the target but keeps
        // the orbit camera 10 units away.
        Assert.Equal(90f, main.rotation.eulerAngles.x, 1);
        Assert.Equal(0f, Vector3.Distance(main.position, target), 1);
        Assert.Equal(90f, orbit.rotation.eulerAngles.x, 1);
        Assert.Equal(10f, Vector3.Distance(orbit.position, target), 1);
    }

    [Fact]
    public void PlayerWalksRelativeToCamera()
    {
        Game.Start(1);
        Game.Run("E", "wait 1");
        // The key is held in Host.Keys across frames instead of being tapped once.
        Host.Keys.Add(KeyCode.W);
        Game.Run("wait 1");
        Assert.True(Game.Get<Animator>("Model").GetBool("Move"));
        Game.Run("LeftShift W x60", "wait 1");
        Assert.False(Game.Get<Animator>("Model").GetBool("Move"));
        // The player walks 3 plus 3 × 1.33 = 6.99 units on a heading 45 degrees off the z axis.
        // That gives x = -6.99 × 0.707 ≈ -4.94.
        Assert.Equal(-(3 + 3 * 1.33f) * Mathf.Sin(Mathf.PI / 4), Game.Player.x, 1);
        Assert.Equal(315f, Game.Find("Player").transform.rotation.eulerAngles.y, 0);
    }

    [Fact]
    public void GoalCompletesLevel()
    {
        Game.Start(1);
        Game.Run("W x300", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("level1"));
        Assert.Equal(1, Game.Said("♪ UIAudio: WinClip"));
        Assert.Equal("—— 关卡完成 ——", Canvas("buttons/complete").GetComponent<Text>().text);
        Assert.False(Canvas("buttons/continue").activeSelf);
        Game.Run("Escape", "wait 2");
        Assert.True(Canvas("buttons/restart").activeSelf);
        Assert.True(Game.Find("Complete").GetComponentInChildren<Light>().range > 5);
    }

    [Fact]
    public void HintShowsWhilePlayerStandsInIt()
    {
        Game.Start(1);
        Game.Run("S x70", "wait 1");
        Assert.Equal(1, Game.Said("♪ GameAudio2: PromptClip"));
        Assert.True(Canvas("panel").GetComponent<Animator>().GetBool("IsShow"));
        Assert.Equal(Game.Get<PromptTrigger>("PromptTrigger").Str, Canvas("panel/Text").GetComponent<Text>().text);
        Assert.True(Game.Find("PromptTrigger").GetComponentInChildren<Light>().range > 3);
        Game.Run("W x70", "wait 2");
        Assert.False(Canvas("panel").GetComponent<Animator>().GetBool("IsShow"));
        Assert.Equal(0f, Game.Find("PromptTrigger").GetComponentInChildren<Light>().range);
    }

    [Fact]
    public void FloatingMarkerShowsItsText()
    {
        Game.Start(1);
        Game.Run("wait 2");
        float low = Game.Find("Floating").transform.position.y;
        Game.Run("D x80", "wait 1");
        Assert.Equal(Game.Get<Floating>("Floating").str, Canvas("panel/Text").GetComponent<Text>().text);
        Assert.True(Canvas("panel").GetComponent<Animator>().GetBool("IsShow"));
        Assert.True(Game.Find("Floating").transform.position.y > low + 0.5f);
        Game.Run("A x80", "wait 6");
        Assert.False(Canvas("panel").GetComponent<Animator>().GetBool("IsShow"));
        Assert.Equal(low, Game.Find("Floating").transform.position.y, 1);
    }

    [Fact]
    public void PortalCarriesPlayerToItsPair()
    {
        Game.Start(1);
        Game.Run("S x240", "A x120", "W x60");
        // The clone appears at the paired portal's x of -14 before the player steps through.
        Assert.Equal(-14f, Host.Objects.Single(o => o.name == "PlayerClone" && o.activeSelf).transform.position.x, 1);
        Game.Run("W x30");
        Assert.Equal(1, Game.Said("♪ GameAudio2: TransferClip"));
        Assert.Equal(-14f, Game.Player.x, 1);
        Assert.True(Game.Player.y > 0.6f);
        // After the transfer, no active clone is left near the portal the player came out of.
        Assert.DoesNotContain(Host.Objects, o => o.name == "PlayerClone" && o.activeSelf && o.transform.position.x < -10);
    }

    [Fact]
    public void VacuumSlowsThenPushesPlayerOut()
    {
        Game.Start(1);
        Game.Run("A x90");
        Assert.True(Game.Get<PlayerController>("Player").Isvacuum);
        Assert.False(Game.Get<Rigidbody>("Player").useGravity);
        Game.Run("wait 1");
        Assert.Equal(1, Game.Said("♪ GameAudio: PopClip"));
        Assert.True(Game.Player.x > -3);
        Assert.False(Game.Get<PlayerController>("Player").Isvacuum);
    }

    [Fact]
    public void TouchingStreamTogglesForm()
    {
        Game.Start(1);
        Game.Run("D x200", "W x110");
        Assert.False(Game.Get<WavePassage>("WavePassage").IsWave);
        Assert.False(Game.Get<Animator>("Stream").GetBool("IsWave"));
        Assert.Equal(1, Game.Said("♪ UIAudio: CloseClip"));
        Assert.Equal(6f, Game.Get<WavePassage>("WavePassage").length, 1);
    }

    [Fact]
    public void WaveStreamPushesPlayer()
    {
        Game.Start(1);
        Game.Run("W x160", "D x200", "wait 0.3");
        Assert.True(Game.Get<PlayerController>("Player").IsWaving);
        Assert.True(Game.Player.z > 8.5f);
        WavePassage passage = Game.Get<WavePassage>("WavePassage");
        Assert.Equal("Wave", passage.tag);
        Assert.Equal(new Vector3(10, 0.5f, 9.5f), passage.transform.position);
        Assert.True(passage.transform.parent.Find("WaveEffect/Particles").GetComponent<ParticleSystem>().isPlaying);
        Assert.False(passage.transform.parent.Find("ParticleEffect/Particles").GetComponent<ParticleSystem>().isPlaying);
        WavePassage silent = new GameObject("Silent").AddComponent<WavePassage>();
        Game.Run("wait 0.1");
        Assert.Equal(new Vector3(0, 0, 3), silent.transform.localPosition);
    }

    [Fact]
    public void MirrorCutsStreamAndReflectsIt()
    {
        Game.Start(1);
        Game.Run("wait 3");
        Assert.Equal(3.5f, Game.Find("Stream (1)").GetComponentInChildren<WavePassage>().length, 2);
        WavePassage right = Game.Get<WavePassage>("PassageR");
        Assert.Equal(3f, right.length, 1);
        Assert.True(right.IsWave);
        Assert.True(right.trigger.enabled);
        Assert.False(Game.Get<WavePassage>("PassageL").trigger.enabled);
        Assert.Equal(1, Game.Said("♪ GameAudio: ReflectClip"));
    }

    [Fact]
    public void ParticleStreamBreaksFragileBlock()
    {
        Game.Start(1);
        Game.Run("D x200", "W x110", "wait 0.6");
        GameObject block = Game.Find("fragile");
        Assert.True(block.GetComponentInChildren<Animator>().GetBool("suffer"));
        Assert.Equal(1, Game.Said("♪ UIAudio: RuptureClip"));
        Assert.True(block != null);
        Game.Run("wait 0.3");
        // The block is still there at 0.6 s but destroyed by 0.9 s.
        Assert.True(block == null);
        Assert.Equal(new Vector3(10, 0.5f, 10), Game.Find("BreakEffect").transform.position);
    }

    [Fact]
    public void SpawnerBuildsCubesCyclesGravityAndKicks()
    {
        Game.Start(10);
        Game.Run("wait 0.1");
        Rigidbody[] cubes = Host.Objects.Where(o => o.name == "Cube").Select(o => o.GetComponent<Rigidbody>()).ToArray();
        // Each of the 200 cubes starts with drag 5, which is gone half a second later.
        Assert.Equal(200, cubes.Length);
        Assert.Equal(5f, cubes[0].drag);
        Game.Run("wait 0.5");
        Assert.Equal(0f, cubes[0].drag);
        Assert.Equal(new Vector3(0, -10, 0), Physics.gravity);
        Game.Run("wait 1");
        // Gravity flips from -10 to +10 on y as the spawner cycles it.
        Assert.Equal(new Vector3(0, 10, 0), Physics.gravity);
        Game.Get<ObjectSpawner>("ObjectSpawner").TimeScale = -1;
        Game.Run("wait 0.1");
        // A negative TimeScale leaves Time.timeScale at 0 rather than below it.
        Assert.Equal(0f, Time.timeScale);
        Vector3[] before = cubes.Select(c => c.velocity).ToArray();
        Game.Run("mouse 640 360");
        // Single throws unless exactly one cube was kicked by the click at the screen centre.
        int kicked = Enumerable.Range(0, 200).Single(i => cubes[i].velocity != before[i]);
        Vector3 away = (cubes[kicked].transform.position - Game.Find("Main Camera").transform.position).normalized;
        // The kick adds 20 units of velocity along the line from the camera through the cube.
        Assert.Equal(away * 20, cubes[kicked].velocity - before[kicked]);
    }

    [Fact]
    public void BreakEffectRemovesItself()
    {
        Game.Start(1);
        Game.Run("D x200", "W x110");
        // Polling in 0.05 s steps starts the clock within one step of the effect's spawn. That
        // places its removal between 2 and 2.2 s.
        while (Game.Find("BreakEffect") == null)
        {
            Game.Run("wait 0.05");
        }
        GameObject effect = Game.Find("BreakEffect");
        Game.Run("wait 2");
        Assert.True(effect != null);
        Game.Run("wait 0.2");
        Assert.True(effect == null);
    }
}
