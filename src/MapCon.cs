/*
 * Sets up the level map when the object wakes. It picks the level config by the number saved under
 * the "Close" PlayerPrefs key, builds map data and bridges, and creates the shared audio effect
 * object. It then activates the player, keeps it across scene loads and tunes its point light.
 * OnEnable relinks the player's touch input, and LogCloseID writes the level id into a corner
 * text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

public class MapCon : MapClass {
    [System.NonSerialized]
    public WorldTxt LogIDtxt;//关卡信息

    private void Awake() {
        // The default cube is spawned far below the scene at y -99 and destroyed at the end of
        // Awake, so it exists only while the map is built.
        OriCube_obj = Instantiate(Resources.Load<GameObject>("GamePrefabs/ObjectMap/DefaultCube"), new Vector3(0, -99, 0), Quaternion.identity);
        if (PlayerPrefs.HasKey("Close")) {
            // A saved number with no config entry, where ReadClose returns null, falls back to
            // level "1".
            Close = Singleton<CfgController>.Instance.ReadClose(PlayerPrefs.GetInt("Close").ToString());
            if (Close == null) {
                Close = Singleton<CfgController>.Instance.ReadClose("1");
            }
        } else {
            Close = Singleton<CfgController>.Instance.ReadClose("1");
            PlayerPrefs.SetInt("Close", 1);
        }
        SetMapData(out MapData);
        GetMapData(ReMapIDs());
        BuildBridge();
        //创建音效组件对象
        GameObject Audiocen = new GameObject("AudioEffect_obj");
        Singleton<GlobalDatas>.Instance.AudioEffect_obj = Audiocen;
        Singleton<GlobalDatas>.Instance.AudioEffect_obj.AddComponent<AudioEffectCon>();
        Rota(new Vector3(0, 45, 0));
        Playerobj.SetActive(true);
        // The player survives scene loads, which is why OnEnable may have to find it again by the
        // name Player.
        DontDestroyOnLoad(Playerobj);
        SetPlayerLight_Fun();
        Destroy(OriCube_obj);
    }

    private void OnEnable() {
        if (Playerobj == null) {
            Playerobj = GameObject.Find("Player");
        }
        Playerobj.GetComponent<PlayerController>().GetEasyTouch();
    }

    void SetPlayerLight_Fun() {
        // Any exception, such as a missing PlayerController or child Light, is swallowed and the
        // light stays as it was; night gets range 50, intensity 6, day range 100, intensity 1.2.
        try {
            Playerobj.GetComponent<PlayerController>().SetPointLight(true);
            Light _Light = Playerobj.GetComponentInChildren<Light>();
            if (Singleton<GlobalDatas>.Instance.IsNightSky) {
                _Light.range = 50;
                _Light.intensity = 6;
            } else {
                _Light.range = 100;
                _Light.intensity = 1.2f;
            }
            _Light.type = LightType.Point;
            _Light.shadows = LightShadows.Hard;
        } catch (System.Exception) { }
    }

    /// <summary>
    /// 顶部显示场景副本序号
    /// </summary>
    /// <param name="id"></param>
    public void LogCloseID(string id) {
        // Created once and pinned to the bottom-left corner with no follow target; later calls
        // only swap the text, so id "3" shows "[ 3 ]".
        if (LogIDtxt == null) {                                               //顶部字体信息
            LogIDtxt = Singleton<GlobalDatas>.Instance.InsWorldTxT(transform, Vector3.zero);
            LogIDtxt.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            LogIDtxt.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            LogIDtxt.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            LogIDtxt.ThisText.GetComponent<RectTransform>().pivot = Vector2.zero;
            LogIDtxt.Target = null;
        }
        LogIDtxt.ThisText.text = "[ " + id + " ]";
    }

}
