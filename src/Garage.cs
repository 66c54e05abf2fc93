using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// The garage: the Car records in key order, the one chosen (nowCar) and its model. An unlocked
/// chosen car becomes the user's nowcar, the bus the level loads.
/// </summary>
public class Garage : MonoBehaviour
{
    public List<GDECarData> cars = new List<GDECarData>();
    public int nowCar;
    // One model per car, in the order of cars; only the chosen one shows.
    public List<GameObject> carModels = new List<GameObject>();

    private int shownCar = -1;

    // Filled in Awake, so the car list and the hint check can read the cars.
    void Awake()
    {
        foreach (string key in Main.Sington().GetKeysBySchema("Car"))
        {
            GDECarData car;
            Main.Sington().GetGameDate().TryGetCustom(key, out car);
            cars.Add(car);
            // The garage opens on the car in use.
            if (key == Main.Sington().GetUserData().nowcar)
            {
                nowCar = cars.Count - 1;
            }
        }
    }

    void Update()
    {
        // A drag sets nowCar only, so the page follows it here.
        if (nowCar != shownCar)
        {
            FreashPage();
        }
    }

    public GDECarData GetNowCar()
    {
        return cars[nowCar];
    }

    public void FreashPage()
    {
        shownCar = nowCar;
        for (int i = 0; i < carModels.Count; i++)
        {
            carModels[i].SetActive(i == nowCar);
        }
        // A locked car is only shown; the level keeps the last unlocked one.
        if (GetNowCar().isunlcok)
        {
            Main.Sington().GetUserData().nowcar = GetNowCar().Key;
        }
    }
}
