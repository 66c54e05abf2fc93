using UnityEngine;

/// <summary>
/// The menus' top bar.
/// </summary>
public class TopBarW : MonoBehaviour
{
    // Opens the special offer panel (SpecialOfferButton hides it after a purchase).
    public void OnFirstPuechaseClick()
    {
        UITween.ShowTween("SpecialPanel");
    }
}
