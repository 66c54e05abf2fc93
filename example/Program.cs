// The start: does the engine's part and lets the game run. It builds the objects the scenes and
// prefabs would hold, loads Cover, presses what a player presses, calls the triggers physics would,
// and prints what the game's own objects hold.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Parenting happens before SetActive, and components are added only after Obj returns, so a
    /// component on an object made with active false gets no Awake until that object is activated.
    /// </summary>
    static GameObject Obj(string name, Component parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Component parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    /// <summary>
    /// The tween's tweenName is set to its object name, which Main relies on when it counts shown
    /// stars by the Star prefix; the scale starts at zero.
    /// </summary>
    static UITween Tween(string name, Component parent = null)
    {
        UITween tween = Add<UITween>(name, parent);
        tween.tweenName = name;
        tween.transform.localScale = Vector3.zero;
        return tween;
    }

    /// <summary>
    /// Only the listener is wired here: Main presses a button by finding its object by name and
    /// calling onClick.Invoke, which runs the listener directly.
    /// </summary>
    static Button Press(string name, UnityEngine.Events.UnityAction action, Component parent = null)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// Steps at the default 0.05 s until done is true, testing before every step, for at most 2000
    /// frames, or 100 s of game time; a condition that is already true takes no step. If it still
    /// fails, the exception names the loaded scene, so a run that hangs reports where it stopped.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++) Host.Step();
        if (!done()) throw new Exception("stuck in scene " + Application.loadedLevelName);
    }

    /// <summary>
    /// Scene builders run later, on each load, inside World.Build, so Awake waits until the whole
    /// scene exists; prefab builders run right away in asset mode, so their objects stay out of the
    /// scene and run nothing until instantiated.
    /// </summary>
    static void BuildScenes()
    {
        Host.RegisterScene("Loading", () => Add<Loading>("Loading"));
        Host.RegisterScene("Cover", () =>
        {
            Cover cover = Add<Cover>("Cover");
            cover.music = Add<Toggle>("Music", cover);
            cover.sound = Add<Toggle>("Sound", cover);
            cover.nomalFreemodeImage = Obj("FreeMode", cover);
            cover.noNormalFreemodeImage = Obj("FreeModeLocked", cover);
            Press("Play", cover.OnPlayer, cover);
            // These three tweens are root objects, not children of the cover.
            Tween("Cover");
            Tween("Setting");
            Tween("FreeModePanel");
        });
        Host.RegisterScene("ingame", () =>
        {
            CarParkUICtrl ui = Add<CarParkUICtrl>("UI");
            // Every public Text field of CarParkUICtrl gets its own Text child named after the
            // field, so a new Text field is filled without editing this builder; fields of any
            // other type must be set by hand below.
            foreach (var field in typeof(CarParkUICtrl).GetFields().Where(f => f.FieldType == typeof(Text)))
                field.SetValue(ui, Add<Text>(field.Name, ui));
            ui.cashAnim = Add<GetRewardAnim>("CashAnim", ui);
            // Pause, win and fail start inactive; Main takes win becoming active as its sign that
            // the level was won.
            ui.pause = Obj("Pause", ui, false);
            ui.win = Obj("Win", ui, false);
            ui.fail = Obj("Fail", ui, false);
            ui.blackmask = Obj("BlackMask", ui);
            // One tween child per space-separated name; Star1 to Star3 are what Main counts, while
            // BestStar1 to BestStar3 fail its StartsWith("Star") test.
            foreach (string name in "Pause win Fail winOver Star1 Star2 Star3 BestStar1 BestStar2 BestStar3 ShowInfo RateOver MusicButon BusInfoShow firstFree".Split(' '))
                Tween(name, ui);
            CarParkGameRule rule = Add<CarParkGameRule>("GameRule");
            rule.uiCtrl = ui;
            ui.gameRule = rule;
            rule.followCamera = Add<SmoothFollow>("Main Camera");
            // The follow camera gets one view per name, each view holding only its name.
            rule.followCamera.views = "Camera1 Camera2 Camera3 CarBack Dead".Split(' ').Select(n => new SmoothFollow.View { name = n }).ToList();
            rule.cameraList = new[] { "Camera1", "Camera2" };
            rule.musicText = Add<Text>("MusicText", ui);
            rule.FlyGift = Obj("FlyGift");
            rule.finalPoint = Obj("FinalPoint", null, false);
            rule.goodjob = Obj("GoodJob", ui, false);
            // NextLevel sits under the inactive win panel, and GameObject.Find skips objects that
            // are not active in the hierarchy, so it can be found only after the level is won.
            Press("NextLevel", rule.OnNextLevel, ui.win.transform);
        });
        Host.RegisterScene("Garage", () =>
        {
            Add<Garage>("Garage");
            // The coin label is a root object named CoinText, which Main reads by name once the
            // garage has run for a second.
            Add<Coins>("Coins").text = Add<Text>("CoinText");
        });
        // Built at once in asset mode, so the bus belongs to no scene and runs nothing until it is
        // instantiated; its ParkCube child collider is what Main hands to the triggers.
        Host.RegisterPrefab("Bus/car1", () =>
        {
            GameObject bus = Obj("car1");
            bus.tag = "Player";
            bus.AddComponent<Collider>();
            bus.AddComponent<Rigidbody>();
            bus.AddComponent<RCCCarControllerV2>();
            BusObjects objects = bus.AddComponent<BusObjects>();
            PartyBus partyBus = bus.AddComponent<PartyBus>();
            partyBus.body = new Material();
            partyBus.wheelChangers = new PartyBusWheelChanger[0];
            bus.AddComponent<CarMachineCtrl>().radioui = Add<RadioUI>("Radio", bus.transform);
            Add<Collider>("ParkCube", bus.transform);
            return bus;
        });
        // Level 1: drive to the guide point, then park at the stop.
        Host.RegisterPrefab("Level/Level1", () =>
        {
            // The guide point sits at z = 40 and the park area at z = 80; Main moves the bus onto
            // each position before sending its trigger, because nothing else moves it.
            MissionHandle handle = Add<MissionHandle>("Level1");
            handle.gameObject.AddComponent<RoadMapCreator>().autoCreat = false;
            GuidePointNode point = Add<GuidePointNode>("GuidePoint", handle);
            point.nodeName = "GuidePoint";
            point.view = Obj("Arrow", point);
            point.transform.position = new Vector3(0, 0, 40);
            GetBodyNode stop = Add<GetBodyNode>("BusStop", handle);
            stop.nodeName = "BusStop";
            stop.parkAre = Add<ParkArea>("ParkArea", stop);
            stop.parkAre.transform.position = new Vector3(0, 0, 80);
            stop.parkAre.center = Add<ParkTriger>("Center", stop.parkAre);
            // Range(1, 4) yields 1 through 4, giving four side triggers, Side1 to Side4; Main
            // enters only the center.
            stop.parkAre.Sides = Enumerable.Range(1, 4).Select(i => Add<ParkTriger>("Side" + i, stop.parkAre)).ToArray();
            // Registered from inside the Level1 builder, so ParkInfo exists as its own prefab only
            // once Level1 is registered; the nested call raises assetMode again, so it is an asset
            // too, and the object it returns is kept as parkinfo.
            stop.parkAre.parkinfo = Host.RegisterPrefab("ParkInfo", () =>
            {
                ParkInfo info = Add<ParkInfo>("ParkInfo");
                info.fill = Obj("Fill", info).transform;
                return info.gameObject;
            });
            return handle.gameObject;
        });
    }

    static void Main(string[] args)
    {
        BuildScenes();
        // Load builds Cover at once, and the single Step that follows runs the scripts' Start and
        // first Update before the user data is read.
        Host.Load("Cover");
        Host.Step();
        // Inside Program the bare name Main means this method, so global:: is needed to reach the
        // game's Main class; user is the same object read again later, so later prints show the
        // game's changes.
        GameDataEditor.GDEUserDataData user = global::Main.Sington().GetUserData();
        Console.WriteLine("Scene " + Application.loadedLevelName + ": coins " + user.money + ", level " + user.nowlevel + ", bus " + user.nowcar);

        Console.WriteLine("Press Play");
        GameObject.Find("Play").GetComponent<Button>().onClick.Invoke();
        // The ingame scene loads at the end of a step, so this waits until it is current and the
        // game rule holds a bus.
        RunUntil(() => Application.loadedLevelName == "ingame" && CarParkGameRule.single != null && CarParkGameRule.single.userCar != null);
        CarParkGameRule rule = CarParkGameRule.single;
        // Coins are captured before the level ends, so the win report can show the change.
        int coinsBefore = user.money;
        Console.WriteLine("Scene ingame: level " + rule.level + ", bus " + rule.userCar.name + ", time " + rule.uiCtrl.gameTimeText.text);

        // 20 s of game time is 400 steps at 0.05 s, so the printed clock shows time passing.
        Host.Run(20);
        Transform bus = rule.userCar.transform;
        GuidePointNode point = UnityEngine.Object.FindObjectOfType<GuidePointNode>();
        // Physics is not simulated, so the bus is moved onto the point and OnTriggerEnter is sent
        // by hand with the bus's ParkCube collider; with the default RequireReceiver, a node
        // lacking that method logs an error.
        bus.position = point.transform.position;
        point.SendMessage("OnTriggerEnter", bus.FindChild("ParkCube").GetComponent<Collider>());
        // FindObjectOfType sees only active objects, so this line throws if the bus stop is not
        // active once the guide point has been reached.
        Console.WriteLine("Reached the guide point: next step " + UnityEngine.Object.FindObjectOfType<GetBodyNode>().name + ", clock " + rule.uiCtrl.gameTimeText.text);

        Host.Run(10);
        ParkArea area = UnityEngine.Object.FindObjectOfType<ParkArea>();
        bus.position = area.transform.position;
        // Only the center trigger is entered, never the sides; RunUntil then steps until the area
        // reports success.
        area.center.SendMessage("OnTriggerEnter", bus.FindChild("ParkCube").GetComponent<Collider>());
        RunUntil(() => area.succeed);
        Console.WriteLine("Parked at the stop after " + area.completeTime + " s still; clock " + rule.uiCtrl.gameTimeText.text);

        RunUntil(() => rule.uiCtrl.win.activeSelf);
        // Three more seconds, or 60 steps, pass after the win panel shows before the star tweens'
        // isShow flags are read.
        Host.Run(3);
        // Of the tween names, only Star1, Star2 and Star3 start with Star, and each counts when
        // isShow is set, so two shown stars print 2.
        int stars = UnityEngine.Object.FindObjectsOfType<UITween>().Count(t => t.tweenName.StartsWith("Star") && t.isShow);
        Console.WriteLine("Win screen, level " + rule.level + ": " + stars + " stars");
        Console.WriteLine("  star bonus " + rule.uiCtrl.starInfo.text + " = " + rule.uiCtrl.starBonue.text);
        Console.WriteLine("  time bonus " + rule.uiCtrl.timeInfo.text + " = " + rule.uiCtrl.timeBonus.text);
        Console.WriteLine("  total " + rule.uiCtrl.totalBonus.text + "; coins " + coinsBefore + " -> " + user.money);
        Console.WriteLine("  level 2 unlocked: " + global::Main.Sington().GetNowLevelData(2).isunlcok);

        Console.WriteLine("Press Next Level");
        // The button can be found only now that the win panel is active; RunUntil waits for the
        // Garage load that follows, and one more second lets the garage's scripts set the coin
        // label.
        GameObject.Find("NextLevel").GetComponent<Button>().onClick.Invoke();
        RunUntil(() => Application.loadedLevelName == "Garage");
        Host.Run(1);
        Console.WriteLine("Scene " + Application.loadedLevelName + ": level " + user.nowlevel + ", bus " + user.nowcar
            + ", coin label " + GameObject.Find("CoinText").GetComponent<Text>().text);
    }
}
