using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes a list of buttons: copies of a template button, in order, under a parent.
/// </summary>
public class LevelListMaker : MonoBehaviour
{
    public GameObject button;
    public Transform parent;

    public List<GameObject> MakeList(int count)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject go = (GameObject)Instantiate(button);
            go.transform.parent = parent;
            // The template may be kept hidden in the scene; its copies show.
            go.SetActive(true);
            list.Add(go);
        }
        return list;
    }
}
