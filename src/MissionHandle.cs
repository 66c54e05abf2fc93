using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level's mission chain: its child MissionNodes, run one after another in child order. When
/// the last one completes it posts "MissionComplete", the level's win. The nodes can be saved as
/// lists (name, position, angle) and laid out again from their prefabs, as RoadMapCreator does
/// for the tiles.
/// </summary>
public class MissionHandle : MonoBehaviour
{
    public List<MissionNode> nodes = new List<MissionNode>();

    public List<GameObject> nodePrefabs = new List<GameObject>();
    public List<string> nodesName = new List<string>();
    public List<Vector3> nodesPosition = new List<Vector3>();
    public List<Vector3> nodesAngle = new List<Vector3>();

    public void InitNodes()
    {
        nodes.Clear();
        foreach (Transform child in transform)
        {
            MissionNode node = child.GetComponent<MissionNode>();
            if (node != null)
            {
                nodes.Add(node);
            }
        }
        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].MissionInit();
        }
        nodes[0].MissionStart();
    }

    public void StartNextNodes(MissionNode node)
    {
        int next = nodes.IndexOf(node) + 1;
        if (next < nodes.Count)
        {
            nodes[next].MissionStart();
        }
        else
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "MissionComplete");
        }
    }

    public void SaveNodes()
    {
        nodesName.Clear();
        nodesPosition.Clear();
        nodesAngle.Clear();
        foreach (Transform child in transform)
        {
            if (child.GetComponent<MissionNode>() != null)
            {
                nodesName.Add(child.name);
                nodesPosition.Add(child.position);
                nodesAngle.Add(child.eulerAngles);
            }
        }
    }

    /// <summary>
    /// A saved name that matches no prefab adds nothing.
    /// </summary>
    public void LoadNode()
    {
        for (int i = 0; i < nodesName.Count; i++)
        {
            GameObject prefab = nodePrefabs.Find(p => p.name == nodesName[i]);
            if (prefab != null)
            {
                GameObject newOne = (GameObject)Instantiate(prefab, nodesPosition[i], Quaternion.Euler(nodesAngle[i]));
                newOne.name = prefab.name;
                newOne.transform.parent = transform;
            }
        }
    }
}
