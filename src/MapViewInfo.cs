/*
 * Fills a map card with its name and picture, and marks locked maps with the lock image.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapViewInfo : MonoBehaviour {

    public Text name;
    public Image view;
    public Image lockImage;

	void Start () {
	
	}

    public void Show(Sprite image,string map,bool lockmap)
    {
        Debug.Log("ggg");
        name.text = map;
        view.sprite = image;
        if (lockmap)
        {
            lockImage.enabled = true;
            // Tints the picture to half brightness. The unlocked branch resets the tint to white.
            view.color = new Color(0.5f, 0.5f,0.5f,1);
        }
        else
        {
            lockImage.enabled = false;
            view.color = Color.white;
        }
    }
}
