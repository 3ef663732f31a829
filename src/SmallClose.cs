/*
 * Manages one room of the map: its merged floor and air-wall meshes, its minimap marker, its
 * bridges, and the fight that starts when the player enters. InsAirWall reads the BaseBoxes
 * positions, so it has to run before Start, where MeshCombineFun destroys those boxes. Start also
 * merges the air walls into a collider 0.1 s later. Entering the trigger seals every room's
 * bridges, bakes a NavMesh for this room and wakes the enemies. RemoveEnemy reopens all bridges
 * once no living enemy is left. Rooms reach each other through onMap, using DirIndex and NumIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SmallClose : MonoBehaviour {
    /// <summary>
    /// 当前的副本引用
    /// </summary>
    public Map Mdatas { get; set; }

    public Transform MeshCombine;                //关卡联合网格
    public Transform AirWallCombine;             //关卡联合气墙
    public Transform CollCombine;                //关卡联合碰撞
    public SpriteRenderer MiniMapLogo;            //小地图logo
    public SpriteRenderer MiniPointBg_sprite;     //小地图关卡背景
    public Transform CubeBox_mesh;                //关卡遮蔽Cube
    public GameObject MiniMap_obj;                //关卡实例小地图
    [System.NonSerialized]
    public GameObject MiniBridge_obj;           //小地图关卡的传送门
    public AudioClip _BridgeON;                 //桥梁打开音效
    public AudioClip _BridgeOff;                //桥梁关闭音效

    /// <summary>
    /// 最小关卡体积xz z 动态修改关卡xz 排除气墙范围
    /// </summary>
    public Vector3 Size;
    /// <summary>
    /// Index 0 is +z, 1 is -z, 2 is -x and 3 is +x, as GetBridge sets them.
    /// </summary>
    public Vector3[] BridgeDirs = new Vector3[4];         //本关卡四方向

    public List<EnemyCon> enemyClasses = new List<EnemyCon>();
    public List<Transform> BaseBoxes = new List<Transform>();       //探寻关卡构成基础
    public List<GameObject> Bridges = new List<GameObject>();      //桥梁列表
    public List<AutoBarbetteScript> ABGunScript = new List<AutoBarbetteScript>();       //自动炮台列表
    public Sprite[] MiniLogos;                       //根据不同关卡类型显示不同logo
    [System.NonSerialized]
    public MapCon onMap;                            //所处地图
    [System.NonSerialized]
    public int DirIndex;                            //所处方向
    [System.NonSerialized]
    public int NumIndex;                            //所处编号

    GameObject airwall;
    List<Transform> Airwalls = new List<Transform>();
    Animator ThisAnimator;

    /// <summary>
    /// Found or created by name in Start; shown while the room is sealed and hidden when it
    /// reopens.
    /// </summary>
    GameObject _CloseAirwall_Door;

    private void Awake() {
        airwall = Resources.Load<GameObject>("GamePrefabs/ObjectMap/AirWall");
        ThisAnimator = transform.GetComponent<Animator>();
    }

    private void Start() {
        MeshCombineFun(MeshCombine);
        // Delayed by 0.1 s and called by name; only air walls already in Airwalls by then are
        // merged into the collider.
        Invoke("CollCombineFun", 0.1f);
        // ToUpper makes the type match case-insensitive; MiniLogos needs six entries, and an
        // unknown type only logs, leaving the logo unchanged.
        switch (Mdatas.CloseType.ToUpper()) {
            case "FIGHT":
                MiniMapLogo.sprite = MiniLogos[0];
                MiniMapLogo.color = new Color(1f, 0.2f, 0.2f);
                break;
            case "REWARDS":
                MiniMapLogo.sprite = MiniLogos[1];
                MiniMapLogo.color = new Color(1f, 0.3f, 0);
                break;
            case "START":
                MiniMapLogo.sprite = MiniLogos[2];
                MiniMapLogo.color = new Color(0f, 1, 0);
                break;
            case "BOSS":
                MiniMapLogo.sprite = MiniLogos[3];
                MiniMapLogo.color = new Color(1, 0, 0);
                break;
            case "MARKETS":
                MiniMapLogo.sprite = MiniLogos[4];
                MiniMapLogo.color = new Color(1, 0.7f, 0.1f);
                break;
            case "SEND":
                MiniMapLogo.sprite = MiniLogos[5];
                MiniMapLogo.color = new Color(0f, 0.5f, 1);
                break;
            default:
                Debug.Log("暂未收录该关卡类型处理" + Mdatas.CloseType);
                break;
        }

        _CloseAirwall_Door = Singleton<GlobalDatas>.Instance.FindCreate("CloseAirwall_Door");
    }

    /// <summary>
    /// 获取四个传送方向的位置
    /// </summary>
    public void GetBridge(Vector3 center, float interval) {
        // Each bridge point sits half an interval past the room's edge. Example: Size (2, y, 3),
        // interval 4 and center at the origin give z 5 and -5, and x -4 and 4.
        BridgeDirs[0] = center;
        BridgeDirs[0].z = center.z + Size.z + (interval / 2);
        BridgeDirs[1] = center;
        BridgeDirs[1].z = center.z - Size.z - (interval / 2);
        BridgeDirs[2] = center;
        BridgeDirs[2].x = center.x - Size.x - (interval / 2);
        BridgeDirs[3] = center;
        BridgeDirs[3].x = center.x + Size.x + (interval / 2);

        // Size.y is not used; the trigger height is Size.x + Size.z, so the example above gives a
        // collider of (8, 20, 12).
        transform.GetComponent<BoxCollider>().size = new Vector3(Size.x, Size.x + Size.z, Size.z) * interval;

        MiniPointBg_sprite.transform.localScale = new Vector3(Size.x * interval, Size.z * interval, 1);
        MiniMapLogo.transform.localScale = new Vector3(Size.x * interval, Size.x * interval, 1);

        CubeBox_mesh.localScale = new Vector3(Size.x - 0.1f, Size.x + Size.z, Size.z - 0.1f) * interval;
        CubeBox_mesh.localPosition = new Vector3(0, -((Size.x) + Size.z + 0.5f), 0);
    }

    /// <summary>
    /// 生成实例气墙
    /// </summary>
    /// <param name="interval"></param>
    public void InsAirWall(float interval) {
        // For every box, each of the four neighbours one interval away gets an air wall unless
        // another box sits there. Unity's Vector3 == tolerates tiny float errors, so grid
        // positions still match.
        for (int i = 0; i < BaseBoxes.Count; i++) {
            Vector3[] dirs = new Vector3[4];
            dirs[0] = BaseBoxes[i].position;
            dirs[0].z += interval;
            dirs[1] = BaseBoxes[i].position;
            dirs[1].z -= interval;
            dirs[2] = BaseBoxes[i].position;
            dirs[2].x += interval;
            dirs[3] = BaseBoxes[i].position;
            dirs[3].x -= interval;
            bool IsChange = false;
            for (int j = 0; j < dirs.Length; j++) {
                IsChange = true;
                for (int c = 0; c < BaseBoxes.Count; c++) {
                    if (BaseBoxes[c].position == dirs[j]) {
                        IsChange = false;
                        break;
                    }
                }
                if (IsChange) {
                    GameObject airt = Instantiate(airwall, dirs[j], Quaternion.identity);
                    airt.transform.parent = transform;
                    // Walls are one cell wide and 100 intervals tall.
                    airt.transform.localScale = new Vector3(interval, interval * 100, interval);
                    Airwalls.Add(airt.transform);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            // The i == 0 block runs once per entry and only when the room has at least one enemy;
            // with no enemies, only the collider, minimap and guns below are handled. Every enemy
            // gets its own EnemyFight coroutine, so all of them run in parallel.
            for (int i = 0; i < enemyClasses.Count; i++) {
                //对第一个敌人跟随的处理
                if (i==0)
                {
                    //近身就后退
                    Vector3 jp=other.transform.position-transform.position;
                    // Pushes the player one unit away from the room center, along the line between
                    // them.
                    jp.Normalize();
                    other.transform.position=other.transform.position-jp;
                    //防止桥梁残留下来的传送组件 
                    for (int o = 1; o <= onMap.smallcloseDic.Count; o++) {
                        // Expects smallcloseDic keys 1 to Count. _Parsendes is indexed from 0, so
                        // room o maps to entry o - 1, and the bounds check skips rooms without
                        // one.
                        onMap.smallcloseDic[o].Fun_BridgesOF(false, onMap.smallcloseDic[o].Bridges);
                        if (o<=onMap._Parsendes.Count) {
                            onMap._Parsendes[o-1].gameObject.SetActive(false);
                        }
                    }
                    //战斗开始进行建立一个触发器
                    InsNavArea();
                    //修改表现门成点亮
                    _CloseAirwall_Door.SetActive(true);
                    //第一次进入副本地图 开启战斗音效
                    UnitySingleton<AudioManager>.Instance.PlayAllBGMs(AudioType.Fight);
                    Singleton<GlobalDatas>.Instance.PlayEffect(_BridgeON, false); //打开的音效
                    GameObject.Find("Player").GetComponent<PlayerController>().NoneEnemy = false;
                    //出现战斗时副本提示
                    Singleton<GlobalDatas>.Instance.InsTopText_Fun("<color=red>入口封闭</color>，<color=red>体力消耗『』</color>");
                    StartCoroutine(Singleton<GlobalDatas>.Instance.CloseTopText_Fun(2f));
                }
                //敌人皆为停止状态-进入战斗 
                StartCoroutine(EnemyFight(enemyClasses[i]));
            }
            // Disabling the trigger makes the fight start only once; it also ends the pool return
            // below for layer 11 objects.
            transform.GetComponent<BoxCollider>().enabled = false;
            MiniMapShow();
            //自动炮台的触发
            for (int o = 0; o < ABGunScript.Count; o++) {
                ABGunScript[o].Open = true;
            }
        } else if (other.gameObject.layer == 11) {
            ObjectPool.instance.Return(other.gameObject);
        }
    }

    /// <summary>
    /// 敌人触发战斗效果特写
    /// </summary>
    /// <param name="enemyClass"></param>
    /// <returns></returns>
    IEnumerator EnemyFight(EnemyClass enemyClass) {
        // Timeline per enemy: mark at 0 s, the enemy's effect at 0.5 s, Fight at 0.7 s.
        ObjectPool.instance.Get("QXPrefab/Mark", enemyClass.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        enemyClass.InsEffect_Fun(enemyClass.insEffect);
        yield return new WaitForSeconds(0.2f);
        enemyClass.Fight();
    }
    /// <summary>
    /// 合并关卡基础方块的网格
    /// </summary>
    /// <param name="tran"></param>
    public void MeshCombineFun(Transform tran) {
        MeshFilter[] filters = new MeshFilter[BaseBoxes.Count];
        for (int i = 0; i < BaseBoxes.Count; i++) {
            filters[i] = BaseBoxes[i].GetComponentInChildren<MeshFilter>();
        }
        CombineInstance[] combine = new CombineInstance[filters.Length];
        Material[] materials = new Material[filters.Length];
        // Multiplying by tran's world-to-local matrix keeps each box where it was once the
        // combined mesh sits under tran.
        Matrix4x4 matrix = tran.worldToLocalMatrix;
        for (int i = 0; i < filters.Length; i++) {
            MeshFilter filter = filters[i];
            MeshRenderer meshRenderer = filters[i].GetComponent<MeshRenderer>();
            if (meshRenderer == null) {
                continue;
            }
            combine[i].mesh = filter.sharedMesh;
            combine[i].transform = matrix * filter.transform.localToWorldMatrix;
            materials[i] = meshRenderer.sharedMaterial;
            // Each box object is removed once its mesh and matrix are copied, so BaseBoxes
            // positions must be read before this runs.
            Destroy(BaseBoxes[i].gameObject);
        }
        MeshFilter filter_mesh = tran.GetComponent<MeshFilter>();
        Mesh ModelMesh = new Mesh();
        ModelMesh.name = "ComMesh";
        filter_mesh.mesh = ModelMesh;
        // mergeSubMeshes false keeps one submesh per box, so submesh i draws with materials[i].
        ModelMesh.CombineMeshes(combine, false);

        MeshRenderer mesh_render = tran.GetComponent<MeshRenderer>();
        mesh_render.sharedMaterials = materials;
        mesh_render.enabled = true;
        // The floor collider shares the rendered mesh, so collision matches what is drawn.
        CollCombine.GetComponent<MeshCollider>().sharedMesh = ModelMesh;
    }

    public void CollCombineFun() {
        MeshFilter[] filters = new MeshFilter[Airwalls.Count];

        for (int i = 0; i < Airwalls.Count; i++) {
            // Walls that are gone, or that now have another parent, leave a null slot, which the
            // loop below skips.
            if (Airwalls[i] != null && Airwalls[i].parent == transform) {
                filters[i] = Airwalls[i].GetComponentInChildren<MeshFilter>();
            }
        }

        CombineInstance[] combine = new CombineInstance[filters.Length];

        Matrix4x4 matrix = AirWallCombine.worldToLocalMatrix;
        //按照关卡所含有的气墙内容区别于创建色块那些会被剔除 会重影 跟不上 所以按照气墙来区分处理
        for (int i = 0; i < filters.Length; i++) {
            if (filters[i] == null) {
                continue;
            }
            MeshFilter filter = filters[i];
            MeshRenderer meshRenderer = filters[i].GetComponent<MeshRenderer>();
            if (meshRenderer == null) {
                continue;
            }
            // The wall objects are destroyed after copying. Here the combined mesh goes only to a
            // MeshCollider, and no renderer is given it.
            combine[i].mesh = filter.sharedMesh;
            combine[i].transform = matrix * filter.transform.localToWorldMatrix;
            //去掉物体组件
            Destroy(filters[i].gameObject);
        }
        Mesh ColMesh = new Mesh();
        ColMesh.name = "CollCombined";
        ColMesh.CombineMeshes(combine, false);
        AirWallCombine.GetComponent<MeshCollider>().sharedMesh = ColMesh;
    }

    /// <summary>
    /// 生成可寻路区域
    /// </summary>
    public virtual void InsNavArea() {
        NavMeshSurface nms;
        // Reuses an existing NavMeshSurface. CollectObjects.Children limits the bake to geometry
        // under this room, and each call rebuilds it.
        if (transform.GetComponent<NavMeshSurface>() == null) {
            nms = gameObject.AddComponent<NavMeshSurface>();
            nms.collectObjects = CollectObjects.Children;
        } else {
            nms = gameObject.GetComponent<NavMeshSurface>();
            nms.collectObjects = CollectObjects.Children;
        }
        nms.BuildNavMesh();
    }

    /// <summary>
    /// 除去敌人
    /// </summary>
    /// <param name="enemy"></param>
    public virtual void RemoveEnemy(GameObject enemy) {
        // Counts the remaining enemies that are neither null nor in the DeadBody state; the
        // removed enemy is taken out first, so removing the last one gives 0.
        int index = 0;
        EnemyCon enemyCon = enemy.GetComponent<EnemyCon>();
        enemyClasses.Remove(enemyCon);
        for (int i = 0; i < enemyClasses.Count; i++) {
            if (enemyClasses[i] != null && !enemyClasses[i].Status(EnemyStatus.DeadBody)) {
                index++;
            }
        }
        // At zero every room's bridges open and each _Parsendes entry is shown again, the reverse
        // of the sealing in OnTriggerEnter.
        if (index == 0) {
            //互斥 出口的判断 需要上一级关闭才能使下级打开
            for (int c = 1; c <= onMap.smallcloseDic.Count; c++) {
                onMap.smallcloseDic[c].Fun_BridgesOF(true, onMap.smallcloseDic[c].Bridges);
                if (c <= onMap._Parsendes.Count) {
                    onMap._Parsendes[c - 1].gameObject.SetActive(true);
                }
            }
            //表现门成开启
            _CloseAirwall_Door.SetActive(false);
            //关闭炮台
            for (int o = 0; o < ABGunScript.Count; o++) {
                ABGunScript[o].Open = false;
            }
            UnitySingleton<AudioManager>.Instance.PlayAllBGMs(AudioType.other);   //关了 只剩点背景音乐
            Singleton<GlobalDatas>.Instance.PlayEffect(_BridgeOff, false);        //打开的音效
            GameObject.Find("Player").GetComponent<PlayerController>().NoneEnemy = true;
                                                                                  //出现战斗时副本提示
            Singleton<GlobalDatas>.Instance.InsTopText_Fun("<color=aqua>出口开启</color>，<color=aqua>不消耗体力『  』</color>");
            StartCoroutine(Singleton<GlobalDatas>.Instance.CloseTopText_Fun(2f));
        }
    }
    /// <summary>
    /// 桥梁开关处理
    /// </summary>
    /// <param name="of"></param>
    public virtual void Fun_BridgesOF(bool of, List<GameObject> games) {
        for (int i = 0; i < games.Count; i++) {
            // A bridge without an Animator gets one, and each uses this room's controller; Dis is
            // the opposite of of, so of true clears Dis.
            Animator animator = games[i].GetComponent<Animator>();
            if (animator == null) {                //只有处理是否被触发过的on  没有触发过的保持需要触发状态
                animator = games[i].AddComponent<Animator>();
            }
            animator.runtimeAnimatorController = ThisAnimator.runtimeAnimatorController;
            animator.SetBool("Dis", !of);
        }
    }

    public void InvokeNavArea(float val) {
        // Builds the NavMesh after val seconds, with the method called by name.
        Invoke("InsNavArea", val);
    }

    /// <summary>
    /// 副本入口处相关地图逻辑
    /// </summary>
    public void MiniMapShow() {
        // This room's background is shown at half alpha; neighbours keep their own alpha and only
        // turn white.
        MiniPointBg_sprite.color = new Color(1, 1, 1, .5f);
        MiniMap_obj.SetActive(true);
        // The first room of a line (NumIndex 0) reveals room 1 in all four directions. Any other
        // room reveals the next room in its direction along with that room's bridge, then the
        // previous room.
        if (NumIndex == 0) {
            for (int d = 0; d < 4; d++) {
                // A missing room at a line's end or an out-of-range index throws, and the catch
                // just skips it.
                try {
                    onMap.Dires[d, 1].MiniPointBg_sprite.color = new Color(1, 1, 1, onMap.Dires[d, 1].MiniPointBg_sprite.color.a);
                    onMap.Dires[d, 1].MiniMap_obj.SetActive(true);
                    onMap.Dires[d, 1].MiniBridge_obj.SetActive(true);
                } catch (System.Exception) { }
            }
        } else {
            MiniBridge_obj.SetActive(true);
            try {
                onMap.Dires[DirIndex, (NumIndex + 1)].MiniPointBg_sprite.color = new Color(1, 1, 1, onMap.Dires[DirIndex, (NumIndex + 1)].MiniPointBg_sprite.color.a);
                onMap.Dires[DirIndex, (NumIndex + 1)].MiniMap_obj.SetActive(true);
                onMap.Dires[DirIndex, (NumIndex + 1)].MiniBridge_obj.SetActive(true);
            } catch (System.Exception) { }
            try {
                if (NumIndex == 0) {
                    onMap.smallcloseDic[1].MiniPointBg_sprite.color = new Color(1, 1, 1, onMap.smallcloseDic[1].MiniPointBg_sprite.color.a);
                    onMap.smallcloseDic[1].MiniMap_obj.SetActive(true);
                } else {
                    onMap.Dires[DirIndex, (NumIndex - 1)].MiniPointBg_sprite.color = new Color(1, 1, 1, onMap.Dires[DirIndex, (NumIndex - 1)].MiniPointBg_sprite.color.a);
                    onMap.Dires[DirIndex, (NumIndex - 1)].MiniMap_obj.SetActive(true);
                }
            } catch (System.Exception) { }
        }
    }
}
