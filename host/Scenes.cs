// The four scenes of the game, laid out in code as the engine's scene files would hold them.
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Scene and SceneMultiplayer both run Game, and the flag adds only the chat objects.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["Logo"] = Logo;
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["Scene"] = () => Game(false);
        Engine.Scenes["SceneMultiplayer"] = () => Game(true);
    }

    /// <summary>
    /// A null parent leaves the new object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        return go;
    }

    /// <summary>
    /// The scale gives the size, and the Collider is what the host's touch command passes to
    /// OnTriggerEnter.
    /// </summary>
    static GameObject Box(string name, GameObject parent, Vector3 size)
    {
        GameObject go = Make(name, parent);
        go.transform.localScale = size;
        go.AddComponent<Collider>();
        return go;
    }

    static UILabel Label(string name, GameObject parent) => Make(name, parent).AddComponent<UILabel>();

    static Camera MainCamera()
    {
        GameObject camera = Make("Camera");
        // The tag Unity's Camera.main looks for.
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    static void Status()
    {
        GameObject status = Make("Status");
        // The label is a child of the Status object, and UIStatus.Show writes to it.
        status.AddComponent<UIStatus>().Label = Label("StatusLabel", status);
    }

    static UICenterOnChild CenterList(string name, GameObject parent, int count)
    {
        GameObject list = Make(name, parent);
        // Children are named 0 to count - 1 and made before UICenterOnChild, whose OnEnable takes
        // the first child when nothing is centred yet.
        for (int i = 0; i < count; i++) Make(i.ToString(), list);
        return list.AddComponent<UICenterOnChild>();
    }

    // The inactive root of the prefabs, and the maze object that builds from them.
    static (Maze, RandomObjectSystem, Transform) Prefabs()
    {
        GameObject root = Make("Prefabs");
        // Deactivating the root keeps the templates under it out of the running scene.
        root.SetActive(false);
        // 5 by 4 by 5 walls match the 5-unit cell spacing that Maze.GenerateFromArray places them
        // on.
        Box("Wall", root, new Vector3(5, 4, 5)).tag = "Room";
        Make("Floor", root);
        Make("Celling", root);
        Box("Box", root, Vector3.one);
        GameObject chair = Box("Chair", root, new Vector3(5, 4, 5));
        // The chair's ScareElement acts on the chair's own Rigidbody.
        chair.AddComponent<ScareElement>().Target = chair.AddComponent<Rigidbody>();
        // Page1 to Page8 are thin boxes, listed in the same order in objects.Pages below.
        for (int i = 1; i <= 8; i++) Box("Page" + i, root, new Vector3(1, 1, 0.1f)).AddComponent<Page>();
        GameObject friend = Make("Friend", root);
        FriendSystem system = friend.AddComponent<FriendSystem>();
        // Friend is the player model template, and its Name child carries the TextMesh label.
        system._Transform = friend.transform;
        system._Animator = friend.AddComponent<Animator>();
        system.ParentLabel = Make("Name", friend).transform;
        system.Label = system.ParentLabel.gameObject.AddComponent<TextMesh>();
        GameObject mazeObject = Make("Maze");
        Maze maze = mazeObject.AddComponent<Maze>();
        // The maze clones this Wall for each wall cell.
        maze.Wall = root.transform.FindChild("Wall").gameObject;
        RandomObjectSystem objects = mazeObject.AddComponent<RandomObjectSystem>();
        objects.m_Maze = maze;
        // Box and Chair are the random elements, each pointing at its template under the root.
        objects.Elements = new[] { "Box", "Chair" }.Select(n => new RandomObjectSystem.ObjectClass { Name = n, Target = root.transform.FindChild(n) }).ToArray();
        objects.Pages = Enumerable.Range(1, 8).Select(i => new RandomObjectSystem.PageClass { Page = root.transform.FindChild("Page" + i) }).ToArray();
        // The root's transform is returned so callers can find Floor, Celling and Friend by name.
        return (maze, objects, root.transform);
    }

    static void Logo()
    {
        // Logo scene: the camera gets fixed colour offsets, and NGUILogo gets both the label and
        // that effect.
        ColorSeparation separation = MainCamera().gameObject.AddComponent<ColorSeparation>();
        separation.rOffset = new Vector2(0.02f, 0.01f);
        separation.gOffset = new Vector2(-0.01f, 0.02f);
        separation.bOffset = new Vector2(0.01f, -0.02f);
        GameObject logo = Make("Logo");
        NGUILogo script = logo.AddComponent<NGUILogo>();
        script.Label = Label("LogoLabel", logo).gameObject;
        script.Separation = separation;
    }

    static void Menu()
    {
        GameObject system = Make("GameSystem");
        system.AddComponent<GameSystem>();
        system.AddComponent<MultiplayerSystem>();
        MainCamera();
        NGUIMenu menu = Make("Menu").AddComponent<NGUIMenu>();
        GameObject main = Make("MainPanel"), multiplayer = Make("MultiplayerPanel"), update = Make("UpdatePanel");
        // Both side panels sit 1500 units along x, off to the side of the main panel at the
        // origin.
        multiplayer.transform.position = update.transform.position = new Vector3(1500, 0, 0);
        menu.DifficultySP = CenterList("Difficulty", main, 3);
        menu.LanguageLabel = Label("Language", main);
        menu.SignInOutLabel = Label("SignInOut", main);
        menu.MultiplayerPanel = multiplayer.transform;
        // Back turns the main panel on and the multiplayer panel off.
        NGUIButtonSetActive back = Make("Back").AddComponent<NGUIButtonSetActive>();
        back.Active = new[] { main };
        back.Deactive = new[] { multiplayer };
        GameObject banner = Make("Banner");
        banner.AddComponent<UIBanner>().Label = Label("BannerLabel", banner);
        Status();
        // In the menu the maze is a background: the object system is flagged as menu, and MenuMaze
        // builds it with the Floor and Celling templates.
        var (maze, objects, prefabs) = Prefabs();
        objects.isMenu = true;
        MenuMaze background = maze.gameObject.AddComponent<MenuMaze>();
        background.maze = maze;
        background.Floor = prefabs.FindChild("Floor").gameObject;
        background.Celling = prefabs.FindChild("Celling").gameObject;
    }

    static void Game(bool multiplayer)
    {
        GameObject game = Make("Game");
        // The Game object is stretched 7.5 times along x and z.
        game.transform.localScale = new Vector3(7.5f, 1, 7.5f);
        FirstPersonMainScript main = game.AddComponent<FirstPersonMainScript>();
        GameObject player = Box("Player", null, new Vector3(1, 2, 1));
        player.SetActive(false);
        player.tag = "Player";
        GameUtility utility = Make("Utility").AddComponent<GameUtility>();
        utility.Player = player;
        utility.PlayerController = player.AddComponent<vp_FPController>();
        utility.PlayerEventHandler = player.AddComponent<vp_FPPlayerEventHandler>();
        player.AddComponent<AnimationFriend>().mAnimator = player.AddComponent<Animator>();
        // The player's camera is a child tagged MainCamera and carries the PlayerHeight that
        // utility keeps.
        GameObject camera = Make("PlayerCamera", player);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<vp_FPCamera>();
        utility.playerHeight = camera.AddComponent<PlayerHeight>();
        utility.DeadCamera = Make("DeadCamera");
        // Inactive until PlayerHeight.Died switches it on in a multiplayer game.
        utility.DeadCamera.SetActive(false);
        DeadCamera dead = utility.DeadCamera.AddComponent<DeadCamera>();
        dead.RpgCamera = utility.DeadCamera.AddComponent<MobileSimpleRpgCamera>();
        utility.DeadCamera.AddComponent<Camera>();
        Make("DeadLight", utility.DeadCamera).AddComponent<Light>();
        Make("Pages").AddComponent<PagesSystem>().Player = player.transform;
        Status();
        GameObject pauseObject = Make("Pause");
        NGUIPause pause = pauseObject.AddComponent<NGUIPause>();
        pause.DisplayPanel = Make("Display", pauseObject);
        pause.PausePanel = Make("PausePanel", pauseObject);
        // Each setting list has 11 children, named 0 to 10.
        pause.SensitivityX = CenterList("SensitivityX", pauseObject, 11);
        pause.SensitivityY = CenterList("SensitivityY", pauseObject, 11);
        pause.Smoothing = CenterList("Smoothing", pauseObject, 11);
        GameObject fps = Make("Fps");
        fps.AddComponent<FpsMeter>().nLabel = fps.AddComponent<UILabel>();
        if (multiplayer)
        {
            MultiplayerMessage chat = Make("Chat").AddComponent<MultiplayerMessage>();
            chat.Chat = Make("ChatList", chat.gameObject);
            // Submitting the chat input calls TestChat on the Chat object.
            Make("ChatInput").AddComponent<UIInput>().onSubmit.Add(chat.TestChat);
        }
        // The game keeps only the maze and the templates from Prefabs, and isMenu stays unset
        // here.
        var (maze, _, prefabs) = Prefabs();
        main.maze = maze;
        main.Player = player;
        main.Floor = prefabs.FindChild("Floor").gameObject;
        main.Celling = prefabs.FindChild("Celling").gameObject;
        // Four entries that all refer to the one Friend template.
        main.PlayersModels = Enumerable.Repeat(prefabs.FindChild("Friend").gameObject, 4).ToList();
    }
}
