// The host's scenes: the objects the game's scripts find by path or name, with their inspector fields
// wired as the Unity scene would, blank placeholder art and silent sound clips named as the code plays them.
using System.Collections.Generic;
using Melnolix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of the boot scene and the game scene under the names and paths that the
/// game's scripts and Program look up.
/// </summary>
static class Scene
{
    /// <summary>
    /// Set by Program before any scene loads and copied into MainScript each time Racer builds.
    /// </summary>
    public static bool Cheat;

    static GameObject Node(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        // SetParent with false keeps the local values, and the position is set afterwards, so x, y
        // and z are relative to the parent, or world values for a root object.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static Text Label(string name, GameObject parent)
    {
        return Add<Text>(Node(name, parent));
    }

    static GameObject Button(string name, GameObject parent)
    {
        GameObject go = Node(name, parent);
        Add<RawImage>(go);
        return go;
    }

    /// <summary>
    /// A 1×1 texture with a name, which Program.Show prints for a window's own texture.
    /// </summary>
    static Texture2D Art(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }

    /// <summary>
    /// Adds the CoinIcon/TxtCoin and GemIcon/TxtGem pairs that StartWnd and StoreWnd look up, and
    /// returns the window for chaining.
    /// </summary>
    static GameObject Counters(GameObject wnd)
    {
        Label("TxtCoin", Node("CoinIcon", wnd));
        Label("TxtGem", Node("GemIcon", wnd));
        return wnd;
    }

    /// <summary>
    /// Every box made here is a trigger, so contacts reach OnTriggerEnter handlers such as
    /// Controller's.
    /// </summary>
    static GameObject Box(GameObject go, float sx, float sy, float sz)
    {
        BoxCollider box = Add<BoxCollider>(go);
        box.size = new Vector3(sx, sy, sz);
        box.isTrigger = true;
        return go;
    }

    static GameObject Effect(string name, float life)
    {
        GameObject go = Engine.CreatePrefab(name);
        Add<DestroyEffect>(go).time = life;
        return go;
    }

    /// <summary>The boot scene: the object that opens the game scene, and the loading animation.</summary>
    public static void Start()
    {
        GameObject boot = Node("Boot", null);
        Add<LoadingScene>(boot);
        Add<StartScene>(boot);

        GameObject loading = Node("LoadingProcess", null);
        LoadingProcess lp = Add<LoadingProcess>(loading);
        lp.goItems = new GameObject[5];
        // LoadingProcess gets exactly five item children, Item0 to Item4.
        for (int i = 0; i < 5; i++) lp.goItems[i] = Node("Item" + i, loading);
        lp.OutImage = Add<Image>(Node("OutImage", loading));
    }

    /// <summary>The game scene.</summary>
    public static void Racer()
    {
        // GameSingleton/UIRoot/Canvas is the path Program.Windows reads, so only direct children
        // of Canvas are listed or clickable by name.
        GameObject singleton = Node("GameSingleton", null);
        GameObject mgr = Node("0_Mgr", singleton);
        GameObject gmgr = Node("G_Mgr", singleton);
        GameObject uiRoot = Node("UIRoot", singleton);
        GameObject canvas = Node("Canvas", uiRoot);
        Add<CanvasScaler>(canvas);
        Add<Camera>(Node("UICamera", singleton));

        // Sound: clips named as the code plays them.
        AudioSource sound = Add<AudioSource>(Node("Sound", gmgr));
        // GameSingleton/G_Mgr/Music is the object Program.Show reports the music from.
        AudioSource music = Add<AudioSource>(Node("Music", gmgr));
        SoundManager sm = Add<SoundManager>(gmgr);
        sm.aCSound = sound;
        sm.aCMusic = music;
        // Each name becomes a SoundGroup whose clip has that name, e.g. "ClickBtn", which the
        // windows play on a click.
        foreach (string clip in new[] { "ClickBtn", "Slide", "Music1", "Music2", "Music3" })
            sm.sound_List.Add(new SoundManager.SoundGroup { soundName = clip, audioClip = new AudioClip { name = clip } });

        // Windows.
        Node("LoadingWnd", canvas);

        GameObject box = Node("MessageBox", canvas);
        Button("BtnOk", box);
        Label("Info", box);

        Add<RawImage>(Node("GuideWnd", canvas));

        GameObject home = Counters(Node("HomeWnd", canvas));
        Add<UIInput>(home);
        Node("HeadRoot", home);
        foreach (string b in new[] { "BtnChallenge", "BtnStart", "BtnStore", "PrizeIcon", "OptIcon" }) Button(b, home);
        GameObject getGem = Button("GetGem", home);
        Label("Text", getGem);
        Add<CalmDownAdv>(getGem);
        Label("Price", Button("BtnBuy", home));
        Label("CarName", home);
        Node("Lock", home);

        GameObject challenge = Counters(Node("ChanllengeWnd", canvas));
        Add<UIInput>(challenge);
        Button("BtnClose", challenge);
        Label("Price", Button("BtnUnLock", challenge));
        GameObject info = Node("InfoRoot", challenge);
        Label("PerScore", info);
        Node("Perfect", info);
        Button("BtnStart", challenge);
        Button("BtnStore", challenge);
        GameObject grid = Node("Grid", challenge);
        // Nine tiles sit 500 apart in x, tile i at 500 × (i − 1), so Music3 sits at x 1000 and
        // reads "Stage 3".
        for (int i = 1; i <= 9; i++)
        {
            GameObject tile = Button("Music" + i, grid);
            tile.transform.localPosition = new Vector3(500 * (i - 1), 0, 0);
            Label("TEXT" + i, tile).text = "Stage " + i;
        }

        GameObject prize = Counters(Node("PrizeWnd", canvas));
        Button("BtnRank", prize);
        Button("BtnClose", prize);
        GameObject bar = Node("LvProgress", prize);
        ProgressBar pb = Add<ProgressBar>(bar);
        pb.goProgreesBar = Node("Bar", bar);
        // The 400-wide rect is the width Program.Show divides the bar's x by.
        Add<RawImage>(pb.goProgreesBar).rectTransform.rect = new Rect(0, 0, 400, 20);
        pb.goArraw = Node("Arrow", bar);
        pb.goText = Node("Text", bar);
        for (int i = 1; i <= 12; i++) Node("Lock", Button("Car" + i, prize));
        // Stage and perfect buttons carry a leading zero, Stage01 to Stage09, each with a Lock
        // child.
        for (int i = 1; i <= 9; i++)
        {
            Node("Lock", Button("Stage0" + i, prize));
            Node("Lock", Button("Perfect0" + i, prize));
        }
        foreach (string t in new[] { "SCORE", "DISTANCE", "ENERMY", "COMBO", "COIN", "GEM" }) Label(t, prize);

        GameObject option = Counters(Node("OptionWnd", canvas));
        // BtnOff sits 40 to the left inside BtnSound and holds the option's Text.
        Label("Text", Node("BtnOff", Button("BtnSound", option), -40));
        Button("BtnClose", option);

        GameObject store = Counters(Node("StoreWnd", canvas));
        Button("BtnClose", store);
        // StoreWnd.Init looks up "Item" + ID with a Text child, so these nine buttons serve row
        // IDs 1 to 9.
        for (int i = 1; i <= 9; i++) Label("Text", Button("Item" + i, store));

        GameObject start = Counters(Node("StartWnd", canvas));
        Label("TxtDistance", start);
        Button("BtnPause", start);
        Node("Alarm", start);
        GameObject energy = Node("EnergyRoot", start);
        // Both parts of slot i sit at x = 100 × i, e.g. 2_1 and 2_2 at x 200; StartWnd.Init reads
        // these six names.
        for (int i = 1; i <= 3; i++)
        {
            Node(i + "_1", energy, 100 * i);
            Node(i + "_2", energy, 100 * i);
        }
        Node("Effect2D", start);

        GameObject pause = Node("PauseWnd", canvas);
        foreach (string b in new[] { "BtnHome", "BtnResume", "BtnReStart" }) Button(b, pause);

        GameObject end = Node("EndWnd", canvas);
        foreach (string t in new[] { "TxtCoin", "TxtGem", "DISTANCE", "GOLD", "GEM", "COMBO", "ENERMY", "TOTALSCORE" }) Label(t, end);
        foreach (string b in new[] { "StarIcon", "RankIcon", "BtnAdv", "BtnShare", "BtnHome", "BtnReStart" }) Button(b, end);

        UIEffectManager fx = Add<UIEffectManager>(uiRoot);
        fx.UIEffect_1 = Effect("UIEffect_1", 0.5f);
        fx.UIEffect_2 = Effect("UIEffect_2", 0.5f);
        fx.UIScreenEffect = Node("ScreenEffect", uiRoot);
        fx.UISpeedUp = Node("SpeedUpEffect", uiRoot);

        // Managers.
        ResourceMgr res = Add<ResourceMgr>(Node("ResourceMgr", mgr));
        res.BlockTexBlueList.Add(Art("BlockBlue"));
        res.BlockTexYellowList.Add(Art("BlockYellow"));
        res.BlockTexRedList.Add(Art("BlockRed"));
        res.BlockMatList.Add(new Material { name = "Block" });
        // Three stage icons, named Music1 to Music3.
        for (int i = 1; i <= 3; i++) res.StageIconList.Add(Art("Music" + i));
        res.SpeedUp = Node("SpeedUp", mgr);
        Add<BuildingMgr>(Node("BuildingMgr", mgr));
        Add<DllImportMgr>(Node("DllImportMgr", mgr));

        // Cameras and the home screen's car carousel.
        GameObject camRoot = Node("CameraRoot", null);
        GameObject mainCam = Node("Main Camera", camRoot);
        Add<Camera>(mainCam);
        Add<CameraFollow>(mainCam);
        Add<Camera>(Node("HomeWndUI3DCam", camRoot));
        Add<Camera>(Node("EndWndUI3DCam", camRoot));
        GameObject carRoot = Node("CarRoot", null);
        CarManager cars = Add<CarManager>(carRoot);
        cars.goAnimaRoot = Node("AnimaRoot", carRoot);
        // Twelve cars sit 6 apart in x under AnimaRoot, each with a Drift animation and a Light
        // child, in matching list order.
        for (int i = 1; i <= 12; i++)
        {
            GameObject car = Node("Car" + i, cars.goAnimaRoot, 6 * (i - 1));
            Add<Animation>(car).clip = "Drift";
            cars.goCarPrefab.Add(car);
            cars.goCarLight.Add(Node("Light", car));
        }
        // There are fifteen car icons, more than the twelve cars.
        for (int i = 1; i <= 15; i++) cars.CarIcon.Add(Art("CarIcon" + i));

        // The track's templates, the player and the police car, high above the track so that the
        // templates touch nothing; the lanes of the cars' local x (-0.6, 1.4, 3.4) fall on the reward
        // columns (-2, 0, 2).
        GameObject preCache = Node("PreCache", null, -1.4f, 1000);
        // Only the first three blocks get an extra named part; blocks 4 and 5 hold just a Floor.
        string[] parts = { "Block_1_lan01", "Block_2_lan02", "Block_1_chuan", null, null };
        for (int i = 0; i < 5; i++)
        {
            // At local y 500 under PreCache's 1000, each template sits at world y 1500.
            GameObject block = Node("Block_1_" + (i + 1), preCache, 0, 500);
            Node("Floor", block);
            if (parts[i] != null) Node(parts[i], block);
        }
        Node("Blank", preCache, 0, 500);
        Reward("Coin", preCache, Item.TypeItem.Coin);
        Reward("Gem", preCache, Item.TypeItem.Gem);
        // The barrier is an Obstacle item, which Controller counts as a hit unless sprinting.
        Reward("Barrier", preCache, Item.TypeItem.Obstacle);

        // Controller.Start needs the UIInput on this object and the Magnet child added below; both
        // exist before Start runs.
        GameObject player = Box(Node("Player0", preCache), 1, 1, 1);
        player.tag = "Player";
        Add<Rigidbody>(player);
        Add<UIInput>(player);
        Controller controller = Add<Controller>(player);
        // Controller.Attack clones this 6×2×1 missile and calls SetPos and DestroyLater on its
        // MissileLerp.
        GameObject missile = Box(Engine.CreatePrefab("Missile"), 6, 2, 1);
        missile.tag = "Missile";
        Add<MissileLerp>(missile);
        controller.goMissile = missile;
        Add<Magnet>(Box(Node("Magnet", player), 6, 2, 6));

        GameObject police = Box(Node("Police", preCache), 1, 2, 1);
        // The "Enermy" tag is what Controller.OnTriggerEnter checks to lose the race.
        police.tag = "Enermy";
        Add<Rigidbody>(police);
        Add<EnermyCollision>(police);
        CarAI ai = Add<CarAI>(police);
        ai.player = player;
        ai.bOpenAI = true;
        ai.goAttacked = Effect("CarCrashEffect", 1);

        GameObject spawn = Engine.CreatePrefab("SpawnObj");
        Add<ColliderSpawnCheck>(Node("SpawnCheck", spawn));
        // The spawn prefab is registered under the path it is loaded by.
        UnityEngine.Resources.Register("Prefabs/SpawnObj/SpawnObj", spawn);

        // The boot object: MainScript runs the start-up order once the scene is loaded.
        MainScript main = Add<MainScript>(singleton);
        // MainScript is added last and takes the Cheat value from the command line.
        main.Cheat = Cheat;
    }

    static void Reward(string name, GameObject parent, Item.TypeItem type)
    {
        // Each reward is a 1×1×0.5 trigger at local y 500, tagged "Item" as Controller's trigger
        // check expects.
        GameObject go = Box(Node(name, parent, 0, 500), 1, 1, 0.5f);
        go.tag = "Item";
        Item item = Add<Item>(go);
        item.typeItem = type;
        item.effectHitLv1 = Effect("HitEffect1", 0.5f);
        item.effectHitLv2 = Effect("HitEffect2", 0.5f);
        item.effectCarLv1 = Effect("CarEffect1", 0.5f);
        item.effectCarLv2 = Effect("CarEffect2", 0.5f);
        item.effectFly = Effect("FlyIcon", 1f);
        // The combo number is its own prefab with a TextMesh, kept on the item.
        GameObject combo = Engine.CreatePrefab("ComboNum");
        Add<TextMesh>(combo);
        item.goComboNum = combo;
    }
}
