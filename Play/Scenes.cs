// Play's scene builders: the game's two scenes made in code, with only the objects, names, tags,
// components and fields that the scripts look up. Sprites and clips are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Pairs each scene name with the method that creates its objects. Program calls this before
    /// SceneManager.LoadScene(SceneNamesScript.Menu), so the name is known when the first scene
    /// loads.
    /// </summary>
    public static void Register()
    {
        PlayerLoop.Register(SceneNamesScript.Menu, BuildMenu);
        PlayerLoop.Register(SceneNamesScript.Game, BuildGame);
    }

    static void BuildMenu()
    {
        // The Credits and Collectibles panels start at y -1200, the same spot as the Bottom
        // marker, and Center sits at the origin. MenuScript receives both markers and both panels.
        var menu = Make("Menu", 0, 0).AddComponent<MenuScript>();
        menu.bottomPosTransform = Make("Bottom", 0, -1200).transform;
        menu.centerPosTransform = Make("Center", 0, 0).transform;
        GameObject credits = Make("Credits", 0, -1200);
        credits.AddComponent<Image>();
        GameObject collectibles = Make("Collectibles", 0, -1200);
        collectibles.AddComponent<Image>();
        menu.creditsTransform = credits.transform;
        menu.collectiblesTransform = collectibles.transform;
        // CollectibleText is a child of the Collectibles panel at local y 100, so it sits at world
        // (0, -1100) and moves with the panel.
        menu.textBody = Make("CollectibleText", 0, 100, collectibles).AddComponent<Text>();

        // A button given a panel as parent is placed relative to it. For example, BackFromCredits
        // at local (0, -300) under Credits at (0, -1200) is at world (0, -1500). Each method group
        // binds to this menu instance.
        AddButton("Play", 0, 300, null, menu.playClick);
        AddButton("Credits", 0, 200, null, menu.creditsClick);
        AddButton("BackFromCredits", 0, -300, credits, menu.backClickFromCredits);
        AddButton("Collectibles", 0, 100, null, menu.collectiblesClick);
        AddButton("Left", -300, -200, collectibles, menu.collectiblesLeftClick);
        AddButton("Right", 300, -200, collectibles, menu.collectiblesRightClick);
        AddButton("BackFromCollectibles", 0, -300, collectibles, menu.backClickFromCollectibles);
        AddButton("Exit", 0, 0, null, menu.exitClick);
        // The HighScoreScript object is part of the menu scene, and its GoToMenu is the listener
        // of the HighScoresMenu button.
        var highScores = Make("HighScores", 0, 0).AddComponent<HighScoreScript>();
        AddButton("HighScoresMenu", 0, -100, null, highScores.GoToMenu);
        // Both builders call this, so each scene gets its own sound manager and cloud scroller.
        BuildSoundAndClouds();
    }

    static void BuildGame()
    {
        var game = Make("Game", 0, 0).AddComponent<GameScript>();
        GameObject boat = Make("boat", -600, -300, game.gameObject);
        boat.AddComponent<boatScript>();
        AddSprite(boat, 100, 50);
        // The raycaster is at the boat's x and 1300 above it, but outside the boat's hierarchy.
        // Its barquito field is set to the boat.
        GameObject raycaster = Make("boatRaycaster", -600, 1000);
        raycaster.AddComponent<boatRaycaster>().barquito = boat;
        raycaster.AddComponent<LineRenderer>();

        game.waterManagerObj = Make("WaterManager", 0, 0);
        game.waterManagerObj.AddComponent<water_looper>();
        // Two tiles, each 2800 wide, are set 2789 apart, so they overlap by 11. The first spans
        // -1400 to 1400 and the second spans 1389 to 4189.
        for (int i = 0; i < 2; i++)
        {
            GameObject water = Make("water", i * 2789, -399, game.waterManagerObj);
            water.AddComponent<waterScript>();
            AddSolid(water, 2800, 200);
        }

        game.enemyManagerObj = Make("EnemyManager", 0, 0);
        var manager = game.enemyManagerObj.AddComponent<EnemyAndColletibleManager>();
        // These are named Spawner_00, Spawner_01 and Spawner_02, at x 1100 and y -300, 0 and 300.
        for (int i = 0; i < 3; i++)
        {
            Make("Spawner_0" + i, 1100, -300 + 300 * i, game.enemyManagerObj);
        }
        // The destroyer is at x -1100, opposite the spawners on the other side of the origin.
        Make("ItemDestroyer", -1100, 0, game.enemyManagerObj);
        // Prefabs wait under an inactive holder: never updated, found, drawn or hit.
        GameObject prefabs = Make("Prefabs", 0, 0);
        prefabs.SetActive(false);
        // Writing slots 0 to 2 of enemiesPrefabArray requires the manager to have created it with
        // at least three slots. Likewise collectiblesPrefabArray needs two.
        string[] enemyNames = { "Seagull", "Enemy_01", "Enemy_02" };
        for (int i = 0; i < 3; i++)
        {
            GameObject enemy = Make(enemyNames[i], 0, 0, prefabs);
            manager.enemiesPrefabArray[i] = enemy.AddComponent<Enemy>();
            AddSolid(enemy, 100, 60);
        }
        // Only the Seagull prefab is tagged. Enemy_01 and Enemy_02 keep the default "Untagged".
        manager.enemiesPrefabArray[0].gameObject.tag = TagNamesScript.seagull;
        GameObject coin = Make("Coin", 0, 0, prefabs);
        coin.tag = TagNamesScript.coin;
        coin.AddComponent<Collectible>();
        AddSolid(coin, 50, 50);
        GameObject bottle = Make("Bottle", 0, 0, prefabs);
        bottle.tag = TagNamesScript.bottle;
        bottle.AddComponent<Collectible>();
        AddSolid(bottle, 40, 80);
        // The three lists are parallel, one entry per model. The lying bottle's 80x40 box is moved
        // down 20, so its bottom stays at -40, like the upright 40x80 box (0 - 40 = -20 - 20).
        var shift = bottle.AddComponent<ModelShiftScript>();
        shift.spriteNames = new List<Sprite> { NewSprite("bottle", 40, 80), NewSprite("lyingBottle", 80, 40) };
        shift.offsetsCollider = new List<Vector2> { new Vector2(0, 0), new Vector2(0, -20) };
        shift.sizeCollider = new List<Vector2> { new Vector2(40, 80), new Vector2(80, 40) };
        manager.collectiblesPrefabArray[0] = coin;
        manager.collectiblesPrefabArray[1] = bottle;
        // The barrel prefab is a component-less holder at (1100, -300), Spawner_00's position. It
        // lives under the inactive Prefabs holder.
        manager.barrel = Make("Barrel", 1100, -300, prefabs);
        GameObject barrel = Make("barrel", 0, 0, manager.barrel);
        barrel.AddComponent<fixedEnemy>();
        AddSolid(barrel, 80, 80);
        // Ignore Raycast, so that its own raycaster's ray passes it and finds the water.
        barrel.layer = 2;
        // The raycaster and the barrel are siblings under the holder. When the holder is cloned,
        // Instantiate points the clone's barril at the cloned barrel, not at this one.
        GameObject barrelRaycaster = Make("barrelRaycaster", 0, 1300, manager.barrel);
        barrelRaycaster.AddComponent<enemyRaycaster>().barril = barrel;
        barrelRaycaster.AddComponent<LineRenderer>();

        GameObject canvas = Make("Canvas", 0, 0);
        canvas.AddComponent<UIScript>();
        GameObject gamePlay = Make("GamePlayUI", 0, 0, canvas);
        // The game UI starts with the score text reading "Score: 0". Program prints the
        // SeaLevelPower Image as its fillAmount.
        Make("Score", -800, 500, gamePlay).AddComponent<Text>().text = "Score: 0";
        Make("SeaLevelPower", 800, 500, gamePlay).AddComponent<Image>();
        GameObject gameOver = Make("GameOverUI", 0, 0, canvas);
        Make("GameOverText", 0, 200, gameOver).AddComponent<Text>().text = "Game over";
        Make("FinalScoreText", 0, 100, gameOver).AddComponent<Text>();
        Make("RetryButton", 0, -100, gameOver).AddComponent<Button>();
        Make("MenuButton", 0, -200, gameOver).AddComponent<Button>();

        BuildSoundAndClouds();
        // The background tiles are 2666 wide and 2666 apart, so they meet edge to edge: -1333 to
        // 1333, then 1333 to 3999.
        BuildScroller<paralax_script>("Background", "background", 2666, 0, 2666, 1080);
    }

    static void BuildSoundAndClouds()
    {
        var sound = Make("SoundManager", 0, 0).AddComponent<SoundManagerScript>();
        sound.seagull = NewClip("seagull");
        sound.coin = NewClip("coin");
        sound.bottle = NewClip("bottle");
        sound.seaBGM = NewClip("seaBGM");
        sound.gameLoop = NewClip("gameLoop");
        sound.littleBoat = NewClip("littleBoat");
        // Two 400x200 clouds at y 400, 2233 apart, leave a gap of 1833 between them.
        BuildScroller<CloudManager>("Clouds", "cloud", 2233, 400, 400, 200);
    }

    /// <summary>A manager with two children that cloudScript moves, this far apart.</summary>
    static void BuildScroller<T>(string name, string childName, float apart, float y, float width, float height) where T : Component
    {
        GameObject scroller = Make(name, 0, 0);
        // T is only the manager added to the parent. Every child gets cloudScript, whatever T is.
        scroller.AddComponent<T>();
        for (int i = 0; i < 2; i++)
        {
            GameObject child = Make(childName, i * apart, y, scroller);
            child.AddComponent<cloudScript>();
            AddSprite(child, width, height);
        }
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var made = new GameObject(name);
        // The parent is assigned before localPosition. The parent setter keeps the world position,
        // so setting localPosition first would turn x and y into world coordinates. A null parent
        // leaves the object at the root, where local equals world.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    static void AddButton(string name, float x, float y, GameObject parent, System.Action click)
    {
        // With a null parent, the button's x and y are world coordinates.
        Make(name, x, y, parent).AddComponent<Button>().onClick.AddListener(click);
    }

    static void AddSprite(GameObject o, float width, float height)
    {
        // The sprite takes the object's name.
        o.AddComponent<SpriteRenderer>().sprite = NewSprite(o.name, width, height);
    }

    /// <summary>A sprite and a box collider of the same size.</summary>
    static void AddSolid(GameObject o, float width, float height)
    {
        AddSprite(o, width, height);
        // The collider keeps a zero offset and the sprite's size, so both boxes are centred on the
        // object and coincide.
        o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    static Sprite NewSprite(string name, float width, float height)
    {
        return new Sprite { name = name, size = new Vector2(width, height) };
    }

    static AudioClip NewClip(string name)
    {
        // Every clip is given a length of one second.
        return new AudioClip { name = name, length = 1 };
    }
}
