/*
 * Runs one level of a bus-parking game. Start picks timed or free mode, spawns the level prefab
 * and the chosen bus from Resources, aims the follow camera at the bus and subscribes to game
 * notifications. Update runs the level timer and starts the time-out failure, while the
 * notification handlers for parking, boarding, goods, leaving the area and mission completion move
 * the game toward the win or fail screen. Both endings go through delayed calls that set
 * TimeManager.scale to 0 and open panels on CarParkUICtrl. The win path also scores stars and pays
 * money.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VascoGames.Rateme;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using DarkTonic.MasterAudio;
using BRAVONIA;
using DG.Tweening;
using EasyRoads3D;
using eeGames.Widget;

public class CarParkGameRule : MonoBehaviour
{

  
    
    /// <summary>
    /// Start sets its target to the spawned bus. Camera presets are then switched by name through
    /// ChangeCameraByName.
    /// </summary>
    public SmoothFollow followCamera;


    public GameObject player;

    public RCCCarControllerV2 userCar;


    /// <summary>
    /// Names of the presets that CameraNextChange cycles through. PlayMusic applies entry 0, so the
    /// array must not be empty.
    /// </summary>
    public string[] cameraList;


    public CarParkUICtrl uiCtrl;

    /// <summary>
    /// Index into cameraList. CameraNextChange saves it under the PlayerPrefs key "NowCamera", but
    /// PlayMusic resets it to 0 on every level start.
    /// </summary>
    public int nowCameraIndex;

    public bool loadExcelData;

    /// <summary>
    /// Loaded in Start only in timed mode outside EditorLevel. It supplies the starting Time, the
    /// star thresholds g1st to g3st, the best stars so far (nowStars), and the money and exmoney
    /// rates used by ShowWinUI.
    /// </summary>
    public GameDataEditor.GDELevelDataData nowLevelData;
  
   

	/// <summary>
	/// Set by time-out, lost goods and leaving the area. It keeps the time-out branch in Update
	/// from firing more than once.
	/// </summary>
	public bool isFail = false;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently woken instance.
    /// </summary>
    public static CarParkGameRule single;
    
    public Text musicText;


    /// <summary>
    /// Decremented once per BusPeopleGoInOver, and finalPoint is shown only when it reaches exactly
    /// 0. A starting value of 0 would go negative and never reveal it.
    /// </summary>
    public int missionCount = 0;


    public GameObject finalPoint;

    [HideInInspector]
    public bool isFreeMode;

    /// <summary>
    /// Sets the static reference and shows an interstitial ad at priority 1 as soon as the scene
    /// loads. In free mode it also shows the free-mode tip after 2 seconds.
    /// </summary>
    private void Awake()
    {
        single = this;
        ZallalinSDK.Instance().change_priority(1);
        ZallalinSDK.Instance().ShowInterstitialAds(ZallalinSDK.InterstitialAdsType.InterstitialHeyzapAds);

        if(ModeInfo.GetSington().IsInFreeMode())
        {
            Invoke("FreeTips", 2);
        }
    }

    /// <summary>
    /// Shows the "firstFree" tween and hides it 3 seconds later.
    /// </summary>
    void FreeTips()
    {
        UITween.ShowTween("firstFree");
        DOVirtual.DelayedCall(3, () =>
        {
            UITween.HideTween("firstFree");
        });
    }

    /// <summary>
    /// Level 1 in timed mode gets the house interstitial at priority 3. Every other case gets the
    /// other interstitial type at priority 1.
    /// </summary>
    public void ShowADs()
    {
        if (Main.Sington().GetUserData().nowlevel == 1 && !isFreeMode )
        {
            ZallalinSDK.Instance().change_priority(3);
            ZallalinSDK.Instance().ShowInterstitialAds(ZallalinSDK.InterstitialAdsType.InterstitialHouseAd);
        }
        else
        {
            ZallalinSDK.Instance().change_priority(1);
            ZallalinSDK.Instance().ShowInterstitialAds(ZallalinSDK.InterstitialAdsType.InterstitialHeyzapAds);
        }
    }



    /// <summary>
    /// Stops the looping sound and hides the banner when this object is destroyed, for example on a
    /// scene change.
    /// </summary>
    private void OnDestroy()
    {
        MasterAudio.StopAllOfSound("Slime_Flow_Loop");
        ZallalinSDK.Instance().HideBannerAd();
    }

    public GameObject goodjob;
    /// <summary>
    /// Seconds left in timed mode. Start overwrites it with the level's Time, with 1 in
    /// EditorLevel, or with 1000 in free mode. CarParkUICtrl shows it every frame.
    /// </summary>
    public float time = 100;


	[HeaderAttribute("----EditorLevel----")]
	public bool EditorLevel;

    public float hp = 3;
    public int level = 1;

    public GameObject FlyGift;

    /// <summary>
    /// Counts checkpoints entered in OnFreeModeCheckPointEnter. The free-mode win screen pays
    /// guipointnum times guipointReward.
    /// </summary>
    public int guipointnum;
    public int guipointReward;

    void Start()
    {
        FlyGift.gameObject.SetActive(false);

        level = Main.Sington().GetUserData().nowlevel;
        // Each notification name matches a handler method below that takes a Notification.
        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
        NotificationCenter.DefaultCenter.AddObserver(this, "GoodChange");


        // A tenth of a second after Start, applies camera preset 0 and starts the in-game music.
        Invoke("PlayMusic", 0.1f);


        // Must run before the branch below because it sets both isFreeMode and decreaseTime.
        SetMode();

        if (!isFreeMode)
        {
            if (!EditorLevel)
            {
                // For example, nowlevel 3 loads the level data for 3 and the prefab
                // "Level/Level3".
                nowLevelData = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel);

                GameObject level = (GameObject)Instantiate(Resources.Load("Level/Level" + Main.Sington().GetUserData().nowlevel));

                time = nowLevelData.Time;

                // The best-time hint only runs in timed mode outside EditorLevel, because it needs
                // nowLevelData.
                StartCoroutine(DetactTime());

            }
            else
            {
                // In EditorLevel the timer starts at 1 and Update counts it up, so it can never
                // time out.
                time = 1;
            }
        }
        else
        {
            FlyGift.gameObject.SetActive(true);

            decreaseTime = false;

            // Free mode loads "Level/FreeMode" plus the level number. The timer is frozen at 1000,
            // so it never runs out.
            GameObject level = (GameObject)Instantiate(Resources.Load("Level/FreeMode" + Main.Sington().GetUserData().nowlevel));

            time = 1000;
        }

        // The bus prefab is looked up by the saved car name under "Bus/".
        GameObject go = (GameObject)Instantiate(Resources.Load("Bus/" + Main.Sington().GetUserData().nowcar));

        userCar = go.GetComponent<RCCCarControllerV2>();

		// CameraNextChange uses this to swap the bus between its inside and outside models.
		busObjects = go.GetComponent<BusObjects>();
        followCamera.target =  go.transform;
        // Every OverrideLanvozaCamera on the bus gets to adjust the follow camera, in component
        // order.
        OverrideLanvozaCamera[] overrideCameras = go.GetComponents<OverrideLanvozaCamera>();
        
        for (int i = 0; i < overrideCameras.Length; i++)
        {
            overrideCameras[i].OverrideTargetData(followCamera);
        }
      
          
        if (Main.Sington().GetUserData().nowlevel == 1)
        {
        }

    }

    float s3star;
    float s2star;
    float s1star;

    float s3Time;
    float s2Time;
    float s1Time;


    /// <summary>
    /// Moves the best-time label through the thresholds as time falls, checking once per frame.
    /// With g3st 60, g2st 40 and g1st 20, the label reads 01:00 until time reaches 60, when
    /// BestStar1 shows and the label switches to 00:40. At 40, BestStar2 shows and the label
    /// switches to 00:20, and at 20 BestStar3 shows. This order assumes g3st &gt; g2st &gt; g1st;
    /// otherwise the later loops end at once.
    /// </summary>
    IEnumerator DetactTime()
    {
        s1Time = nowLevelData.g1st;
        s2Time = nowLevelData.g2st;
        s3Time = nowLevelData.g3st;

          uiCtrl.bestTime.text = uiCtrl.GetTimeString(s3Time);
        while(time > s3Time)
        {
        
            yield return null;
        }
        UITween.ShowTween("BestStar1");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s2Time);
        while(time > s2Time)
        {
  
            yield return null;
        }
        UITween.ShowTween("BestStar2");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);
        while(time > s1Time)
        {
           
            yield return null;
        }
        UITween.ShowTween("BestStar3");
        uiCtrl.bestTime.text = uiCtrl.GetTimeString(s1Time);

    }

    /// <summary>
    /// Both flags come from ModeInfo. The timer only runs outside free mode.
    /// </summary>
    public void SetMode()
    {
        if (ModeInfo.GetSington().IsInFreeMode())
        {
            isFreeMode = true;
            decreaseTime = false;
        }
        else
        {
            isFreeMode = false;
            decreaseTime = true;
        }
    }





    /// <summary>
    /// ShowTip2 is scheduled after boarding on level 1. ShowTip1 has no caller here.
    /// </summary>
    void ShowTip1()
    {
        Instantiate(Resources.Load("Tip1"));
    }

    void ShowTip2()
    {
        Instantiate(Resources.Load("Tip2"));
    }

    void PlayMusic()
    {
        nowCameraIndex = 0;
        followCamera.ChangeCameraByName(cameraList[nowCameraIndex]);

        ChangeMusic();

    }

    [HideInInspector]
    public bool decreaseTime = true;

    /// <summary>
    /// Time.deltaTime is scaled by Unity's time scale.
    /// </summary>
    void Update()
    {

        if (decreaseTime)
        {
            if (!EditorLevel)
            {
                // Decrements only while positive, so time can end up at most one frame's delta
                // below zero.
                if (time > 0)
                {
                    time -= Time.deltaTime;
                }
            }
            else
            {
                time += Time.deltaTime;
            }
        }

        // Checked even while the timer is stopped. The isFail flag makes the fail screen open only
        // once, 1 second after the "Time Out!" message.
        if (time <= 0 && !isFail)
        {
            isFail = true;
            uiCtrl.ShowInfo("Time Out!");

            DOVirtual.DelayedCall(1, ShowFail);
            MasterAudio.PlaySound("TimeOut");

        }
    }



    /// <summary>
    /// Sets TimeManager.scale to 0 before opening the fail panel. OpenFail ignores repeated calls.
    /// </summary>
    void ShowFail()
    {
        ShowADs();

        TimeManager.scale = 0;
        uiCtrl.OpenFail();
        ZallalinSDK.Instance().HideBannerAd();
    }
    

    /// <summary>
    /// Control stays off until BusPeopleGoInOver turns it back on.
    /// </summary>
    void ParkComplete(NotificationCenter.Notification note)
    {
        followCamera.ChangeCameraByName("Camera2");
        userCar.canControl = false;
    }


    /// <summary>
    /// Opens the save-me panel and passes it SaveMe together with the crash sequence below.
    /// SaveMePanel decides which of the two runs.
    /// </summary>
    void OutSide(NotificationCenter.Notification note)
    {
        GameOverPopSaveMe(delegate()
        {
            followCamera.ChangeCameraByName("Dead");
            userCar.canControl = false;
            if (!isFail)
            {
                // isFail is read before it is set two lines down, so the crash screen is scheduled
                // only the first time.
                Invoke("ShowOutSideOver", 1.5f);
            }
            TimeManager.scale = 0.5f;
            // Moving the centre of mass 5 units up makes the bus tip over easily.
            userCar.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, 5, 0);
            isFail = true;
        });
    }

    int nowGoods = 0;


    void GoodChange(NotificationCenter.Notification note)
    {
        // The sender must be a GoodTriger. The label shows remaining over total goods, for example
        // "3/5".
        nowGoods = ((GoodTriger)note.sender).totleGoods;
        uiCtrl.FreashGoodData(nowGoods + "/" + ((GoodTriger)note.sender).goods.Length);
        if (nowGoods == 0 && !isFail)
        {
            // ShowGoodLoseOver checks nowGoods again after 1 second, so a count that rises above 0
            // in that second cancels the failure.
            Invoke("ShowGoodLoseOver", 1);

        }
    }

    void ShowGoodLoseOver()
    {
        if (nowGoods == 0)
        {
            isFail = true;
            uiCtrl.ShowInfo("All the goods lost!");

            DOVirtual.DelayedCall(2, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }
    }
    
    /// <summary>
    /// In free mode a crash leads to the win summary. In timed mode it leads to failure. Both wait
    /// 2 seconds at half time scale.
    /// </summary>
    void ShowOutSideOver()
    {
        if (ModeInfo.GetSington().IsInFreeMode())
        {
            TimeManager.scale = 0.5f;
            uiCtrl.ShowInfo("crashed!");
            DOVirtual.DelayedCall(2, ShowWinUI);
            MasterAudio.PlaySound("TimeOut");
        }
        else
        {
            TimeManager.scale = 0.5f;
            uiCtrl.ShowInfo("crashed!");
            DOVirtual.DelayedCall(2, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }
    }


    /// <summary>
    /// After boarding, gives control back and restores the current camera preset.
    /// </summary>
    void BusPeopleGoInOver(NotificationCenter.Notification note)
    {
        userCar.canControl = true;
        followCamera.ChangeCameraByName(cameraList[nowCameraIndex]);
        
        missionCount--;

        if (missionCount == 0)
        {
            finalPoint.SetActive(true);
        }

        if (Main.Sington().GetUserData().nowlevel == 1)
        {
            Invoke("ShowTip2", 1.0f);
        }
    }



    /// <summary>
    /// Stopping the timer here keeps the finishing time for star and time-bonus scoring. In free
    /// mode the goodjob object also appears after 0.5 seconds.
    /// </summary>
    void MissionComplete(NotificationCenter.Notification note)
    {
        if (isFreeMode)
        {
            DOVirtual.DelayedCall(0.5f, () =>
            {
                goodjob.gameObject.SetActive(true);
            });
        }

        decreaseTime = false;
        TimeManager.scale = 0.5f;
        MasterAudio.StopAllPlaylists();
        MasterAudio.PlaySound("LevelComplete");
        DOVirtual.DelayedCall(2, ShowWinUI);
    }

    /// <summary>
    /// Stars come from how much time is left. With g1st 20, g2st 40, g3st 60 and time 45, Star1 and
    /// Star2 show, giving 2 stars and delayTime 1.6. If nowStars is 1 and money is 50, bonusMoney
    /// is 50. With exmoney 2 the time bonus is 90, so 140 is added to the player's money.
    /// </summary>
    void ShowWinUI()
    {

        ZallalinSDK.Instance().HideBannerAd();
        ShowADs();
        TimeManager.scale = 0;
        uiCtrl.OpenWin();
        // Hides every star first so that only the stars earned are shown again.
        UITween.SetTweenHide("winOver");

        UITween.SetTweenHide("Star1");
        UITween.SetTweenHide("Star2");
        UITween.SetTweenHide("Star3");
        int bonusMoney = 0;

        int bonusStars = 0;

        int starsCount = 0;
        float delayTime = 1;

        if (!isFreeMode)
        {   
            
            if (time > nowLevelData.g1st)
            {
                delayTime += 0.3f;
                UITween.ShowTween("Star1");
                starsCount++;
            }

            if (time > nowLevelData.g2st)
            {
                UITween.ShowTween("Star2");
                delayTime += 0.3f;
                starsCount++;
            }

            if (time > nowLevelData.g3st)
            {
                UITween.ShowTween("Star3");
                delayTime += 0.3f;
                starsCount++;
            }


            // Only stars above the previous best pay money. The time bonus is paid on every win.
            if (starsCount > nowLevelData.nowStars)
            {
                bonusStars = starsCount - nowLevelData.nowStars;
                bonusMoney = (starsCount - nowLevelData.nowStars) * nowLevelData.money;
                nowLevelData.nowStars = starsCount;
            }

            // The next level is unlocked on any timed-mode win, even one with 0 stars.
            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1).isunlcok = true;

            uiCtrl.SetWinInfo(bonusMoney, (int)(time * nowLevelData.exmoney), "x" + bonusStars + "    x" + nowLevelData.money, 
                "x" + (int)time+ "    x" + nowLevelData.exmoney);

            Main.Sington().GetUserData().money += bonusMoney + (int)(time * nowLevelData.exmoney);
        }
        else
        {
            // Checkpoint rewards were already credited one by one through ShowReward, so this
            // total is only shown.
            bonusMoney = guipointnum * guipointReward;
            uiCtrl.SetWinInfo(bonusMoney, 0, "x" + guipointnum + "    x" + guipointReward,
                "x" + (int)time + "    x" + 0);
        }


        DOVirtual.DelayedCall(delayTime, () =>
        {
            UITween.ShowTween("winOver");
        });
        // RateOver is hidden now and shown again only from the rating handler's callback, 0.5
        // seconds after winOver.
        UITween.HideTween("RateOver");

        DOVirtual.DelayedCall(delayTime + 0.5f, () =>
        {
            RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(),()=>
            {
                UITween.ShowTween("RateOver");
            });
        });
    }

    /// <summary>
    /// Context-menu helper that reports a random level id to the rating handler and shows a message
    /// box from its callback.
    /// </summary>
    [ContextMenu("AddLevelId")]
    public void AddLevelId()
    {
        RatemeLevelHandler.GetInstance().CompleteLevel(UnityEngine.Random.Range(int.MinValue, int.MaxValue).ToString(),()=>
        {
            MessageBox.ShowTip("Show Button", "OK");
        });
    }

    void HitSomeThing(NotificationCenter.Notification note)
    {

    }

	public BusObjects busObjects;

    /// <summary>
    /// Ignored while the bus has no control, such as during parking, boarding or a crash. The index
    /// wraps to 0 after the last preset. "FristCamera" shows the inside model and hides the bus
    /// info, and every other preset shows the outside model. The swap only happens when
    /// outsideBusObject is set.
    /// </summary>
    public void CameraNextChange()
    {

        if (!userCar.canControl)
            return;

        nowCameraIndex++;
        if (nowCameraIndex == cameraList.Length)
        {
            nowCameraIndex = 0;
        }

        if (cameraList[nowCameraIndex] == "FristCamera")
        {
            Debug.Log("FristCamera");


            if (busObjects.outsideBusObject != null)
            {
                busObjects.outsideBusObject.SetActive(false);
                busObjects.insideBusObject.SetActive(true);

                UITween.HideTween("BusInfoShow");
            }
        }
        else
        {

            if (busObjects.outsideBusObject != null)
            {
                busObjects.outsideBusObject.SetActive(true);
                busObjects.insideBusObject.SetActive(false);

                UITween.ShowTween("BusInfoShow");
            }
        }

         
        PlayerPrefs.SetInt("NowCamera", nowCameraIndex);
        followCamera.ChangeCameraByName(cameraList[nowCameraIndex]);
    }


    public void ChangeBackCameraFar()
    {
    }

    public void ChangeBackCameraNear()
    {
    }


    public void ChangeBackCameraAngle45()
    {
    }

    public void ChangeBackCameraAngle0()
    {
    }


    /// <summary>
    /// Ignored without control. Pausing sets TimeManager.scale to 0 and hides the banner.
    /// </summary>
    public void ShowPause()
    {

        if (!userCar.canControl)
            return;

        TimeManager.scale = 0;

        ZallalinSDK.Instance().HideBannerAd();
        uiCtrl.OpenPause();
    }

    /// <summary>
    /// ClosePause also reapplies the saved control layout.
    /// </summary>
    public void HidePause()
    {
        TimeManager.scale = 1;
        uiCtrl.ClosePause();

        HeyzapAdsManager.Instance().ShowBannerAd();
    }

    /// <summary>
    /// Each scene change resets TimeManager.scale to 1 first, because pause, win and fail leave it
    /// at 0 or 0.5.
    /// </summary>
    public void OnMenu()
    {
        TimeManager.scale = 1;

        Loading.LoadScene("Cover", "Loading");
    }


    public void OnLevelSelect()
    {

        TimeManager.scale = 1;
        Loading.LoadScene("Garage", "Loading");
    }


    public void OnReset()
    {

        TimeManager.scale = 1;
        
        Loading.LoadScene(Application.loadedLevelName, "Loading");


    }

    public void OnNextLevel()
    {
        TimeManager.scale = 1;
        // The level number is raised before the Garage scene loads.
        Main.Sington().GetUserData().nowlevel += 1;
        Loading.LoadScene("Garage", "Loading");


       
    }

    int musicNumber = 0;

    public bool lightMusicButton = true;

 

    /// <summary>
    /// The label is set before the increment. Calls 1 to 10 show "MUSIC 1" to "MUSIC 10" and play a
    /// random InGame clip. Call 11 shows "MUSIC 11", stops the music and the car radio, lights the
    /// music button and resets the counter, so call 12 starts again at "MUSIC 1".
    /// </summary>
    public void ChangeMusic()
    {
        musicText.text = "MUSIC " + (musicNumber + 1);
        musicNumber++;

        if (musicNumber == 11)
        {
            musicNumber = 0;
            MasterAudio.StopAllPlaylists();
            UITween.ShowTween("MusicButon");
            lightMusicButton = true;
            userCar.GetComponent<CarMachineCtrl>().radioui.StopPlay();
            return;
        }

        MasterAudio.ChangePlaylistByName("InGame");
        MasterAudio.TriggerRandomPlaylistClip();

        // lightMusicButton is true while music is off. The radio UI starts only if the saved music
        // volume is not zero.
        if (lightMusicButton)
        {
            UITween.HideTween("MusicButon");
            lightMusicButton = false;

            if (PersistentAudioSettings.MusicVolume != 0)
            {
                userCar.GetComponent<CarMachineCtrl>().radioui.StartPlay();
            }
        }

    }


    /// <summary>
    /// Free mode pays guipointReward and timed mode pays 100. The counter rises in both modes.
    /// </summary>
    public void OnFreeModeCheckPointEnter()
    {
        if (isFreeMode)
        {
            uiCtrl.ShowReward(guipointReward);
        }
        else
            uiCtrl.ShowReward(100);

        MasterAudio.PlaySound("GetReward");

        guipointnum++;

        uiCtrl.freshPointNum(guipointnum);
    }

    /// <summary>
    /// An open pause panel is closed first and the win screen waits an extra 0.5 seconds.
    /// ClosePause only deactivates the panel after 1 second.
    /// </summary>
    public void QuitFreeMode()
    {
        float delayTime = 0.5f;
        if (uiCtrl.pause.gameObject.activeSelf)
        {
            uiCtrl.ClosePause();
            delayTime += 0.5f;
        }

       

        TimeManager.scale = 0.5f;
        MasterAudio.StopAllPlaylists();
        MasterAudio.PlaySound("LevelComplete");

        DOVirtual.DelayedCall(delayTime, ShowWinUI);

    }

    /// <summary>
    /// Poses of the bus and of its connected body, stored through StorePosition and StorePosition2
    /// and restored by SaveMe.
    /// </summary>
    public Vector3 oldPositions;
    public Vector3 oldAngle;

    public Vector3 oldPositions2;
    public Vector3 oldAngle2;

    public bool isoutside;



    public void StorePosition(Vector3 _position , Vector3 _angle)
    {
        oldPositions = _position;
        oldAngle = _angle;
    }

    public void StorePosition2(Vector3 _position, Vector3 _angle)
    {
        oldPositions2 = _position;
        oldAngle2 = _angle;
    }




    /// <summary>
    /// Detaches the joint before moving the bus so the bus does not drag the connected body. It
    /// then places the bus 2 units above its stored position with zero velocity, moves the
    /// connected body to its own stored pose and reconnects the joint to the bus.
    /// </summary>
    public void SaveMe()
    {
        Debug.Log("---saveme----");
        if (userCar.GetComponent<PartyBus>().nowConnetBody != null)
        {
            userCar.GetComponent<PartyBus>().nowConnetBody.GetComponent<CharacterJoint>().connectedBody = null;
        }
      

        userCar.transform.position = new Vector3(oldPositions.x, oldPositions.y + 2, oldPositions.z);
        userCar.transform.eulerAngles = oldAngle;

        userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        userCar.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;


        if (userCar.GetComponent<PartyBus>().nowConnetBody != null)
        {
            userCar.GetComponent<PartyBus>().nowConnetBody.transform.position = new Vector3(oldPositions2.x, oldPositions2.y + 2, oldPositions2.z);
            userCar.GetComponent<PartyBus>().nowConnetBody.transform.eulerAngles = oldAngle2;
            userCar.GetComponent<PartyBus>().nowConnetBody.GetComponent<CharacterJoint>().connectedBody = userCar.GetComponent<Rigidbody>();
        }

        followCamera.ChangeCameraByName("Camera3");

        isoutside = false;
    }


    /// <summary>
    /// Pushes the save-me widget, fetches it as SaveMePanelW and hands its SaveMePanel the wait,
    /// SaveMe and the optional callback.
    /// </summary>
    public void GameOverPopSaveMe(System.Action _callBack = null)
    {
        // Passed to SetWaitSaveMe as the wait length in milliseconds.
        int waitMs = 4000;
        WidgetManager.Instance.Push(WidgetName.SaveMePanel, true, true, false, false);
        BRAVONIA.UI.SaveMePanelW panel = WidgetManager.Instance.GetWidget(WidgetName.SaveMePanel) as BRAVONIA.UI.SaveMePanelW;
        panel.GetComponent<SaveMePanel>().SetWaitSaveMe(waitMs, SaveMe, _callBack);
    }
}
