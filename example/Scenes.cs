// The game's scenes, built in code as their scene files would build them: the objects, their components and the
// values set in the inspector. Art is left out: sprites, materials and animator controllers are blank and named.
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builders for each scene by name. Each creates its objects through Obj, which puts them straight
/// into the running scene, then sets the component fields that the game's scripts read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index order matters: a colour index of 0 to 3 picks Red, Yellow, Blue or Pink here, and the
    /// outline materials built in Game follow the same order.
    /// </summary>
    static readonly string[] Colors = { "Red", "Yellow", "Blue", "Pink" };
    /// <summary>
    /// PlayerPrefs keys per player, counted from 1: entry 0 holds player 1's saved colour and
    /// animation index.
    /// </summary>
    static readonly string[] ColorPrefs = { "color1", "color2", "color3", "color4" };
    static readonly string[] AnimationPrefs = { "animation1", "animation2", "animation3", "animation4" };
    /// <summary>
    /// Layers of the static and the moving platforms. As mask bits, 1 &lt;&lt; 8 is 256 and 1
    /// &lt;&lt; 9 is 512, so both together make 768.
    /// </summary>
    const int PlatformLayer = 8, MovingPlatformLayer = 9;

    /// <summary>
    /// Has to run before any scene loads, since Host.Frame builds a scene only from a builder
    /// registered under its name and otherwise just logs it.
    /// </summary>
    public static void Register()
    {
        // The first key drives -1 and the second +1, so on Horizontal1 A gives -1 and D gives +1.
        Input.SetAxis("Horizontal1", KeyCode.A, KeyCode.D);
        Input.SetAxis("Horizontal2", KeyCode.LeftArrow, KeyCode.RightArrow);
        Input.SetAxis("Horizontal3", KeyCode.J, KeyCode.L);
        Input.SetAxis("Horizontal4", KeyCode.F, KeyCode.H);
        Host.Register("Menu", Menu);
        Host.Register("Play", Play);
        Host.Register("Options", Options);
        Host.Register("Store", Store);
        // Achievements reuses the Store builder, so both scenes hold the same single manager.
        Host.Register("Achievements", Store);
        for (int players = 1; players <= 4; players++)
        {
            // A fresh copy on each pass is needed: otherwise every lambda would share the one loop
            // variable and build Selection(5) once the loop has ended.
            int count = players;
            Host.Register("Players" + count, () => Selection(count));
        }
        Host.Register("Game", Game);
        Host.Register("DeadScene", DeadScene);
    }

    /// <summary>
    /// A blank asset carrying only its name; for example, Asset&lt;Sprite&gt;("HeartOn") is a
    /// sprite named HeartOn.
    /// </summary>
    static T Asset<T>(string name) where T : Object, new() => new T { name = name };

    /// <summary>
    /// Creates an active object at (x, y) in the running scene. Every object built here comes from
    /// this method or from GameObject.Prefab.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector2(x, y);
        return obj;
    }

    /// <summary>
    /// Starts inactive, so it is not alive: Host skips its components and Host.Objects leaves it
    /// out until SetActive(true) is called.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var obj = Obj(name);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// Entries follow the order Minotro, Knight, Wizard, and each holds four controllers named by
    /// character plus colour, such as KnightBlue.
    /// </summary>
    static Config AddConfig()
    {
        var config = Obj("Config").AddComponent<Config>();
        config.animationsInput = new[] { "Minotro", "Knight", "Wizard" }.Select(character => new Config.animObj
        {
            red = Asset<RuntimeAnimatorController>(character + "Red"),
            blue = Asset<RuntimeAnimatorController>(character + "Blue"),
            yellow = Asset<RuntimeAnimatorController>(character + "Yellow"),
            pink = Asset<RuntimeAnimatorController>(character + "Pink"),
        }).ToArray();
        return config;
    }

    /// <summary>
    /// Every builder here makes one manager. Menu and game hold the names of scenes that Register
    /// binds.
    /// </summary>
    static EsceneManagemento Manager()
    {
        var manager = Obj("EsceneManagemento").AddComponent<EsceneManagemento>();
        manager.Menu = "Menu";
        manager.game = "Game";
        return manager;
    }

    /// <summary>
    /// An object whose Image shows the given sprite. The buttons that Options builds start with
    /// their Off sprite.
    /// </summary>
    static GameObject Button(string name, Sprite sprite)
    {
        var button = Obj(name);
        button.AddComponent<Image>().sprite = sprite;
        return button;
    }

    /// <summary>
    /// Index 0 is Off and index 1 is On, so OffOn("Easy") gives EasyOff and then EasyOn.
    /// </summary>
    static Sprite[] OffOn(string name) => new[] { Asset<Sprite>(name + "Off"), Asset<Sprite>(name + "On") };

    static void Menu()
    {
        var manager = Manager();
        (manager.Play, manager.Options, manager.Store, manager.Achievement) = ("Play", "Options", "Store", "Achievements");
        manager.canvasExit = Inactive("ExitPanel");
        AddConfig();
    }

    static void Play()
    {
        var manager = Manager();
        manager.escToExitMenu = true;
        (manager.players1, manager.players2, manager.players3, manager.players4) = ("Players1", "Players2", "Players3", "Players4");
    }

    /// <summary>
    /// Sizes every per-player array by players. For 2 it builds Color1, Color2, Preview1 and
    /// Preview2, plus two choice indices that start at 0; the colour sprites follow Colors order.
    /// </summary>
    static void Selection(int players)
    {
        var selection = Obj("PlayerSelection").AddComponent<PlayerSelection>();
        selection.numberOfPlayers = players;
        selection.colors = Colors.Select(Asset<Sprite>).ToArray();
        selection.color = Enumerable.Range(1, players).Select(n => Obj("Color" + n).AddComponent<Image>()).ToArray();
        selection.anim = Enumerable.Range(1, players).Select(n => Obj("Preview" + n).AddComponent<Animator>()).ToArray();
        (selection.colour, selection.animatium) = (new int[players], new int[players]);
        (selection.PlayerPrefColor, selection.PlayerPrefAnimation) = (ColorPrefs, AnimationPrefs);
        AddConfig();
        Manager();
    }

    /// <summary>
    /// The post-processing button and the three difficulty buttons start on their Off sprites,
    /// while the Config fields hold both sprites of each pair.
    /// </summary>
    static void Options()
    {
        var config = AddConfig();
        config.ConfigMode = true;
        (config.On, config.Off) = (Asset<Sprite>("PostProcessOn"), Asset<Sprite>("PostProcessOff"));
        config.PostPButton = Button("PostProcessButton", config.Off);
        (config.Easy, config.Medium, config.Hard) = (OffOn("Easy"), OffOn("Medium"), OffOn("Hard"));
        config.EasyButton = Button("EasyButton", config.Easy[0]);
        config.MediumButton = Button("MediumButton", config.Medium[0]);
        config.HardButton = Button("HardButton", config.Hard[0]);
        Manager().escToExitMenu = true;
    }

    static void Store() => Manager().escToExitMenu = true;

    static GameObject Kinematic(GameObject obj)
    {
        obj.AddComponent<Rigidbody2D>().isKinematic = true;
        return obj;
    }

    static GameObject Box(GameObject obj, float width, float height, bool trigger = false)
    {
        var collider = obj.AddComponent<BoxCollider2D>();
        (collider.size, collider.isTrigger) = (new Vector2(width, height), trigger);
        return obj;
    }

    /// <summary>
    /// Adds a kinematic body, a box of the given width and 0.5 high, and a Plataforma flagged as
    /// moving exactly when the layer is 9.
    /// </summary>
    static GameObject Platform(GameObject platform, int layer, float width)
    {
        platform.layer = layer;
        Box(Kinematic(platform), width, 0.5f).AddComponent<Plataforma>().MovementPlatform = layer == MovingPlatformLayer;
        return platform;
    }

    /// <summary>
    /// A power-up prefab kept out of the scene: kinematic, with a 0.6 square trigger box, and one
    /// string as both name and tag, such as "5coin".
    /// </summary>
    static GameObject PowerUp(string tag)
    {
        var powerUp = Box(Kinematic(GameObject.Prefab(tag)), 0.6f, 0.6f, true);
        powerUp.tag = tag;
        powerUp.AddComponent<PowersUp>();
        return powerUp;
    }

    static void Game()
    {
        var config = AddConfig();
        config.GameMode = true;
        config.PostPObject = Obj("PostProcess");
        var manager = Manager();
        manager.escToExitGame = true;
        manager.canvasExit = Inactive("ExitPanel");

        var spawner = Obj("PlataformSpawner").AddComponent<PlataformSpawner>();
        // Both platform templates are prefabs, so only their clones appear in the scene.
        // Plataforms[0] is the static one and [1] the moving one, the only one with an Animator.
        var moving = Platform(GameObject.Prefab("MovingPlatform"), MovingPlatformLayer, 3);
        moving.AddComponent<Animator>();
        spawner.Plataforms = new[] { Platform(GameObject.Prefab("Platform"), PlatformLayer, 3), moving };
        spawner.PowerUps = new[] { "JumpPorwerUp", "HearthPowerUp", "1coin", "5coin", "10coin", "15coin" }.Select(PowerUp).ToArray();
        // The one platform present from the start, at (0, 3) and 8 wide, below the players, who
        // start at y 4.
        Platform(Obj("FirstPlatform", 0, 3), PlatformLayer, 8);

        var outlines = Colors.Select(color => Asset<Material>(color + "Outline")).ToArray();
        var (heartOn, heartOff) = (Asset<Sprite>("HeartOn"), Asset<Sprite>("HeartOff"));
        for (int i = 0; i < 4; i++)
        {
            // x is 2i - 3, so the four players start at -3, -1, 1 and 3. PlayerNumber counts from
            // 0, while the object names count from 1.
            var player = Obj("Player" + (i + 1), 2 * i - 3, 4, "Player");
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<CapsuleCollider2D>().size = new Vector2(0.8f, 1.2f);
            player.AddComponent<SpriteRenderer>();
            player.AddComponent<Animator>();
            var script = player.AddComponent<MinotroScript>();
            (script.PlayerNumber, script.speed, script.jumpForce, script.extraHeight) = (i, 5, 8, 0.3f);
            (script.doubleJumps, script.moveSpeedOnPlatform) = (0, 30);
            // Set by reflection because these fields are not public. The ground mask 768 covers
            // layers 8 and 9, and the moving-platform mask 512 covers only layer 9.
            SetPrivate(script, "escenaryLayerMask", (LayerMask)(1 << PlatformLayer | 1 << MovingPlatformLayer));
            SetPrivate(script, "MovementPlatform", (LayerMask)(1 << MovingPlatformLayer));
            (script.RedOutline, script.YellowOutline, script.BlueOutline, script.PinkOutline) = (outlines[0], outlines[1], outlines[2], outlines[3]);
            (script.HeartOn, script.HeartOff) = (heartOn, heartOff);
            // Each player gets its own hearts and coin counter, named with its number from 1:
            // Heart1, SecondHeart1, Coins1.
            script.HeartSP = Obj("Heart" + (i + 1)).AddComponent<SpriteRenderer>();
            script.SecondHeartSP = Obj("SecondHeart" + (i + 1)).AddComponent<SpriteRenderer>();
            script.Contador = Obj("Coins" + (i + 1)).AddComponent<Text>();
        }
        // A trigger tagged Kill, 40 wide and 2 high, centred at y -8, so it spans x from -20 to 20
        // and y from -9 to -7.
        Box(Obj("Kill", 0, -8, "Kill"), 40, 2, true);
        var score = Obj("Score");
        // Score writes to the TextMeshProUGUI on its own object.
        score.AddComponent<Score>().ScoreTxt = score.AddComponent<TextMeshProUGUI>();
        // A card for each of the four players, whatever the player count.
        for (int i = 0; i < 4; i++) Card(i, false);
        // Five layers with posicion 1 to 5, all with margins of 10 above and -10 below.
        for (int layer = 1; layer <= 5; layer++)
        {
            var background = Obj("Background" + layer).AddComponent<BackgroundParallax>();
            (background.posicion, background.TopMargin, background.DownMargin) = (layer, 10, -10);
        }
    }

    /// <summary>
    /// Builds Card1 to Card4 for the game and Place1 to Place4 for DeadScene; i = 0 gives
    /// PlayerNumber 0 and puesto 1. Only game cards get a PlayerCardUI and a DeadMark object, which
    /// starts inactive.
    /// </summary>
    static void Card(int i, bool deadScene)
    {
        var card = Obj((deadScene ? "Place" : "Card") + (i + 1));
        card.AddComponent<Animator>();
        var look = card.AddComponent<PlayerInTheCard>();
        (look.PlayerNumber, look.anim, look.deadScene, look.puesto) = (i, card, deadScene, i + 1);
        if (deadScene) return;
        var ui = card.AddComponent<PlayerCardUI>();
        (ui.playerNumber, ui.deadSprite) = (i + 1, Inactive("DeadMark" + (i + 1)));
    }

    static void DeadScene()
    {
        AddConfig();
        for (int i = 0; i < 4; i++) Card(i, true);
        Manager();
    }

    /// <summary>
    /// Reaches a non-public instance field of the script's runtime type. With a wrong name,
    /// GetField returns null and the call throws NullReferenceException.
    /// </summary>
    static void SetPrivate(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
