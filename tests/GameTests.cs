/*
 * Plays the example's scenes through Program.Run, exactly as typed commands, and checks the
 * results on the stubbed engine objects. The constructor reboots the menu before every test, so
 * each test starts from scene 0; the engine's state is static and shared, which is why parallel
 * runs are switched off. Sounds are recorded into heard by replacing the AudioSource hook, and
 * Heard counts them. The helpers read the level's Canvas by the child order that Program.Level
 * creates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, played on the example's scenes as a player plays them; then the rules they rest on.
public class GameTests
{
    /// <summary>
    /// Names of the objects whose sound started since the constructor, in order; one test clears it
    /// partway through.
    /// </summary>
    readonly List<string> heard = new();

    public GameTests()
    {
        Program.Boot();
        // The hook is set after Boot, so the menu song that starts while Boot builds the scene is
        // never recorded.
        AudioSource.started = a => heard.Add(a.gameObject.name);
    }

    /// <summary>
    /// Each line must be accepted by Run, and a rejected line fails the test with the line as its
    /// message.
    /// </summary>
    static void Play(params string[] lines)
    {
        foreach (var line in lines)
            Assert.True(Program.Run(line), line);
    }

    /// <summary>
    /// The fade lasts about a second: at 0.5 s the menu is still loaded, and by 1.1 s the level is.
    /// "wait 1.2" covers that.
    /// </summary>
    static void StartLevel() => Play("click toStartGame", "wait 1.2");
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Indices follow Program.Level's order: 0 pressE, 1 pressF, 2 note1, 3 subtitle, 4 note2, 5
    /// note3, 6 note4, 7 pressEPistol. They mean other things in the menu.
    /// </summary>
    static GameObject Ui(int child) => GameObject.Find("Canvas").transform.GetChild(child).gameObject;
    static Text Subtitle => Ui(3).GetComponent<Text>();
    static GameObject Character => GameObject.Find("Character");
    static float X => Character.transform.position.x;
    /// <summary>
    /// True only while the shoot state started by Play has not yet run out.
    /// </summary>
    static bool Shooting(GameObject g) => g.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Armature|Shoot");
    int Heard(string name) => heard.Count(n => n == name);

    [Fact]
    public void MusicSettingSwitchesTheMenuSong()
    {
        var m = Get<MainMenuScript>("MainMenu");
        Assert.True(m.soundOn.selected && m.musicOn.selected && !m.soundOff.selected && !m.musicOff.selected);
        Play("click musicOffClick");
        Assert.False(Get<AudioSource>("mainmenusong").isPlaying);
        Play("click musicOnClick");
        Assert.True(Get<AudioSource>("mainmenusong").isPlaying);
    }

    [Fact]
    public void SoundEffectsSettingSwitchesTheLevelsSources()
    {
        var sources = new[] { "Sandstorm", "weirdnoise", "paper", "ambient" };
        Play("click soundOffClick");
        StartLevel();
        // With sound effects off, the note still opens at x 8, but "paper" is never heard, because
        // a disabled AudioSource does not start.
        Assert.All(sources, n => Assert.False(Get<AudioSource>(n).enabled));
        Play("d 2", "e");
        Assert.True(Ui(2).activeSelf);
        Assert.Equal(0, Heard("paper"));
        // The second half reloads the menu to check that turning sound back on leaves a newly
        // loaded level's sources enabled.
        Program.Boot();
        Play("click soundOffClick", "click soundOnClick");
        StartLevel();
        Assert.All(sources, n => Assert.True(Get<AudioSource>(n).enabled));
    }

    [Fact]
    public void SettingsPanelTakesTheMenusPlace()
    {
        Play("click toSettings");
        Assert.True(GameObject.Find("settingsPanel") != null && GameObject.Find("menuPanel") == null);
        Play("click backToMenu");
        Assert.True(GameObject.Find("settingsPanel") == null && GameObject.Find("menuPanel") != null);
    }

    [Fact]
    public void StartGameFadesInThenLoadsTheLevel()
    {
        Play("click toStartGame", "wait 0.5");
        // The range allows for frame rounding halfway through the fade.
        Assert.InRange(Get<CanvasGroup>("girisPaneli").alpha, 0.4f, 0.8f);
        Assert.Equal(0, SceneManager.scene);
        Play("wait 0.6");
        Assert.Equal(1, SceneManager.scene);
    }

    [Fact]
    public void ExitQuits()
    {
        Play("click exitGame");
        Assert.True(Application.quit);
    }

    [Fact]
    public void WalkingMovesAndTurnsTheCharacterWithItsFootsteps()
    {
        StartLevel();
        var c = Character;
        Play("d 1");
        // 50 frames × 0.02 s × speed 4 = 4 units.
        Assert.InRange(X, 3.9f, 4.1f);
        Assert.True(c.GetComponent<Animator>().GetBool("Running") && c.GetComponent<AudioSource>().enabled);
        Assert.True(c.transform.forward.x > 0.9f && Camera.main.transform.position.x > 2);
        Play("wait 0.1");
        Assert.False(c.GetComponent<Animator>().GetBool("Running") || c.GetComponent<AudioSource>().enabled);
        Play("a 0.5");
        // Walking back for half a second goes from 4 to 2, and the Character turns to −x.
        Assert.InRange(X, 1.9f, 2.1f);
        Assert.True(c.transform.forward.x < -0.9f);
    }

    [Fact]
    public void IntroSpeaksWhileTheBlackFadesOut()
    {
        StartLevel();
        // The finish panel doubles as the black that fades out at the level's start.
        Assert.True(Subtitle.enabled && Get<CanvasGroup>("finishPanel").alpha < 1);
        Assert.Equal("What is this place?", Subtitle.text);
        Play("wait 2");
        Assert.Equal("Where am i?", Subtitle.text);
        Assert.Null(GameObject.Find("finishPanel"));
        Play("wait 3");
        Assert.False(Subtitle.enabled);
    }

    [Fact]
    public void NoteShowsItsPromptOpensAndClosesToSubtitles()
    {
        StartLevel();
        Play("d 2");
        Assert.True(Ui(0).activeSelf);
        // At x 10 the Character is 2 from the note at 8, beyond the 1.5 overlap, so the prompt
        // goes; walking back 0.5 s returns to 8.
        Play("d 0.5");
        Assert.False(Ui(0).activeSelf);
        Play("a 0.5", "e");
        Assert.True(Ui(2).activeSelf && !Ui(0).activeSelf);
        Assert.Equal(1, Heard("paper"));
        Play("click closeNote");
        Assert.False(Ui(2).activeSelf);
        Assert.Equal("Oh, something is wrong.", Subtitle.text);
    }

    [Fact]
    public void NotesOpenInTurnAndTheSandstormLastsFromTheThirdToTheFourth()
    {
        StartLevel();
        var c = Character;
        var cam = Camera.main.transform;
        // Each "d 2" covers 8 units at speed 4, reaching the notes at 8 and then 16.
        Play("d 2", "e", "d 2", "e");
        Assert.True(Ui(4).activeSelf && !Ui(5).activeSelf);
        Play("d 2", "e");
        Assert.True(Ui(5).activeSelf && Get<AudioSource>("Sandstorm").isPlaying);
        Assert.True(cam.GetChild(0).GetComponent<ParticleSystem>().isPlaying && cam.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal((3f, 0.8f), (c.GetComponent<Animations>().speed, c.GetComponent<Animator>().speed));
        // During the sandstorm, speed 3 makes this "d 2" cover 6 units, from 24 exactly to the
        // fourth note at 30.
        Play("d 2", "e");
        Assert.True(Ui(6).activeSelf && !Get<AudioSource>("Sandstorm").isPlaying);
        Assert.False(cam.GetChild(0).GetComponent<ParticleSystem>().isPlaying || cam.GetChild(1).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal((4f, 1f), (c.GetComponent<Animations>().speed, c.GetComponent<Animator>().speed));
        Play("click closeNote");
        Assert.Equal("Seems to they regretted it.", Subtitle.text);
    }

    [Fact]
    public void DebrisSpeaksOnce()
    {
        StartLevel();
        // With no note opened, speed stays 4: 9.5 s × 4 = 38, the debris.
        Play("d 9.5");
        Assert.True(Ui(1).activeSelf);
        Play("f", "f");
        Assert.Equal(1, Heard("garbage"));
        Assert.False(Ui(1).activeSelf);
        Assert.Equal("There's nothing here, just what's left.", Subtitle.text);
        Play("wait 3");
        Assert.False(Subtitle.enabled);
    }

    [Fact]
    public void KeysDoNothingWhereTheScriptsRefuseThem()
    {
        StartLevel();
        // E, F and Space come before their objects are reached; the Character then walks past the
        // second note at 16 and the debris at 38 without a key, and fires Space at the pistol
        // without taking it.
        Play("e", "f", "space", "d 2", "e", "e", "d 9.5", "space");
        Assert.Equal((1, 0), (Heard("paper"), Heard("garbage")));
        Assert.False(Ui(4).activeSelf || Shooting(Character));
        Assert.NotNull(GameObject.Find("pistolOnGround"));
    }

    [Fact]
    public void PistolIsTakenAndFiredFromTheHandWhileTheCharacterStands()
    {
        StartLevel();
        // 11.5 s × 4 = 46, where the pistol lies.
        Play("d 11.5");
        Assert.True(Character.GetComponent<TakeWeapon>().enabled && Ui(7).activeSelf);
        Play("e");
        Assert.Equal(1, Heard("pistolswap"));
        Assert.True(GameObject.Find("pistolInHand") != null && Get<Text>("pressSpace").enabled);
        Assert.Null(GameObject.Find("pistolOnGround"));
        // The second Space falls inside the first shot, and the Character does not move while
        // shooting.
        Play("space", "space", "d 0.5");
        Assert.True(Shooting(Character));
        Assert.InRange(X, 45.9f, 46.1f);
        Assert.Equal(1, Heard("pistolInHand"));
        var bullet = GameObject.Find("Bullet(Clone)").transform.position;
        Assert.True(bullet.y == 1 && bullet.x > 47);
        // After the shot runs out, walking 0.5 s moves 2 units to 48, and Space fires again.
        Play("wait 0.6", "d 0.5", "space", "wait 0.5");
        Assert.InRange(X, 47.9f, 48.1f);
        Assert.Equal(2, Heard("pistolInHand"));
    }

    [Fact]
    public void ShotEnemyDiesAndDropsItsColliderAndNoticeZone()
    {
        StartLevel();
        // The bullet from 46 reaches the enemy at 62 within the second.
        Play("d 11.5", "e", "space", "wait 1");
        var e = GameObject.Find("enemy");
        Assert.True(e.GetComponent<Animator>().GetBool("Died") && !e.GetComponent<BoxCollider>().enabled);
        Assert.Null(e.GetComponent<EnemyAI>());
        Assert.Null(e.transform.GetChild(2).GetComponent<NoticeEnemyAI>());
        // At 56 the Character is inside what was the zone, but no shot follows.
        Play("d 2.5", "wait 1");
        Assert.Equal(0, Heard("enemyWeapon"));
    }

    [Fact]
    public void DeathEndsTheEnemysShooting()
    {
        StartLevel();
        Play("d 11.5", "e", "d 2", "wait 3", "space", "wait 1");
        // Only shots after this point count.
        heard.Clear();
        Play("wait 4");
        Assert.Equal(0, Heard("enemyWeapon"));
    }

    [Fact]
    public void EnemyTurnsAndShootsWhileTheCharacterStaysInItsZone()
    {
        StartLevel();
        // 13.5 s × 4 = 54, just inside the zone that starts at 53.5.
        Play("d 13.5");
        var e = GameObject.Find("enemy");
        Assert.True(e.transform.forward.x < -0.9f && Shooting(e));
        Play("wait 0.35");
        Assert.NotNull(GameObject.Find("EnemyBullet(Clone)"));
        Assert.Equal(1, Heard("enemyWeapon"));
        Play("wait 0.5");
        Assert.True(Get<CanvasGroup>("bloodImage").alpha > 0);
        Play("wait 2.5");
        Assert.Equal(2, Heard("enemyWeapon"));
        // Walking back 1 s reaches 50, outside the zone, and no further shots come.
        Play("a 1", "wait 6");
        Assert.Equal(2, Heard("enemyWeapon"));
    }

    [Fact]
    public void TankShotsComeAfter25Then15Then45SecondsAndAgain()
    {
        StartLevel();
        // Each shot is checked half a second before and after its moment: 25, 40 and 85 s after
        // StartLevel, then shot1 again at 110 s.
        foreach (var (wait, shot, count) in new[] { ("24.5", "shot1", 0), ("0.5", "shot1", 1), ("14.5", "shot2", 0), ("0.5", "shot2", 1),
            ("44.5", "shot3", 0), ("0.5", "shot3", 1), ("25", "shot1", 2) })
        {
            Play("wait " + wait);
            Assert.Equal(count, Heard(shot));
        }
    }

    [Fact]
    public void FinishRollsTheCreditsAndSkipsToTheMenu()
    {
        StartLevel();
        // 20 s × 4 = 80, the finish.
        Play("d 20");
        Assert.Equal(1, Heard("finishmusic"));
        Assert.False(Get<AudioSource>("ambient").isPlaying || Camera.main.GetComponent<CreatingTankNoises>().enabled);
        Assert.True(Get<CanvasGroup>("finishPanel").alpha > 0);
        Play("wait 3");
        Assert.Equal((1f, 0f), (Get<CanvasGroup>("text1").alpha, Get<CanvasGroup>("text2").alpha));
        Play("wait 5");
        Assert.Equal((0f, 1f), (Get<CanvasGroup>("text1").alpha, Get<CanvasGroup>("text2").alpha));
        Play("wait 18");
        Assert.True(Get<CanvasGroup>("btnskip").alpha > 0 && Get<Text>("credits").transform.position.y > 0);
        // Skipping loads scene 0, the menu, at the end of the click's frame.
        Play("click skipCredits");
        Assert.Equal(0, SceneManager.scene);
    }
}
