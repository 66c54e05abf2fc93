/*
 * Inspector buttons that load or save the level through a sibling RoadMapCreator, or clear it by
 * destroying every child object.
 */
using UnityEngine;
using EasyEditor;
public class LevelEditor : MonoBehaviour
{
    [Inspector]
    public void LoadLevel()
    {
        GetComponent<RoadMapCreator>().LoadLevel();
    }
    [Inspector]
    public void SaveData()
    {
        GetComponent<RoadMapCreator>().SaveLevel();
        GUILayout.Space(5);
    }
    [Inspector]
    public void ClearLevel()
    {
        int childCounts = transform.childCount;
        // Walks backward because DestroyImmediate removes each child at once, which would shift
        // the indices of the children after it.
        for (int i = childCounts - 1; i >= 0; --i)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }
}
