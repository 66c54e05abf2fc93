using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tile prefabs a level is built from: the road tiles, the start and the end.
/// </summary>
public class RoadMapLoader : MonoBehaviour
{
    public List<GameObject> maps = new List<GameObject>();
    public GameObject startMap;
    public GameObject endMap;
}
