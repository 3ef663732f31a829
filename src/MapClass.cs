/*
 * Builds a level at runtime from config. SetMapData loads the cube textures, ReMapIDs picks which
 * map templates fill the level, and GetMapData lays each template out as a grid of 2-unit cells,
 * with the first as the spawn map and every later one placed on one of four branches held in
 * Dires. GetPlaid creates each cell's objects, records in ParentObject where they must be
 * reparented, and spawns enemies. BuildBridge and DecorMap then read Dires, smallcloseDic and each
 * map's BridgeDirs to add bridges between neighbours and decoration around each map. Rota rotates
 * the whole map, moves the recorded objects into their containers and combines ground meshes, and
 * InsNavArea bakes navigation; MapData must be set and SetMapData called before GetMapData, since
 * GetPlaid indexes CubeTextures.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Random = UnityEngine.Random;


public class MapClass : MonoBehaviour
{
    public Dictionary<string, Map> MapData;//地图数据
    public CloseCfg Close = new CloseCfg();
    /// <summary>
    /// Keys run from 1 in placement order. GetMapData adds each map before filling its cells, so
    /// while GetPlaid runs, smallcloseDic[smallcloseDic.Count] is the map being built.
    /// </summary>
    public Dictionary<int, SmallClose> smallcloseDic = new Dictionary<int, SmallClose>();//小关卡,所有小地图，第一个固定是出生点
    public GameObject CloseObj;//关卡,用来生成地图的父物体
    public Sprite MiniMap_sprite;//小地图的路径材质
    /// <summary>
    /// 从出生点开始逐渐分叉的分支
    /// </summary>
    public SmallClose[,] Dires;
    /// <summary>
    /// 场景物体 玩家
    /// </summary>
    public GameObject Playerobj;
    /// <summary>
    /// ObjectMap物体
    /// </summary>
    public GameObject OriCube_obj { get; set; }
    /// <summary>
    /// 地面背景物体
    /// </summary>
    public GameObject[] Grounds;
    /// <summary>
    /// 方块主材质
    /// </summary>
    public Material CubeBlue1;
    #region 私有字段
    /// <summary>
    /// Tallest stack of entries found in any cell so far, raised by GetPlaid; it starts at 1, and
    /// InsNavArea only checks it for zero.
    /// </summary>
    int MapHeight = 1;
 
    /// <summary>
    /// MapLen and MapWidth hold the largest rounded absolute z and x of any map's far-corner cell,
    /// recorded by GetMapData; InsNavArea only checks that both are non-zero.
    /// </summary>
    int MapLen;
    int MapWidth;
    /// <summary>
    /// Objects created under a small map, mapped to the parent they must move to when Rota runs; a
    /// null value detaches the object to the scene root.
    /// </summary>
    Dictionary<Transform, Transform> ParentObject = new Dictionary<Transform, Transform>();
    /// <summary>
    /// Branch row of Dires that ends in a boss map, or -1 while none is placed; RenOnlyDir_Fun
    /// never picks this row again.
    /// </summary>
    int BossDir=-1;
    /// <summary>
    /// 直连方向
    /// </summary>
    int OnlyDir=-1;
    /// <summary>
    /// 内部间距
    /// </summary>
    const int InterVal = 2;
    /// <summary>
    /// 地图方块纹理
    /// </summary>
    Texture[] CubeTextures;
    private MapInsEnemy _MapInsEnemy;
    /// <summary>
    /// Placement cursor shared by GetMapData's steps: first the centre of the map being placed,
    /// then the position of the current cell, passed by value to GetPlaid.
    /// </summary>
    Vector3 RinsPoint;
    /// <summary>
    /// Count of consecutive eligible cells that got no enemy. It is not reset between small maps,
    /// only when an enemy is spawned.
    /// </summary>
    int DefeatNum;
    int _ElementNum;
    /// <summary>
    /// 桥上的传送点
    /// </summary>
    [System.NonSerialized]
    public List<PartSend> _Parsendes = new List<PartSend>();
    #endregion



    /// <summary>
    /// Returns the CfgController map dictionary through mapdata and fills CubeTextures from the
    /// CubeTexture resources folder, ordered by the number after the last '_' in each texture name.
    /// </summary>
    public virtual void SetMapData(out Dictionary<string,Map> mapdata)
    {
        
        mapdata = Singleton<CfgController>.Instance.dicMap;
        //地图方块材质
        Texture[] ctemp = Resources.LoadAll<Texture>("CubeTexture/");
        CubeTextures = new Texture[ctemp.Length];
        int[] ctint = new int[ctemp.Length];
        Dictionary<int, int> ctempDic = new Dictionary<int, int>();
        for (int i = 0; i < ctemp.Length; i++)
        {
            string[] arry = ctemp[i].name.Trim().Split('_');
            // Each name must end in a number after its last '_', or int.Parse throws; two textures
            // with the same number make Add throw.
            ctint[i] = int.Parse(arry[arry.Length - 1]);
            ctempDic.Add(ctint[i],i);
        }
        //排序
        System.Array.Sort(ctint);
        for (int i = 0; i < ctemp.Length; i++)
        {
            // A texture's position in CubeTextures follows the sorted number, not the number
            // itself: names a_3, b_1, c_7 give b, a, c at positions 0, 1, 2.
            CubeTextures[i] = ctemp[ctempDic[ctint[i]]];
        }
    } 
    /// <summary>
    /// 随机分配ID，返回ID集合
    /// </summary>
    public virtual int[] ReMapIDs()
    {

        //要生成的地图集合(*已经生成,空缺待生成)
        //   N= 普通 F=战斗 R=宝箱 B=BOSS区 M商店 E终点 P起点
        int[,] NumbeRecord = new int[5, 2] {
            { 0, 1 },
            { 0,Random.Range(int.Parse(Close.RewardNumber.Trim().Split('-')[0]), int.Parse(Close.RewardNumber.Trim().Split('-')[Close.RewardNumber.Trim().Split('-').Length-1]) + 1)},
            { 0, Close.BossNumber },
            { 0, Close.MarketsNumber },
            { 0, Close.BossNumber > 0 ? 0 : 1/*不显示Boss，后续Mid至少显示一个战斗地图*/} };
        //给地图分类
        List<int> EndCloLis = new List<int>();//本关所有地图的ID集合
        List<int> StarCloLis = new List<int>();//出生地图的ID集合
        List<int> FightCloLis = new List<int>();//战斗地图的ID集合
        List<int> RewardCloLis = new List<int>();//奖励地图的ID集合
        List<int> BossCloLis = new List<int>();//Boss地图的ID集合
        List<int> MarketsCloLis = new List<int>();//商店地图的ID集合
        List<int> SendCloLis = new List<int>();//传送地图的ID集合
        // Keys are read as "1" to "Count", so MapData must use consecutive string keys from 1 or
        // the lookup throws. Only maps whose Levels equals Close.Close are sorted into the type
        // lists, and unknown types are only logged.
        for (int i = 1; i <= MapData.Count; i++)
        {
            if (MapData[i.ToString()].Levels == Close.Close)
            {
                EndCloLis.Add(i);
                switch (MapData[i.ToString()].CloseType.ToUpper().Trim())
                {
                    case "START":
                        StarCloLis.Add(i);
                        break;
                    case "FIGHT":
                        FightCloLis.Add(i);
                        break;
                    case "REWARDS":
                        RewardCloLis.Add(i);
                        break;
                    case "BOSS":
                        BossCloLis.Add(i);
                        break;
                    case "MARKETS":
                        MarketsCloLis.Add(i);
                        break;
                    case "SEND":
                        SendCloLis.Add(i);
                        break;
                    default:
                        Debug.Log("暂无该类型");
                        break;
                }
            }
        }
        // One ID per small map. Each slot draws one of five categories; a category whose target is
        // met, or whose list is empty, falls back to a fight map, so FightCloLis must not be
        // empty. NumbeRecord rows pair a placed count with a target: row 0 start (one), row 1
        // rewards from RewardNumber written as "min-max" (the +1 makes max reachable under
        // Random.Range's exclusive int bound, so "2-4" gives 2 to 4), row 2 bosses, row 3 shops.
        int[] ResMapIDs = new int[Close.SmallNumber];
        for (int i = 0; i < ResMapIDs.Length; i++)
        {
            switch (Random.Range(0,5))
            {
                case 0://开始
                    if (NumbeRecord[0, 0] < NumbeRecord[0, 1] && StarCloLis.Count > 0)
                    {
                        ResMapIDs[i] = StarCloLis[Random.Range(0, StarCloLis.Count)];
                        NumbeRecord[0, 0]++;
                    }
                    else
                    {
                        ResMapIDs[i] = FightCloLis[Random.Range(0, FightCloLis.Count)];
                    }
                    break;
                case 1://宝箱                    
                    if (NumbeRecord[1, 0] < NumbeRecord[1, 1] && RewardCloLis.Count > 0)
                    {
                        // Two reward maps are never adjacent in the array. For slot 0 the check
                        // reads slot 0 itself, which still holds 0 and matches no ID, since IDs
                        // start at 1.
                        if (RewardCloLis.Contains(ResMapIDs[Mathf.Max(0, i - 1)]))
                        {
                            ResMapIDs[i] = FightCloLis[Random.Range(0, FightCloLis.Count)];
                        }
                        else
                        {
                            ResMapIDs[i] = RewardCloLis[Random.Range(0, RewardCloLis.Count)];
                            NumbeRecord[1, 0]++;
                        }


                    }
                    else
                    {
                        ResMapIDs[i] = FightCloLis[Random.Range(0, FightCloLis.Count)];

                    }
                    break;
                case 2://战斗
                    ResMapIDs[i] = FightCloLis[Random.Range(0, FightCloLis.Count)];
                    break;
                case 3://Boss
                    if (NumbeRecord[2, 0] < NumbeRecord[2, 1] && BossCloLis.Count > 0)
                    {
                        ResMapIDs[i] = BossCloLis[Random.Range(0, BossCloLis.Count)];
                        NumbeRecord[2, 0]++;
                    }
                    else
                    {
                        ResMapIDs[i] = FightCloLis[Random.Range(0, FightCloLis.Count)];

                    }
                    break;
                case 4://商店
                    if (NumbeRecord[3, 0] < NumbeRecord[3, 1] && MarketsCloLis.Count > 0)
                    {
                        ResMapIDs[i] = MarketsCloLis[Random.Range(0, MarketsCloLis.Count)];
                        NumbeRecord[3, 0]++;
                    }
                    else
                    {
                        ResMapIDs[i] = FightCloLis[Random.Range(0, FightCloLis.Count)];

                    }
                    break;


            }
            //循环完成，还没有生成避免缺失，强制生成一定数量                                         
            if (i == ResMapIDs.Length - 1)
            {
                // On the last slot, targets the random pass missed are forced in. A missing start
                // map overwrites the last slot, and if that slot held a boss, the boss count is
                // given back first.
                if (NumbeRecord[0, 0] == 0)
                {
                    if (MapData[ResMapIDs[i].ToString()].CloseType.ToUpper() == "BOSS")
                    {
                        NumbeRecord[2, 0]--;
                    }
                    ResMapIDs[i] = StarCloLis[Random.Range(0, StarCloLis.Count)];
                    NumbeRecord[0, 0]++;

                }
                // At most one missing boss is added here, on a random slot that does not hold a
                // start map. The do-while needs at least one non-start slot, and the count of
                // whatever the slot held before is left as it was.
                if (NumbeRecord[2, 0] < NumbeRecord[2, 1])
                {
                    int ranint;
                    do
                    {
                        ranint = Random.Range(0, ResMapIDs.Length);
                    }
                    while (MapData[ResMapIDs[ranint].ToString()].CloseType.ToUpper() == "START");
                    ResMapIDs[ranint] = BossCloLis[Random.Range(0, BossCloLis.Count)];
                    NumbeRecord[2, 0]++;
                }
            }
        }
        return ResMapIDs;
    }
    /// <summary>
    /// 获取地图数据
    /// </summary>
    public virtual void GetMapData(int[] IDes)
    {
        // Instantiates one CloseObj per ID and fills it cell by cell. Config rows are read from
        // last to first, so the last row lands at the lowest z and each earlier row 2 units
        // further along +z; within a row, cells step 2 units along +x. OnlyDir starts at 3, but
        // RenOnlyDir_Fun overwrites it for every map after the first.
        OnlyDir = 3;//释放第一个
        for (int i = 1; i <= IDes.Length; i++)
        {
            GameObject SmallClose_Prefab = Instantiate(CloseObj, transform, false);
            SmallClose_Prefab.name = "CloseObj_" + i;
            SmallClose Sm = SmallClose_Prefab.GetComponent<SmallClose>();
            Sm.onMap = transform.GetComponent<MapCon>();
            // Registered before any cell is placed, so GetPlaid's
            // smallcloseDic[smallcloseDic.Count] refers to this map.
            smallcloseDic.Add(i, Sm);

            string key = IDes[Mathf.Max(0, i - 1)].ToString();
            Sm.Mdatas = MapData[key];
            Vector3 startpoint = RinsPoint;
            // A fight map with no enemy team gets one picked at random from the comma list in
            // Close.EteamsID. The choice is written into the shared MapData entry, so every later
            // use of the same ID keeps that team.
            if (Close.EteamsID != "" && MapData[key].Enemy == "" && MapData[key].CloseType.ToUpper() == "FIGHT")
            {
                string[] EteamsID = Close.EteamsID.Split(',');

                MapData[key].Enemy = Singleton<CfgController>.Instance.ReadETeamCfg(EteamsID[Random.Range(0, EteamsID.Length)]).Team;
            }
            _MapInsEnemy.Setmap = MapData[key];
            _ElementNum = 0;
            for (int j = MapData[key].Data.Count - 1; j >= 0; j--)
            {
                string[] Arry = MapData[key].Data[j].Split(',');
                for (int k = 0; k < Arry.Length; k++)
                {
                    // On the first cell only, Size holds the column and row counts and RinsPoint
                    // becomes the map centre. Cells are 2 units apart, so the centre of n cells
                    // lies (2n - 2) / 2 from the first one: 5 columns give x = 4, with cells at 0
                    // to 8.
                    if (k == 0 && j == MapData[key].Data.Count - 1)
                    {
                        Sm.Size = new Vector3(Arry.Length, 0, MapData[key].Data.Count);
                        RinsPoint.y = Sm.Size.y;
                        RinsPoint.x = (Sm.Size.x * InterVal - 2f) / 2f;
                        RinsPoint.z = (Sm.Size.z * InterVal - 2f) / 2f;
                        // Each map after the spawn map joins a branch. RenOnlyDir_Fun picks the
                        // branch row and the link side, ReSmCloCenter places the centre beyond
                        // that branch's current last map, and only then is the map appended, so
                        // GetDiresLast returns the map's own index.
                        if (i != 1)
                        {
                            int linkDir = OnlyDir;
                            RenOnlyDir_Fun(ref OnlyDir, ref linkDir);                            
                            RinsPoint = ReSmCloCenter(RinsPoint, Dires[OnlyDir, GetDiresLast(OnlyDir)], Sm, linkDir);
                            SetDiresLast_Fun(OnlyDir, Sm);

                            Sm.DirIndex = OnlyDir;
                            Sm.NumIndex = GetDiresLast(OnlyDir);

                                                        

                            //解决方向支路和 自己的支路方向并不统一问题
                            if (i == 2)
                                smallcloseDic[1].GetBridge(smallcloseDic[1].transform.position, InterVal);
                            //相应的连接自己的支路
                            Sm.GetBridge(RinsPoint, InterVal);
                        }
                        else
                        {
                            //第一个放进去
                            Dires = new SmallClose[4, IDes.Length];
                            // Dires has one row per branch direction and one column per map.
                            // Column 0 of all four rows is the spawn map, so each branch grows
                            // from it and BuildBridge can link column 1 back to it.
                            Dires[0,0] = smallcloseDic[1];
                            Dires[1,0] = smallcloseDic[1];
                            Dires[2,0] = smallcloseDic[1];
                            Dires[3,0] = smallcloseDic[1];

                        }
                        // Moves the cursor from the centre to the first cell. The half-extent in
                        // 2-unit cells is Size - 1, so a centre x of 4 with 5 columns gives x = 0.
                        SmallClose_Prefab.transform.position = RinsPoint;
                        RinsPoint.x = RinsPoint.x - Sm.Size.x + 1;
                        RinsPoint.z = RinsPoint.z - Sm.Size.z + 1;
                        startpoint = RinsPoint;
                        
                    }
                    else if (k == Arry.Length - 1 && j == 0)
                    {
                        //第i*x+j大地图生成完毕
                        //记录相对地图
                        MapLen = (int)Mathf.Round(MapLen < Mathf.Abs(RinsPoint.z) ? Mathf.Abs(RinsPoint.z) : MapLen);
                        // MapLen and MapWidth are updated at the last cell placed (last column of
                        // row 0), when the cursor is at the far corner. A 1x1 map takes the
                        // first-cell branch instead, so it never updates these maxima.
                        MapWidth = (int)Mathf.Round(MapWidth < Mathf.Abs(RinsPoint.x) ? Mathf.Abs(RinsPoint.x) : MapWidth);

                    }

                    // A cell may hold several stacked entries. GetPlaid places them on its own
                    // copy of the cursor, so only the x step below moves RinsPoint.
                    GetPlaid(Arry[k], RinsPoint, SmallClose_Prefab.transform, MapData[key], null);
                    RinsPoint.x += 2;
                }
                // End of a row: x returns to the first column and z moves one cell along +z.
                RinsPoint.x = startpoint.x;
                RinsPoint.z += 2;

            }
            Sm.InsAirWall(InterVal);
            // Recording the boss branch stops RenOnlyDir_Fun from extending it, so the boss map
            // stays the last map of its branch.
            if (MapData[key].CloseType.ToUpper() == "BOSS")
            {
                BossDir = OnlyDir;
            }
        }
    }



    /// <summary>
    /// Applies the Euler rotation to the whole map while every placed object is still a child. It
    /// then moves each object in ParentObject to its recorded parent; setting transform.parent
    /// keeps the rotated world pose.
    /// </summary>
    public virtual void Rota(Vector3 vector3)
    {
        transform.eulerAngles = vector3;
        foreach (var item in ParentObject)
        {
            item.Key.parent = item.Value;
            // An existing player moved in by GetPlaid is recorded with a null parent, so it ends
            // up at the scene root. Every bridge PartSend's SendPoint is then set to the player's
            // position after rotation.
            if (item.Key.tag == "Player")
            {
                for (int i = 0; i < _Parsendes.Count; i++)
                {
                    _Parsendes[i].SendPoint = item.Key.transform.position;
                }
            }
        }
        // For each small map, CubeBox_mesh moves under a shared CubeBoxes container. The ground
        // pieces gathered in DecGround_<map name> are passed to MeshComb_Fun, and then the child
        // objects are destroyed.
        Transform cubeParent = Singleton<GlobalDatas>.Instance.FindCreate("CubeBoxes").transform;
        for (int i = 1; i <= smallcloseDic.Count; i++)
        {
            smallcloseDic[i].CubeBox_mesh.parent = cubeParent;
            Transform trans = Singleton<GlobalDatas>.Instance.FindCreate("DecGround_"+smallcloseDic[i].name).transform;
            Singleton<GlobalDatas>.Instance.MeshComb_Fun(trans);
            // Unity defers Destroy to the end of the frame, so childCount stays fixed during this
            // loop and indexing by j reaches every child.
            for (int j = 0; j < trans.childCount; j++)
            {
                Destroy(trans.GetChild(j).gameObject);
            }
        }

    }
    /// <summary>
    /// Turns a config direction letter, optionally in brackets, into a yaw: "(l)" becomes "(L)",
    /// trims to "L" and gives 90. An unknown letter is logged and gives no rotation.
    /// </summary>
    public virtual Vector3 RotaObject(string dir)
    {
        switch (dir.ToUpper().Trim('(').Trim(')'))
        {
            case "E":
                return new Vector3(0, 0, 0);
            case "B":
                return new Vector3(0, 180, 0);
            case "L":
                return new Vector3(0, 90, 0);
            case "R":
                return new Vector3(0, 270, 0);
            default:
                Debug.Log("未知方向：" + dir);
                return Vector3.zero;
        }
    }

    /// <summary>
    /// 方向转换为索引
    /// </summary>
    public virtual int Rev_Direction_int(Direction_enum direction_)
    {
        // Index of each movement direction: Ahead 1, Rear 0, Left 3, Right 2. An unhandled value
        // is logged and maps to 0, like Rear.
        switch (direction_)
        {
            case Direction_enum.Ahead://前进
                return 1;
            case Direction_enum.Rear://后退
                return 0;
            case Direction_enum.Left://左移
                return 3;
            case Direction_enum.Right://右移
                return 2;
            default:
                Debug.Log("暂无方向");
                return 0;
        }
    }
    /// <summary>
    /// Returns the opposite side in the four-way index used by ReSmCloCenter and BridgeDirs, where
    /// 0 is +z, 1 is -z, 2 is -x and 3 is +x. 0 and 1 swap, 2 and 3 swap, and any other value is
    /// logged and returns -1.
    /// </summary>
    public virtual int ReIntDir(int a)
    {
        switch (a)
        {
            case 0:
                return 1;
            case 1:
                return 0;
            case 2:
                return 3;
            case 3:
                return 2;
            default:
                Debug.Log("这个值我不认识 " + a);
                return -1;
        }
    }
    //判断关卡是否全清
    public bool ISAllClear()
    {
        // True when no small map still lists an enemy, and also when smallcloseDic is empty.
        // GetPlaid lists each enemy on the map being built, and DecorMap lists its enemies on the
        // highest-numbered map.
        for (int i = 1; i <= smallcloseDic.Count; i++)
        {
            if (smallcloseDic[i].enemyClasses.Count>0)
            {
                return false;
            }
        }
        return true;
    }
    #region 手动连桥
    /// <summary>
    /// 大地图方向数组连接自动遍历连桥
    /// </summary>
    public virtual void BuildBridge()
    {
        // For each branch row, links every map to the one before it, starting at column 1 because
        // column 0 is the shared spawn map; empty cells are skipped. ReSmCloCenter copies the
        // other axis, so two centres differ along one axis only, and Unity's Vector3 == tolerates
        // tiny float error. The previous map's BridgeDirs entry for that side is shifted by 2 *
        // (BridgeWidth - 2), so BuildBridge_Fun's lanes spread around it: BridgeWidth 3 shifts it
        // by 2, giving lanes at -2, 0 and +2.
        Vector3 start = Vector3.zero, connDir = Vector3.zero;
        for (int i = 0; i < Dires.GetLength(0); i++)
        {
            for (int j = 1; j < Dires.GetLength(1); j++)
            {
                //循环内每一个有效方向
                if (Dires[i, j] == null) continue;

                Vector3 dir = Vector3.Normalize(Dires[i, j].transform.position - Dires[i, j - 1].transform.position);
                if (dir == Vector3.forward)
                {
                    //向北方
                    connDir = Vector3.forward;
                    start = Dires[i, j - 1].BridgeDirs[0];
                    start.x -= (2 * (Close.BridgeWidth - 2));
                }
                else if (dir == -Vector3.forward)
                {
                    connDir = -Vector3.forward;
                    start = Dires[i, j - 1].BridgeDirs[1];
                    start.x -= (2 * (Close.BridgeWidth - 2));

                }
                else if (dir == -Vector3.right)
                {
                    connDir = -Vector3.right;
                    start = Dires[i, j - 1].BridgeDirs[2];
                    start.z += (2 * (Close.BridgeWidth - 2));

                }
                else if (dir == Vector3.right)
                {
                    connDir = Vector3.right;
                    start = Dires[i, j - 1].BridgeDirs[3];
                    start.z += (2 * (Close.BridgeWidth - 2));

                }
                else
                {
                    Debug.Log("还有这种方向？" + dir);
                }
                //--连好桥咯                
                BuildBridge_Fun(start, connDir, Dires[i, j]);

            }
        }


    }
    /// <summary>
    /// 传入连接点
    /// </summary>
    /// <param name="start"></param>
    public void BuildBridge_Fun(Vector3 start, Vector3 connDir, SmallClose smallClose)
    {
        // Builds one bridge of BridgeWidth lanes by Clointerval tiles, 2 units apart, walking from
        // start along connDir. Lanes spread along +x for north and south bridges and along -z for
        // east and west ones, and each lane restarts at the first lane's position along the
        // bridge. All pieces go under one shared Bridges container parented to this map.
        GameObject bridgeParent = Singleton<GlobalDatas>.Instance.FindCreate("Bridges");

        bridgeParent.transform.parent = transform;
        Vector3 pos = start;
        Vector3 wallPoint = Vector3.zero;
        Vector3 wallSize = Vector3.zero;
        bool isINsSend = true;
        for (int j = 0; j < Close.BridgeWidth; j++)
        {
            // The first lane also adds the near side wall and the minimap strip, both centred on
            // the bridge length. With Clointerval 4 the tiles sit at 0, 2, 4 and 6 along the
            // bridge, and (4 * 2 / 2) - 1 = 3 is their midpoint.
            if (j == 0)
            {
                //上下左右生成两堵墙
                Vector3 bridgeWallpos = start;
                Vector3 bridgePartpos = start;
                Vector3 scalv = Vector3.one;
                //连接方向              
                 if (connDir == Vector3.forward ||
                     connDir == -Vector3.forward)
                {
                    bridgeWallpos.x -= 2f;
                    // The wall collider is 2 units thick, as long as the gap between maps, and 100
                    // times that length in height.
                    wallSize = new Vector3(2f, Close.Clointerval * InterVal * 100, Close.Clointerval * InterVal);
                   
                    if (connDir == Vector3.forward)
                    {
                        bridgeWallpos.z += (Close.Clointerval * InterVal / 2f) -1f;                        
                    }
                    else
                    {
                        bridgeWallpos.z -= ((Close.Clointerval * InterVal / 2f) - 1f);
                    }
                    bridgePartpos.z = bridgeWallpos.z;
                    bridgePartpos.x += 2f;
                    scalv.y = Close.Clointerval * InterVal;
                    scalv.x = Close.BridgeWidth * InterVal;
                }
                else 
                {
                    bridgeWallpos.z += 2f;
                    wallSize = new Vector3(Close.Clointerval * InterVal, Close.Clointerval * InterVal * 100,2f);


                    if (connDir == -Vector3.right)
                    {
                        bridgeWallpos.x -= (Close.Clointerval * InterVal / 2f) - 1f;
                    }
                    else
                    {
                        bridgeWallpos.x += ((Close.Clointerval * InterVal / 2f) - 1f);
                    }
                    bridgePartpos.x = bridgeWallpos.x;
                    bridgePartpos.z -= 2f;
                    scalv.x = Close.Clointerval * InterVal;
                    scalv.y = Close.BridgeWidth * InterVal;
                }
                GameObject AirWall = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/AirWall"), bridgeWallpos, Quaternion.identity);
                AirWall.transform.parent = bridgeParent.transform;
                AirWall.GetComponent<BoxCollider>().size = wallSize;
                // Removing the prefab's Rigidbody leaves the wall as a plain collider that does
                // not move.
                Destroy(AirWall.GetComponent<Rigidbody>());
                AirWall.tag = "Bridges";


                wallPoint = AirWall.transform.position;



                // A half-transparent strip on layer 15 for the minimap, lying flat after the
                // 90-degree x rotation and scaled to the bridge's length and width. It starts
                // hidden and is stored as the target map's MiniBridge_obj.
                GameObject part = new GameObject("MiniMapRoad");
                part.layer = 15;//小地图层
                part.transform.parent = bridgeParent.transform;
                part.transform.position = bridgePartpos;
                part.transform.localScale = scalv;
                part.transform.localEulerAngles = new Vector3(90, 0, 0);
                part.AddComponent<SpriteRenderer>().sprite = MiniMap_sprite;
                part.GetComponent<SpriteRenderer>().sortingOrder = -1;
                part.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f, 0.5f);
                smallClose.MiniBridge_obj = part;
                part.SetActive(false);


            }
            else if (j != 0)
            {
                // Later lanes step 2 units across and restart from the first lane's position along
                // the bridge.
                if (connDir == Vector3.forward ||
                    connDir == -Vector3.forward)
                {
                    start.x += 2f;
                    start.z = pos.z;
                }
                else 
                {
                    start.z -= 2f;
                    start.x = pos.x;
                }
            }
            for (int i = 0; i < Close.Clointerval; i++)
            {
                // BridgeID "1" becomes "80" when the saved Close value is above 8, or "81" when it
                // is above 4. Close.BridgeID itself is overwritten, so the replacement holds for
                // every later tile and bridge.
                if (Close.BridgeID== "1")
                {
                    if (PlayerPrefs.GetInt("Close") > 8)
                    {
                        Close.BridgeID = "80";
                    }
                    else if (PlayerPrefs.GetInt("Close") > 4)
                    {
                        Close.BridgeID = "81";
                    }
                }

                KeyMappingCfg map = Singleton<CfgController>.Instance.ReadKeyMap(Close.BridgeID);
                // A RANDOMOBJECT entry resolves once to one of the IDs in its comma list. If that
                // pick has an empty Value, the tile is left as a gap, but start still advances so
                // the rest of the lane stays aligned.
                if (map.Value.ToUpper()== "RANDOMOBJECT")
                {
                    string randlist = map.IDvalues;
                    string[] strs = randlist.Split(',');
                    map = Singleton<CfgController>.Instance.ReadKeyMap(strs[Random.Range(0, strs.Length)]);//随机
                    if (map.Value=="")
                    {
                        start += connDir * 2f;
                        continue;
                    }
                }

                GameObject AirWall = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/" + map.Value), start, Quaternion.identity);
                AirWall.transform.parent = bridgeParent.transform;
                smallClose.Bridges.Add(AirWall);
                AirWall.tag = "Bridges";
                // One PartSend point per bridge, placed 2 units above the tile at the middle lane
                // and middle tile; isINsSend stops a second one.
                if (isINsSend && j == Mathf.RoundToInt(Close.BridgeWidth / 2) && i== Mathf.RoundToInt(Close.Clointerval / 2))
                {
                    isINsSend = false;
                    Vector3 point = start;
                    point.y += 2;
                    GameObject send= Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/PartSend"), point, Quaternion.identity);
                    send.transform.parent = bridgeParent.transform;

                    AllStatic.HasAdd(_Parsendes, send.GetComponent<PartSend>());
                }
                start += connDir * 2f;

                // SubID is a position in CubeTextures, which SetMapData sorted by file number; it
                // is not the file number itself.
                if (map.Value.ToUpper()== "DEFAULTCUBE")
                {
                    AirWall.GetComponentInChildren<MeshRenderer>().material.mainTexture = CubeTextures[int.Parse(map.SubID)];
                }
            }

            // After the last lane, the far wall goes at the near wall's position moved across by
            // BridgeWidth * 2 + 2. With BridgeWidth 3, the lanes sit at 0, 2 and 4 from the first,
            // the near wall at -2, and the far wall at -2 + 8 = 6, one cell outside the last lane.
            if (j == Close.BridgeWidth - 1)
            {
                //墙壁方向和背景块方向是一致的
                if (connDir == Vector3.forward ||
                    connDir == -Vector3.forward)
                {
                    wallPoint.x += (Close.BridgeWidth * InterVal) + 2;
                }
                else 
                {                    
                    wallPoint.z -= ((Close.BridgeWidth * InterVal) + 2);
                }
                GameObject AirWall = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/AirWall"), wallPoint, Quaternion.identity);
                AirWall.transform.parent = bridgeParent.transform;               
                AirWall.GetComponent<BoxCollider>().size = wallSize;               
                Destroy(AirWall.GetComponent<Rigidbody>());
                AirWall.tag = "Bridges";
            }


        }
    }
    #endregion
    /// <summary>
    /// Computes the centre for smallClose on side r of upsmclo, the last map of its branch. The
    /// other axis is copied, and along r the distance is upsmclo.Size + smallClose.Size +
    /// Clointerval * 2. Each map's edge cell lies Size - 1 from its centre, so the gap holds
    /// exactly Clointerval bridge tiles: upsmclo at z 10 with Size.z 5, a new Size.z of 4 and
    /// Clointerval 3 give z 25, edge cells at 14 and 22, and tiles at 16, 18 and 20. Rpoint.y is
    /// kept, and any r outside 0 to 3 returns Rpoint unchanged.
    /// </summary>
    public virtual Vector3 ReSmCloCenter(Vector3 Rpoint, SmallClose upsmclo, SmallClose smallClose, int r)
    {
        switch (r)
        {
            case 0:
                Rpoint.z = upsmclo.transform.position.z + upsmclo.Size.z + smallClose.Size.z;
                Rpoint.z += Close.Clointerval * 2;//中间间隔
                Rpoint.x = upsmclo.transform.position.x;
                break;
            case 1:
                Rpoint.z = upsmclo.transform.position.z - upsmclo.Size.z - smallClose.Size.z;
                Rpoint.z -= Close.Clointerval * 2;
                Rpoint.x = upsmclo.transform.position.x;
                break;
            case 2:
                Rpoint.x = upsmclo.transform.position.x - upsmclo.Size.x - smallClose.Size.x;
                Rpoint.x -= Close.Clointerval * 2;
                Rpoint.z = upsmclo.transform.position.z;
                break;
            case 3:
                Rpoint.x = upsmclo.transform.position.x + upsmclo.Size.x + smallClose.Size.x;
                Rpoint.x += Close.Clointerval * 2;
                Rpoint.z = upsmclo.transform.position.z;
                break;
        }
        return Rpoint;
    }
    /// <summary>
    /// 装饰地图
    /// </summary>
    public virtual void DecorMap()
    {
        //计算出Decor方向
        for (int i = 1; i <= smallcloseDic.Count; i++)
        {
            // For every small map, one decor layout is drawn from the comma list in Close.DecorID
            // and placed four times, once beyond each of the map's BridgeDirs points, in a
            // container named Dec_<map name>_<side> that carries DecorComb. The layout uses
            // GetPlaid's grid: rows from last to first along +z, cells 2 apart along +x, and
            // stacked '+' entries 2 apart in height.
            SmallClose small = smallcloseDic[i];
            Vector3[] TurnDirVs = new Vector3[4];
            string[] DecorID = Close.DecorID.Trim().Split(',');
            DecorMap decorMapr = Singleton<CfgController>.Instance.ReadDecorMap(DecorID[Random.Range(0, DecorID.Length)]);//随机一个 
            TurnDirVs[0] = small.BridgeDirs[0];//e
            TurnDirVs[1] = small.BridgeDirs[1];//b
            TurnDirVs[2] = small.BridgeDirs[2];//l
            TurnDirVs[3] = small.BridgeDirs[3];//r
            Transform Deccontainer = Singleton<GlobalDatas>.Instance.FindCreate("Dec_" + small.name).transform;
            for (int dir = 0; dir < TurnDirVs.Length; dir++)
            {
                // Each side starts 8 units beyond its bridge point and is pushed sideways by
                // BridgeWidth * 2 plus 1 to 3 on the positive side, or 1 to 2 on the negative
                // side, since Random.Range's int upper bound is exclusive. Side 1 also moves back
                // by the column count of the layout's first row, and side 3 moves out by its row
                // count.
                Vector3 startPoint = TurnDirVs[dir];
                switch (dir)
                {
                    case 0:
                        startPoint.z += 8;
                        startPoint.x += Random.Range(0, 2) == 0 ? (Random.Range(1, 4) + Close.BridgeWidth * 2) : -(Random.Range(1, 3) + Close.BridgeWidth * 2);
                        break;
                    case 1:
                        int hi = decorMapr.Datas[0].Trim().Split(',').Length;
                        startPoint.z -= hi + 8;
                        startPoint.x += Random.Range(0, 2) == 0 ? (Random.Range(1, 4) + Close.BridgeWidth * 2) : -(Random.Range(1, 3) + Close.BridgeWidth * 2);
                        break;
                    case 2:
                        startPoint.x -= 8;
                        startPoint.z += Random.Range(0, 2) == 0 ? (Random.Range(1, 4) + Close.BridgeWidth * 2) : -(Random.Range(1, 3) + Close.BridgeWidth * 2);
                        break;
                    case 3:
                        startPoint.x += decorMapr.Datas.Count + 8;
                        startPoint.z += Random.Range(0, 2) == 0 ? (Random.Range(1, 4) + Close.BridgeWidth * 2) : -(Random.Range(1, 3) + Close.BridgeWidth * 2);
                        break;
                }
                Vector3 OriStartP = startPoint;
                
                GameObject DecContainer = new GameObject(Deccontainer.name + "_" + dir);
                DecContainer.transform.parent = Deccontainer;
                DecContainer.AddComponent<DecorComb>();

                for (int j = decorMapr.Datas.Count - 1; j >= 0; j--)
                {
                    string[] Arry = decorMapr.Datas[j].Trim().Split(',');
                    for (int k = 0; k < Arry.Length; k++)
                    {
                        string[] ArryNum = Arry[k].Trim('*').Split('+');
                        for (int t = 0; t < ArryNum.Length; t++)
                        {
                            KeyMappingCfg map = Singleton<CfgController>.Instance.ReadKeyMap(ArryNum[t]);
                            if (map == null)
                            {
                                Debug.Log("装饰地图传ID吧");
                                // A missing config ID stops DecorMap entirely, so no further
                                // decoration is placed for this map or any later map.
                                return;
                            }
                            // A Player entry is skipped while a Player object exists. Every skip
                            // by continue also skips the height step, so the next stacked entry
                            // takes the same height.
                            if (map.Value == "Player")
                            {
                                if (GameObject.Find("Player") != null)
                                {
                                    continue;
                                }
                            }
                            else if (map.Value.ToUpper() == "RANDOMOBJECT")
                            {
                                string randlist = map.IDvalues;
                                string[] strs = randlist.Split(',');
                                map = Singleton<CfgController>.Instance.ReadKeyMap(strs[Random.Range(0, strs.Length)]);//随机
                                if (map.Value == "")
                                {
                                    continue;
                                }
                            }
                            GameObject AirWall = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/" + map.Value), small.transform, false);
                            AirWall.transform.position = startPoint;
                            AirWall.transform.localEulerAngles = RotaObject(map.Direction);//方向
                            // Decor objects are spawned under the small map and recorded, so Rota
                            // moves them into this side's DecContainer.
                            if (!ParentObject.ContainsKey(AirWall.transform))
                            {
                                ParentObject.Add(AirWall.transform, DecContainer.transform);
                            }
                            //怪线
                            if (map.Value == "Enemy")
                            {
                                // Decor enemies are bound to this small map but listed on the
                                // highest-numbered map, and are hidden.
                                AirWall.GetComponent<EnemyCon>().onSmallClose = small.GetComponent<SmallClose>();
                                AirWall.GetComponent<EnemyCon>().SetData(Singleton<CfgController>.Instance.ReadEdata(map.SubID));//EID
                                //将怪全部放于最后的那个地图里
                                smallcloseDic[Mathf.Max(1, smallcloseDic.Count)].enemyClasses.Add(AirWall.GetComponent<EnemyCon>());

                                AirWall.SetActive(false);
                            }
                            else if (map.Value == "Player")
                            {
                                AirWall.name = map.Value;
                                Playerobj = AirWall;
                                Playerobj.SetActive(false);
                            }
                            else if (map.Value.ToUpper() == "WEAPONS")
                            {
                                AirWall.GetComponent<PropScript>().PropId = map.SubID;//武器ID
                            }
                            else if (map.Value.ToUpper() == "SUPPLIES")
                            {
                                AirWall.GetComponent<PropScript>().PropId = map.SubID;
                            }
                            else if (map.Value.ToUpper() == "DEFAULTCUBE")
                            {
                                AirWall.GetComponentInChildren<MeshRenderer>().material.mainTexture = CubeTextures[int.Parse(map.SubID)];
                            }
                            startPoint.y += 2;

                        }//根据*ID组添加

                        startPoint.y = OriStartP.y;
                        startPoint.x += 2;
                    }//单行添加结束
                    startPoint.x = OriStartP.x;
                    startPoint.z += 2;
                }//数据装载完毕

            }
        }
    }
    /// <summary>
    /// 获取记录的位置
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    public int GetDiresLast(int line)
    {
        // Index of the last filled column in branch row line: the column before the first null, or
        // the last column if the row is full. Column 0 holds the spawn map after GetMapData's
        // setup, so the result is at least 0; an all-null row would give -1.
        for (int i = 0; i < Dires.GetLength(1); i++)
        {
            if (Dires[line, i] == null)
            {
                return i-1;
            }
        }
        return Dires.GetLength(1)-1;
    }
    //记录解析地图对象,逐步记录到出生点后面。一层层往后走
    
    public void SetDiresLast_Fun(int line,SmallClose small)
    {
        // Appends small at the first free column of row line; a full row is left as it is. A row
        // has one column per map, and at most every map except the spawn map is appended, so there
        // is always room.
        for (int i = 0; i < Dires.GetLength(1); i++)
        {
            if (Dires[line, i] == null)
            {
                Dires[line,i] = small;
                break;
            }
        }

    }
    /// <summary>
    /// 循环找到一条通道上不重复的随机方向
    /// </summary>
    /// <param name="onlyDir"></param>
    /// <param name="r"></param>
    public virtual void RenOnlyDir_Fun(ref int onlyDir,ref int r)
    {
        // Picks a random branch row into onlyDir, and the side r on which the new map attaches to
        // that branch's last map. An empty branch grows straight out in its own direction. A
        // branch that already has a map grows straight or turns to one fixed side, chosen 50/50 (0
        // turns to 2, 1 to 3, 2 to 1, 3 to 0). The draw repeats while it lands on BossDir; three
        // rows always remain, so the loop ends.
        bool isTake;
        do
        {
            isTake = false;
            onlyDir = Random.Range(0, 4);
            if (Dires[onlyDir, 1] == null)
                r = onlyDir;
            else
            {
                int sideDir=onlyDir;
                switch (onlyDir)
                {
                    case 0:
                        sideDir = 2;
                        break;
                    case 1:
                        sideDir = 3;
                        break;
                    case 2:
                        sideDir = 1;
                        break;
                    case 3:
                        sideDir = 0;
                        break;
                    default:
                        Debug.Log("没有这样的方向 " + onlyDir);
                        break;
                }
                //单向方向，反向思路不成立。
                r =Random.Range(0,2)==0?  onlyDir: sideDir;
            }
            if (onlyDir == BossDir)
            {
                isTake = true;

            }
            
            //如果方向重合，则循环获取
        } while (isTake == true);
        
    }
    /// <summary>
    /// Places the contents of one cell. The cell text, with '*' trimmed, is split on '+' into
    /// entries stacked bottom to top, each 2 units above the last; point is a copy, so the caller's
    /// cursor is untouched. Each entry is a KeyMap config ID whose Value names a prefab in
    /// GamePrefabs/ObjectMap or one of the special kinds handled below.
    /// </summary>
    void GetPlaid(string plaid, Vector3 point, Transform smallclose, Map map, Transform parente)
    {
        string[] Arry = plaid.Trim('*').Split('+');
        MapHeight = Mathf.Max(MapHeight, Arry.Length);
        bool IsPaidPlayer = false; 
        for (int i = 0; i < Arry.Length; i++)
        {
            IsPaidPlayer = false;
            Transform parent = smallclose;
            if (Arry[i] != "")
            {
                // Ground ID "1" becomes "80" or "81" depending on the saved Close value, as in
                // BuildBridge_Fun; here only this entry changes.
                if (Arry[i]=="1")//脚下
                {
                    if (PlayerPrefs.GetInt("Close") > 8)
                    {
                        Arry[i] = "80";
                    }
                    else if (PlayerPrefs.GetInt("Close") > 4)
                    {
                        Arry[i] = "81";
                    }
                }
                    KeyMappingCfg map2 = Singleton<CfgController>.Instance.ReadKeyMap(Arry[i]);
                if (map2 == null)
                {
                    // An unknown ID is only logged. The height step is inside the else, so the
                    // next entry takes this entry's height.
                    Debug.LogError("空ID：" + Arry[i] + "原文" + plaid);
                }
                else
                {

 
                    //出生点玩家自带
                    if (map2.Value == "Player")
                    {
                        // An existing Player object is moved onto this cell, one unit up, and
                        // recorded with a null parent so Rota detaches it. Without one, the Player
                        // prefab is spawned below.
                        GameObject gm_palyer = GameObject.Find("Player");

                        if (gm_palyer != null)
                        {
                            gm_palyer.transform.position =point + Vector3.up;
                            gm_palyer.transform.parent = transform;//这样也就解决玩家的父级切换后路线点跌落问题
                            Playerobj = gm_palyer;
                            if (!ParentObject.ContainsKey(gm_palyer.transform))
                            {
                                ParentObject.Add(gm_palyer.transform, null);
                            }
                            continue;
                        }                    
                    }
                    else if (map2.Value.ToUpper() == "RANDOMOBJECT")
                    {
                        // Random entries are resolved repeatedly, so a list may point at further
                        // random entries. An empty pick places no object and, through continue,
                        // skips the height step.
                        while (map2.Value.ToUpper()== "RANDOMOBJECT")
                        {
                            string randlist = map2.IDvalues;
                            string[] strs = randlist.Split(',');
                            map2 = Singleton<CfgController>.Instance.ReadKeyMap(strs[Random.Range(0, strs.Length)]);//随机
                        }
                        if (map2.Value =="")
                        {
                            continue;
                        }
                    }
                    else if (map2.Value.ToUpper() == "GOOD")
                    {
                        // A GOOD entry picks once from its list, without the empty-Value check.
                        string randlist = map2.IDvalues;
                        string[] strs = randlist.Split(',');

                        map2 = Singleton<CfgController>.Instance.ReadKeyMap(strs[Random.Range(0, strs.Length)]);//随机
                    }  
                    // A config Parent sends the object to a named container, or to the scene root
                    // for "NULL"; with no map, the caller's parente is used instead. Either way
                    // the object is first spawned under the small map and later moved by Rota.
                    if (map2.Parent != "" || map == null)
                    {
                        if (map != null)
                        {
                            if (map2.Parent.ToUpper() == "NULL")
                            {
                                parent = null;
                            }
                            else
                            {
                                parent = Singleton<GlobalDatas>.Instance.FindCreate(map2.Parent).transform;
                            }
                        }
                        else
                        {
                            parent = parente;

                        }

                    }
                    if (map != null)
                    {
                        if (map.CloseType.ToUpper() == "MARKETS")
                        {
                            IsPaidPlayer = true;//在商店里
                        }
                    }
                    GameObject Airwal;
                    // DefaultCube entries copy OriCube_obj instead of loading a prefab. For any
                    // other Value that Resources.Load cannot find, Instantiate throws and the
                    // entry is skipped.
                    if (map2.Value=="DefaultCube")
                    {
                        Airwal = Instantiate(OriCube_obj, smallclose, false);
                    }
                    else
                    {
                        try
                        {
                            Airwal = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/" + map2.Value), smallclose, false);

                        }
                        catch (System.Exception)
                        {

                            continue;
                        }
                        
                    }                   
                    Airwal.transform.position = point;                    
                    Airwal.transform.localEulerAngles = RotaObject(map2.Direction);
                    // Objects with their own parent are recorded for Rota. The bottom entry of a
                    // cell that stays under the small map joins BaseBoxes, which lowers the
                    // free-cell count used for enemy spawning below.
                    if (parent != smallclose)
                    {
                        if (!ParentObject.ContainsKey(Airwal.transform))
                        {
                            ParentObject.Add(Airwal.transform, parent);
                        }
                    }
                    else if (i == 0)
                    {
                        ///新框架下不渲染的方块集合
                        smallclose.GetComponent<SmallClose>().BaseBoxes.Add(Airwal.transform);
                    }                
                    //怪线
                    if (map2.Value == "Enemy")
                    {
                        Airwal.GetComponent<EnemyCon>().onSmallClose = smallclose.GetComponent<SmallClose>();
                        Airwal.GetComponent<EnemyCon>().SetData(Singleton<CfgController>.Instance.ReadEdata(map2.SubID));//EID


                        //将怪全部放于最后的那个地图里
                        smallcloseDic[Mathf.Max(1, smallcloseDic.Count)].enemyClasses.Add(Airwal.GetComponent<EnemyCon>());
                        Airwal.SetActive(false);
                    }
                    else if (map2.Value == "Player")
                    {
                        Airwal.name = map2.Value;
                        Playerobj = Airwal;

                        //出生玩家初始化
                        Playerobj.SetActive(false);
                    }
                    //商店里武器和补给物资商品脱离容器
                    else if (map2.Value.ToUpper() == "WEAPONS")
                    {
                        Airwal.GetComponent<PropScript>().PropId = map2.SubID;//武器ID
                        // Weapons and supplies are lowered by a fixed offset from the cell height.
                        Airwal.transform.position = Airwal.transform.position = new Vector3(Airwal.transform.position.x, Airwal.transform.position.y - 0.952381f, Airwal.transform.position.z); ;
                        if (IsPaidPlayer)
                        {
                            Airwal.GetComponent<PropScript>().IsGoods = true;
                        }
                    }
                    else if (map2.Value.ToUpper() == "SUPPLIES")
                    {
                        
                        Airwal.GetComponent<PropScript>().PropId = map2.SubID;
                        Airwal.transform.position = Airwal.transform.position = new Vector3(Airwal.transform.position.x, Airwal.transform.position.y - 0.952381f, Airwal.transform.position.z); ;
                        
                        if (IsPaidPlayer)
                        {
                            Airwal.GetComponent<PropScript>().IsGoods = true;
                        }
                    }
                    else if (map2.Value.ToUpper() == "DEFAULTCUBE")
                    {
                        // Cubes stacked above the bottom one take CubeBlue1; every cube then gets
                        // the CubeTextures entry at sorted position SubID.
                        if (i >0)
                            Airwal.GetComponentInChildren<MeshRenderer>().material = CubeBlue1;
                        Airwal.GetComponentInChildren<MeshRenderer>().material.mainTexture = CubeTextures[int.Parse(map2.SubID)];
                    }
                    else if (map2.Value.ToUpper() == "AUTOBARBETTE" || map2.Value.ToUpper() == "ONEWAYBARBETTE")
                    {
                        //小关卡炮塔统计
                        smallclose.GetComponent<SmallClose>().ABGunScript.Add(Airwal.GetComponent<AutoBarbetteScript>());

                    }
                    
                    //防连接
                    if (map==null&&Airwal.GetComponent<ToggleBreak>()!=null)
                    {
                        // Without a map, ToggleBreak objects get IsDestroy and, if they have a
                        // collider, a Rigidbody with gravity off and all motion frozen.
                        Airwal.GetComponent<ToggleBreak>().IsDestroy = true;
                        if (Airwal.GetComponent<Collider>()!=null)
                        {
                            Airwal.AddComponent<Rigidbody>();
                            Airwal.GetComponent<Rigidbody>().useGravity=false;
                            Airwal.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                        }
                    }

                    // The next entry in the stack goes 2 units higher; an entry that was skipped
                    // never reaches this step.
                    point.y += 2.0f;                   
                    if (map != null)
                    {
                        //最后一个地图绘制敌人
                        if (i == Arry.Length - 1 && Arry.Length == 1)
                        {

                            // Enemy and ground-decor rolls happen only for cells with a single
                            // entry that stays under the small map.
                            // smallcloseDic[smallcloseDic.Count] is the map being built, because
                            // GetMapData registers it first.
                            if (parent==smallclose)
                            {
                                //解决关卡内怪初始化数量问题
                                if (map.Enemy != "")
                                {
                                    // Sets the spawn chance per eligible cell. Maxvacan is the
                                    // map's cell count minus the base boxes placed so far, and
                                    // _remainNum is the number of enemies still owed. With 20
                                    // cells, 4 base boxes and 4 owed, Random.Range(4, 16) returns
                                    // 4 to 15, and values of at least 12 spawn, a chance of 4 in
                                    // 12. A spawn is also forced after round(cells / target)
                                    // misses in a row, 5 here.
                                    int Maxvacan = (int)Mathf.Round(smallcloseDic[smallcloseDic.Count].Size.x * smallcloseDic[smallcloseDic.Count].Size.z - smallcloseDic[smallcloseDic.Count].BaseBoxes.Count);
                                    int _remainNum = _MapInsEnemy.GetNumber - smallcloseDic[smallcloseDic.Count].enemyClasses.Count;

                                    if (Random.Range(_remainNum, Maxvacan) >= Maxvacan - _remainNum || DefeatNum >= Mathf.Round(smallcloseDic[smallcloseDic.Count].Size.x * smallcloseDic[smallcloseDic.Count].Size.z / Mathf.Max(_MapInsEnemy.GetNumber, 1)))
                                    {
                                        DefeatNum = 0;
                                        GameObject gm = _MapInsEnemy.InsEnemy(point, smallclose.GetComponent<SmallClose>());
                                        if (gm != null)
                                        {

                                            // EnemyList must exist in the scene; GameObject.Find
                                            // returns null otherwise, and reading .transform on
                                            // null throws.
                                            parent = GameObject.Find("EnemyList").transform;
                                            ParentObject.Add(gm.transform, parent);
                                        }
                                    }
                                    else
                                    {
                                        DefeatNum++;
                                    }
                                }
                                else if (smallcloseDic[smallcloseDic.Count].enemyClasses.Count < map.EnemyNumber)
                                {
                                    // Without a team, enemies are spawned directly up to
                                    // map.EnemyNumber under the same chance rule. Each gets an
                                    // enemy config ID drawn as a string from 1 to dicEnemy.Count.
                                    int Maxvacan = (int)Mathf.Round(smallcloseDic[smallcloseDic.Count].Size.x * smallcloseDic[smallcloseDic.Count].Size.z - smallcloseDic[smallcloseDic.Count].BaseBoxes.Count);
                                    int _remainNum = map.EnemyNumber - smallcloseDic[smallcloseDic.Count].enemyClasses.Count;

                                    if (Random.Range(_remainNum, Maxvacan) >= Maxvacan - _remainNum || DefeatNum >= Mathf.Round(smallcloseDic[smallcloseDic.Count].Size.x * smallcloseDic[smallcloseDic.Count].Size.z / Mathf.Max(map.EnemyNumber, 1)))
                                    {
                                        DefeatNum = 0;
                                        GameObject _enemy = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/" + "Enemy"), smallclose, false);
                                        _enemy.transform.position = point;
                                        _enemy.transform.localEulerAngles = Vector3.zero;
                                        parent = GameObject.Find("EnemyList").transform;
                                        ParentObject.Add(_enemy.transform, parent);
                                        string[] Strarry = new string[Singleton<CfgController>.Instance.dicEnemy.Count];

                                        for (int j = 1; j <= Strarry.Length; j++)
                                        {

                                            Strarry[j - 1] = j.ToString();
                                        }

                                        _enemy.GetComponent<EnemyCon>().onSmallClose = smallclose.GetComponent<SmallClose>();
                                        _enemy.GetComponent<EnemyCon>().SetData(Singleton<CfgController>.Instance.ReadEdata(Strarry[Random.Range(0, Strarry.Length)]));
                                        smallcloseDic[Mathf.Max(1, smallcloseDic.Count)].enemyClasses.Add(_enemy.GetComponent<EnemyCon>());

                                        _enemy.SetActive(false);
                                    }
                                    else
                                    {
                                        DefeatNum++;
                                    }
                                }


                                // One in eight eligible cells also gets a random ground piece from
                                // Grounds at the raised point. It is recorded for the
                                // DecGround_<map name> container, which Rota mesh-combines.
                                if (Random.Range(0, 8) == 0)
                                {
                                    GameObject Dec_Bg = Instantiate(Grounds[Random.Range(0, Grounds.Length)], smallclose.transform, false);
                                    Dec_Bg.transform.position = point;
                                    Transform Bgcontainer = Singleton<GlobalDatas>.Instance.FindCreate("DecGround_" + smallclose.name).transform;
                                    ParentObject.Add(Dec_Bg.transform, Bgcontainer);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 导航生成
    /// </summary>
    public virtual void InsNavArea()
    {
        // Bakes navigation once the map has non-zero extent. A new NavMeshSurface collects only
        // this object's children; an existing one is reused with whatever collection settings it
        // already has.
        if (MapWidth!=0&& MapLen!=0&& MapHeight!=0)
        {
            NavMeshSurface NavSur;
            if (GetComponent<NavMeshSurface>() == null)
            {
                NavSur = gameObject.AddComponent<NavMeshSurface>();
                NavSur.collectObjects = CollectObjects.Children;
            }
            else
            {
                NavSur = gameObject.GetComponent<NavMeshSurface>();
            }
            NavSur.BuildNavMesh();
          
        }
        else
        {
            Debug.LogError("地图长宽高为0");
        }
    }
}
