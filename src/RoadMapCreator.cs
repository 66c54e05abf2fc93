/*
 * Builds a road level out of tile prefabs. At runtime Start may spawn water, then either rebuilds
 * the saved layout from mapsName, mapsPosition and mapsAnlge plus start and end pieces before
 * loading the mission nodes, or only initialises the nodes. The "CreatMap" context menu makes a
 * new random layout: it clears the old pieces and lists, then chains random tiles on a grid of
 * 130-unit cells following each tile's exit direction. It then adds the start and end pieces and
 * records the tiles' names and poses so CreatLevel can rebuild them.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoadMapCreator : MonoBehaviour
{
    public RoadMapLoader mapLoader;
    /// <summary>
    /// Spawned pieces in chain order; after generation index 0 is the start piece and the last
    /// entry is the end piece.
    /// </summary>
    public List<Map> loadmap = new List<Map>();                                                 //地图列表
    /// <summary>
    /// Grid cell of each random tile, excluding the start and end pieces.
    /// </summary>
    public List<Vector2> mapIndex = new List<Vector2>();

    public int easyCount;                                                                       //简单地图数量
    public int mediumCount;                                                                     //中等地图数量
    public int hardCount;                                                                       //困难地图数量
    /// <summary>
    /// Working copies that CreatOne counts down, so the configured counts stay unchanged.
    /// </summary>
    private int easyCountSave;
    private int mediumCountSave;
    private int hardCountSave;
    public int nowIndex;
    /// <summary>
    /// Grid cell of the last placed piece; world position is this cell times 130 on x and z.
    /// </summary>
    public Vector2 nowVec = Vector2.zero;
    public int roadNumber = 10;                                                                 //添加地图数量
    //地图总加载
    public List<string> mapsName;                                                               //地图名
    public List<Vector3> mapsPosition;                                                          //地图位置
    public List<Vector3> mapsAnlge;                                                             //地图角度
    public Vector3 startMapPosition;
    public Vector3 endMapPosition;
    public Vector3 startMapAngle;
    public Vector3 endMapAngle;
    /// <summary>
    /// Set during generation to 13 per random tile.
    /// </summary>
    public float BestTime;              //最佳时间
    //地图加载
    public bool autoCreat = true;       //自动创建地图, 在地图生成时，自动调用关卡节点
    /// <summary>
    /// These read through to mapLoader, so it must be assigned before any of them is used.
    /// </summary>
    public List<GameObject> maps { get { return mapLoader.maps; } }                //地图预制体
    public GameObject startMap { get { return mapLoader.startMap; } }                 //起点预制体
    public GameObject endMap { get { return mapLoader.endMap; } }                  //终点预制体
    //特效
    public int weather;
    public bool isScene5;
    public bool isScene6;
    public GameObject scene5_Water;
    public GameObject scene6_Water;


    void Start()
    {
        if (isScene5)
        {
            Instantiate(scene5_Water);
        }
        if (isScene6)
        {
            Instantiate(scene6_Water);
        }
        // With autoCreat the geometry is built before the nodes are loaded and initialised;
        // otherwise only InitNodes runs.
        if (autoCreat)
        {
            CreatLevel();
            GetComponent<MissionHandle>().LoadNode();
            GetComponent<MissionHandle>().InitNodes();
        }
        else
        {
            GetComponent<MissionHandle>().InitNodes();
        }
    }

    [ContextMenu("保存关卡")]
    public void SaveLevel()
    {
        GetComponent<MissionHandle>().SaveNodes();
    }

    [ContextMenu("加载关卡")]
    public void LoadLevel()
    {
        CreatLevel();
        GetComponent<MissionHandle>().LoadNode();
    }

    /// <summary>
    /// Children are destroyed from the last index down, since removing a child shifts the indices
    /// of those after it.
    /// </summary>
    public void ClearLevel()
    {
        int count = transform.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }



    /// <summary>
    /// For each saved name, every prefab with exactly that name is placed at the saved pose; a name
    /// with no match spawns nothing. mapsPosition and mapsAnlge need at least as many entries as
    /// mapsName.
    /// </summary>
    public void CreatLevel()
    {
        GameObject newOne;
        for (int i = 0; i < mapsName.Count; i++)
        {
            for (int j = 0; j < maps.Count; j++)
            {
                if (mapsName[i] == maps[j].name)
                {
                    newOne = Instantiate(maps[j], mapsPosition[i], Quaternion.Euler(mapsAnlge[i])) as GameObject;
                    newOne.transform.parent = transform;
                }
            }
        }
        // The start and end pieces are always placed after the tiles, at their recorded poses.
        newOne = Instantiate(startMap, startMapPosition, Quaternion.Euler(startMapAngle)) as GameObject;
        newOne.transform.parent = transform;

        newOne = Instantiate(endMap, endMapPosition, Quaternion.Euler(endMapAngle)) as GameObject;
        newOne.transform.parent = transform;
        

    }

    [ContextMenu("CreatMap")]
    void CrearWorld()
    {
        Clear();
        easyCountSave = easyCount;
        mediumCountSave = mediumCount;
        hardCountSave = hardCount;
        // The counter caps the loop at 1000 calls to CreatOne, since a call can return without
        // placing a tile.
        int i = 1000;	//loop control
        while (easyCountSave >= 0 && mediumCountSave >= 0 && hardCountSave >= 0)
        {
            CreatOne();
            i--;
            if (i <= 0)
            {
                break;
            }
        }
        GameObject obj;
        obj = Instantiate(startMap, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
        Map map = obj.GetComponent<Map>();
        // The start piece is placed at the origin with no rotation and put at the front of
        // loadmap.
        loadmap.Insert(0, map);
        map.transform.parent = transform;
        ///////////////////////////////矫正起点物体的坐标和旋转
        startMapPosition = map.transform.position;
        startMapAngle = map.transform.eulerAngles;

        // The end piece goes one cell past the last tile along its exit direction; e.g. last tile
        // at (0,3) with exit (1,0) puts it at cell (1,3), world (130,0,390), turned 270 degrees.
        nowVec += loadmap[loadmap.Count - 1].outMapVec;
        obj = Instantiate(endMap, new Vector3(nowVec.x * 130, 0, nowVec.y * 130), Quaternion.Euler(0, 0, 0)) as GameObject;
        map = obj.GetComponent<Map>();
        // Exit x=1 gives 270, x=-1 gives 90, y=1 gives 180, y=-1 gives 0; later checks overwrite
        // earlier ones.
        if (loadmap[loadmap.Count - 1].outMapVec.x == 1)
        {
            map.transform.localEulerAngles = new Vector3(0, 270, 0);
        }
        if (loadmap[loadmap.Count - 1].outMapVec.x == -1)
        {
            map.transform.localEulerAngles = new Vector3(0, 90, 0);
        }
        if (loadmap[loadmap.Count - 1].outMapVec.y == 1)
        {
            map.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        if (loadmap[loadmap.Count - 1].outMapVec.y == -1)
        {
            map.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        //////////////////////////////////矫正地图的坐标和旋转
        loadmap.Add(map);
        map.transform.parent = transform;
        endMapPosition = map.transform.position;
        endMapAngle = map.transform.eulerAngles;
        // e.g. 10 placed tiles give a best time of 130.
        BestTime = mapsName.Count * 13;
    }


    //清除坐标,重新创建
    void Clear()
    {
        // Resets the grid cursor, destroys only the pieces still referenced in loadmap (null
        // entries are skipped), and empties the saved layout lists, which drops any previously
        // saved layout.
        nowIndex = 0;
        nowVec = Vector2.zero;
        for (int i = 0; i < loadmap.Count; i++)
        {
            if (loadmap[i] != null)
            {
                DestroyImmediate(loadmap[i].gameObject);
            }
        }
        mapIndex.Clear();
        loadmap.Clear();

        mapsName.Clear();
        mapsPosition.Clear();
        mapsAnlge.Clear();

    }

    /// <summary>
    /// Picks a random prefab and returns without placing it if a difficulty it is flagged with has
    /// no budget left. A prefab with several flags is checked in turn, so an earlier budget can be
    /// spent before a later one rejects it. A prefab with no flag is always placed.
    /// </summary>
    void CreatOne()
    {
        int index = Random.Range(0, maps.Count);
        if (maps[index].GetComponent<Map>().easy)
        {
            if (easyCountSave > 0)
            {
                easyCountSave--;
            }
            else
            {
                return;
            }
        }
        if (maps[index].GetComponent<Map>().medium)
        {
            if (mediumCountSave > 0)
            {
                mediumCountSave--;
            }
            else
            {
                return;
            }
        }
        if (maps[index].GetComponent<Map>().hard)
        {
            if (hardCountSave > 0)
            {
                hardCountSave--;
            }
            else
            {
                return;
            }
        }
        Vector2 nowMapVec;
        // The first tile enters heading (0,1); each later tile continues along the previous
        // piece's outMapVec.
        if (nowIndex == 0)
        {
            nowMapVec = new Vector2(0, 1);
        }
        else
        {
            nowMapVec = loadmap[loadmap.Count - 1].outMapVec;
        }
        nowVec += nowMapVec;
        // e.g. nowVec (0,1) puts the tile at world (0,0,130).
        GameObject obj = Instantiate(maps[index], new Vector3(nowVec.x * 130, 0, nowVec.y * 130), Quaternion.Euler(0, 0, 0)) as GameObject;

        Map map = obj.GetComponent<Map>();
        // Unity gives clones a "(Clone)" suffix; restoring the prefab name lets CreatLevel match
        // it by name later.
        obj.name = maps[index].name;
        // The rotation is chosen from the entry direction before the pose is recorded below, so
        // the saved angle includes it.
        map.ChooseRotateRandom(nowMapVec);
        map.transform.parent = transform;
        loadmap.Add(map);                            //加载大地图时注意顺序

        mapIndex.Add(nowVec);
        mapsName.Add(map.gameObject.name);
        mapsPosition.Add(map.transform.position);
        mapsAnlge.Add(map.transform.eulerAngles);

        nowIndex++;

    }
}
