/*
 * Plays the game through Program.Start, which loads a scene, and Program.Play, which runs one
 * typed line such as "30 wait", "g" or a fire command. The tests then check positions, counters,
 * animator flags and recorded clip names. The static helpers build shared starting points: Level
 * loads a scene and returns its player, WithFour walks Katie to four electrons, and WithEight
 * takes her into the switch for eight. Tests read and change static state such as
 * AudioSource.played and Engine.objects, so parallel runs are turned off for the assembly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the game does, played on the example's scenes with its typed input.</summary>
public class GameplayTests {

    /// <summary>
    /// Clears the recorded clips after loading, so sound assertions only see clips from the test's
    /// own steps; the player is found by its "Player" tag, not by name.
    /// </summary>
    internal static PlayerController Level(string scene = "Level_1") {
        Program.Start(scene);
        AudioSource.played.Clear();
        return GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    /// <summary>
    /// Every line must be accepted by Program.Play; a rejected line fails the test with that line
    /// as the message, which names the step that broke.
    /// </summary>
    internal static void Play(params string[] lines) {
        foreach (string line in lines) Assert.True(Program.Play(line), line);
    }

    internal static T Get<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Reads a non-public instance field by name through reflection, such as an enemy's
    /// caught-electron stack; a misspelt name makes GetField return null and the call throws.
    /// </summary>
    internal static T Field<T>(object script, string name) =>
        (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);

    /// <summary>
    /// Takes every object in Engine.objects that carries an ElektronController, whoever holds it,
    /// so a change in the total shows electrons being created rather than moved between stacks.
    /// </summary>
    internal static ElektronController[] Electrons() =>
        Engine.objects.Select(o => o.GetComponent<ElektronController>()).Where(e => e != null).ToArray();

    internal static void MoveTo(Component thing, float x, float y) => thing.transform.position = new Vector3(x, y, 0);

    internal static bool Played(string clip) => AudioSource.played.Any(c => c.name == clip);

    /// <summary>The typed line that fires at a world point, from where the camera is now.</summary>
    internal static string FireAt(float x, float y) {
        // Maps the world point to screen numbers centred on 400, 300 at 60 per world unit: with
        // the camera at (10, 0), FireAt(12, 1) gives "fire 520 360".
        Vector3 cam = Camera.main.transform.position;
        return $"fire {400 + (x - cam.x) * 60} {300 + (y - cam.y) * 60}";
    }

    /// <summary>Walks right through the four electrons: Katie with 4, the count where G still switches.</summary>
    internal static PlayerController WithFour() {
        PlayerController player = Level();
        // The count is asserted here, so every test built on this helper fails at this point if
        // the walk stops collecting four.
        Play("60 right", "30 wait");
        Assert.Equal(4, player._electronCounter);
        AudioSource.played.Clear();
        return player;
    }

    /// <summary>Katie with four walks into the AndrewSwitch and comes out as Andrew with eight.</summary>
    internal static PlayerController WithEight() {
        PlayerController player = WithFour();
        // Thirty frames at x = 25 let the switch add the four electrons that lift the stack to
        // eight.
        MoveTo(player, 25, 0.5f);
        Play("30 wait");
        Assert.Equal(8, player.electronStack.Count);
        return player;
    }

    [Fact]
    public void TheAxisMovesThePlayerAtMostFiveAndTurnsIt() {
        PlayerController player = Level();
        Play("10 right");
        // Precision 2 rounds both values to two decimals, so ten frames right must end at 1.00.
        Assert.Equal(1, player.transform.position.x, 2);
        Assert.True(player.facingRight);
        Play("3 left");
        Assert.False(player.facingRight);
        Assert.Equal(-1, player.transform.localScale.x);
    }

    [Fact]
    public void KatieJumpsOnTheGroundAndOnceMoreInTheAir() {
        PlayerController player = Level();
        Play("jump", "10 wait");
        Assert.True(player.transform.position.y > 1.5f);
        Play("jump", "5 wait");
        Assert.True(player.playerRigidbody.velocity.y > 5);
        // The exact list shows that the ground jump and the air jump use different clips and that
        // nothing else played.
        Assert.Equal(new[] { "jump", "double jump" }, AudioSource.played.Select(c => c.name));
    }

    [Fact]
    public void GSwitchesTheFormAndTellsTheAnimator() {
        PlayerController player = WithFour();
        Animator animator = player.GetComponent<Animator>();
        Assert.True(animator.GetBool("Grounded"));
        // With four electrons neither form is forced, so G alone decides; the wait lets the
        // animator take the new flags.
        Play("g", "wait");
        Assert.False(player.isKatie);
        Assert.False(animator.GetBool("isKatie"));
        Assert.True(animator.GetBool("KatieTransition"));
        Play("g", "wait");
        Assert.True(animator.GetBool("isKatie") && animator.GetBool("AndrewTransition"));
        Assert.Equal(new[] { "to Andrew", "to Katie" }, AudioSource.played.Select(c => c.name));
        Play("jump", "5 wait");
        Assert.True(animator.GetFloat("vSpeed") > 0);
    }

    [Fact]
    public void ACollectedElectronIsCountedAndTrailsOrOrbits() {
        PlayerController player = Level();
        Play("25 right");
        Assert.Equal(2, player._electronCounter);
        Assert.Equal(2, player.electronStack.Count);
        ElektronController electron = player.electronStack.Peek();
        Play("60 wait");
        // Facing right, the top electron ends more than half a unit behind the player; turning
        // round moves it to the other side.
        Assert.True(electron.transform.position.x < player.transform.position.x - 0.5f);
        Play("left", "100 wait");
        Assert.True(electron.transform.position.x > player.transform.position.x + 0.5f);
        Play("30 right", "g", "30 wait");
        Assert.False(player.isKatie);
        // As Andrew the electron orbits; the cast to Vector2 drops z, so the 0.81 radius is
        // measured in the plane.
        Assert.Equal(0.81f, ((Vector2)(electron.transform.position - player.transform.position)).magnitude, 2);
    }

    [Fact]
    public void AndrewShootsAtTheMouseAndTheElectronComesBackUncounted() {
        PlayerController player = WithFour();
        Play("g", "100 wait", FireAt(player.transform.position.x, 6), "wait");
        // The shot is found by its flag, since once fired it is no longer on the player's stack.
        ElektronController shot = Electrons().First(e => e._wasShotByPlayer);
        Assert.Equal(3, player.electronStack.Count);
        Play("10 wait");
        Assert.True(shot.transform.position.y > player.transform.position.y + 1);
        Play("80 wait");
        Assert.Equal(4, player.electronStack.Count);
        Assert.True(shot._isFollowingPlayer);
        // The counter stays 4 throughout, so the player's own shot lowers only the stack.
        Assert.Equal(4, player._electronCounter);
    }

    [Fact]
    public void AnElectronThatHitsAnEnemyOrbitsItAndLowersTheCount() {
        PlayerController player = WithEight();
        EnemyScript cylinder = Get<EnemyScript>("Cylinder");
        MoveTo(player, 51, 0.5f);
        Play("100 wait", FireAt(55, 0.5f), "20 wait");
        Assert.Equal(7, player._electronCounter);
        // Single fails if the cylinder caught none or more than one, so exactly this shot was
        // captured.
        ElektronController caught = Field<Stack<ElektronController>>(cylinder, "_electronStack").Single();
        Assert.Equal(0.81f, ((Vector2)(caught.transform.position - cylinder.transform.position)).magnitude, 2);
        Assert.True(Played("hit"));
        // The same capture through a trigger collider.
        cylinder.GetComponent<Rigidbody2D>().gravityScale = 0;
        cylinder.GetComponent<BoxCollider2D>().isTrigger = true;
        Play(FireAt(55, 0.5f), "20 wait");
        Assert.Equal(6, player._electronCounter);
        Assert.Equal(6, player.electronStack.Count);
        Assert.True(Played("slurp"));
    }

    [Fact]
    public void TheEnemyFollowsStopsAndFiresBackWhatItCaught() {
        PlayerController player = WithEight();
        EnemyScript enemy = Get<EnemyScript>("Enemy");
        MoveTo(player, 38.5f, 0.5f);
        Play("5 wait");
        Assert.Equal(EnemyScript.enemyStates.FOLLOW, enemy.enemyState);
        Play("40 wait");
        Assert.Equal(EnemyScript.enemyStates.SHOOT, enemy.enemyState);
        Play(FireAt(enemy.transform.position.x, 0.5f), "20 wait");
        Assert.Equal(7, player._electronCounter);
        // The return time is not fixed, so frames are stepped one at a time, up to 120, until the
        // enemy's shot has put the electron back on the player's stack.
        for (int i = 0; i < 120 && player.electronStack.Count < 8; i++) Play("wait");
        Assert.True(Played("enemy shot"));
        Assert.Equal(8, player._electronCounter);
        // Fired again at once, within a second of the enemy's shot, it still comes back to the player.
        Play(FireAt(player.transform.position.x, 6), "100 wait");
        Assert.Equal(8, player.electronStack.Count);
        Assert.Equal(8, player._electronCounter);
    }

    [Fact]
    public void AWallLetsItsFormThroughAndBouncesTheOther() {
        PlayerController player = WithFour();
        MoveTo(player, 20.5f, 0.5f);
        Play("g", "20 right");
        Assert.True(Played("bounce"));
        Assert.True(player.transform.position.x < 21.3f);
        Play("g", "20 right");
        Assert.True(Played("pass"));
        Assert.True(player.transform.position.x > 22.3f);
        // Turned Andrew, the wall is solid again on the way back.
        AudioSource.played.Clear();
        Play("g", "30 left");
        Assert.True(player.transform.position.x > 22.2f);
        Assert.True(Played("bounce"));
    }

    [Fact]
    public void TheAndrewSwitchFillsKatieUpToTheMaximum() {
        PlayerController player = WithFour();
        int electrons = Electrons().Length;
        // With the maximum lowered to the current four, the switch has nothing to add, so the
        // electron total must not change.
        player.maxElectrons = 4;
        MoveTo(player, 25, 0.5f);
        Play("30 wait");
        Assert.Equal(electrons, Electrons().Length);
        // Stepping away to x = 30 and back makes the switch act a second time, now with room for
        // four more.
        MoveTo(player, 30, 0.5f);
        player.maxElectrons = 8;
        Play("30 wait");
        MoveTo(player, 25, 0.5f);
        Play("30 wait");
        Assert.Equal(electrons + 4, Electrons().Length);
        Assert.Equal(8, player._electronCounter);
        Assert.Equal(8, player.electronStack.Count);
        Assert.False(player.isKatie);
    }

    [Fact]
    public void ZonesSetTheRespawnKillAndChangeLevel() {
        PlayerController player = Level();
        // One frame after being put at x = -6, the player is back at the level start, x = 0 to one
        // decimal.
        MoveTo(player, -6, 0.5f);
        Play("wait");
        Assert.Equal(0, player.transform.position.x, 1);
        // Touching x = 7 moves the respawn point there, so the next death returns the player to 7.
        MoveTo(player, 7, 0.5f);
        Play("5 wait");
        MoveTo(player, -6, 0.5f);
        Play("5 wait");
        Assert.Equal(7, player.transform.position.x, 0);
        MoveTo(player, 63, 0.5f);
        Play("2 wait");
        Assert.Equal("Level_2", Engine.sceneName);
        // The level change replaces the scene, so the player is looked up again instead of reusing
        // the old reference.
        MoveTo(GameObject.FindGameObjectWithTag("Player").transform, 63, 0.5f);
        Play("2 wait");
        Assert.Equal("Level_3", Engine.sceneName);
    }

    [Fact]
    public void TheHudShowsTheCountOrTheAnimatedFour() {
        PlayerController player = Level();
        UIController hud = Get<UIController>("HUD");
        Play("25 right");
        Assert.Equal("2", hud.currentElectrons.sprite.name);
        Assert.False(hud.animatedFour.activeSelf);
        Play("40 right");
        Assert.True(hud.animatedFour.activeSelf);
        Assert.False(hud.currentElectrons.enabled);
    }

    [Fact]
    public void TheCameraFollowsAndTheBackgroundsMoveByDepth() {
        PlayerController player = Level();
        Play("30 right", "100 wait");
        Vector3 camera = Camera.main.transform.position;
        Assert.Equal(player.transform.position.x, camera.x, 1);
        Assert.Equal(-10, camera.z);
        float near = GameObject.Find("Near background").transform.position.x, far = GameObject.Find("Far background").transform.position.x;
        // Each frame takes smoothing * deltaTime = 2% of the step, times the depth: 1 and 2.
        Assert.Equal(-0.02f * camera.x, near, 3);
        Assert.Equal(-0.04f * camera.x, far, 3);
    }

    [Fact]
    public void TheMainMenuButtons() {
        Program.Start("MainMenu");
        Image start = Get<Image>("Start");
        Play("hover Start");
        Assert.Equal("hover", start.sprite.name);
        Play("unhover Start", "click Settings", "click Credits");
        Assert.Equal("normal", start.sprite.name);
        Assert.NotNull(GameObject.Find("Settings panel"));
        Assert.NotNull(GameObject.Find("Credits panel"));
        // A second click closes the panel; GameObject.Find returns only active objects, so null
        // means it is hidden or gone.
        Play("click Settings");
        Assert.Null(GameObject.Find("Settings panel"));
        // A button without an Image still gets its sound.
        AudioSource.played.Clear();
        Get<MainMenuScript>("Menu").HoverOverButton(new GameObject("Bare button"));
        Assert.True(Played("over"));
        Play("click Start");
        Assert.Equal("Level_1", Engine.sceneName);
        Program.Start("MainMenu");
        Play("click Quit");
        // The quit flag is static, so it is reset to keep it out of other tests.
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
    }

    [Fact]
    public void TheIntroHidesOnContinueOrAfterFiveSeconds() {
        Level();
        GameManagerScript intro = Get<GameManagerScript>("GameManager");
        // 245 frames is just inside the intro's time limit, and ten more pass it.
        Play("245 wait");
        Assert.True(intro.button.activeSelf);
        Play("10 wait");
        Assert.False(intro.button.activeSelf);
        Assert.False(intro.Black.GetComponent<Image>().enabled);
        Level();
        intro = Get<GameManagerScript>("GameManager");
        Play("click Continue");
        Assert.False(intro.button.activeSelf || intro.textBox.GetComponent<Image>().enabled || intro.storyText.GetComponent<Text>().enabled);
    }

    [Fact]
    public void DecorationsSpinAndTheLightFollows() {
        PlayerController player = Level();
        Play("50 right");
        Assert.Equal(90, GameObject.Find("Proton").transform.eulerAngles.z, 1);
        Assert.Equal(100, GameObject.Find("Spinner").transform.eulerAngles.z, 1);
        Assert.Equal(player.transform.position.x, GameObject.Find("Light").transform.position.x, 3);
    }

    [Fact]
    public void TheSineTableIsFilledOnce() {
        // Assert.Same compares references, so a second call that refilled a new array would fail
        // here.
        TablaSenoCoseno.initSenCos();
        float[] sines = TablaSenoCoseno.SenArray;
        TablaSenoCoseno.initSenCos();
        Assert.Same(sines, TablaSenoCoseno.SenArray);
        Assert.Equal(360, TablaSenoCoseno.CosArray.Length);
        Assert.Equal(1, sines[90], 4);
        Assert.Equal(-1, TablaSenoCoseno.CosArray[180], 4);
    }
}
