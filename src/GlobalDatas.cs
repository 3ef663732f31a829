/*
 * Shared helper singleton that spawns screen-space UI widgets, plays sound effects and offers
 * mesh, raycast and particle utilities. Each UI spawn method goes through InsQXString_Fun, which
 * first makes sure the overlay canvas exists and then either takes a pooled prefab or instantiates
 * one from Resources under it. Widgets are placed by converting a world point to screen
 * coordinates. The two top texts and the danger image are created once and reused by switching
 * them active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalDatas : Singleton<GlobalDatas>
{
    public Problem_Str AllProblem_Str;
    /// <summary>
    /// Overlay canvas for every spawned widget; if unassigned or destroyed, InsQXString_Fun finds
    /// or creates it.
    /// </summary>
    public GameObject HPslider_Canvas;
    public GameObject AudioEffect_obj;

    #region

    public bool IsLoView; //硬件过低无明暗

    public bool IsReData = true; //是否读取数据
    #endregion

    //是否读取战斗天空
    bool _isNightSky;

    public bool IsNightSky
    {
        get
        {
            // The saved Close value, floored at 1, falls into bands of four: 1–4 is band 1, 5–8
            // band 2, 9–12 band 3, above 12 band 4; e.g. 7 gives band 2 and so a night sky.
            int val = Mathf.Max(1, PlayerPrefs.GetInt("Close"));
            if (val <= 4)
                val = 1;
            else if (val <= 8)
                val = 2;
            else if (val <= 12)
                val = 3;
            else
                val = 4;
            // Band 4 assigns nothing, so the getter returns whatever the field last held, false if
            // nothing set it yet.
            if (val == 1)
                _isNightSky = false;
            else if (val == 2)
                _isNightSky = true;
            else if (val == 3)
                _isNightSky = false;
            return _isNightSky;
        }
    }

    /// <summary>
    /// Returns the first active object with this name, or a new empty root object with that name.
    /// </summary>
    public virtual GameObject FindCreate(string name)
    {
        GameObject o = GameObject.Find(name);
        if (o == null)
        {
            o = new GameObject(name);
            return o;
        }
        else
        {
            return o;
        }
    }

    /// <summary>
    /// Single cached instances for the centred and right-hand top messages; the close methods only
    /// deactivate them.
    /// </summary>
    GameObject _TopText;
    GameObject _TopRText;
    /// <summary>
    /// 插入文本
    /// </summary>
    /// <param name="Val"></param>
    /// <param name="color"></param>
    /// <param name="size"></param>
    /// <param name="point"></param>
    public GameObject InsValue(string Val, Color color, int size, Vector3 point,Color outcolor)
    {
        // Pooled, so repeated numbers reuse objects; the screen position is set once here and the
        // world point is stored on the component.
        GameObject obj = InsQXString_Fun("WorldTxTUP", true);
        obj.transform.position = Camera.main.WorldToScreenPoint(point);
        WorldTxTUp worldTxt = obj.GetComponent<WorldTxTUp>();
        worldTxt.GetText.text = Val;
        worldTxt.GetText.color = color;
        worldTxt.GetText.fontSize = size;
        worldTxt.GetOutline.effectColor = outcolor;
        worldTxt._WorldPoint = point;
        return obj;
    }

    //插入上升文字
    public GameObject InsWorldTxtUP_Fun(WorldTxtDatas wdatas, Vector3 point)
    {
        GameObject obj = InsQXString_Fun("WorldTxTUP", true);
        obj.transform.position = Camera.main.WorldToScreenPoint(point);
        WorldTxTUp worldTxt = obj.GetComponent<WorldTxTUp>();
        worldTxt.SetWTDatas_Fun(wdatas);
        worldTxt._WorldPoint = point;
        return obj;
    }

    /// <summary>
    /// 血滑块
    /// </summary>
    public GameObject InsSlider(float maxval,Transform t,Vector3 offset)
    {
        // Not pooled: each call instantiates a new slider, which starts full because maximum and
        // value are both maxval.
        GameObject obj = InsQXString_Fun("WordSlider", false);
        SliderCon slider = obj.GetComponent<SliderCon>();
        slider.ThisSlider.maxValue = maxval;
        slider.ThisSlider.value = maxval;
        slider.Target = t;
        slider.Offset = offset;
        return obj;
    }

    public int GetEnumLen<T>(T t)
    {
        // Counts the names of t's runtime enum type, e.g. three members give 3; a null t or a
        // non-enum type throws.
        return Enum.GetNames(t.GetType()).Length;
    }

    public void EffectSize_Fun(Transform t,float val)
    {
        ParticleSystem[] t_ps = t.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in t_ps)
        {
            // Sets an absolute uniform scale on each particle system's transform, replacing its
            // previous local scale.
            item.transform.localScale =new Vector3(val,val ,val);
        }
    }

    public virtual Mesh MeshComb_Fun(Transform tran)
    {
        // Searches tran as well as its children, so tran's own mesh is included if it has a
        // renderer, and is then replaced by the combined mesh.
        MeshFilter[] meshFilters = System.Array.FindAll(tran.GetComponentsInChildren<MeshFilter>(), f => f.GetComponent<MeshRenderer>() != null);
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];
        Material[] t_mater = new Material[meshFilters.Length];
        Matrix4x4 MyMatrix = tran.worldToLocalMatrix;
        for (int i = 0; i < meshFilters.Length; i++)
        {
            MeshFilter mf = meshFilters[i];
            MeshRenderer mr = meshFilters[i].GetComponent<MeshRenderer>();
            if (mr == null)
            {
                continue;
            }
            combine[i].mesh = mf.sharedMesh;
            // Moves each source from world space into tran's local space so the result lines up
            // when tran draws it.
            combine[i].transform = MyMatrix * mf.transform.localToWorldMatrix;
            t_mater[i] = mr.sharedMaterial;
        }

        MeshFilter myMeshFilter = tran.GetComponent<MeshFilter>();
        if (myMeshFilter == null)
        {
            myMeshFilter = tran.gameObject.AddComponent<MeshFilter>();
        }
        Mesh m = new Mesh();
        m.name = "ComMesh";
        myMeshFilter.mesh = m;
        // mergeSubMeshes is false, so each source becomes its own submesh (its submesh 0 only),
        // matched by index to its first shared material in t_mater.
        m.CombineMeshes(combine, false);

        MeshRenderer mItemRenderer = tran.GetComponent<MeshRenderer>();
        if (mItemRenderer == null)
        {
            mItemRenderer = tran.gameObject.AddComponent<MeshRenderer>();
        }
        mItemRenderer.sharedMaterials = t_mater;
        mItemRenderer.enabled = true;
        return m;
    }

    public float RayDownY_Fun(Vector3 start,float dis,int layer)
    {
        RaycastHit hit;
        // layer is a layer mask, so a caller wanting layer 8 passes 1 << 8, not 8.
        if (Physics.Raycast(new Ray(start, Vector3.down), out hit, dis, layer))
        {
            return hit.point.y;
        }
        return -99;
    }

    /// <summary>
    /// 世界ui文字
    /// </summary>
    /// <param name="tran">父级</param>
    /// <param name="offset">偏移</param>
    /// <returns></returns>
    public WorldTxt InsWorldTxT(Transform tran, Vector3 offset)
    {
        GameObject obj = InsQXString_Fun("WorldTxT", false);
        obj.transform.position = Camera.main.WorldToScreenPoint(tran.position + offset);
        WorldTxt WT = obj.GetComponent<WorldTxt>();
        WT.Target = tran;
        WT.Offset = offset;
        return WT;
    }
    /// <summary>
    /// 插入头像
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public WorldSir InsWorldSir(Transform tran, Vector3 offset)
    {
        GameObject obj = InsQXString_Fun("WorldSir", false);
        obj.transform.position = Camera.main.WorldToScreenPoint(tran.position + offset);
        WorldSir WT = obj.GetComponent<WorldSir>();
        WT.Target = tran;
        WT.Offset = offset;
        return WT;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clip"></param>
    public void PlayEffect(AudioClip clip, bool isloop = false)
    {
        if (clip != null)
        {
            // Unity's bool test is also false for a destroyed object, so a destroyed holder is
            // rebuilt with a fresh AudioEffectCon.
            if (!AudioEffect_obj || AudioEffect_obj == null)
            {
                AudioEffect_obj = new GameObject("AudioEffect_obj");
                AudioEffect_obj.AddComponent<AudioEffectCon>();
            }
            AudioEffect_obj.GetComponent<AudioEffectCon>().PlayClip_Fun(clip, isloop);
        }
    }

    public void StopEffect(AudioClip clip, bool isloop)
    {
        if (clip != null)
        {
            if (!AudioEffect_obj || AudioEffect_obj == null)
            {
                AudioEffect_obj = new GameObject("AudioEffect_obj");
                AudioEffect_obj.AddComponent<AudioEffectCon>();
            }
            AudioEffect_obj.GetComponent<AudioEffectCon>().StopClip_Fun(clip, isloop);
        }
    }
    /// <summary>
    /// 插入顶部文本
    /// </summary>
    /// <param name="str"></param>
    public void InsTopText_Fun(string str)
    {
        if (_TopText && _TopText != null)
        {
            _TopText.gameObject.SetActive(true);
        }
        else
        {
            _TopText = InsQXString_Fun("WorldTxT", false);
        }
        // Screen.width / 2 is integer division; on 1920x1080 this places the text at (960, 900).
        _TopText.GetComponent<RectTransform>().position = new Vector2(Screen.width / 2, Screen.height / 1.2f);
        WorldTxt worldTxt = _TopText.GetComponent<WorldTxt>();
        worldTxt.ThisText.text = str;
        worldTxt.ThisText.fontSize = 22;
    }

    /// <summary>
    /// Hides the message after t seconds only when run as a coroutine; it deactivates rather than
    /// destroys, so the next InsTopText_Fun reactivates the same object.
    /// </summary>
    public IEnumerator CloseTopText_Fun(float t)
    {
        yield return new WaitForSeconds(t);
        if (_TopText && _TopText != null)
        {
            _TopText.SetActive(false);
        }
    }

    public void InsTopRText_Fun(string str)
    {
        if (_TopRText && _TopRText != null)
        {
            _TopRText.gameObject.SetActive(true);
        }
        else
        {
            _TopRText = InsQXString_Fun("WorldTxT", false);
        }
        WorldTxt worldTxt = _TopRText.GetComponent<WorldTxt>();
        worldTxt.ThisText.text = str;
        worldTxt.ThisText.fontSize = 22;
        worldTxt.ThisText.color = new Color(1, 0.5f, 0, 1);
        worldTxt.ThitOut.effectColor = new Color(1, 0.2f, 0, 1);
        // A pivot x of 1.05 puts the text's right edge just left of its anchor, so it extends
        // leftward from the corner position set below.
        worldTxt.ThisText.GetComponent<RectTransform>().pivot = new Vector2(1.05f, 0.5f);
        worldTxt.ThisText.GetComponent<RectTransform>().localPosition = Vector2.zero;
        worldTxt.ThisAinma.enabled = true;
        _TopRText.GetComponent<RectTransform>().position = new Vector2(Screen.width / 1.07f, Screen.height / 1.05f);
    }

    public void CloseTopRText_Fun()
    {
        if (_TopRText && _TopRText != null)
        {
            _TopRText.SetActive(false);
        }
    }

    //危险
    GameObject _DangerImg;

    public void ShowDangers_Fun(bool isloop)
    {
        if (_DangerImg == null)
        {
            _DangerImg = InsQXString_Fun("WorldImg", false);
        }
        WorldImg worldImg = _DangerImg.GetComponent<WorldImg>();
        worldImg.ThisAnima.enabled = true;
        // Deactivating and reactivating resets the Animator by default, so the banner animation
        // restarts on every call before Isloop is set.
        _DangerImg.SetActive(false);
        _DangerImg.SetActive(true);
        worldImg.ThisAnima.SetBool("Isloop", isloop);
    }

    /// <summary>
    /// 特效提示
    /// </summary>
    /// <param name="Tpoint"></param>
    /// <param name="t"></param>
    /// <param name="color"></param>
    public Transform AttackPointTips_Fun(Vector3 Tpoint, float t, Color color)
    {
        // Its ReEffect returns this pooled tip to the pool after t seconds; every child particle
        // system is tinted with color.
        GameObject Tipsobj = ObjectPool.instance.Get("QXPrefab/AttackPre/AttackPointTips", Tpoint, Quaternion.identity);
        Tipsobj.GetComponent<ReEffect>().timer = t;
        ParticleSystem[] pss = Tipsobj.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in pss)
        {
            item.startColor = color;
        }
        return Tipsobj.transform;
    }

    GameObject InsQXString_Fun(string inQXobj, bool isredo)
    {
        // Builds the canvas only when the field is empty or destroyed; a found object that already
        // has a Canvas is kept as is, while a new one gets sortingOrder -1, under overlay canvases
        // at the default 0, and scales from an 800x600 reference.
        if (!HPslider_Canvas || HPslider_Canvas == null)
        {
            HPslider_Canvas = FindCreate("HPslider_Canvas");
            if (HPslider_Canvas.GetComponent<Canvas>() == null)
            {
                HPslider_Canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
                HPslider_Canvas.GetComponent<Canvas>().sortingOrder = -1;
                HPslider_Canvas.AddComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                HPslider_Canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800, 600);
            }
        }
        GameObject _Go;
        if (isredo)
        {
            // Pooled widgets spawn parked at y = -99 and are reparented keeping world transform,
            // so their scale is reset to one; callers then set the real position.
            _Go = ObjectPool.instance.Get("QXPrefab/" + inQXobj, new Vector3(0, -99, 0), Quaternion.identity);
            _Go.transform.parent = HPslider_Canvas.transform;
            _Go.transform.localScale = Vector3.one;
        }
        else
        {
            _Go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GamePrefabs/QXPrefab/" + inQXobj), HPslider_Canvas.transform, false);
        }
        return _Go;
    }
}
