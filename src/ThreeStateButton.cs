/*
 * Drives a tab-like button with unselected and selected visuals and a red notice dot. Instance
 * methods change one button, and the static overloads apply the same state to one button, a params
 * array or a list, skipping null entries. The dot has two switches: SetChoosed toggles its Image
 * component, while SetResPoint and SetLight toggle its GameObject. The dot shows only when both
 * are on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ThreeStateButton : MonoBehaviour {

    public Button _button;
    public Image redPoint;
    public GameObject unSelectObj;
    public GameObject selectedObj;
    public bool choosed = false;

    /// <summary>
    /// Runs in the editor when the component is added or reset, and wires the button and the
    /// RedPoint and SelectedImage children by name. unSelectObj has to be assigned by hand.
    /// </summary>
    public void Reset()
    {
        _button = GetComponent<Button>();
        redPoint = transform.FindChild("RedPoint").GetComponent<Image>();
        selectedObj= transform.FindChild("SelectedImage").gameObject;
    }

    [ContextMenu("SetChoosed")]
    public void SetChoosed(bool setChoosed = true)
    {
        ToggleOjectActive(unSelectObj, !setChoosed);
        ToggleOjectActive(selectedObj, setChoosed);
        if (redPoint)
        {
            // A chosen button hides its dot. Unchoosing it shows the dot again only if the dot's
            // GameObject is active.
            redPoint.enabled = !setChoosed;
        }
        choosed = setChoosed;
    }

    public void SetResPoint(bool setEnable)
    {
        if (redPoint)
        {
            redPoint.gameObject.SetActive(setEnable);
        }
    }

    public void SetLight(bool isLight = true)
    {
        if (isLight)
        {
            // SetActive is called only when the state differs. Unlike SetResPoint, this method
            // needs redPoint to be assigned.
            if (!redPoint.gameObject.activeSelf)
            {
                redPoint.gameObject.SetActive(isLight);
            }
        }
        else
        {
            if (redPoint.gameObject.activeSelf)
            {
                redPoint.gameObject.SetActive(isLight);
            }
        }
    }

    public static void SetChoosed(ThreeStateButton item, bool setChoosed = true)
    {
        if (item != null)
        {
            item.SetChoosed(setChoosed);
        }
    }

    public static void SetChoosed(bool setChoosed, params ThreeStateButton[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            SetChoosed(items[i], setChoosed);
        }
    }

    public static void SetChoosed(bool setChoosed, List<ThreeStateButton> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            SetChoosed(items[i], setChoosed);
        }
    }

    public static void SetResPoint(ThreeStateButton item, bool setEnable)
    {
        if (item != null)
        {
            item.SetResPoint(setEnable);
        }
    }

    public static void SetResPoint(bool setEnable, params ThreeStateButton[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            SetResPoint(items[i], setEnable);
        }
    }

    public static void SetResPoint(bool setEnable, List<ThreeStateButton> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            SetResPoint(items[i], setEnable);
        }
    }

    public static void SetLight(ThreeStateButton item, bool isLight = true)
    {
        if (item != null)
        {
            item.SetLight(isLight);
        }
    }

    public static void SetLight(bool isLight, params ThreeStateButton[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            SetLight(items[i], isLight);
        }
    }

    public static void SetLight(bool isLight, List<ThreeStateButton> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            SetLight(items[i], isLight);
        }
    }

    public static void ToggleOjectActive<T> (T obj, bool flag) where T : Component
    {
        // Calls SetActive only when the state changes, so objects that already match are left
        // alone.
        if (obj != null && obj.gameObject.activeSelf != flag)
        {
            obj.gameObject.SetActive(flag);
        }
    }

    /// <summary>
    /// This overload handles the plain GameObject fields selectedObj and unSelectObj.
    /// </summary>
    public static void ToggleOjectActive(GameObject obj, bool flag)
    {
        if (obj != null && obj.activeSelf != flag)
        {
            obj.SetActive(flag);
        }
    }
}
