/*
 * Shows one car in the garage list. LoadData keeps the car record and shows the lock overlay while
 * the car is not unlocked. A click makes this car the garage's current one and refreshes the page,
 * and shakes the unlock animation when the car is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarPreviewButton : MonoBehaviour {

    public Image carView;
    public GameObject lockObj;
    public GameDataEditor.GDECarData data;
    public Button clickButton;
    public Garage garage;
    public int number;
    public Image choosedImage;

    void Start()
    {
        // Registers this button for the SetUnChoosed broadcast that OnClick posts, so the
        // broadcast reaches this button and its siblings.
        NotificationCenter.DefaultCenter.AddObserver(this, "SetUnChoosed");
        LoadIcon();
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshButtonState");
    }

    public void LoadData(GameDataEditor.GDECarData _data)
    {
            data = _data;
        SetLock(!data.isunlcok);
    }

    public void OnClick()
    {
        SetChoosed();

        DarkTonic.MasterAudio.MasterAudio.PlaySound("Menu_Click01");

        if (data.isunlcok)
        {
            garage.nowCar = number;
            garage.FreashPage();
        }
        else
        {
            garage.nowCar = number;
            garage.FreashPage();
            FindObjectOfType<UnlockAnimate>().shake();
        }
        // Clears every registered highlight, this one included, so SetChoosed runs again
        // afterwards and only the clicked car stays marked.
        NotificationCenter.DefaultCenter.PostNotification(this, "SetUnChoosed");
        SetChoosed();
    }

    [ContextMenu("SetChoosed")]
    public void SetChoosed()
    {
        choosedImage.gameObject.SetActive(true);
    }
    public void SetUnChoosed()
    {
        choosedImage.gameObject.SetActive(false);
    }
    void SetLock(bool setLock)
    {
        lockObj.SetActive(setLock);
    }

    public void LoadIcon()
    {

    }
    
}
