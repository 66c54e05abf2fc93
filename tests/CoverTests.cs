/*
 * Checks the front-end flow: the Main data singleton, the Cover screen and the notification
 * center. Each class builds on GameTest, whose Host loads scenes, feeds keys and advances frames,
 * and whose Scene creates objects and waits on conditions. CoverTests registers a Cover scene that
 * wires the toggles, images, ad button and tweens by hand, and then loads it, so every test starts
 * on a fresh cover. PlayerPrefs keys and Main's user data are shared state between the Cover
 * buttons and the scenes they load.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void MainLoadsTheDataOnceAndHandsOutRecords()
    {
        // Calling Sington twice must give the same instance, so data is loaded only once.
        Main main = Main.Sington();
        Assert.Same(main, Main.Sington());
        GDEUserDataData user = main.GetUserData();
        // Default save values that later tests build on: level 1, car1, scene1 and 500 money.
        Assert.Equal(new object[] { 1, "car1", "scene1", 500 }, new object[] { user.nowlevel, user.nowcar, user.nowScene, user.money });
        Assert.Equal(120, main.GetNowLevelData(1).Time);
        Assert.True(main.GetNowLevelData(1).isunlcok);
        Assert.False(main.GetNowLevelData(2).isunlcok);
        // A level number with no record gives null instead of throwing.
        Assert.Null(main.GetNowLevelData(99));
        Assert.Equal(new[] { "car1", "car2", "car3" }, main.GetKeysBySchema("Car"));

        // An empty sound name must not reach MasterAudio, so only "Buy" is recorded.
        Main.PlaySoundEffect("");
        Main.PlaySoundEffect("Buy");
        Assert.Equal(new[] { "Buy" }, MasterAudio.PlayedSounds);
    }

    [Fact]
    public void EscapeOpensOneExitPromptOutsideTheLevel()
    {
        Host.RegisterPrefab("ExitGame", () => new GameObject("Prompt"));
        Main.Sington();
        foreach (string scene in new[] { "Cover", "ingame" })
        {
            Host.Load(scene);
            // Escape is pressed twice with a frame between the presses, so a second prompt would
            // appear here if repeats were not guarded.
            for (int i = 0; i < 2; i++)
            {
                Host.PressKey(KeyCode.Escape);
                Host.Step();
            }
            // The Cover scene allows exactly one prompt. Inside the level, Escape must not open
            // one at all.
            Assert.Equal(scene == "Cover" ? 1 : 0, Object.FindObjectsOfType<Transform>().Count(t => t.name == "ExitGame"));
        }
    }
}

public class CoverTests : GameTest
{
    public CoverTests()
    {
        // Cover's fields have no scene file behind them, so each one is created and assigned here
        // before Cover runs.
        Host.RegisterScene("Cover", () =>
        {
            Cover cover = Scene.Add<Cover>("Cover");
            cover.music = Scene.Add<Toggle>("Music");
            cover.sound = Scene.Add<Toggle>("Sound");
            // The listeners are added by hand so that setting Toggle.isOn calls OnMusic and
            // OnSound, just as a click in the UI would.
            cover.music.onValueChanged.AddListener(cover.OnMusic);
            cover.sound.onValueChanged.AddListener(cover.OnSound);
            cover.nomalFreemodeImage = Scene.Obj("FreeMode");
            cover.noNormalFreemodeImage = Scene.Obj("FreeModeLocked");
            cover.watchadUnlock = Scene.Add<RewardWatchAdButton>("WatchAd");
            Scene.Tween("Cover");
            Scene.Tween("Setting");
            Scene.Tween("FreeModePanel");
        });
        Host.Load("Cover");
        Host.Step();
    }

    static Cover Cover { get { return Object.FindObjectOfType<Cover>(); } }
    static bool Shown(string tween) { return Object.FindObjectsOfType<UITween>().Single(t => t.tweenName == tween).isShow; }

    [Fact]
    public void PlayGoesToLevelOneFirstThenToTheGarage()
    {
        // The free-mode flag and level 3 are set first to show that the first play overrides both.
        PlayerPrefs.SetInt("IsFreeMode", 1);
        Main.Sington().GetUserData().nowlevel = 3;
        Cover.OnPlayer();
        Scene.Until(() => Application.loadedLevelName == "ingame");
        // On the first game the player is sent to level 1 and FristTime is saved as 1, whatever
        // level was stored.
        Assert.Equal(1, Main.Sington().GetUserData().nowlevel);
        Assert.Equal(1, PlayerPrefs.GetInt("FristTime"));
        Assert.False(ModeInfo.GetSington().IsInFreeMode());

        Host.Load("Cover");
        // The second play goes through the Loading scene to the Garage, and the free-mode flag is
        // cleared again.
        PlayerPrefs.SetInt("IsFreeMode", 1);
        Cover.OnPlayer();
        Host.Step();
        Assert.Equal("Loading", Application.loadedLevelName);
        Scene.Until(() => Application.loadedLevelName == "Garage");
        Assert.False(ModeInfo.GetSington().IsInFreeMode());
        Assert.False(Main.Sington().isfirstgame);
    }

    [Fact]
    public void TogglesKeepVolumesAndSettingsOpenAndClose()
    {
        Assert.True(Cover.sound.isOn && Cover.music.isOn);
        Cover.sound.isOn = false;
        Cover.music.isOn = false;
        // With both toggles off, the mixer volume is 0.
        Assert.Equal(0f, PersistentAudioSettings.MixerVolume);
        // Reloading the cover must bring the toggles back off, so the settings outlast the scene.
        Host.Load("Cover");
        Host.Step();
        Assert.False(Cover.sound.isOn || Cover.music.isOn);
        Cover.music.isOn = true;
        Assert.Equal(1f, PersistentAudioSettings.MusicVolume);

        Cover.OnSetting();
        Assert.True(Shown("Setting"));
        // OnSetting toggles the panel, so a second call hides it.
        Cover.OnSetting();
        Assert.False(Shown("Setting"));
        Cover.OnSetting();
        Cover.OnCloseSetting();
        // After closing, half a second lets the hide tween shrink the panel to zero scale.
        Host.Run(0.5f);
        Assert.Equal(Vector3.zero, Object.FindObjectsOfType<UITween>().Single(t => t.tweenName == "Setting").transform.localScale);
        Cover.OnSetting();
        Assert.True(Shown("Setting"));

        Cover.OnHelp();
        Host.Step();
        Assert.Equal("Help", Application.loadedLevelName);
    }

    [Fact]
    public void FreeModeStaysLockedUntilAnAdOrAPurchase()
    {
        Cover.OnFreeMode();
        Host.Step();
        Assert.True(Shown("FreeModePanel"));
        Assert.Equal("Cover", Application.loadedLevelName);
        // No purchase has been made and no reward ad is ready, so neither button may unlock free
        // mode.
        Cover.OnRealMoneyBuy();
        Cover.watchadUnlock.OnClick();
        Assert.False(ModeInfo.GetSington().UnlockFreeMode());
        Assert.True(Cover.noNormalFreemodeImage.activeSelf);

        // Once an ad is ready, clicking unlocks free mode, closes the panel and swaps the locked
        // image for the normal one.
        ZallalinSDK.Instance().SetRewardAdReady(true);
        Cover.watchadUnlock.OnClick();
        Assert.False(Shown("FreeModePanel"));
        Assert.True(Cover.nomalFreemodeImage.activeSelf && !Cover.noNormalFreemodeImage.activeSelf);
        Cover.OnFreeMode();
        Scene.Until(() => Application.loadedLevelName == "Garage");
        Assert.True(ModeInfo.GetSington().IsInFreeMode());
        Assert.Equal(1, PlayerPrefs.GetInt("HaveEnteredFreeMode"));
    }

    [Fact]
    public void APaidPurchaseUnlocksFreeModeForGood()
    {
        // Marks the free-mode key as paid, so the buy call succeeds. The reload then shows that
        // the unlock was saved.
        ZallalinSDK.Instance().SetPaid(Cover.freeModeKey);
        Cover.OnRealMoneyBuy();
        Host.Load("Cover");
        Host.Step();
        Assert.True(ModeInfo.GetSington().UnlockFreeMode());
        Assert.True(Cover.nomalFreemodeImage.activeSelf);
    }
}

public class NotificationTests : GameTest
{
    class Listener : MonoBehaviour
    {
        public int plain;
        public NotificationCenter.Notification note;
        void Plain() { plain++; }
        void WithNote(NotificationCenter.Notification n) { note = n; }
    }

    [Fact]
    public void PostCallsLiveObserversWithOrWithoutTheNote()
    {
        Listener a = Scene.Add<Listener>("A"), b = Scene.Add<Listener>("B");
        // a is registered twice for "Plain", but the single post must still call it only once.
        NotificationCenter.DefaultCenter.AddObserver(a, "Plain");
        NotificationCenter.DefaultCenter.AddObserver(a, "Plain");
        NotificationCenter.DefaultCenter.AddObserver(b, "Plain");
        NotificationCenter.DefaultCenter.AddObserver(a, "WithNote");
        NotificationCenter.DefaultCenter.PostNotification(b, "WithNote");
        // b is destroyed before the post, so its observer entry must be skipped and not called.
        Object.DestroyImmediate(b.gameObject);
        NotificationCenter.DefaultCenter.PostNotification(a, "Plain");
        Assert.Equal(1, a.plain);
        Assert.Equal(0, b.plain);
        // A method that takes a Notification receives the sender and the name given to
        // PostNotification.
        Assert.Same(b, a.note.sender);
        Assert.Equal("WithNote", a.note.name);
    }
}
