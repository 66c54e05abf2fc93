using UnityEngine;

public class GarageTip : MonoBehaviour
{
    public ThreeStateButton targetButton;
	// Use this for initialization
	void Start ()
    {
        targetButton._button.onClick.AddListener(OnClick);
	}

    public void OnClick()
    {
        // Marks the target button as chosen before this tip removes itself, so the choice stays
        // visible after the tip is gone.
        targetButton.SetChoosed(true);
        FindObjectOfType<TopBarW>().OnFirstPuechaseClick();
        // The tip is one-shot: it removes its listener and is destroyed on the first click, so the
        // listener never fires twice.
        targetButton._button.onClick.RemoveListener(OnClick);
        Destroy(gameObject);
    }
	// Update is called once per frame
	void Update ()
    {
	
	}
}
