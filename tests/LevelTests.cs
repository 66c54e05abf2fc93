/*
 * Plays the in-game scene through its rules for winning, failing, parking, cargo, leaving the
 * road, the controls, free mode and level layout. The constructor registers an "ingame" scene, a
 * bus prefab and a Save Me widget. Level and Area build mission nodes and parking areas from a
 * letter string, and Play registers that level under the prefab name that the free-mode flag
 * selects. Every assertion reads state through CarParkGameRule.single, so any helper that reloads
 * the scene must wait until a new rule and a new car exist. Triggers are fired by sending
 * OnTriggerEnter and OnTriggerExit messages directly, not through physics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRAVONIA.UI;
using DarkTonic.MasterAudio;
using eeGames.Widget;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    static CarParkGameRule R => CarParkGameRule.single;
    static Transform Car => R.userCar.transform;
    static Collider Body => Car.GetComponent<Collider>();
    /// <summary>
    /// ParkCube is a child collider on the bus. Parking, goods and most guide checks react to it,
    /// while the off-road edge reacts only to the body collider.
    /// </summary>
    static Collider Cube => Car.FindChild("ParkCube").GetComponent<Collider>();
    static List<MissionNode> Nodes => Object.FindObjectOfType<MissionHandle>().nodes;
    static bool Shown(string n) => Object.FindObjectsOfType<UITween>().First(t => t.tweenName == n).isShow;
    /// <summary>
    /// Sends the trigger message straight to the component's object, so the order of enter and exit
    /// calls is exactly the order written in the test.
    /// </summary>
    static void Hit(Component c, Component other, bool exit = false) => c.SendMessage(exit ? "OnTriggerExit" : "OnTriggerEnter", other);
    /// <summary>
    /// Compares with Vector3 ==, which is approximate in Unity, and puts both values in the failure
    /// message.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) => Assert.True(e == a, e + " vs " + a);
    static GameObject[] Objs(Component p, int n) => Enumerable.Range(0, n).Select(i => Scene.Obj("o" + i, p)).ToArray();

    public LevelTests()
    {
        Host.RegisterScene("ingame", () =>
        {
            CarParkUICtrl ui = Scene.Add<CarParkUICtrl>("UI");
            // Uses reflection over the fields that CarParkUICtrl declares itself, so any new Text,
            // GetRewardAnim or GameObject field gets an object without a change here.
            foreach (var f in typeof(CarParkUICtrl).GetFields().Where(f => f.DeclaringType == ui.GetType()))
            {
                if (f.FieldType == typeof(Text) || f.FieldType == typeof(GetRewardAnim)) f.SetValue(ui, Scene.Obj(f.Name, ui).AddComponent(f.FieldType));
                // Only blackmask starts active. Every other panel, such as win and fail, starts
                // hidden, so an activeSelf check means the game opened it.
                if (f.FieldType == typeof(GameObject)) f.SetValue(ui, Scene.Obj(f.Name, ui, f.Name == "blackmask"));
            }
            foreach (string n in "Pause win Fail winOver Star1 Star2 Star3 BestStar1 BestStar2 BestStar3 ShowInfo RateOver MusicButon BusInfoShow firstFree".Split(' ')) Scene.Tween(n, ui);
            CarParkGameRule r = Scene.Add<CarParkGameRule>("Rule");
            r.uiCtrl = ui;
            ui.gameRule = r;
            r.followCamera = Scene.Add<SmoothFollow>("Camera");
            // The names of the follow-camera views that the tests later read through nowView.
            r.followCamera.views = "Camera1 Camera2 Camera3 CarBack Dead".Split(' ').Select(n => new SmoothFollow.View { name = n }).ToList();
            // The camera cycle has two entries, so CameraNextChange goes from Camera1 to
            // FristCamera and back again.
            r.cameraList = new[] { "Camera1", "FristCamera" };
            r.musicText = Scene.Text("Music");
            r.FlyGift = Scene.Obj("Gift");
            r.finalPoint = Scene.Obj("Final", null, false);
            r.goodjob = Scene.Obj("GoodJob", null, false);
            r.guipointReward = 100;
            Scene.Add<CarControlUI>("Ctrls").ctrls = Objs(ui, 3);
            CtrlChoose c = Scene.Add<CtrlChoose>("Choose");
            c.yess = Objs(c, 3);
            Scene.Add<DirCtrl>("Dir");
        });
        Host.RegisterPrefab("Bus/car1", () =>
        {
            GameObject bus = Scene.Obj("car1");
            // The bus is tagged Player, and its main Collider is the body collider used by Body.
            bus.tag = "Player";
            bus.AddComponent<Collider>();
            Rigidbody rb = bus.AddComponent<Rigidbody>();
            bus.AddComponent<RCCCarControllerV2>();
            BusObjects bo = bus.AddComponent<BusObjects>();
            bo.outsideBusObject = Scene.Obj("Out", bus.transform);
            bo.insideBusObject = Scene.Obj("In", bus.transform, false);
            PartyBus pb = bus.AddComponent<PartyBus>();
            pb.body = new Material();
            pb.wheelChangers = new PartyBusWheelChanger[0];
            pb.nowConnetBody = Scene.Obj("Body", bus.transform);
            pb.nowConnetBody.AddComponent<Rigidbody>();
            // The joint ties the body to the bus rigidbody. The unlock and Save Me checks look at
            // connectedBody.
            pb.nowConnetBody.AddComponent<CharacterJoint>().connectedBody = rb;
            bus.AddComponent<CarMachineCtrl>().radioui = Scene.Add<RadioUI>("Radio", bus.transform);
            bus.AddComponent<OverrideLanvozaCamera>().views.Add(new SmoothFollow.View { name = "FristCamera", distance = -1, height = 2 });
            Scene.Add<Collider>("ParkCube", bus.transform);
            GoodTriger g = Scene.Add<GoodTriger>("Cargo", bus.transform);
            // The cargo trigger starts with two goods, which is the denominator in "1/2" and
            // "0/2".
            g.goods = Objs(g, 2);
            foreach (GameObject o in g.goods) o.AddComponent<Collider>();
            return bus;
        });
        Host.RegisterPrefab("Widgets/SaveMePanel", () =>
        {
            SaveMePanel p = Scene.Add<SaveMePanel>("SaveMe");
            p.gameObject.AddComponent<SaveMePanelW>();
            p.countText = Scene.Text("Count", p);
            return p.gameObject;
        });
    }

    // steps: T tip, G guide point, R checkpoint with reward, S set car position, B get body, U unlock body
    static GameObject Level(string steps)
    {
        MissionHandle h = Scene.Add<MissionHandle>("Level");
        // Turns off automatic road generation, so the level holds only the nodes built below.
        h.gameObject.AddComponent<RoadMapCreator>().autoCreat = false;
        Scene.Add<OutSideTriger>("Edge", h);
        foreach (char c in steps)
        {
            // Each letter picks a node type, and any other letter, such as G or R, makes a guide
            // point.
            MissionNode node = c == 'T' ? Scene.Add<TipNode>("Tip", h) : c == 'S' ? Scene.Add<SetCarPositionNode>("Set", h) : c == 'B' ? Scene.Add<GetBodyNode>("Get", h)
                : c == 'U' ? Scene.Add<UnlockBodyNode>("Unlock", h) : (MissionNode)Scene.Add<GuidePointNode>("Point", h);
            node.nodeName = c.ToString();
            GameObject view = Scene.Obj("View", node);
            if (node is TipNode t) t.tip = view;
            if (node is GuidePointNode g) g.view = view;
            if (node is SetCarPositionNode s) s.view = view;
            if (node is GetBodyNode b) b.parkAre = Area(h);
            if (node is UnlockBodyNode u) u.parckAre = Area(h);
            // R gives a guide point a reward component. Free mode pays out through it.
            if (c == 'R') node.gameObject.AddComponent<GuideNodeReward>().eatEffect = Scene.Obj("Eat");
            // The teleport target: SetCarPositionNode must move the car to (50,0,60) facing 90
            // degrees.
            if (c == 'S') node.transform.position = new Vector3(50, 0, 60);
            if (c == 'S') node.transform.eulerAngles = new Vector3(0, 90, 0);
        }
        return h.gameObject;
    }

    static ParkArea Area(Component p)
    {
        ParkArea a = Scene.Add<ParkArea>("Area", p);
        a.center = Scene.Add<ParkTriger>("Center", a);
        // Four side triggers. Touching any of them stops the parking timer.
        a.Sides = Enumerable.Range(0, 4).Select(i => Scene.Add<ParkTriger>("Side", a)).ToArray();
        ParkInfo info = Scene.Add<ParkInfo>("ParkInfo");
        info.fill = info.transform;
        a.parkinfo = info.gameObject;
        return a;
    }

    static void Play(string steps, bool free = false)
    {
        // The free flag selects both the prefab name the rule loads and the IsFreeMode pref it
        // reads.
        Host.RegisterPrefab(free ? "Level/FreeMode1" : "Level/Level1", () => Level(steps));
        PlayerPrefs.SetInt("IsFreeMode", free ? 1 : 0);
        Host.Load("ingame");
        // Four frames give the scene time to spawn the bus and start the first node.
        Scene.Steps(4);
    }

    static void Reload()
    {
        // The old rule is kept so the wait below can tell when OnReset has made a new rule with a
        // car.
        CarParkGameRule old = R;
        R.OnReset();
        Scene.Until(() => R != old && R.userCar != null);
        Scene.Steps(2);
    }

    static void Park(ParkArea a)
    {
        Hit(a.center, Cube);
        // 2.2 seconds is longer than the 2-second hold that the parking test measures, so a park
        // completes.
        Host.Run(2.2f);
    }

    [Fact] // clock, best-time stars, win screen, coins, next level; a retry pays new stars only
    public void LevelPlaysToItsWinScreenAndPaysOnce()
    {
        Play("G");
        var user = Main.Sington().GetUserData();
        // 30.5 seconds into a 120-second level, the clock reads 89.5 seconds, shown as 01:29.
        Host.Run(30.5f, 0.5f);
        Assert.True(Shown("BestStar1"));
        Assert.False(Shown("BestStar2"));
        Assert.Equal("01:00", R.uiCtrl.bestTime.text);
        Assert.Equal("01:29", R.uiCtrl.gameTimeText.text);
        Hit(Nodes[0], Cube);
        // Reaching the goal slows time to half speed while the win plays out.
        Assert.Equal(0.5f, Time.timeScale);
        Host.Run(2, 0.5f);
        Assert.True(R.uiCtrl.win.activeSelf);
        Assert.Equal(new[] { true, true, false }, new[] { Shown("Star1"), Shown("Star2"), Shown("Star3") });
        // The payout is the level reward of 100 plus twice the remaining time.
        int pay = 100 + (int)(R.time * 2);
        Assert.Equal(pay.ToString(), R.uiCtrl.totalBonus.text);
        Assert.True(Main.Sington().GetNowLevelData(2).isunlcok);
        Host.Run(2, 0.5f);
        Assert.True(Shown("winOver"));
        // The money is paid once, when winOver appears: 500 plus the payout.
        Assert.Equal(500 + pay, user.money);

        // A faster retry wins a third star. The retry pays 50 for that new star plus the time
        // bonus, and the two stars already earned are not paid again.
        Reload();
        Hit(Nodes[0], Cube);
        Host.Run(2.5f, 0.5f);
        Assert.True(Shown("Star3"));
        Assert.Equal(500 + pay + 50 + (int)(R.time * 2), user.money);
        Assert.Equal(3, Main.Sington().GetNowLevelData(1).nowStars);
    }

    [Fact] // the clock runs out
    public void TimeOutOpensTheFailScreen()
    {
        Play("G");
        // At 119 of 120 seconds the fail screen must still be hidden.
        Host.Run(119, 1);
        Assert.False(R.uiCtrl.fail.activeSelf);
        Host.Run(2, 1);
        Assert.Equal("Time Out!", R.uiCtrl.infoText.text);
        Assert.True(R.uiCtrl.fail.activeSelf && Shown("Fail") && Shown("BestStar3"));
        Assert.Contains("TimeOut", MasterAudio.PlayedSounds);

        Reload();
        // After the reload the clock is full again, so 119 seconds later the level can still be
        // won.
        Host.Run(119, 1);
        Hit(Nodes[0], Cube);
        Host.Run(4, 0.5f);
        Assert.True(R.uiCtrl.win.activeSelf && !R.isFail && R.time > 0);
    }

    [Fact] // tip, guide point, teleport, two parking steps, then the level's win
    public void MissionStepsRunInOrder()
    {
        Play("TGSBU");
        List<MissionNode> n = Nodes;
        // Only the first node is active at the start. Each later node becomes active only after
        // the one before it finishes.
        Assert.Equal(new[] { true, false, false, false, false }, n.Select(x => x.isActive));
        Assert.Equal("T--Running...", n[0].name);
        TipNode tip = (TipNode)n[0];
        Host.Run(1);
        Assert.True(tip.tip.activeSelf);
        // The tip stops time. The first click after one second is ignored, and only the second
        // click closes it.
        Assert.Equal(0, Time.timeScale);
        Host.PressMouse(0);
        Host.Step();
        Assert.True(tip.isActive);
        Host.Run(1);
        Host.PressMouse(0);
        Host.Step();
        Assert.False(tip.tip.activeSelf);
        Assert.Equal(1, Time.timeScale);

        GuidePointNode g = (GuidePointNode)n[1];
        Assert.True(g.isActive && g.view.activeSelf);
        // The body collider does not finish a guide point. Only ParkCube does.
        Hit(g, Body);
        Assert.True(g.isActive);
        Car.position = new Vector3(3, 0, 4);
        Hit(g, Cube);
        Assert.False(g.view.activeSelf);
        // Finishing a guide point stores the car's position as the pose that Save Me restores.
        Near(new Vector3(3, 0, 4), R.oldPositions);

        Assert.True(n[2].isActive);
        Host.Run(0.2f);
        // 0.2 seconds is enough for the teleport node to move the car and store its angle.
        Near(new Vector3(50, 0, 60), Car.position);
        Near(new Vector3(0, 90, 0), R.oldAngle);

        GetBodyNode get = (GetBodyNode)n[3];
        // Only the current node's park area is shown. The unlock area stays hidden until its turn.
        Assert.True(get.isActive && get.parkAre.gameObject.activeSelf && !((UnlockBodyNode)n[4]).parckAre.gameObject.activeSelf);
        Park(get.parkAre);
        Assert.False(get.parkAre.gameObject.activeSelf);
        // Picking up the body switches to Camera3 and plays BodyConnect.
        Assert.Equal("Camera3", R.followCamera.nowView);
        Assert.Contains("BodyConnect", MasterAudio.PlayedSounds);

        UnlockBodyNode un = (UnlockBodyNode)n[4];
        GameObject body = Car.GetComponent<PartyBus>().nowConnetBody;
        Park(un.parckAre);
        // Unlocking frees the body: the joint lets go and the body becomes kinematic.
        Assert.Null(body.GetComponent<CharacterJoint>().connectedBody);
        Assert.True(body.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("CarBack", R.followCamera.nowView);
        Host.Run(2);
        Assert.True(R.uiCtrl.win.activeSelf);
    }

    [Fact] // inside, off the sides, still, facing, for the set time; any break resets
    public void ParkingNeedsTheCarInsideStillForTheSetTime()
    {
        Play("B");
        ParkArea a = ((GetBodyNode)Nodes[0]).parkAre;
        Rigidbody rb = Car.GetComponent<Rigidbody>();
        // With a side touched, one second inside the center adds no time.
        Hit(a.Sides[2], Cube);
        Hit(a.center, Cube);
        Host.Run(1);
        Assert.Equal(0, a.time);
        Hit(a.Sides[2], Cube, true);
        // Vertical speed does not count as moving, so the timer runs: 1 of 2 seconds gives a
        // progress of 0.5, which the ParkInfo bar copies as its x scale.
        rb.velocity = new Vector3(0, 3, 0);
        Host.Run(1);
        Assert.Equal(0.5f, a.progress, 1);
        Assert.Equal(a.progress, Object.FindObjectOfType<ParkInfo>().transform.localScale.x, 1);
        // Horizontal speed of 0.2 already resets the timer to 0.
        rb.velocity = new Vector3(0.2f, 0, 0);
        Host.Step();
        Assert.Equal(0, a.time);
        rb.velocity = Vector3.zero;
        // With needDir set, facing 90 degrees stops the timer, while 30 degrees lets it run. The
        // timer has not finished at 1.9 seconds and succeeds by 2.1.
        a.needDir = true;
        Car.eulerAngles = new Vector3(0, 90, 0);
        Host.Run(1);
        Assert.Equal(0, a.time);
        Car.eulerAngles = new Vector3(0, 30, 0);
        Host.Run(1.9f);
        Assert.False(a.succeed);
        Host.Run(0.2f);
        Assert.True(a.succeed);
        Assert.Null(Object.FindObjectOfType<ParkInfo>());
        // On success the car loses control, the progress bar is removed, and later exits no longer
        // change the center's hit count.
        Assert.False(R.userCar.canControl);
        Hit(a.center, Cube, true);
        Assert.Equal(0, a.center.hitCount);
    }

    [Fact] // every good lost fails after a second, unless one comes back in time
    public void AllGoodsLostFailsUnlessOneIsRegained()
    {
        Play("G");
        GoodTriger cargo = Car.GetComponentInChildren<GoodTriger>();
        Action<int, bool> good = (i, exit) => Hit(cargo, cargo.goods[i].GetComponent<Collider>(), exit);
        // Each good that leaves the cargo trigger lowers the count: 2/2, then 1/2, then 0/2.
        good(0, true);
        Assert.Equal("1/2", R.uiCtrl.goodText.text);
        good(1, true);
        Assert.Equal("0/2", R.uiCtrl.goodText.text);
        Host.Run(0.5f);
        // A good that comes back is counted once, even if it enters twice, and this stops the
        // pending failure.
        good(1, false);
        good(1, false);
        Assert.Equal(1, cargo.totleGoods);
        Host.Run(3);
        Assert.False(R.isFail || R.uiCtrl.fail.activeSelf);
        good(1, true);
        // Once all goods are lost, the message appears after about a second, and the fail screen
        // appears 2 seconds after that.
        Host.Run(1.1f);
        Assert.Equal("All the goods lost!", R.uiCtrl.infoText.text);
        Host.Run(2.1f);
        Assert.True(R.uiCtrl.fail.activeSelf);
    }

    [Fact] // off the road: Save Me restores the stored pose; waiting crashes to the fail screen
    public void OffTheRoadSaveMeOrCrash()
    {
        Play("GG");
        OutSideTriger edge = Object.FindObjectOfType<OutSideTriger>();
        Car.position = new Vector3(10, 0, 20);
        Car.eulerAngles = new Vector3(0, 45, 0);
        // Passing the checkpoint at (10,0,20), facing 45 degrees, stores the pose that Save Me
        // restores.
        Hit(Nodes[0], Cube);
        GameObject body = Car.GetComponent<PartyBus>().nowConnetBody;
        Vector3 bodyAt = body.transform.position;
        Car.position = new Vector3(99, 0, 0);
        Car.eulerAngles = new Vector3(0, 0, 80);
        Car.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
        // The edge ignores ParkCube. Only the body collider opens the Save Me panel.
        Hit(edge, Cube);
        Assert.Null(WidgetManager.Instance.GetWidget(WidgetName.SaveMePanel));
        Hit(edge, Body);
        SaveMePanel panel = WidgetManager.Instance.GetWidget(WidgetName.SaveMePanel).GetComponent<SaveMePanel>();
        Host.Run(1.5f);
        // After 1.5 seconds the countdown text reads "3".
        Assert.Equal("3", panel.countText.text);
        panel.OnSaveMe();
        Host.Step();
        Assert.Null(WidgetManager.Instance.GetWidget(WidgetName.SaveMePanel));
        // Save Me puts back the stored position raised by 2, the stored angle, zero velocity and
        // the body 2 higher, reconnects the joint and returns to Camera3.
        Near(new Vector3(10, 2, 20), Car.position);
        Near(new Vector3(0, 45, 0), Car.eulerAngles);
        Near(Vector3.zero, Car.GetComponent<Rigidbody>().velocity);
        Near(bodyAt + new Vector3(0, 2, 0), body.transform.position);
        Assert.Same(Car.GetComponent<Rigidbody>(), body.GetComponent<CharacterJoint>().connectedBody);
        Assert.Equal("Camera3", R.followCamera.nowView);
        Assert.False(R.isoutside || R.isFail);

        Hit(edge, Body);
        // Time is frozen, yet the panel still closes after about 4 seconds, so its countdown does
        // not follow the time scale.
        Time.timeScale = 0;
        Host.Run(4.1f);
        Assert.Null(WidgetManager.Instance.GetWidget(WidgetName.SaveMePanel));
        Assert.Equal("Dead", R.followCamera.nowView);
        Assert.True(R.isFail && !R.userCar.canControl);
        // The crash moves the center of mass up to (0,5,0), uses the Dead camera and removes
        // control. The crash text follows after about 3 seconds, and the fail screen 2 seconds
        // later.
        Near(new Vector3(0, 5, 0), Car.GetComponent<Rigidbody>().centerOfMass);
        Host.Run(3.1f);
        Assert.Equal("crashed!", R.uiCtrl.infoText.text);
        Host.Run(2);
        Assert.True(R.uiCtrl.fail.activeSelf && !R.uiCtrl.win.activeSelf);
    }

    [Fact] // camera, music and radio, control type, direction, pause, menu, select, next
    public void InLevelControls()
    {
        Play("G");
        SmoothFollow cam = R.followCamera;
        BusObjects bo = Car.GetComponent<BusObjects>();
        Assert.Equal("Camera1", cam.nowView);
        R.CameraNextChange();
        Assert.Equal("FristCamera", cam.nowView);
        // The FristCamera view shows the inside of the bus and hides the outside, and switching
        // back reverses this.
        Assert.True(bo.insideBusObject.activeSelf && !bo.outsideBusObject.activeSelf);
        Host.Run(5);
        // OverrideLanvozaCamera's FristCamera view (distance -1, height 2) places the camera at
        // (0,2,1).
        Near(new Vector3(0, 2, 1), cam.transform.position);
        R.CameraNextChange();
        Assert.Equal("Camera1", cam.nowView);
        Assert.True(!bo.insideBusObject.activeSelf && bo.outsideBusObject.activeSelf);
        // Without car control, neither the camera switch nor the pause menu responds.
        R.userCar.canControl = false;
        R.CameraNextChange();
        R.ShowPause();
        Assert.Equal("Camera1", cam.nowView);
        Assert.False(R.uiCtrl.pause.activeSelf);
        R.userCar.canControl = true;

        RadioUI radio = Car.GetComponent<CarMachineCtrl>().radioui;
        Assert.True(radio.isPlaying);
        // Nine changes go from MUSIC 1 to MUSIC 10. The tenth stops the radio and the playlists,
        // and the eleventh starts again at MUSIC 1.
        for (int i = 0; i < 9; i++) R.ChangeMusic();
        Assert.Equal("MUSIC 10", R.musicText.text);
        Assert.True(radio.isPlaying && !MasterAudio.PlaylistsStopped);
        R.ChangeMusic();
        Assert.True(!radio.isPlaying && MasterAudio.PlaylistsStopped && Shown("MusicButon"));
        R.ChangeMusic();
        Assert.Equal("MUSIC 1", R.musicText.text);
        Assert.True(radio.isPlaying);

        CtrlChoose choose = Object.FindObjectOfType<CtrlChoose>();
        choose.Choose3();
        // Choose3 marks only the third option. After unpausing, CarControlUI shows only the third
        // control set.
        Assert.Equal(new[] { false, false, true }, choose.yess.Select(y => y.activeSelf));
        DirCtrl dir = Object.FindObjectOfType<DirCtrl>();
        dir.OnDown();
        Assert.False(dir.isForward);
        R.ShowPause();
        Assert.True(R.uiCtrl.pause.activeSelf && Shown("Pause"));
        // Pause stops time and HidePause restores it. The panel stays visible for about a second
        // while its tween plays out.
        Assert.Equal(0, Time.timeScale);
        R.HidePause();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { false, false, true }, Object.FindObjectOfType<CarControlUI>().ctrls.Select(y => y.activeSelf));
        Host.Run(1.1f);
        Assert.False(R.uiCtrl.pause.activeSelf);

        R.ShowPause();
        R.OnMenu();
        Scene.Until(() => Application.loadedLevelName == "Cover");
        Assert.Equal(1, Time.timeScale);
        foreach (string to in new[] { "Select", "Next" })
        {
            Host.Load("ingame");
            Scene.Steps(2);
            // Even with time stopped, Menu, Select and Next each leave with a time scale of 1.
            TimeManager.scale = 0;
            if (to == "Select") R.OnLevelSelect(); else R.OnNextLevel();
            Scene.Until(() => Application.loadedLevelName == "Garage");
            Assert.Equal(1, Time.timeScale);
        }
        // Next Level moves the saved level from 1 to 2.
        Assert.Equal(2, Main.Sington().GetUserData().nowlevel);
    }

    [Fact] // checkpoints pay after the reward animation; quitting and crashing show the payout
    public void FreeModeCheckpointsPayAndQuittingShowsThePayout()
    {
        Play("RR", true);
        // Free mode shows the gift, gives a clock of 1000, and shows the firstFree tween after two
        // seconds.
        Assert.True(R.isFreeMode && R.FlyGift.activeSelf);
        Host.Run(2);
        Assert.True(Shown("firstFree"));
        Assert.Equal(1000, R.time);
        // Checkpoints must be taken in order. Node 1 is ignored before node 0, and a second hit on
        // node 0 pays nothing more.
        Hit(Nodes[1], Body);
        Hit(Nodes[0], Body);
        Hit(Nodes[0], Body);
        Assert.Equal("+100", R.uiCtrl.cashAnimText.text);
        Assert.Equal("1", R.uiCtrl.guidePointNum.text);
        Assert.True(Nodes[1].isActive);
        // The +100 is added to money only when the cash animation ends, about a second later.
        Assert.Equal(500, Main.Sington().GetUserData().money);
        Host.Run(1.1f);
        Near(Vector3.one, R.uiCtrl.cashAnim.transform.localScale);
        Assert.Equal(600, Main.Sington().GetUserData().money);
        R.ShowPause();
        R.QuitFreeMode();
        Host.Run(1.2f);
        Assert.True(R.uiCtrl.win.activeSelf);
        // Quitting shows the win screen with the 100 earned, and that money is not paid again.
        Assert.Equal("100", R.uiCtrl.totalBonus.text);
        Assert.Equal(600, Main.Sington().GetUserData().money);

        Reload();
        Hit(Object.FindObjectOfType<OutSideTriger>(), Body);
        Host.Run(9.5f);
        Assert.Equal("crashed!", R.uiCtrl.infoText.text);
        // In free mode a crash also ends on the win screen, never on the fail screen.
        Assert.True(R.uiCtrl.win.activeSelf && !R.uiCtrl.fail.activeSelf);
    }

    [Fact] // random chain with start and end; save, clear, load; Start lays out the lists
    public void LevelLayoutFromListsAndRandomChain()
    {
        RoadMapLoader loader = null;
        GameObject point = null;
        Host.RegisterPrefab("Tiles", () =>
        {
            loader = Scene.Add<RoadMapLoader>("Tiles");
            foreach (string n in "Straight Corner Start End".Split(' '))
            {
                Map m = Scene.Add<Map>(n);
                m.easy = true;
                // Only Corner turns: its exit is (1,0), while the other tiles exit straight ahead
                // along (0,1).
                m.exit = n == "Corner" ? new Vector2(1, 0) : new Vector2(0, 1);
                if (n == "Start") loader.startMap = m.gameObject; else if (n == "End") loader.endMap = m.gameObject; else loader.maps.Add(m.gameObject);
            }
            point = Scene.Obj("Point");
            GuidePointNode pn = point.AddComponent<GuidePointNode>();
            pn.nodeName = "P";
            pn.view = Scene.Obj("View", point.transform);
            return loader.gameObject;
        });
        RoadMapCreator rc = null;
        Host.Build(() =>
        {
            rc = Scene.Add<RoadMapCreator>("Level");
            rc.mapLoader = loader;
            rc.mapsName = new List<string>();
            rc.mapsPosition = new List<Vector3>();
            rc.mapsAnlge = new List<Vector3>();
            // An easyCount of 4 makes CrearWorld pick four tiles, and it gives a best time of 52.
            rc.easyCount = 4;
            rc.gameObject.AddComponent<MissionHandle>().nodePrefabs.Add(point);
            rc.gameObject.AddComponent<LevelEditor>();
        });
        rc.SendMessage("CrearWorld");
        Assert.Equal(4, rc.mapsName.Count);
        Assert.Equal(52, rc.BestTime);
        Func<Vector2, Vector3> d3 = v => new Vector3(v.x, 0, v.y);
        Vector2 at = Vector2.zero, dir = new Vector2(0, 1);
        // Walks the chain: each tile sits one step of 130 along the last exit direction. Tile 1 is
        // at (0,0,130). Its entry faces back along the incoming direction and its exit matches
        // outMapVec, with a dot product of 0 for a corner and 1 for a straight.
        for (int i = 1; i < 5; i++)
        {
            Map m = rc.loadmap[i];
            at += dir;
            Near(d3(at) * 130, m.transform.position);
            Vector3[] ends = { m.transform.TransformDirection(d3(m.exit)), m.transform.TransformDirection(new Vector3(0, 0, -1)) };
            Assert.Contains(ends, e => e == d3(dir) * -1);
            Assert.Contains(ends, e => e == d3(m.outMapVec));
            Assert.Equal(m.name == "Corner" ? 0 : 1, Vector3.Dot(d3(dir), d3(m.outMapVec)));
            dir = m.outMapVec;
        }
        Assert.Contains(rc.mapsName, n => n == "Corner");
        // The end tile sits one more step along the last exit and faces back toward the chain.
        Near(d3(at + dir) * 130, rc.endMapPosition);
        Near(d3(dir) * -1, Quaternion.Euler(rc.endMapAngle) * Vector3.forward);

        GameObject node = (GameObject)Object.Instantiate(point, new Vector3(5, 0, 7), Quaternion.Euler(0, 90, 0));
        node.transform.parent = rc.transform;
        node.name = "Point";
        LevelEditor ed = rc.GetComponent<LevelEditor>();
        // SaveData stores the extra Point node's name and angle in the MissionHandle lists.
        ed.SaveData();
        MissionHandle h = rc.GetComponent<MissionHandle>();
        Assert.Equal(new[] { "Point" }, h.nodesName);
        Near(new Vector3(0, 90, 0), h.nodesAngle.Single());
        ed.ClearLevel();
        Assert.Equal(0, rc.transform.childCount);
        ed.LoadLevel();
        // LoadLevel rebuilds seven children in order: start, four tiles, end and the saved node.
        // Their positions match the saved lists.
        Assert.Equal(7, rc.transform.childCount);
        Near(rc.mapsPosition[3], rc.transform.GetChild(3).position);
        Near(rc.endMapPosition, rc.transform.GetChild(5).position);
        Near(new Vector3(5, 0, 7), rc.transform.GetChild(6).position);

        ed.ClearLevel();
        // With autoCreat on, the next frame builds the same seven children and starts the single
        // node, which is renamed "P--Running...".
        rc.autoCreat = true;
        Host.Step();
        Assert.Equal(7, rc.transform.childCount);
        Assert.Equal("P--Running...", rc.transform.GetChild(6).name);
        Assert.True(h.nodes.Single().isActive);
    }
}
