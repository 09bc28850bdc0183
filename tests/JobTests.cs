// One short test for each job of the game, then the rules that they rest on. Each
// loads its scene through Play's builders and plays typed lines as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game without a window through the stub player loop: most tests load a scene, run
/// typed lines through Program.Run, then check transforms, UI text, the log and the high-score
/// list. Load queues a scene and runs the frame that loads it, RunUntil steps frames until a
/// condition holds, and the item helpers compare the spawn manager's itemsList between frames. Log
/// text comes from Debug.Log, which the stub writes to Console.Error and the constructor redirects
/// per test. The loop and the high-score field are static, so tests reset what they read and run
/// one at a time.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Handle on HighScoreScript's private static highScore field; being static it outlives a test,
    /// so tests that read scores first write null or their own list into it.
    /// </summary>
    static readonly FieldInfo highScores = typeof(HighScoreScript).GetField("highScore", BindingFlags.NonPublic | BindingFlags.Static);
    /// <summary>
    /// The stub's Debug.Log writes to Console.Error, which becomes this writer, so the Sound and
    /// GOES UP lines the tests look for are read back from it.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test and each starts
    /// with an empty log.
    /// </summary>
    public JobTests()
    {
        Scenes.Register();
        Console.SetError(log);
    }

    /// <summary>
    /// LoadScene only queues the name; the frame run here loads it at its start, then runs Awake,
    /// Start, one Update and OnGUI, so the scene is live on return.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        PlayerLoop.RunFrame();
    }

    static void Play(string line)
    {
        Assert.Null(Program.Run(line));
    }

    /// <summary>
    /// Checks before each frame, so a condition already true costs no frame; seconds times 60
    /// matches the stub's 1/60 s step, e.g. 10 gives 600 frames. Returns false on timeout so
    /// callers choose whether to assert.
    /// </summary>
    static bool RunUntil(Func<bool> done, int seconds)
    {
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            if (done())
            {
                return true;
            }
            PlayerLoop.RunFrame();
        }
        return false;
    }

    /// <summary>
    /// Two units either way, inclusive: Near(100, 102) passes, Near(100, 102.5) fails.
    /// </summary>
    static void Near(float expected, float actual)
    {
        Assert.InRange(actual, expected - 2, expected + 2);
    }

    static Transform[] Children(string name)
    {
        Transform parent = GameObject.Find(name).transform;
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).ToArray();
    }

    static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static int Score()
    {
        return int.Parse(TextOf("Score").Substring("Score: ".Length));
    }

    static float WaterTop()
    {
        return Children("WaterManager")[0].position.y + 100;
    }

    /// <summary>Loads the game with the boat and the spawner ready to change for a test.</summary>
    static (boatScript, EnemyAndColletibleManager) LoadGame()
    {
        Load(SceneNamesScript.Game);
        return (GameObject.Find("boat").GetComponent<boatScript>(), EnemyAndColletibleManager.inst());
    }

    /// <summary>Plays until an item of this kind leaves the manager's list before the destroyer, as the boat takes it.</summary>
    static GameObject RunUntilTaken(EnemyAndColletibleManager manager, Func<GameObject, bool> kind)
    {
        GameObject taken = null;
        var items = new List<GameObject>();
        RunUntil(() =>
        {
            // Runs before items is refreshed, so it compares last frame's snapshot with the
            // current list: an item that vanished while still right of x -1000 was taken, not
            // dropped at the destroyer, which the removal test expects below -1100.
            taken = items.FirstOrDefault(i => !manager.itemsList.Contains(i) && i.transform.position.x > -1000);
            items = manager.itemsList.Where(kind).ToList();
            // An is-not-null pattern tests the reference itself, bypassing any overloaded ==, so a
            // taken item already destroyed still ends the wait.
            return taken is not null;
        }, 300);
        Assert.NotNull((object)taken);
        return taken;
    }

    [Fact]
    public void TimeScoreRisesByTwoASecond()
    {
        Load(SceneNamesScript.Game);
        // At two points a second, about 120 frames of 1/60 s give the expected 4.
        Play("x120");
        Assert.Equal("Score: 4", TextOf("Score"));
    }

    [Fact]
    public void HoldingUpLiftsTheSeaAndDrainsThePowerWithNoTimeScore()
    {
        Load(SceneNamesScript.Game);
        Play("x30");
        Transform[] waters = Children("WaterManager");
        float[] before = waters.Select(w => w.position.y).ToArray();
        Transform boat = GameObject.Find("boat").transform;
        float boatBefore = boat.position.y;
        string score = TextOf("Score");
        Image power = GameObject.Find("SeaLevelPower").GetComponent<Image>();

        // Holding UpArrow for 30 frames must lift every water piece and the boat by over 50, drain
        // the power below 0.7 and leave the score unchanged.
        Play("UpArrow x30");
        Assert.All(waters, w => Assert.True(w.position.y > before[Array.IndexOf(waters, w)] + 50));
        Assert.True(boat.position.y > boatBefore + 50);
        Assert.True(power.fillAmount < 0.7f);
        Assert.Equal(score, TextOf("Score"));

        float drained = power.fillAmount;
        Play("x30");
        Assert.True(power.fillAmount > drained + 0.05f);
    }

    [Fact]
    public void SpaceJumpsOffTheWaterAndLandsAgainButNotInTheFirstHalfSecond()
    {
        Load(SceneNamesScript.Game);
        Transform boat = GameObject.Find("boat").transform;
        // This press falls in the first half second after load, so the boat must still sit on the
        // water five frames later.
        Play("Space");
        Play("x5");
        Near(WaterTop(), boat.position.y);

        Play("x30");
        // The x30 before it holds no key, and the stub's GetKeyDown needs the key absent in the
        // previous frame, so this counts as a new press, over half a second after load.
        Play("Space");
        Play("x30");
        Assert.True(boat.position.y > WaterTop() + 100);
        Play("x100");
        Near(WaterTop(), boat.position.y);
    }

    [Fact]
    public void TheBoatRidesTheWaterFoundBelowItAndTurnsTowardItsNormal()
    {
        Load(SceneNamesScript.Game);
        Transform boat = GameObject.Find("boat").transform;
        boat.rotation = Quaternion.Euler(0, 0, 30);
        boat.position = new Vector3(-550, boat.position.y);
        Play("x60");

        boatRaycaster raycaster = boatRaycaster.inst();
        Assert.Equal(-550, raycaster.transform.position.x);
        RaycastHit2D hit = raycaster.getSeaNormal();
        Assert.Equal("water", hit.transform.name);
        Near(hit.point.y, boat.position.y);
        // For a turn about z the quaternion's z is sin(angle/2): the starting 30 degrees gives
        // about 0.26, and below 0.05 means under about 6 degrees.
        Assert.True(Math.Abs(boat.rotation.z) < 0.05f);
    }

    [Fact]
    public void EachRollSpawnsAnEnemyAtItsSpawnerACollectibleOrABarrel()
    {
        var (boat, manager) = LoadGame();
        boat.godMode = true;
        var seen = new HashSet<GameObject>();
        var kinds = new HashSet<string>();
        RunUntil(() =>
        {
            // HashSet.Add returns false for items already seen, so each spawned item is checked
            // only in the frame it first appears.
            foreach (GameObject item in manager.itemsList.Where(seen.Add).ToList())
            {
                Vector3 at = item.transform.position;
                if (item.GetComponentInChildren<fixedEnemy>() != null)
                {
                    kinds.Add("barrel");
                    Near(1100, at.x);
                }
                else if (item.GetComponent<Collectible>() != null)
                {
                    kinds.Add("collectible");
                    Near(1100, at.x);
                    Assert.InRange(at.y, -400, 399);
                    Assert.Equal(manager.collectibleVelocity, item.GetComponent<Collectible>().velocity);
                }
                else
                {
                    kinds.Add("enemy");
                    // The enemy's spawner is found by the prefab's index in enemiesPrefabArray,
                    // matched by name, giving Spawner_00, Spawner_01 and so on.
                    int index = Array.FindIndex(manager.enemiesPrefabArray, e => e.name == item.name);
                    Vector3 spawner = manager.transform.Find("Spawner_0" + index).position;
                    Near(spawner.x, at.x);
                    Near(spawner.y, at.y);
                    Assert.Equal(manager.enemyVelocity, item.GetComponent<Enemy>().velocity);
                    if (item.tag == TagNamesScript.seagull)
                    {
                        // EndsWith requires the seagull's sound to be the latest line logged when
                        // the new seagull is seen.
                        Assert.EndsWith("Sound: seagull" + Environment.NewLine, log.ToString());
                        kinds.Add("seagull");
                    }
                }
            }
            return kinds.Count == 4;
        }, 300);
        Assert.Equal(4, kinds.Count);
    }

    /// <summary>Plays until the manager drops the item; returns where it was in the frame before.</summary>
    static float RunUntilRemoved(EnemyAndColletibleManager manager, GameObject item, Transform watched)
    {
        float lastX = float.NaN;
        Assert.True(RunUntil(() =>
        {
            bool removed = !manager.itemsList.Contains(item);
            // lastX keeps the x from the last check in which the item was still listed; if it is
            // gone at the first check the result stays NaN, which fails any comparison.
            lastX = removed ? lastX : watched.position.x;
            return removed;
        }, 10));
        return lastX;
    }

    [Fact]
    public void ItemsScrollLeftAndAreRemovedOnlyOncePastTheDestroyer()
    {
        var (boat, manager) = LoadGame();
        boat.gameObject.SetActive(false);
        GameObject enemy = null;
        Assert.True(RunUntil(() => (enemy = manager.itemsList.FirstOrDefault(i => i.GetComponent<Enemy>() != null)) != null, 60));
        float x = enemy.transform.position.x;
        Play("x6");
        // 100 units over 6 frames (0.1 s) is 1000 units a second for the enemy; the barrel below
        // is expected at 30 per 6 frames, 300 a second.
        Near(x - 100, enemy.transform.position.x);
        Assert.True(RunUntilRemoved(manager, enemy, enemy.transform) < -1100);
        // The variable still holds the reference, so this passes only if == treats a destroyed
        // object as null.
        Assert.True(enemy == null);

        fixedEnemy barrel = null;
        Assert.True(RunUntil(() => (barrel = manager.itemsList.Select(i => i.GetComponentInChildren<fixedEnemy>()).FirstOrDefault(b => b != null && b.transform.position.x > 1000)) != null, 300));
        x = barrel.transform.position.x;
        Play("x6");
        Near(x - 30, barrel.transform.position.x);
        Near(WaterTop(), barrel.transform.position.y);
        Transform under = Children("WaterManager")[1];
        // The test expects the barrel to settle 100 above this moved piece, so it follows the
        // water rather than a fixed height.
        under.position = new Vector3(barrel.transform.position.x + 1200, 0);
        Play("x30");
        Near(under.position.y + 100, barrel.transform.position.y);
        Assert.Equal(barrel.transform.position.x, barrel.transform.parent.GetComponentInChildren<enemyRaycaster>().transform.position.x);
        GameObject root = barrel.transform.parent.gameObject;
        Assert.True(RunUntilRemoved(manager, root, barrel.transform) < -1100);
        Assert.True(root == null);
    }

    [Fact]
    public void TheBoatThatMeetsAnEnemyKillsItAndDiesUnlessInGodMode()
    {
        var (boat, manager) = LoadGame();
        // Without godMode the boat must be switched off within 120 s, and no listed item may still
        // overlap where it was.
        Assert.True(RunUntil(() => !boat.gameObject.activeSelf, 120));
        Bounds at = boat.GetComponent<SpriteRenderer>().bounds;
        Assert.DoesNotContain(manager.itemsList, i => i.GetComponentInChildren<BoxCollider2D>().bounds.Intersects(at));

        (boat, manager) = LoadGame();
        boat.godMode = true;
        RunUntilTaken(manager, i => i.GetComponentInChildren<Enemy>() != null);
        Play("x2");
        Assert.True(boat.gameObject.activeSelf);
    }

    [Fact]
    public void PickingUpACoinOrBottleScoresAndPlaysItsSound()
    {
        var (boat, manager) = LoadGame();
        boat.godMode = true;
        manager.karamaPercentage = 101;
        GameObject taken = RunUntilTaken(manager, i => true);
        Assert.Contains("Sound: " + taken.tag.ToLower(), log.ToString());
        int before = Score();
        Play("x31");
        // The range allows for the time score, about one point over 31 frames at two a second, on
        // top of the expected 100.
        Assert.InRange(Score() - before, 100, 103);
    }

    [Fact]
    public void GameOverShowsTheFinalScoreKeepsItAndOffersRetryAndMenu()
    {
        highScores.SetValue(null, null);
        var (boat, _) = LoadGame();
        Transform canvas = GameObject.Find("Canvas").transform;
        Assert.True(RunUntil(() => !boat.gameObject.activeSelf, 120));
        Assert.False(canvas.Find("GamePlayUI").gameObject.activeSelf);
        Assert.True(canvas.Find("GameOverUI").gameObject.activeSelf);
        int final = HighScoreScript.GetScoreList().Single();
        Assert.Equal("Final score: " + final, TextOf("FinalScoreText"));

        Play("click RetryButton");
        Assert.True(boat == null);
        boat = GameObject.Find("boat").GetComponent<boatScript>();
        Assert.Equal("Score: 0", TextOf("Score"));
        Assert.True(RunUntil(() => !boat.gameObject.activeSelf, 120));
        Play("click MenuButton");
        Assert.Equal(SceneNamesScript.Menu, PlayerLoop.scene);

        Load(SceneNamesScript.Game);
        // A load asked for in the Escape frame takes effect only at the start of the next, which
        // the empty line runs.
        Play("Escape");
        Play("");
        Assert.Equal(SceneNamesScript.Menu, PlayerLoop.scene);
    }

    [Fact]
    public void WaterDriftsLeftFallsStaysWithinBoundsAndLoops()
    {
        var (boat, _) = LoadGame();
        boat.godMode = true;
        Transform[] waters = Children("WaterManager");
        float x = waters[0].position.x;
        Play("x60");
        Near(x - 100, waters[0].position.x);

        waters[1].position = new Vector3(waters[1].position.x, 0);
        Play("x30");
        Assert.True(waters[1].position.y < -20);

        float highest = 0;
        for (int frame = 0; frame < 200; frame++)
        {
            Play("UpArrow");
            highest = Math.Max(highest, waters[0].position.y);
        }
        // The highest the first piece reaches while held must lie between 380 and 420.
        Assert.InRange(highest, 380, 420);

        waters[0].position = new Vector3(-2595, waters[0].position.y);
        Play("x6");
        Near(waters[1].position.x + 2789, waters[0].position.x);
    }

    [Fact]
    public void CloudsAndBackgroundMoveLeftAndLoop()
    {
        Load(SceneNamesScript.Menu);
        Transform[] clouds = Children("Clouds");
        float x = clouds[0].localPosition.x;
        Play("x60");
        // Clouds move 30 units a second in local space; both they and the background must wrap to
        // a fixed offset right of the next piece once pushed far left.
        Near(x - 30, clouds[0].localPosition.x);
        clouds[0].localPosition = new Vector3(-2290, 400);
        Play("x30");
        Near(clouds[1].localPosition.x + 2233, clouds[0].localPosition.x);

        Load(SceneNamesScript.Game);
        Transform[] background = Children("Background");
        background[0].localPosition = new Vector3(-3470, 0);
        Play("x30");
        Near(background[1].localPosition.x + 2666, background[0].localPosition.x);
    }

    [Fact]
    public void MenuSlidesPanelsPagesTextsQuitsAndPlays()
    {
        Load(SceneNamesScript.Menu);
        MenuScript menu = GameObject.Find("Menu").GetComponent<MenuScript>();
        Play("click Credits");
        // After 30 frames the credits panel is between -700 and -500, midway; by 60 it rests at 0,
        // and going back mid-slide must still end at -1200.
        Play("x29");
        Assert.InRange(menu.creditsTransform.position.y, -700, -500);
        Play("x31");
        Near(0, menu.creditsTransform.position.y);
        Assert.Contains("Sound: littleBoat", log.ToString());
        Play("click BackFromCredits");
        Play("x60");
        Near(-1200, menu.creditsTransform.position.y);
        Play("click Credits");
        Play("x10");
        Play("click BackFromCredits");
        Play("x60");
        Near(-1200, menu.creditsTransform.position.y);

        Play("click Collectibles");
        Play("x60");
        Near(0, menu.collectiblesTransform.position.y);
        Play("click Left");
        Assert.StartsWith("pito", menu.textBody.text);
        Play("click Right");
        Assert.StartsWith("caca", menu.textBody.text);
        Play("click Right");
        Assert.StartsWith("pichi", menu.textBody.text);
        Play("click BackFromCollectibles");
        Play("x60");
        Near(-1200, menu.collectiblesTransform.position.y);

        Play("click Exit");
        // The stub's Application.Quit only sets this flag.
        Assert.True(PlayerLoop.quit);
        Play("click Play");
        Assert.Equal(SceneNamesScript.Game, PlayerLoop.scene);
    }

    [Fact]
    public void HighScoresAreDrawnBestFirstAndTAddsOne()
    {
        highScores.SetValue(null, null);
        Load(SceneNamesScript.Menu);
        List<int> scores = HighScoreScript.GetScoreList();
        // Scores must be best first, each in 0 to 999, and drawn as rank-score boxes such as
        // 1-250, exactly five; boxes holds only the last frame's OnGUI calls.
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        Assert.All(scores, s => Assert.InRange(s, 0, 999));
        Assert.Equal(scores.Select((s, i) => (i + 1) + "-" + s), PlayerLoop.boxes.Select(b => b.text));
        Assert.Equal(5, PlayerLoop.boxes.Count);

        // Five entries of int.MinValue make any real score the best; OnGUI runs after Update in
        // the stub, so the first box drawn in T's frame already shows it.
        highScores.SetValue(null, Enumerable.Repeat(int.MinValue, 5).ToList());
        Play("T");
        Assert.InRange(HighScoreScript.GetScoreList()[0], 0, 999);
        Assert.Equal("1-" + HighScoreScript.GetScoreList()[0], PlayerLoop.boxes[0].text);
        GameObject shown = GameObject.Find("HighScores");
        Play("click HighScoresMenu");
        Assert.True(shown == null);
        Assert.Equal(SceneNamesScript.Menu, PlayerLoop.scene);
    }

    [Fact]
    public void EachPlayFormMakesASoundObjectGoneAfterTheClip()
    {
        Load(SceneNamesScript.Menu);
        SoundManagerScript sound = SoundManagerScript.instance;
        AudioClip coin = sound.coin;
        Transform manager = sound.transform, emitter = GameObject.Find("Exit").transform;
        var point = new Vector3(5, 6);
        // Each overload with its expected parent (the sound manager, the emitter, or none for a
        // world point), position, volume and pitch.
        var plays = new (Func<AudioSource> play, Transform parent, Vector3 at, float volume, float pitch)[]
        {
            (() => sound.Play(coin), manager, manager.position, 1, 1),
            (() => sound.Play(coin, 0.5f), manager, manager.position, 0.5f, 1),
            (() => sound.Play(coin, emitter), emitter, emitter.position, 1, 1),
            (() => sound.Play(coin, emitter, 0.5f), emitter, emitter.position, 0.5f, 1),
            (() => sound.Play(coin, emitter, 0.5f, 2), emitter, emitter.position, 0.5f, 2),
            (() => sound.Play(coin, point), null, point, 1, 1),
            (() => sound.Play(coin, point, 0.5f), null, point, 0.5f, 1),
            (() => sound.Play(coin, point, 0.5f, 2), null, point, 0.5f, 2),
        };
        foreach (var form in plays)
        {
            AudioSource source = form.play();
            Assert.EndsWith("Sound: coin" + Environment.NewLine, log.ToString());
            Assert.Equal("Audio: coin", source.name);
            Assert.Same(coin, source.clip);
            Assert.True(source.transform.parent == form.parent);
            Near(form.at.x, source.transform.position.x);
            Near(form.at.y, source.transform.position.y);
            Assert.Equal((form.volume, form.pitch), (source.volume, source.pitch));
            // The object must still exist after 55 frames (about 0.92 s) and be gone after 65
            // (about 1.08 s).
            Play("x55");
            Assert.True(GameObject.Find("Audio: coin") != null);
            Play("x10");
            Assert.True(source == null);
        }
    }

    [Fact]
    public void ABottleTakesOneOfItsSpritesWithThatSpritesCollider()
    {
        var (boat, manager) = LoadGame();
        boat.godMode = true;
        manager.karamaPercentage = 101;
        GameObject bottle = null;
        Assert.True(RunUntil(() => (bottle = manager.itemsList.FirstOrDefault(i => i.tag == TagNamesScript.bottle)) != null, 300));
        // One more frame lets the new bottle's Start run, since the stub starts components only at
        // the top of a frame.
        Play("");
        ModelShiftScript shift = bottle.GetComponent<ModelShiftScript>();
        int index = shift.spriteNames.IndexOf(bottle.GetComponent<SpriteRenderer>().sprite);
        Assert.InRange(index, 0, 1);
        BoxCollider2D box = bottle.GetComponent<BoxCollider2D>();
        Assert.Equal((shift.offsetsCollider[index], shift.sizeCollider[index]), (box.offset, box.size));
    }

    [Fact]
    public void HighScoresKeepTheBestFiveFlooredHighestFirst()
    {
        highScores.SetValue(null, null);
        // AddScore floors the score and returns true only for a new best: 10.7 enters as 10 and is
        // best, 5 is kept but not best, 20 is best.
        Assert.True(HighScoreScript.AddScore(10.7f));
        Assert.False(HighScoreScript.AddScore(5));
        Assert.True(HighScoreScript.AddScore(20));
        HighScoreScript.AddScore(1);
        HighScoreScript.AddScore(2);
        Assert.Equal(new[] { 20, 10, 5, 2, 1 }, HighScoreScript.GetScoreList());
        // With five kept, 0 falls below all and is dropped; 3.9 floors to 3, pushes out 1 and
        // still returns false; 25 then pushes out 2.
        Assert.False(HighScoreScript.AddScore(0));
        Assert.False(HighScoreScript.AddScore(3.9f));
        Assert.Equal(new[] { 20, 10, 5, 3, 2 }, HighScoreScript.GetScoreList());
        Assert.True(HighScoreScript.AddScore(25));
        Assert.Equal(new[] { 25, 20, 10, 5, 3 }, HighScoreScript.GetScoreList());
    }

    [Fact]
    public void SeaPowerStaysAtMostOneAndLiftsOnlyOnAFullStep()
    {
        var (boat, _) = LoadGame();
        boat.godMode = true;
        Image power = GameObject.Find("SeaLevelPower").GetComponent<Image>();
        Play("UpArrow x100");
        for (int frame = 0; frame < 20; frame++)
        {
            // Splitting on the marker gives one more piece than there are occurrences, so a larger
            // count after the frame means a lift was logged in it.
            int lifts = log.ToString().Split("GOES UP").Length;
            Play("UpArrow");
            // A held frame must log a lift exactly when the power left after it is at least 0.015.
            Assert.Equal(power.fillAmount >= 0.015f, log.ToString().Split("GOES UP").Length > lifts);
        }
        Play("x400");
        Assert.Equal(1f, power.fillAmount);
    }
}
