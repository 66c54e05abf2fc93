/*
 * Keeps four notice badges in step with the player's coins. The paint, tyre and upgrade badges are
 * for the garage's current car and show only while that car is unlocked; the buy badge covers
 * every car. Update runs a countdown, and FreshState re-reads the user data and current car and
 * restarts the countdown, so the badges are recomputed every freshInterval seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class GarageUnlockCheck : MonoBehaviour {
    public Garage targetGarage;
    public GameObject paintUnlockAvailable;
    public GameObject tyreUnlockAvailable;
    public GameObject upgradeAvailable;
    public GameObject buyCarAvailable;

    public float freshInterval = 0.2f;
    /// <summary>
    /// Countdown to the next refresh. With its default of 0, the first Update already triggers
    /// FreshState.
    /// </summary>
    public float freshLeftTime;

    public GameDataEditor.GDEUserDataData userData;
    public GameDataEditor.GDECarData preCarData;
    public int preCoinCount = -1;

    public void FreshState()
    {
        freshLeftTime = freshInterval;
        userData = Main.Sington().GetUserData();
        preCarData = targetGarage.GetNowCar();
        preCoinCount = userData.money;
        paintUnlockAvailable.SetActive(CheckItemUnlock(preCarData.paint_list, preCoinCount)&&preCarData.isunlcok);
        tyreUnlockAvailable.SetActive(CheckItemUnlock(preCarData.wheel_list, preCoinCount)&&preCarData.isunlcok);
        upgradeAvailable.SetActive(CheckUpgrade(preCarData, preCoinCount)&&preCarData.isunlcok);
        buyCarAvailable.SetActive(CheckBuyCar(targetGarage.cars, preCoinCount));
    }

    public bool CheckUpgrade(GameDataEditor.GDECarData targetCar, int coinCount)
    {
        bool ifUpgradeAvailable=false;
        // Level 5 counts as the top level. For example, level 3 with upDateMoney 500 and 600 coins
        // gives true.
        if (targetCar.nowLevel != 5 && coinCount >= targetCar.upDateMoney)
        {
            ifUpgradeAvailable = true;
        }
        return ifUpgradeAvailable;
    }

    public bool CheckBuyCar(List<GameDataEditor.GDECarData> carList,int coinCount)
    {
        bool ifCarUnlock = false;
        for (int i = 0; i < carList.Count; i++)
        {
            // Any locked car the coins can cover sets the result to true, and later cars cannot
            // clear it.
            if (!carList[i].isunlcok && coinCount>=carList[i].money)
            {
                ifCarUnlock = true;
            }
        }
        return ifCarUnlock;
    }

    bool CheckItemUnlock(List<GameDataEditor.GDEItemData> itemList, int coinCount)
    {
        bool ifUnlockAvailable = false;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (!itemList[i].isunlcok && coinCount >= itemList[i].money)
            {
                ifUnlockAvailable = true;
            }
        }
        return ifUnlockAvailable;
    }

	void Start () {
	
	}

    void Update()
    {
        if (freshLeftTime >= 0)
        {
            freshLeftTime -= Time.deltaTime;
            if (freshLeftTime <= 0)
            {
                FreshState();
            }
        }
    }

}
