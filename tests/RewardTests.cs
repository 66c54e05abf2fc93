/*
 * Builds small Unity scenes through the GameTest helpers and drives the reward-ad buttons, the
 * info dialog, purchase restore, the flying gift, screen fitting, the frame counter, audio toggles
 * and a colour door. Each test asserts on active flags, counters, texts, scales and colours.
 * Rewards are counted by listeners that increment test fields. Ad readiness is switched through
 * ZallalinSDK. Components are wired inside Host.Build, and their state is read only after
 * Host.Step or Host.Run advances frames.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DarkTonic.MasterAudio;
using FluffyUnderware.Curvy;
using GameDataEditor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// A scene with the dialogs' parent and the "Dialog" prefab.
public abstract class DialogScene : GameTest
{
	/// <summary>
	/// Every dialog test gets the dialog prefab and an object named FWindow; DialogTests asserts
	/// that the dialog is parented there, so this name must match.
	/// </summary>
	protected DialogScene()
	{
		Scene.DialogPrefab();
		Scene.Obj("FWindow");
	}

	/// <summary>
	/// Assert.Single fails on zero or on several InfoWindowsCtrl, so each call also checks that
	/// exactly one dialog is open.
	/// </summary>
	protected static InfoWindowsCtrl Dialog() { return Assert.Single(Object.FindObjectsOfType<InfoWindowsCtrl>()); }
	/// <summary>
	/// Reads the object's own active flag, which ignores whether its parents are active.
	/// </summary>
	protected static bool On(Component c) { return c.gameObject.activeSelf; }
	protected static void Ready(bool ready) { ZallalinSDK.Instance().SetRewardAdReady(ready); }
}

public class AdButtonTests : DialogScene
{
	/// <summary>
	/// Counts OnReward calls in one test; xUnit creates a new instance for every Fact, so each test
	/// starts at zero.
	/// </summary>
	int rewards;

	/// <summary>
	/// With watchTimes 2, two rewards are allowed before the wait state; waitTime is 3. One
	/// Host.Step after the build lets the component choose its first button.
	/// </summary>
	WatchAdGetReward Timed()
	{
		WatchAdGetReward w = null;
		Host.Build(() =>
		{
			w = Scene.Add<WatchAdGetReward>("Timed");
			w.watchAdButton = Scene.Add<Button>("Watch", w); w.waitAdButton = Scene.Add<Button>("Wait", w);
			w.noAdButton = Scene.Add<Button>("NoAd", w); w.text = Scene.Text("Left", w);
			w.noad_dialog = Scene.Obj("NoAdDialog", w, false);
			w.watchTimes = 2; w.waitTime = 3; w.keyWord = "k";
			w.OnReward.AddListener(() => rewards++);
		});
		Host.Step();
		return w;
	}

	[Fact]
	public void TimedButtonRewardsOnceThenWaitsAndComesBack()
	{
		WatchAdGetReward w = Timed();
		Assert.True(On(w.noAdButton) && !On(w.watchAdButton) && !On(w.waitAdButton));
		// With no ad ready, only the no-ad button shows, and OnNoAD opens the component's own
		// no-ad dialog.
		w.OnNoAD();
		Assert.True(w.noad_dialog.activeSelf);
		Ready(true);
		Scene.Steps(2);
		Assert.True(On(w.watchAdButton) && !On(w.noAdButton));
		// A scale other than 1 shows that the watch button's pulse is running, while the wait
		// button's effect stays idle.
		Assert.NotEqual(1f, w.watchAdButton.transform.localScale.x);
		Assert.False(w.waitAdButton.GetComponent<WatchAdGetRewardButtonEffect>().IsAnimate);

		w.watchAdButton.onClick.Invoke();
		// The reward is counted on the completion callback, not on the click itself.
		w.OnRewardAdCompleted();
		Assert.Equal(1, rewards);
		Host.Run(0.6f);
		Assert.True(On(w.watchAdButton));
		// This second click is rewarded after one step without a completion call. It uses up the
		// second watch, so the wait button with a 00:0x countdown replaces the others.
		w.watchAdButton.onClick.Invoke();
		Host.Step();
		Assert.Equal(2, rewards);
		Assert.True(On(w.waitAdButton) && !On(w.watchAdButton) && !On(w.noAdButton));
		Assert.Matches("^00:0[1-9]$", w.text.text);

		// A fresh instance with the same keyWord "k" still opens on the wait button, so the
		// countdown outlives the destroyed object.
		Object.DestroyImmediate(w.gameObject);
		w = Timed();
		Assert.True(On(w.waitAdButton) && !On(w.watchAdButton));
		// The wait is slept in real time, 3100 ms against waitTime 3, so the countdown follows the
		// wall clock, not Host time.
		Thread.Sleep(3100);
		Host.Step();
		Assert.True(On(w.watchAdButton) && !On(w.waitAdButton));
	}

	[Fact]
	public void NoWaitButtonRewardsOnceAndReportsNoAd()
	{
		WatchADsGetRewardNoWait n = null;
		Host.Build(() =>
		{
			n = Scene.Add<WatchADsGetRewardNoWait>("NoWait");
			n.watchAdButton = Scene.Add<Button>("Watch", n); n.noAdButton = Scene.Add<Button>("NoAd", n);
			n.OnReward.AddListener(() => rewards++);
		});
		Host.Step();
		Assert.True(On(n.noAdButton) && !On(n.watchAdButton));
		n.NoAd();
		// This component reports a missing ad through the shared dialog's NOAD_BG, not through an
		// object of its own.
		Assert.True(Dialog().NOAD_BG.activeSelf);

		Ready(true);
		Host.Step();
		Assert.True(On(n.watchAdButton) && !On(n.noAdButton));
		// Game time is paused. A click then hides the watch button and shows the no-ad button
		// until the ad completes.
		TimeManager.scale = 0;
		n.watchAdButton.onClick.Invoke();
		Assert.True(!On(n.watchAdButton) && On(n.noAdButton));
		n.OnRewardAdCompleted();
		Assert.Equal(1, rewards);
		Host.Run(0.6f);
		n.watchAdButton.onClick.Invoke();
		Assert.Equal(2, rewards);
	}

	[Fact]
	public void TwoStateButtonsShowTheirObjectAndRewardOrReportNoAd()
	{
		// Both types expose the same members, so dynamic runs one check on each. The lambdas are
		// cast to UnityAction because a lambda can't be passed to a dynamically bound call.
		foreach (Type type in new[] { typeof(WatchAdButtonWithTwoStates), typeof(WatchAdWitchTwoStates_FlyReward) })
		{
			Ready(false);
			dynamic b = null;
			GameObject on = null, off = null;
			// rewards is a shared field, so it is reset for each type along with noAds.
			int noAds = rewards = 0;
			Host.Build(() => { b = Scene.Obj(type.Name).AddComponent(type); b.availableObject = on = Scene.Obj("On"); b.noAvailableObject = off = Scene.Obj("Off"); });
			b.onNoAvailable.AddListener((UnityAction)(() => noAds++));
			b.OnReward.AddListener((UnityAction)(() => rewards++));
			Assert.True(!on.activeSelf && off.activeSelf);
			b.OnClickWatchVideo();
			Ready(true);
			Host.Step();
			Assert.True(on.activeSelf && !off.activeSelf);
			b.OnClickWatchVideo();
			// The click without an ad fires onNoAvailable once, and the click after readiness
			// rewards once: {1, 1}.
			Assert.Equal(new[] { 1, 1 }, new[] { noAds, rewards });
		}
	}
}

public class DialogTests : DialogScene
{
	/// <summary>
	/// Counts the yes and no callbacks that the dialog triggers on its target object.
	/// </summary>
	class Target : MonoBehaviour
	{
		public int yes, no;
		void Yes() { yes++; }
		void No() { no++; }
	}

	/// <summary>
	/// Returns the x scales in the order ok, yes, no; 0 marks a hidden button.
	/// </summary>
	static float[] Scales(InfoWindowsCtrl d) { return new[] { d.ok.transform.localScale.x, d.yes.transform.localScale.x, d.no.transform.localScale.x }; }

	[Fact]
	public void OneDialogAtATimeWithItsButtonsAndCallbacks()
	{
		Target t = Scene.Add<Target>("Target");
		// Two requests are made before one step, and only the later "Sure?" dialog is expected to
		// exist.
		InfoWindowsCtrl.AddInfo(t.gameObject, "Buy?", "Yes", false, "No");
		InfoWindowsCtrl.AddInfo(t.gameObject, "Sure?", "Yes", false, "No");
		Host.Step();
		InfoWindowsCtrl d = Dialog();
		Assert.Equal("Sure?", d.info.text);
		Assert.Equal("FWindow", d.transform.parent.name);
		// With a "No" text given, ok is scaled to 0 and yes and no are shown at 1.
		Assert.Equal(new[] { 0f, 1f, 1f }, Scales(d));
		Assert.True(d.BG.activeSelf && !d.NOAD_BG.activeSelf);
		d.OnNo();
		Host.Step();
		Assert.Empty(Object.FindObjectsOfType<InfoWindowsCtrl>());
		Assert.Equal(new[] { 0, 1 }, new[] { t.yes, t.no });

		// Only a yes text is given here, and OnYes still reaches Target.Yes, raising yes to 1.
		InfoWindowsCtrl.AddInfo(t.gameObject, "Go?", "Yes");
		Dialog().OnYes();
		Host.Step();
		Assert.Equal(new[] { 1, 1 }, new[] { t.yes, t.no });

		// With an object tagged "gas" and a FWindow2 present, the two-state button's no-ad dialog
		// is expected under FWindow2, showing only ok and the NOAD_BG background.
		Scene.Obj("Boss").tag = "gas";
		Scene.Obj("FWindow2");
		Scene.Add<WatchAdButtonWithTwoStates>("Ad").NoAd();
		d = Dialog();
		Assert.Equal("FWindow2", d.transform.parent.name);
		Assert.Equal(new[] { 1f, 0f, 0f }, Scales(d));
		Assert.True(!d.BG.activeSelf && d.NOAD_BG.activeSelf);
	}
}

public class RestoreTests : GameTest
{
	/// <summary>
	/// Both helpers read the current unlock data for a key from the game data after each restore
	/// pass.
	/// </summary>
	static GDECarData Car(string key) { GDECarData d; Main.Sington().GetGameDate().TryGetCustom(key, out d); return d; }
	static GDESceneDataData Map(string key) { GDESceneDataData d; Main.Sington().GetGameDate().TryGetCustom(key, out d); return d; }

	[Fact]
	public void RestoredKeysUnlockCarsMapsAndTheGiftCarsAfter()
	{
		// On pass 0 nothing is paid and every flag is false. The keys paid at the loop's end make
		// pass 1 unlock car2, car3, scene2 and free mode, while scene3 stays locked.
		for (int i = 0; i < 2; i++)
		{
			RestorePurchaseCheck r = Scene.Add<RestorePurchaseCheck>("Restore");
			r.useSceneData = r.useModeData = true;
			r.modeBuyKey = "FreeModeKey_6";
			Host.Step();
			Assert.Equal(new[] { i == 1, i == 1, i == 1, false, i == 1 }, new[] { Car("car2").isunlcok, Car("car3").isunlcok, Map("scene2").isunlcok, Map("scene3").isunlcok, ModeInfo.GetSington().UnlockFreeMode() });
			ZallalinSDK.Instance().SetPaid("bus_car2");
			ZallalinSDK.Instance().SetPaid("map_scene2");
			ZallalinSDK.Instance().SetPaid("FreeModeKey_6");
		}
	}
}

public class FlyGiftTests : GameTest
{
	FlyRewardControl gift;
	DialogPanel_FlyReward dialog;
	CurvySplineBase a, b;
	int first, low, high;

	public FlyGiftTests()
	{
		// The Game playlist runs first, so the switch to GIFT during a flight and the return
		// afterwards can be seen.
		MasterAudio.StartPlaylist("PlaylistController", "Game");
		Host.Build(() =>
		{
			gift = Scene.Add<FlyRewardControl>("Gift");
			gift.intervalTime = 10;
			gift.flyingGift = Scene.Obj("Flying", gift);
			FlyFollowSpline f = Scene.Add<FlyFollowSpline>("Follow", gift.flyingGift.transform);
			// At speed 10 on splines 10 units long, a flight takes about one second. After 0.5 s
			// in flight the gift lies 1 to 9 units from the start, and its distances to both ends
			// add up to 10.
			f.Speed = 10;
			f.overEvents.AddListener(gift.ShowOver);
			a = Scene.Add<CurvySplineBase>("A");
			a.ControlPoints = new List<Vector3> { Vector3.zero, new Vector3(10, 0, 0) };
			b = Scene.Add<CurvySplineBase>("B");
			b.ControlPoints = new List<Vector3> { Vector3.up, new Vector3(0, 1, 10) };
			// The null entries are never used; the flight spline is expected to be a or b.
			gift.pathList = new List<CurvySplineBase> { null, a, null, b };
			gift.dialogPanel_FlyReward = dialog = Scene.Add<DialogPanel_FlyReward>("Dialog");
			dialog.panel = Scene.Obj("Panel", dialog, false);
			dialog.info = Scene.Text("Info", dialog.panel.transform);
			dialog.okButton = Scene.Obj("Ok", dialog.panel.transform); dialog.watchButton = Scene.Obj("Watch", dialog.panel.transform);
			gift.watchAdSucceedEvents.AddListener(Rewards().InvokeRandomAction);
		});
		Host.Step();
	}

	FlyRewards Rewards()
	{
		FlyRewards r = Scene.Add<FlyRewards>("Rewards");
		// Weights 1 and 3 make the low action expected in about 1 of 4 draws, once the first
		// action has run once.
		r.firstRewardAction = new FlyRewards.ActionConfigure(() => first++, 1);
		r.actionList.Add(new FlyRewards.ActionConfigure(() => low++, 1));
		r.actionList.Add(new FlyRewards.ActionConfigure(() => high++, 3));
		return r;
	}

	[Fact]
	public void GiftFliesAlongASplineAfterTheIntervalWithItsMusic()
	{
		Host.Run(9);
		// At 9 s the 10-second interval hasn't passed; at 10.5 s the gift is in flight.
		Assert.False(gift.flyingGift.activeSelf);
		Host.Run(1.5f);
		FlyFollowSpline f = gift.flyFollowSpline;
		Assert.True(gift.flyingGift.activeSelf);
		Assert.Equal("GIFT", MasterAudio.CurrentPlaylist);
		Assert.Contains(f.Spline, new[] { a, b });
		Vector3 start = f.Spline.Interpolate(0), end = f.Spline.Interpolate(1), at = f.transform.position;
		Assert.InRange(Vector3.Distance(at, start), 1, 9);
		Assert.Equal(10, Vector3.Distance(at, start) + Vector3.Distance(at, end), 3);

		Host.Run(1);
		Assert.False(gift.flyingGift.activeSelf);
		Assert.True(Vector3.Distance(f.transform.position, end) < 0.2f);
		Assert.Equal("Game", MasterAudio.CurrentPlaylist);
		Assert.InRange(gift.nowTime, 9, 10);
	}

	[Fact]
	public void ClickOffersAnAdThatRewardsFirstOnceThenByWeight()
	{
		// Without an ad, Watch turns the panel into an ok-only notice containing "No Ad
		// Available", and OK closes it while the gift keeps flying.
		gift.StartShow();
		gift.OnClickGift();
		Assert.True(dialog.panel.activeSelf && dialog.watchButton.activeSelf && !dialog.okButton.activeSelf);
		dialog.OnWatch();
		Assert.True(dialog.panel.activeSelf && dialog.okButton.activeSelf && !dialog.watchButton.activeSelf);
		Assert.Contains("No Ad Available", dialog.info.text);
		dialog.OnOk();
		Assert.False(dialog.panel.activeSelf);
		Assert.True(gift.flyingGift.activeSelf);

		ZallalinSDK.Instance().SetRewardAdReady(true);
		for (int i = 1; i <= 2; i++)
		{
			gift.OnClickGift();
			dialog.OnWatch();
			// After the i-th successful watch, first stays 1 and the weighted actions have run i −
			// 1 times. Each success hides the gift and the panel and restores the Game playlist.
			Assert.Equal(new[] { 1, i - 1 }, new[] { first, low + high });
			Assert.False(gift.flyingGift.activeSelf || dialog.panel.activeSelf);
			Assert.Equal("Game", MasterAudio.CurrentPlaylist);
			gift.StartShow();
		}

		FlyRewards again = Rewards();
		Host.Step();
		low = high = 0;
		// The first action is already used up, so all 400 draws are weighted. About 400 × 1/4 =
		// 100 are expected low, with a tolerance of 70 to 130.
		for (int i = 0; i < 400; i++) again.InvokeRandomAction();
		Assert.Equal(new[] { 1, 400 }, new[] { first, low + high });
		Assert.InRange(low, 70, 130);
	}

	[Fact]
	public void RewardWaitsForItsAnimationAndButtonsScaleWhilePaused()
	{
		int coins = 0;
		GetRewardAnim anim = Scene.Add<GetRewardAnim>("Anim");
		anim.animTime = 1;
		anim.gameObject.SetActive(false);
		Text value = Scene.Text("Value");
		// TimeManager.scale is 0 here, yet the animation advances under Host.Run, so this path
		// does not follow that scale.
		TimeManager.scale = 0;
		// The callback waits for animTime 1: none at 0.5 s, 50 coins at 1.1 s. The value text
		// shows "+50" at once.
		FlyRewards.PlayRewardAnim(50, value, anim, () => coins += 50);
		Assert.Equal("+50", value.text);
		Assert.True(anim.gameObject.activeSelf);
		Host.Run(0.5f);
		Assert.Equal(0, coins);
		Assert.InRange(anim.transform.localScale.x, 0.1f, 0.9f);
		Host.Run(0.6f);
		Assert.Equal(50, coins);
		// With no text to show, the callback runs immediately, giving 55.
		FlyRewards.PlayRewardAnim(5, null, anim, () => coins += 5);
		Assert.Equal(55, coins);

		ButtonScaleTween_FlyReward button = Scene.Add<ButtonScaleTween_FlyReward>("Button");
		// With isRelative, pressing scales the current size by 1.1, so 2 becomes 2.2 within 0.35
		// s; release returns it to 2.
		button.isRelative = true;
		button.transform.localScale = Vector3.one * 2;
		button.OnPointerDown(null);
		Host.Run(0.35f);
		Assert.Equal(new Vector3(2.2f, 2.2f, 2.2f), button.transform.localScale);
		button.OnPointerUp(null);
		Host.Run(0.35f);
		Assert.Equal(Vector3.one * 2, button.transform.localScale);
	}
}

public class SmallPartsTests : GameTest
{
	[Fact]
	public void ScreenFitsTheDesignAndTheCounterShowsTheFrameRate()
	{
		Host.SetScreen(1920, 1080);
		SetScreen s = Scene.Add<SetScreen>("Screen");
		// 1920×1080 is fitted to height 768, so 1920 × 768 / 1080 ≈ 1365.3. Adding the component
		// yields width 1364 and Set yields 1365. The 800×480 screen is left unchanged.
		Assert.Equal(new[] { 1364, 768 }, new[] { Screen.width, Screen.height });
		s.Set();
		Assert.Equal(1365, Screen.width);
		Host.SetScreen(800, 480);
		Scene.Add<SetScreen>("Small");
		Assert.Equal(800, Screen.width);

		ShowTestInfo fps = null;
		Host.Build(() => { fps = Scene.Add<ShowTestInfo>("Fps"); fps.info = Scene.Text("Info", fps); });
		// Frames are 0.125 s apart. Nothing is shown at 0.5 s; by 1.25 s the text reads 1 / 0.125
		// = 8 FPS.
		Host.Run(0.5f, 0.125f);
		Assert.Equal("", fps.info.text);
		Host.Run(0.75f, 0.125f);
		Assert.Equal("8 FPS", fps.info.text);
	}

	/// <summary>
	/// The audioSource list is left empty, yet the child source is still toggled, as the later
	/// asserts show.
	/// </summary>
	static AudioSource Sounds(string name, bool enabled)
	{
		SoundOpenClose s = Scene.Add<SoundOpenClose>(name);
		s.audioSource = new List<AudioSource>();
		AudioSource a = Scene.Add<AudioSource>("Source", s);
		a.enabled = enabled;
		return a;
	}

	[Fact]
	public void AudioFollowsTheMixerAndButtonsPlayTheirSound()
	{
		// With mixer volume 0, the source is still on at 0.9 s and off by 1.1 s. The notifications
		// then force it on, then force it off along with a source added later.
		PersistentAudioSettings.MixerVolume = 0;
		AudioSource engine = Sounds("Level", true);
		SoundOpenClose s = engine.transform.parent.GetComponent<SoundOpenClose>();
		Host.Run(0.9f);
		Assert.True(engine.enabled);
		Host.Run(0.2f);
		Assert.False(engine.enabled);
		NotificationCenter.DefaultCenter.PostNotification(s, "OpenAudioSource");
		Assert.True(engine.enabled);
		AudioSource horn = Scene.Add<AudioSource>("Horn", s);
		NotificationCenter.DefaultCenter.PostNotification(s, "CloseAudioSource");
		Assert.False(engine.enabled || horn.enabled);

		// With volume 1, a disabled source is switched on by 1.1 s.
		PersistentAudioSettings.MixerVolume = 1;
		AudioSource music = Sounds("Menu", false);
		Host.Run(1.1f);
		Assert.True(music.enabled);

		MasterAudioPlaySound click = Scene.Add<MasterAudioPlaySound>("Click");
		click.audioGroupName = "Click";
		click.PlaySound();
		Assert.Equal(new[] { "Click" }, MasterAudio.PlayedSounds);
	}

	[Fact]
	public void DoorCyclesRedGreenYellow()
	{
		Renderer door = Scene.Add<Renderer>("Door");
		door.gameObject.AddComponent<ColorDoor>();
		// The cumulative times 0.3, 0.6, 0.899 and 1.2 are expected to show red, green, yellow and
		// red, at half intensity.
		float[] steps = { 0.3f, 0.3f, 0.299f, 0.301f };
		Color[] colors = { Color.red, Color.green, Color.yellow, Color.red };
		for (int i = 0; i < 4; i++)
		{
			Host.Step(steps[i]);
			Color c = door.material.color, want = colors[i] * 0.5f;
			// Compares the summed RGB differences against 0.01, ignoring alpha, and prints the
			// actual colour when the check fails.
			Assert.True(Math.Abs(c.r - want.r) + Math.Abs(c.g - want.g) + Math.Abs(c.b - want.b) < 0.01f, c.ToString());
		}
	}
}
