/*
 * Builds each scene's objects in code and gives the scripts their references. Build makes the menu
 * for "MainMenu"; for any other name it makes one shared level layout, where the scene name only
 * picks the end zone and whether the intro is added. Small helpers create named, positioned
 * objects, boxes with colliders, trigger zones and groundCheck children, and Wire sets private
 * script fields by reflection. Each new GameObject joins the engine's object list as it is made,
 * so the build order is the order in which the engine later visits the objects.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, as the scene files would, and wires the scripts' Inspector fields.
/// Sprites and sounds are blank placeholders that carry only a name.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Every name other than "MainMenu" builds a level, including names that no level uses.
    /// </summary>
    public static void Build(string scene) {
        if (scene == "MainMenu") {
            BuildMainMenu();
        } else {
            BuildLevel(scene);
        }
    }

    static void BuildMainMenu() {
        // It is named "Menu" because Program.Press finds the menu script by that name.
        GameObject menu = Make("Menu", 0, 0);
        menu.AddComponent<AudioSource>();
        MainMenuScript script = menu.AddComponent<MainMenuScript>();
        script.normalBackground = new Sprite { name = "normal" };
        script.hoverBackground = new Sprite { name = "hover" };
        script.clickBackground = new Sprite { name = "click" };
        script.mouseOverSound = Clip("over");
        script.mouseAwaySound = Clip("away");
        script.mouseclickedSound = Clip("click");
        // Both panels start inactive, so Find does not see them until a handler activates one.
        script.Settings = Make("Settings panel", 0, 0);
        script.Settings.SetActive(false);
        script.Creddits = Make("Credits panel", 0, 0);
        script.Creddits.SetActive(false);
        foreach (string button in new[] { "Start", "Settings", "Credits", "Quit" }) {
            // The buttons carry only an Image, starting on the normal sprite, and are found by
            // these exact names.
            Make(button, 0, 0).AddComponent<Image>().sprite = script.normalBackground;
        }
    }

    /// <summary>One placeholder layout for every level, read from left to right:
    /// Die | start, 4 electrons | Checkpoint | ledge | DoubelJump (in the air) | Katie wall | AndrewSwitch |
    /// Andrew wall | Checkpoint | step | JumpTrigger | enemy | Die | cylinder | transition.</summary>
    static void BuildLevel(string scene) {
        // At 79 wide and centred at 27.5, the ground spans x from -12 to 67, with its top at y 0.
        // The Ground layer lets ground checks that mask on that layer find it.
        Solid("Ground", 27.5f, -0.5f, 79, 1).layer = LayerMask.NameToLayer("Ground");

        // A 1x1 box centred at y 0.5 starts out resting on the top of the ground.
        GameObject player = Box("Player", 0, 0.5f, 1, 1, "Player");
        // With gravityScale 3, the player falls at 3 x 9.81 = 29.43 units per second squared.
        player.AddComponent<Rigidbody2D>().gravityScale = 3;
        player.AddComponent<Animator>();
        PlayerController controller = player.AddComponent<PlayerController>();
        // Placed 0.55 below the centre, the check sits 0.05 under the feet, just inside the ground
        // while standing.
        controller.groundCheck = Child(player, -0.55f);
        Wire(controller, "_singleJumpSound", Clip("jump"), "_doubleJumpSound", Clip("double jump"), "_shootingSound", Clip("shoot"),
            "_transformToKatieSound", Clip("to Andrew"), "_transformToAndrewSound", Clip("to Katie"));

        Zone("Die", -6, 1, 1, 2);
        for (int x = 2; x <= 5; x++) {
            // Places four electrons, at x 2, 3, 4 and 5, on the player's path.
            Electron("Electron", x, 0.5f);
        }
        Zone("Checkpoint", 7, 1, 1, 2);
        Solid("Ledge", 11, 0.5f, 4, 1).layer = LayerMask.NameToLayer("Ground");
        // The zone is centred 3 units up, so it is reached only by jumping.
        Zone("DoubelJump", 18, 3, 2, 2);
        Wall("Katie", 22, controller);
        Switch andrewSwitch = Box("AndrewSwitch", 25, 1, 1, 2, "Untagged", true).AddComponent<Switch>();
        andrewSwitch.switchType = "AndrewSwitch";
        // The switch is given a spare electron left at (0, 40); being kinematic, it stays there.
        andrewSwitch.electron = Electron("Electron prefab", 0, 40);
        Wall("Andrew", 28, controller);
        Zone("Checkpoint", 31, 1, 1, 2);
        Solid("Step", 36, 0.5f, 2, 1).layer = LayerMask.NameToLayer("Ground");
        Zone("JumpTrigger", 40, 1, 1, 2);
        Enemy("Enemy", 44, false);
        Zone("Die", 49, 0.25f, 1, 0.5f);
        Enemy("Cylinder", 55, true);
        // Level_1 ends in SceneTransition1, Level_2 in SceneTransition2 and any other level in
        // EndOfGame; the zone's name and tag are both that string.
        Zone(scene == "Level_1" ? "SceneTransition1" : scene == "Level_2" ? "SceneTransition2" : "EndOfGame", 63, 1, 1, 2);

        // Tagged MainCamera so that Camera.main finds it and fire clicks map to world points
        // around its position.
        GameObject camera = Make("Main Camera", 0, 0.5f, -10, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>()._player = player;
        // The near background comes first in the array, at z -1, followed by the far one at z -2.
        camera.AddComponent<Parallax>().backgrounds = new[] { Make("Near background", 0, 2, -1).transform, Make("Far background", 0, 2, -2).transform };

        UIController hud = Make("HUD", 0, 0).AddComponent<UIController>();
        hud.player = controller;
        hud.currentElectrons = Make("Electron count", 0, 0).AddComponent<Image>();
        // The nine sprites are named "0" to "8", so Describe's HUD part shows the index that the
        // HUD picked.
        hud.electronsArray = new Sprite[9];
        for (int i = 0; i < hud.electronsArray.Length; i++) {
            hud.electronsArray[i] = new Sprite { name = i.ToString() };
        }
        hud.animatedFour = Make("Animated four", 0, 0);

        Make("Proton", 3, 3).AddComponent<ProtonRotation>();
        Make("Spinner", 6, 3).AddComponent<rotate>();
        Make("Light", 0, 0).AddComponent<FollowLight2d>().toFollow = player;

        if (scene == "Level_1") {
            // Only Level_1 gets a GameManager; Program finds it by this name for the Continue
            // click and for the intro report.
            GameManagerScript intro = Make("GameManager", 0, 0).AddComponent<GameManagerScript>();
            intro.textBox = Ui("Intro box");
            intro.storyText = Make("Story text", 0, 0);
            intro.storyText.AddComponent<Text>();
            intro.Black = Ui("Black");
            intro.button = Ui("Continue");
        }
    }

    /// <summary>
    /// Kinematic and without gravity, an electron hangs where it is placed; its 0.25 radius
    /// collides as a 0.5 by 0.5 box in this physics.
    /// </summary>
    static ElektronController Electron(string name, float x, float y) {
        GameObject electron = Make(name, x, y, 0, "Electron");
        Rigidbody2D body = electron.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.gravityScale = 0;
        electron.AddComponent<CircleCollider2D>().radius = 0.25f;
        ElektronController controller = electron.AddComponent<ElektronController>();
        Wire(controller, "_collectIonSound", Clip("collect"), "_hitWithIonSound", Clip("hit"), "_slurpSound", Clip("slurp"));
        return controller;
    }

    static void Enemy(string name, float x, bool isCylinder) {
        GameObject enemy = Box(name, x, 0.5f, 1, 1, "Enemy");
        // Gravity scale 7 makes enemies fall faster than the player.
        enemy.AddComponent<Rigidbody2D>().gravityScale = 7;
        enemy.AddComponent<Animator>();
        EnemyScript script = enemy.AddComponent<EnemyScript>();
        // Placed 0.51 below the centre, the check sits 0.01 under the feet.
        script.groundCheck = Child(enemy, -0.51f);
        // A mask with only the Ground layer's bit set.
        script.m_WhatIsGround = 1 << LayerMask.NameToLayer("Ground");
        script.isCylinder = isCylinder;
        script.sightRadius = 8;
        // The cylinder shoots from 6 units and the other enemy from 3; both see from 8.
        script.shootRadius = isCylinder ? 6 : 3;
        Wire(script, "_enemyShootingSound", Clip("enemy shot"), "_enemyJumpSound", Clip("enemy jump"));
    }

    static void Wall(string wallType, float x, PlayerController player) {
        // A 0.5 by 10 solid centred at y 5 stands from the top of the ground at 0 up to 10. The
        // wall's name is its type plus " wall".
        Wall wall = Solid(wallType + " wall", x, 5, 0.5f, 10).AddComponent<Wall>();
        wall.wallType = wallType;
        wall.player = player;
        Wire(wall, "_bounceOffWallSound", Clip("bounce"), "_passWallSound", Clip("pass"));
    }

    static GameObject Make(string name, float x, float y, float z = 0, string tag = "Untagged") {
        // Constructing the GameObject registers it with the engine, so the object becomes part of
        // the scene at once.
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, z);
        return made;
    }

    static GameObject Box(string name, float x, float y, float width, float height, string tag, bool isTrigger = false) {
        GameObject box = Make(name, x, y, 0, tag);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// No Rigidbody2D is added, so a solid is static: it pushes dynamic bodies but never moves.
    /// </summary>
    static GameObject Solid(string name, float x, float y, float width, float height) => Box(name, x, y, width, height, "Untagged");

    /// <summary>
    /// The zone's name and tag are the same string, and its box is a trigger.
    /// </summary>
    static void Zone(string tag, float x, float y, float width, float height) => Box(tag, x, y, width, height, tag, true);

    static Transform Child(GameObject parent, float y) {
        Transform child = new GameObject("groundCheck").transform;
        child.parent = parent.transform;
        // Set after the parent, so the offset is measured from the parent and the check moves with
        // its body.
        child.localPosition = new Vector3(0, y, 0);
        return child;
    }

    static GameObject Ui(string name) {
        GameObject ui = Make(name, 0, 0);
        ui.AddComponent<Image>();
        return ui;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>Sets the private [SerializeField] fields, as the Inspector does: name, value, name, value...</summary>
    static void Wire(object script, params object[] fields) {
        for (int i = 0; i < fields.Length; i += 2) {
            script.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        }
    }
}
