/*
 * On Start, reapplies the purchases the store SDK reports as restorable, for each data kind whose
 * flag is on: car records, scene records and the free mode. Car and scene records are loaded by
 * key from their schema, and each record whose pay key restores is marked unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class RestorePurchaseCheck : MonoBehaviour {

    public bool useCarData = true;
    public bool useSceneData;
    List<GameDataEditor.GDECarData> carDatas = new List<GameDataEditor.GDECarData>();
    List<GameDataEditor.GDESceneDataData> sceneDatas = new List<GameDataEditor.GDESceneDataData>();
    public bool useModeData;
    public string modeBuyKey = "casual_0.99";
    /// <summary>
    /// Set once any car restores and never reset, so it stays true in later RestorePurchase calls.
    /// </summary>
    bool giveGiftCar;
	void Start () {
        RestorePurchase();
    }

    [ContextMenu("RestorePurchase")]
    public void RestorePurchase()
    {
        if (useCarData)
        {
            var list = Main.Sington().GetKeysBySchema("Car");
            foreach (var key in list)
            {
                GameDataEditor.GDECarData get;
                Main.Sington().GetGameDate().TryGetCustom<string, object, GameDataEditor.GDECarData>(key, out get);
                carDatas.Add(get);
            }
            for (int i = 0; i < carDatas.Count; i++)
            {
                if (ZallalinSDK.Instance().CheckRestoreItem(carDatas[i].buycarkeykey))
                {
                    carDatas[i].isunlcok = true;
                    giveGiftCar = true;
                }
                // Gift cars unlock only from the first restored car onward, in list order. For
                // example, with cars [gift, restored, gift], only the third car unlocks.
                if (giveGiftCar&&carDatas[i].buycarneedrealmoney =="gift")
                {
                    carDatas[i].isunlcok = true;
                }
            }
        }
        if (useSceneData)
        {
            var list = Main.Sington().GetKeysBySchema("SceneData");
            foreach (var key in list)
            {
                GameDataEditor.GDESceneDataData get;
                Main.Sington().GetGameDate().TryGetCustom<string, object, GameDataEditor.GDESceneDataData>(key, out get);
                sceneDatas.Add(get);
            }
            for (int j = 0; j < sceneDatas.Count; j++)
            {
                if (ZallalinSDK.Instance().CheckRestoreItem(sceneDatas[j].paykey))
                {
                    sceneDatas[j].isunlcok = true;
                }
            }
        }
        if (useModeData)
        {

            if (ZallalinSDK.Instance().CheckRestoreItem(modeBuyKey))
            {
                // Stores the free mode's unlocked state under the key that ModeInfo supplies.
                PlayerPrefs.SetInt(ModeInfo.GetSington().FreeModeIsUnLock, (int)ModeInfo.FreeModeIsUnLock.Yes);
            }
        }

    }

}
