/*
 * Menu-scene tests for the garage, bus look, map select and shop screens, each built from
 * hand-made scene objects through the Host and Scene helpers. Every test class registers a
 * scene-building callback in its constructor, loads the scene, then drives the real components by
 * calling their click, drag, buy and notification methods. Results are checked through shared user
 * data, PlayerPrefs and the loaded level name. Object activity is read as compact T/F strings, one
 * letter per object.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using eeGames.Widget;
using GameDataEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public abstract class MenuTest : GameTest
{
    protected static GDEUserDataData User => Main.Sington().GetUserData();
    /// <summary>
    /// Turns each flag into one letter, so [false, true, true] gives "FTT"; assertions compare
    /// whole rows of states at once.
    /// </summary>
    protected static string On(IEnumerable<bool> bits) => string.Concat(bits.Select(x => x ? "T" : "F"));
    /// <summary>
    /// Maps each item to a GameObject and reads its activeSelf, so the order of items decides the
    /// order of letters.
    /// </summary>
    protected static string On<T>(IEnumerable<T> items, System.Func<T, GameObject> part) => On(items.Select(x => part(x).activeSelf));
}

public class GarageTests : MenuTest
{
    /// <summary>
    /// All five fields are set when the scene-building callback runs, not when the constructor
    /// starts.
    /// </summary>
    Garage garage; UnlockAnimate unlock; GarageUnlockCheck hints; GarageTip tip; CarListView list;

    public GarageTests()
    {
        Host.RegisterScene("Garage", () =>
        {
            garage = Scene.Add<Garage>("Garage");
            // The list index of each model becomes the car index that nowCar, the buttons and
            // cars[] use.
            for (int i = 0; i < 3; i++) garage.carModels.Add(Scene.Obj("Bus" + i, garage));
            unlock = Scene.Add<UnlockAnimate>("UnlockPanel");
            hints = Scene.Add<GarageUnlockCheck>("Hints");
            hints.targetGarage = garage;
            // Hint objects are added in the order Paint, Tyre, Upgrade, BuyCar, which is also the
            // letter order Hints() returns.
            hints.paintUnlockAvailable = Scene.Obj("Paint", hints); hints.tyreUnlockAvailable = Scene.Obj("Tyre", hints);
            hints.upgradeAvailable = Scene.Obj("Upgrade", hints); hints.buyCarAvailable = Scene.Obj("BuyCar", hints);
            Scene.Add<TopBarW>("TopBar");
            Scene.Tween("SpecialPanel");
            ThreeStateButton tab = Scene.Add<ThreeStateButton>("ShopTab");
            tab._button = tab.gameObject.AddComponent<Button>();
            // Only "Off" starts active, so the tab begins unselected.
            tab.unSelectObj = Scene.Obj("Off", tab); tab.selectedObj = Scene.Obj("On", tab, false);
            tip = Scene.Add<GarageTip>("Tip"); tip.targetButton = tab;
        });
        Host.Load("Garage");
        Host.Build(() =>
        {
            list = Scene.Add<CarListView>("CarList");
            CarButtonDrag drag = list.carButtonDrag = list.gameObject.AddComponent<CarButtonDrag>();
            LevelListMaker maker = list.carButtonsMaker = list.gameObject.AddComponent<LevelListMaker>();
            // The list maker and the drag share one content transform, so paging moves the spawned
            // buttons.
            maker.parent = drag.rectTransfrom = (RectTransform)Scene.Obj("Content", list).transform;
            // The template starts inactive, and the maker copies it once per car.
            CarPreviewButton b = Scene.Obj("CarButton", list, false).AddComponent<CarPreviewButton>();
            b.lockObj = Scene.Obj("Lock", b); b.choosedImage = Scene.Add<Image>("Chosen", b); b.garage = garage;
            maker.button = b.gameObject;
        });
        Host.Step();
    }

    CarPreviewButton[] Buttons() => list.ButtonList.Select(b => b.GetComponent<CarPreviewButton>()).ToArray();
    /// <summary>
    /// Reads the unlock panel scale one frame after a click, where a value above 1.05 counts as a
    /// shake. It then lets 0.3 s of play pass, so the next check starts from rest.
    /// </summary>
    bool Shaking() { Host.Step(); bool s = unlock.transform.localScale.x > 1.05f; Host.Run(0.3f); return s; }
    string Shown() => On(garage.carModels, m => m);
    string Hints()
    {
        // Lets 0.3 s pass first, so the hint checker has run since the last change to money or
        // car.
        Host.Run(0.3f);
        return On(hints.transform.Cast<Transform>(), t => t.gameObject);
    }

    [Fact]
    public void ButtonPerCarAndChosenUnlockedCarIsTheLevelBus()
    {
        CarPreviewButton[] b = Buttons();
        // Only car 0 starts unlocked, and only its model is shown.
        Assert.Equal("FTT", On(b, x => x.lockObj));
        Assert.Equal("TFF", Shown());

        // Picking a locked car still shows its model and marks its button chosen. nowcar keeps the
        // last unlocked key "car1", because keys count from 1 while indices count from 0.
        b[1].OnClick(); Assert.True(Shaking());
        Assert.Equal("FTF FTF car1", Shown() + " " + On(b, x => x.choosedImage.gameObject) + " " + User.nowcar);

        garage.cars[1].isunlcok = true;
        // Changing the flag alone does not update the lock overlay; it changes only after this
        // notification.
        NotificationCenter.DefaultCenter.PostNotification(garage, "FreshButtonState");
        Assert.False(b[1].lockObj.activeSelf);
        b[1].OnClick(); Assert.False(Shaking());
        Assert.Equal("car2", User.nowcar);
        // After a reload, the saved "car2" is read back as index 1.
        Host.Load("Garage");
        Assert.Equal(1, garage.nowCar);
    }

    [Fact]
    public void DragPagesCarsAndFlickMovesOnePage()
    {
        CarButtonDrag drag = list.carButtonDrag;
        var e = new PointerEventData { delta = new Vector2(-400, 0), dragging = true };
        // Two drags of -400 are needed to get past the page threshold; the end of the drag lands
        // on page 1, a locked car, so the panel shakes.
        drag.OnPointerDown(e); drag.OnDrag(e); drag.OnDrag(e);
        drag.OnEndDrag(e); Assert.True(Shaking());
        Assert.Equal("1 FTF car1", garage.nowCar + " " + Shown() + " " + User.nowcar);
        Host.Run(2);
        // After 2 s the content has settled at -1280, one page width per step.
        Assert.Equal(-1280f, drag.rectTransfrom.anchoredPosition.x, 0);

        // A single -100 drag is a flick that still moves one page.
        e.delta = new Vector2(-100, 0);
        garage.cars[2].isunlcok = true;
        // Both passes expect page 2 at -2560: the first moves from page 1, and the second proves
        // paging stops at the last car.
        for (int i = 0; i < 2; i++)
        {
            drag.OnPointerDown(e); drag.OnDrag(e); drag.OnEndDrag(e);
            Host.Run(2);
            Assert.Equal("2 2 car3", drag.nowPage + " " + garage.nowCar + " " + User.nowcar);
            Assert.Equal(-2560f, drag.rectTransfrom.anchoredPosition.x, 0);
        }
    }

    [Fact]
    public void HintsFollowCoinsAndTipOpensOffer()
    {
        garage.cars[2].isunlcok = true;
        // With car 2 unlocked and the starting coins, paint, tyre and upgrade hints show and
        // buy-car does not.
        Assert.Equal("TTTF", Hints());
        User.money = 100; Assert.Equal("FFFF", Hints());
        User.money = 2000; Assert.Equal("TTTT", Hints());
        garage.nowCar = 1;
        // Car 1 is still locked, so only the buy-car hint shows.
        Assert.Equal("FFFT", Hints());

        // Clicking through the tip selects the shop tab and opens SpecialPanel. The tip then
        // destroys itself, so the Unity object compares false.
        tip.targetButton._button.onClick.Invoke(); Host.Step();
        Assert.True(tip.targetButton.selectedObj.activeSelf && !tip.targetButton.unSelectObj.activeSelf);
        Assert.True(Object.FindObjectOfType<UITween>().isShow);
        Assert.False(tip);
        // Once the tip is gone, another click no longer selects the tab.
        tip.targetButton.SetChoosed(false);
        tip.targetButton._button.onClick.Invoke();
        Assert.False(tip.targetButton.choosed);
    }
}

public class BusLookTests : MenuTest
{
    [Fact]
    public void BusWearsSavedLookAndStatsAndPreviews()
    {
        GDECarData car;
        Main.Sington().GetGameDate().TryGetCustom("car1", out car);
        // These values are written before the bus is built, so its setup reads level 3 and wheel
        // 1.
        car.nowLevel = 3;
        car.nowwheel = car.wheel_list[1];
        PartyBus bus = null; PartyBusWheelChanger wheel = null;
        Host.Build(() =>
        {
            bus = Scene.Add<PartyBus>("Bus");
            bus.gameObject.AddComponent<RCCCarControllerV2>();
            bus.body = new Material();
            wheel = Scene.Add<PartyBusWheelChanger>("Wheel", bus);
            Scene.Obj("wheel_black", wheel); Scene.Obj("wheel_chrome", wheel);
            bus.wheelChangers = new[] { wheel };
        });
        System.Func<string> look = () => bus.body.GetTexture("_MainTex").name + " " + wheel.transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name;
        RCCCarControllerV2 rcc = bus.GetComponent<RCCCarControllerV2>();
        // The saved paint and wheel are applied, along with handling stats taken from the level.
        Assert.Equal("car1_red wheel_chrome 26 115", look() + " " + rcc.steerAngle + " " + rcc.maxspeed);

        // Only temppaint changes, and the saved look stays as it is.
        car.temppaint = car.paint_list[1];
        NotificationCenter nc = NotificationCenter.DefaultCenter;
        // The two temp notifications preview paint and wheel. The plain surface notification then
        // restores the saved look.
        nc.PostNotification(bus, "FreashPartyBusSurface_Temp_Color");
        nc.PostNotification(bus, "FreashPartyBusSurface_Temp_Wheel");
        Assert.Equal("car1_blue wheel_black", look());
        nc.PostNotification(bus, "FreashPartyBusSurface");
        Assert.Equal("car1_red wheel_chrome", look());
    }
}

public class MapSelectTests : MenuTest
{
    SceneSelect select; SelectType1 pages; LevelAndScenePanelControl panel; LevelIcon icon; MapViewInfo card;

    public MapSelectTests()
    {
        Host.RegisterScene("Maps", () =>
        {
            // The dialog spawned later attaches under FWindow, as checked further down.
            Scene.Obj("FWindow");
            select = Scene.Add<SceneSelect>("SceneSelect");
            pages = Scene.Add<SelectType1>("Pages");
            pages.maxPage = 3;
            LevelListMaker maker = select.sceneCreator = select.gameObject.AddComponent<LevelListMaker>();
            maker.parent = pages.rectTransfrom = (RectTransform)pages.transform;
            // A hidden template that the maker clones once per map.
            SceneButton b = Scene.Obj("Map", select, false).AddComponent<SceneButton>();
            maker.button = b.gameObject;
            b.sceneName = Scene.Text("Name", b); b.needCoin = Scene.Text("Coins", b);
            b.needMoney = Scene.Text("Usd", b); b.taptoenter = Scene.Text("Tap", b);
            b.view = Scene.Add<Image>("View", b); b.lockImage = Scene.Add<Image>("Lock", b); b.outLine = Scene.Add<Image>("Outline", b);
            b.buyButton = Scene.Obj("Buy", b); b.buyButton2 = Scene.Obj("BuyUsd", b);
            b.WatchADsReward = Scene.Add<RewardWatchAdButton>("Ad", b);
            b.levelSelct = pages;
            panel = Scene.Add<LevelAndScenePanelControl>("Panel");
            // LevelPanel is the tween that the panel shows; the free-mode tween below is shown
            // only in free mode.
            panel.uitween = new milaTor.Widget.UITween[] { Scene.Add<milaTor.Widget.UITween>("LevelPanel", panel) };
            Scene.Tween("LevelFreeMode", panel);
            card = Scene.Add<MapViewInfo>("Card", panel);
            card.name = Scene.Text("Name", card); card.view = Scene.Add<Image>("View", card); card.lockImage = Scene.Add<Image>("Lock", card);
            icon = Scene.Add<LevelIcon>("Level2", panel);
            icon.level = 2;
            icon.levelText = Scene.Text("Text", icon); icon.levelText2 = Scene.Text("Text2", icon);
            icon.lockimage = Scene.Obj("Lock", icon); icon.star = Scene.Add<Image>("Stars", icon);
            icon.stars = Enumerable.Range(0, 3).Select(i => Scene.Add<Image>("Star", icon.star)).ToArray();
        });
        Scene.DialogPrefab();
        Host.RegisterPrefab("Widgets/ShopPanle", () => Scene.Add<Widget>("ShopPanel").gameObject);
    }

    SceneButton[] Load()
    {
        Host.Load("Maps");
        Host.Step();
        return select.sceneButtons.ToArray();
    }
    static string Outlines(SceneButton[] b) => On(b, x => x.outLine.gameObject);
    static bool Shown(string tween) => Object.FindObjectsOfType<UITween>().Single(t => t.tweenName == tween).isShow;

    [Fact]
    public void MapsChooseBuyCardAndPanel()
    {
        SceneButton[] b = Load();
        Assert.Equal("CITY BEACH DESERT 1000 $0.99", string.Join(" ", b.Select(x => x.sceneName.text)) + " " + b[1].needCoin.text + " " + b[1].needMoney.text);
        // Map 0 is the only unlocked one, map 1 alone offers a real-money buy, and the outline
        // marks the current map 0.
        Assert.Equal("FTT FTF TFF", On(b, x => x.lockImage.gameObject) + " " + On(b, x => x.buyButton2) + " " + Outlines(b));

        // Neither an unpaid real-money buy nor a coin buy without enough coins unlocks the map or
        // changes nowScene.
        b[1].OnClick(); b[1].OnBuyByRealMoney(); b[1].OnBuy();
        Assert.False(b[1].data.isunlcok || User.nowScene != "scene1");
        InfoWindowsCtrl dialog = Object.FindObjectOfType<InfoWindowsCtrl>();
        Assert.StartsWith("FWindow Not enough cash!", dialog.transform.parent.name + " " + dialog.info.text);
        // Confirming the dialog closes it and opens the ShopPanle widget.
        dialog.OnYes(); Host.Step();
        Assert.False(dialog);
        Assert.NotNull(WidgetManager.Instance.GetWidget(WidgetName.ShopPanle));

        User.money = 1200;
        // With 1200 coins the 1000-coin map is bought, which leaves 200 and makes scene2 current.
        b[1].OnBuy();
        Assert.Equal("200 scene2", User.money + " " + User.nowScene);
        Assert.Equal("FF FTF", On(new[] { b[1].lockImage.gameObject, b[1].buyButton }, x => x) + " " + Outlines(b));
        Host.Run(2);
        Assert.Equal(-1280f, pages.rectTransfrom.anchoredPosition.x, 0);
        // Choosing an unlocked map only moves selection and paging; the Maps scene stays loaded.
        b[0].OnClick();
        Assert.Equal("scene1 0 Maps", User.nowScene + " " + pages.nowPage + " " + Application.loadedLevelName);

        panel.Show();
        Assert.True(panel.isShow && panel.uitween[0].isShow && !Shown("LevelFreeMode"));
        panel.Hide();
        Assert.False(panel.isShow || panel.uitween[0].isShow);
        card.Show(b[1].view.sprite, "Beach", true);
        // A locked card shows the lock and dims the green channel to 0.5.
        Assert.True(card.lockImage.enabled && card.view.sprite.name == "map_beach" && card.name.text == "Beach" && card.view.color.g == 0.5f);
        card.Show(null, "City", false);
        Assert.False(card.lockImage.enabled || card.view.color != Color.white);
    }

    [Fact]
    public void AdOnlyMapUnlocksByCompletedAd()
    {
        SceneButton[] b = Load();
        // No ad is ready, so nothing unlocks. Once the SDK reports one ready, the click unlocks
        // the map, hides the ad button and pages to it.
        b[2].WatchADsReward.OnClick(); Assert.False(b[2].data.isunlcok);
        ZallalinSDK.Instance().SetRewardAdReady(true);
        b[2].WatchADsReward.OnClick();
        Assert.True(b[2].data.isunlcok && !b[2].WatchADsReward.gameObject.activeSelf && pages.nowPage == 2);
        Assert.Equal("FFT", Outlines(b));
    }

    [Fact]
    public void FreeModeEntersMapLevelBackAndNext()
    {
        // Both prefs are set before Load, because buttons read them when they are built.
        PlayerPrefs.SetInt("IsFreeMode", 1); PlayerPrefs.SetInt("scene2_isunlcok", 1);
        SceneButton[] b = Load();
        Assert.Equal("tap to enter", b[1].taptoenter.text);
        panel.Show();
        Assert.True(Shown("LevelFreeMode"));
        b[1].OnClick();
        // In free mode, choosing an unlocked map goes straight into play at level 2.
        Scene.Until(() => Application.loadedLevelName == "ingame");
        Assert.Equal(2, User.nowlevel);

        Load();
        // Back leads to Cover and Next leads to Garage; each needs a fresh Load first.
        select.OnBack();
        Host.Step();
        Assert.Equal("Cover", Application.loadedLevelName);
        Load();
        select.OnNext();
        Scene.Until(() => Application.loadedLevelName == "Garage");
    }

    [Fact]
    public void OnlyUnlockedLevelIconStarts()
    {
        Load();
        // A locked icon only plays the click sound. Its stars are hidden by zero scale, and the
        // level stays in Maps.
        icon.OnClick(); Host.Step();
        Assert.True(icon.lockimage.activeSelf && icon.star.transform.localScale == Vector3.zero && icon.levelText.text == "2");
        Assert.Equal("Maps", Application.loadedLevelName);
        Assert.Equal(new[] { "Menu_Click01" }, MasterAudio.PlayedSounds);

        Main.Sington().GetNowLevelData(2).isunlcok = true;
        Main.Sington().GetNowLevelData(2).nowStars = 2;
        Load();
        // After unlocking and scoring 2 stars, the lock is off and the first two of three stars
        // are enabled.
        Assert.Equal("FTTF", On(new[] { icon.lockimage.activeSelf }.Concat(icon.stars.Select(s => s.enabled))));
        icon.OnClick(); Host.Step();
        Assert.Equal("ingame", Application.loadedLevelName);
        Assert.Equal(2, User.nowlevel);
    }
}

public class ShopTests : MenuTest
{
    Shop shop; Coins coins; UITween panel; SpecialOfferButton offerBuy; SpecialOfferTime offer;

    public ShopTests()
    {
        Host.RegisterScene("Shop", () =>
        {
            shop = Scene.Add<Shop>("Shop");
            // With 4 buttons, the last 2 are marked hot.
            shop.hotCount = 2;
            for (int i = 0; i < 4; i++)
            {
                BuyCashButton c = Scene.Add<BuyCashButton>("Cash" + i, shop);
                c.icon = Scene.Add<Image>("Icon", c); c.hotImage = Scene.Add<Image>("Hot", c);
                c.priceText = Scene.Text("Price", c); c.coinText = Scene.Text("Coins", c);
                shop.itemsPurchaseKey.Add("coins" + i);
                // Button i costs i + 0.99 and gives 1000 * (i + 1) coins, so button 1 is $1.99 for
                // 2000.
                shop.itemsPurchasePrice.Add(i + 0.99f);
                shop.itemsAddCoinCount.Add(1000 * (i + 1));
                shop.cashButtonsIcons.Add(new Sprite());
            }
            coins = Scene.Add<Coins>("Coins");
            coins.text = Scene.Text("Label", coins);
            panel = Scene.Tween("SpecialPanel");
            offerBuy = Scene.Add<SpecialOfferButton>("Buy", panel);
            offerBuy.key = "offer"; offerBuy.AddCoin = 5000;
            offer = Scene.Add<SpecialOfferTime>("Offer");
            offer.special = panel.gameObject; offer.showTime = 90.5f;
            offer.remainTime = Scene.Text("Left", offer); offer.remainTime2 = Scene.Text("Left2", offer);
            offer.remainShowTime = Scene.Text("Wait", offer);
        });
    }

    /// <summary>
    /// Seconds since the start of the year, built from day of year and time of day; the offer prefs
    /// are compared on this scale.
    /// </summary>
    static double Now() => System.DateTime.Now.DayOfYear * 86400 + System.DateTime.Now.TimeOfDay.TotalSeconds;
    void Load(double offerEnds)
    {
        PlayerPrefs.SetInt("fristStart_SpecialOffer", 1);
        // Stores the offer end as Now() plus offerEnds. Positive values lie ahead and negative
        // values are already past.
        PlayerPrefs.SetString("lastRemainTime", (Now() + offerEnds).ToString());
        Host.Load("Shop"); Scene.Steps(2);
    }

    [Fact]
    public void ButtonsFilledInOrderAndCoinLabelFollows()
    {
        Load(100);
        shop.GetCashButtons(); shop.FillInfos();
        Assert.Equal("coins0 coins1 coins2 coins3", string.Join(" ", shop.cashButtons.Select(c => c.key)));
        BuyCashButton c1 = shop.cashButtons[1];
        // The coin label shows the starting 500 coins.
        Assert.Equal("$1.99 2000 FFTT 500", c1.priceText.text + " " + c1.coinText.text + " " + On(shop.cashButtons, c => c.hotImage.gameObject) + " " + coins.text.text);
        Assert.Same(shop.cashButtonsIcons[1], c1.icon.sprite);

        // An unpaid purchase leaves the money unchanged. Once "coins3" is paid, its 4000 coins are
        // added, and after 0.5 s the label reads 4500.
        shop.cashButtons[3].OnClick();
        Assert.Equal(500, User.money);
        ZallalinSDK.Instance().SetPaid("coins3");
        shop.cashButtons[3].OnClick();
        Host.Run(0.5f);
        Assert.Equal("4500", coins.text.text);
    }

    [Fact]
    public void BackReturnsToLastScene()
    {
        foreach (string from in new[] { "Garage", "Cover" })
        {
            Host.Load(from);
            Scene.Add<Coins>("Coins").OnShop();
            Host.Step();
            Assert.Equal("Shop", Application.loadedLevelName);
            shop.Back();
            Host.Step();
            Assert.Equal(from, Application.loadedLevelName);
        }
        // Each trip sets lastSceneName, and the value left is "Shop".
        Assert.Equal("Shop", ChangeScene.lastSceneName);
    }

    [Fact]
    public void SpecialOfferWaitsShowsSellsHides()
    {
        // An end 125.5 s ahead keeps the offer hidden and counts down 02:05.
        Load(125.5);
        Assert.True(offer.transform.localScale == Vector3.zero && offer.remainShowTime.text == "02:05");

        // Once the end has passed, the offer shows and both labels count from showTime 90.5 as
        // 01:30.
        Load(-1);
        Assert.True(offer.transform.localScale == Vector3.one && offer.remainTime.text + offer.remainTime2.text == "01:3001:30");
        // Buying before payment keeps the panel open; once paid, 5000 coins are added to 500 and
        // the panel closes.
        offer.OnShow(); offerBuy.ClickBuy();
        Assert.True(panel.isShow);
        ZallalinSDK.Instance().SetPaid("offer");
        offerBuy.ClickBuy();
        Assert.Equal(5500, User.money);
        Assert.False(panel.isShow);

        offer.OnShow();
        // Setting this pref into the past hides the offer again after two frames and shows a new
        // wait time.
        PlayerPrefs.SetString("futureTime_30min", (Now() - 1).ToString());
        Scene.Steps(2);
        Assert.Equal(Vector3.zero, offer.transform.localScale);
        Assert.False(panel.isShow);
        Assert.Equal("01:01:30", offer.remainShowTime.text);
    }
}
