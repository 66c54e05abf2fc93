/*
 * Builds one preview button per car from the Garage and sets the drag pager's page count to the
 * car count, so a page index is a car index. When a drag ends, the car on that page is selected.
 */
using eeGames.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarListView : Widget
{
    public LevelListMaker carButtonsMaker;
    public CarButtonDrag carButtonDrag;
    public List<GameObject> ButtonList;
    Garage garage;
    public List<GameDataEditor.GDECarData> cars = new List<GameDataEditor.GDECarData>();

    // Use this for initialization
    protected override void Awake()
    {
        // cars must be filled before CreatCarView, which sizes and indexes the buttons from it.
        cars = FindObjectOfType<Garage>().cars;
        CreatCarView();
        garage = FindObjectOfType<Garage>();
        carButtonDrag.maxPage = cars.Count;
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshButtonState");
    }
    void OnDestroy()
    {
        DestroyWidget();
    }
    public void CreatCarView()
    {
        ButtonList = carButtonsMaker.MakeList(cars.Count);

        // Button i gets car i; this assumes MakeList returned exactly cars.Count items.
        for (int i = 0; i < ButtonList.Count; i++)
        {
            ButtonList[i].GetComponent<CarPreviewButton>().number = i;
            ButtonList[i].GetComponent<CarPreviewButton>().LoadData(cars[i]);
        }
    }

    public void FreshButtonState()
    {
        for (int i = 0; i < ButtonList.Count; i++)
        {
            ButtonList[i].GetComponent<CarPreviewButton>().LoadData(cars[i]);
        }
    }

    public void DragEnd(int number)
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Menu_Click01");
        // Either way the car becomes current; a locked car also triggers the unlock shake.
        if (cars[number].isunlcok)
        {
            garage.nowCar = number;
        }
        else
        {
            garage.nowCar = number;
            FindObjectOfType<UnlockAnimate>().shake();
        }
    }
}
