/*
 * Runs an orbit camera that follows a target at CameraDistence and turns when the player drags in
 * the upper-right quarter of the screen. It zooms by scroll wheel or by a two-finger pinch in the
 * upper-left quarter, shakes, and fades meshes that block the view of a target. OnGUI records
 * input into IsDrag and MouseEnd, and CameraFree, called each fixed step, turns these into
 * DeltAngle and a position. Angles and zoom are saved to PlayerPrefs and restored by startFree,
 * which sets Target and so must run first.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CameraClass : MonoBehaviour
{
    public CameraStatus cameraStatus;

    private float PI = 3.14159f;

    public float CameraDistence = 20;

    public Transform Target;

    /// <summary>
    /// Objects made transparent by ViewTarget, each mapped to its original material array so it can
    /// be restored.
    /// </summary>
    public Dictionary<GameObject, Material[]> Alphaobjs = new Dictionary<GameObject, Material[]>();

    public Material alphaMat;

    #region 镜头操作相关

    private Vector2 MouseStart;
    private Vector2 MouseEnd;

    private bool IsDrag = false;

    /// <summary>
    /// Camera pitch (x) and yaw (y) in degrees; pitch is kept between 0 and 90 while dragging.
    /// </summary>
    private Vector3 DeltAngle;

    private float delt;
    private float deltz;
    #endregion
    /// <summary>
    /// 镜头跟随以及自由镜头处理
    /// </summary>
    /// <param name="isStart"></param>
    public void CameraFree(bool isStart)
    {
        if (!isStart)
        {
            // MouseStart takes the previous MouseEnd, so each delta is the movement since the last
            // call.
            MouseStart = MouseEnd;
            if (IsDrag)
            {
                MouseEnd = Input.mousePosition;

                //判断为右上角，否则禁止操作
                if (MouseEnd.y < Screen.height - Screen.height / 2 || MouseEnd.x < Screen.width / 2)
                {
                    // A drag that leaves the upper-right quarter is cancelled, and the camera
                    // returns to following.
                    MouseEnd = MouseStart;
                    IsDrag = false;
                }
                else
                {
                    // The larger axis wins: 70 px of horizontal movement adds 10 degrees of yaw,
                    // and 70 px upward subtracts 10 degrees of pitch.
                    if (IsMouseX(MouseEnd.x - MouseStart.x, MouseEnd.y - MouseStart.y))
                    {
                        DeltAngle.y += (MouseEnd.x - MouseStart.x) / 7;
                    }
                    else
                    {
                        DeltAngle.x -= (MouseEnd.y - MouseStart.y) / 7;
                        if (DeltAngle.x > 90 || DeltAngle.x < 0)
                        {
                            if (DeltAngle.x > 90)
                            {
                                DeltAngle.x = 90;
                            }
                            else
                            {
                                DeltAngle.x = 0;
                            }
                        }
                    }
                }

            }
        }

        // Angles are saved on every call, so the last view survives a restart.
        PlayerPrefs.SetFloat("DeltAngleX", DeltAngle.x);
        PlayerPrefs.SetFloat("DeltAngleY", DeltAngle.y);
        //构造镜头角度
        transform.localEulerAngles = DeltAngle;
        // Angles are read back after Unity normalises them to 0 to 360, then converted to radians.
        delt = transform.localEulerAngles.y * PI / 180;
        deltz = transform.localEulerAngles.x * PI / 180;

        if (!IsDrag)
        {
            //镜头跟随
            Vector3 s = Camera.main.WorldToScreenPoint(Target.position);
            Vector3 s2 = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            // Following starts only when the target's screen point is more than a tenth of the
            // screen height from the centre, which is 108 px on a 1080 px screen.
            if ((s - s2).magnitude > Screen.height / 10)
            {
                SetStatus(CameraStatus.Folling);
                // The orbit offset is D × (−sin yaw × cos pitch, sin pitch, −cos yaw × cos pitch).
                // With D 20, yaw 0 and pitch 30 it is (0, 10, −17.32), behind and above the
                // target. Each step closes 2 × fixedDeltaTime of the gap, which is 4% at a 0.02 s
                // step.
                Vector3 dir = Target.position + new Vector3(-CameraDistence * Mathf.Sin(delt) * Mathf.Cos(deltz), CameraDistence * Mathf.Sin(deltz), -CameraDistence * Mathf.Cos(delt) * Mathf.Cos(deltz)) - transform.position;
                transform.Translate(dir * 2 * Time.fixedDeltaTime, Space.World);
            }
        }
        else
        {
            SetStatus(CameraStatus.FreeAngle);
            // While dragging, the camera snaps straight to the orbit position instead of easing
            // toward it.
            transform.position = Target.position + new Vector3(-CameraDistence * Mathf.Sin(delt) * Mathf.Cos(deltz), CameraDistence * Mathf.Sin(deltz), -CameraDistence * Mathf.Cos(delt) * Mathf.Cos(deltz));
        }

    }


    private void OnGUI()
    {
        // Input is handled only while IsLoView is set.
        if (Singleton<GlobalDatas>.Instance.IsLoView)
        {
            if (Event.current.type == EventType.MouseDown)
            {
                // Pressing sets MouseEnd to the press point, so the first drag delta starts there.
                MouseEnd = Input.mousePosition;
            }

            if (Event.current.type == EventType.MouseDrag)
            {
                // A pinch handled by MapScale does not count as a drag.
                if (MapScale())
                {
                    return;
                }
                IsDrag = true;

            }


            if (Event.current.type == EventType.MouseUp)
            {

                IsDrag = false;
                cameraStatus = CameraStatus.Folling;
            }
            if (Event.current.type == EventType.ScrollWheel)
            {
                // Scrolling up lowers the orthographic size or field of view by 1, and scrolling
                // down raises it; the new value is saved.
                if (Input.mouseScrollDelta.y > 0)
                {
                    if (GetComponent<Camera>().orthographic)
                    {
                        GetComponent<Camera>().orthographicSize -= 1;
                        PlayerPrefs.SetFloat("DeltOsize", GetComponent<Camera>().orthographicSize);
                    }
                    else
                    {
                        GetComponent<Camera>().fieldOfView -= 1;
                        PlayerPrefs.SetFloat("DeltFsize", GetComponent<Camera>().fieldOfView);
                    }

                }
                else if (Input.mouseScrollDelta.y < 0)
                {
                    if (GetComponent<Camera>().orthographic)
                    {
                        GetComponent<Camera>().orthographicSize += 1;
                        PlayerPrefs.SetFloat("DeltOsize", GetComponent<Camera>().orthographicSize);
                    }
                    else
                    {

                        GetComponent<Camera>().fieldOfView += 1;
                        PlayerPrefs.SetFloat("DeltFsize", GetComponent<Camera>().fieldOfView);
                    }
                }
            }

        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// 自由镜头开始
    /// </summary>
    public void startFree()
    {
        // IsDrag is held true only for the CameraFree(true) call below, so the camera snaps to its
        // orbit position; isStart skips mouse handling.
        IsDrag = true;
        if (PlayerPrefs.HasKey("DeltAngleX") && PlayerPrefs.HasKey("DeltAngleY"))
        {
            DeltAngle.x = PlayerPrefs.GetFloat("DeltAngleX");
            DeltAngle.y = PlayerPrefs.GetFloat("DeltAngleY");
            if (GetComponent<Camera>().orthographic)
            {
                // Restored zoom is at least 10, which also covers a missing saved value, read as
                // 0.
                GetComponent<Camera>().orthographicSize = Mathf.Max(10, PlayerPrefs.GetFloat("DeltOsize"));
            }
            else
            {
                GetComponent<Camera>().fieldOfView = Mathf.Max(10, PlayerPrefs.GetFloat("DeltFsize"));
            }
        }
        else
        {
            // With no saved angles, a fixed drag from (100, 400) to (100, 100) sets the default
            // view: pitch −(100 − 400)/7 ≈ 42.9 degrees and yaw 0.
            MouseStart = new Vector2(100, 400);
            MouseEnd = new Vector2(100, 100);

            DeltAngle.x -= (MouseEnd.y - MouseStart.y) / 7;
            DeltAngle.y += (MouseEnd.x - MouseStart.x) / 7;

            PlayerPrefs.SetFloat("DeltOsize", GetComponent<Camera>().orthographicSize);
            PlayerPrefs.SetFloat("DeltFsize", GetComponent<Camera>().fieldOfView);
        }
        // Target is found by the object name Player, and CameraFree needs it set.
        Target = GameObject.Find("Player").transform;
        CameraFree(true);
        IsDrag = false;


    }
    /// <summary>
    /// 是否X反转镜头相机
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    private bool IsMouseX(float x, float y)
    {
        // Returns true only when horizontal movement is strictly larger; equal movement counts as
        // vertical.
        if (x < 0)
        {
            x = Mathf.Abs(x);
        }
        if (y < 0)
        {
            y = Mathf.Abs(y);
        }

        if (x > y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Squared finger spread from the previous pinch call, kept across gestures.
    /// </summary>
    private float LastGaps;
    private bool MapScale()
    {
        if (Input.touchCount != 2)
            return false;

        Touch oneFinger = Input.GetTouch(0);
        Touch twoFinger = Input.GetTouch(1);
        // Both touches must be in the upper-left quarter; touch y is measured from the bottom of
        // the screen.
        if (oneFinger.position.x > Screen.width / 2 || twoFinger.position.x > Screen.width / 2)
        {
            return false;
        }

        if (oneFinger.position.y < Screen.height / 2 || twoFinger.position.y < Screen.height / 2)
        {
            return false;
        }

        var gaps = (twoFinger.position - oneFinger.position).sqrMagnitude;
        // Spreading the fingers raises the orthographic size or field of view by 1 per call, and
        // pinching lowers it. Returning true tells OnGUI the gesture was used.
        if (gaps > LastGaps)
        {
            if (GetComponent<Camera>().orthographic)
            {
                GetComponent<Camera>().orthographicSize += 1;
                PlayerPrefs.SetFloat("DeltOsize", GetComponent<Camera>().orthographicSize);
            }
            else
            {
                GetComponent<Camera>().fieldOfView += 1;
                PlayerPrefs.SetFloat("DeltFsize", GetComponent<Camera>().fieldOfView);
            }

        }
        else if (gaps < LastGaps)
        {
            if (GetComponent<Camera>().orthographic)
            {
                GetComponent<Camera>().orthographicSize -= 1;
                PlayerPrefs.SetFloat("DeltOsize", GetComponent<Camera>().orthographicSize);
            }
            else
            {
                GetComponent<Camera>().fieldOfView -= 1;
                PlayerPrefs.SetFloat("DeltFsize", GetComponent<Camera>().fieldOfView);
            }
        }
        LastGaps = gaps;
        return true;

    }

    private float ShankeTimer;
    /// <summary>
    /// Shakes the position for timer seconds with strength range on x and y, vibrato 10 and
    /// randomness 90. ShankeTimer mirrors the duration so ShankEnd can restore following.
    /// </summary>
    public virtual void CameraShanke(float range = 0.5f, float timer = 0.5f)
    {
        SetStatus(CameraStatus.Shanke);
        this.ShankeTimer = timer;
        transform.DOShakePosition(timer, new Vector3(range, range, 0), 10, 90, false);
    }

    public virtual void ShankEnd()
    {
        // Ticks down by fixedDeltaTime per call, matching FixedUpdate; at 0 or below the status
        // returns to following.
        ShankeTimer -= Time.fixedDeltaTime;

        if (ShankeTimer <= 0)
        {
            SetStatus(CameraStatus.Folling);
        }
    }

    /// <summary>
    /// Turning it on puts the camera into Chronos status, and turning it off returns it to
    /// following.
    /// </summary>
    public virtual void Chronos(bool Ison)
    {
        if (!Ison)
        {
            SetStatus(CameraStatus.Folling);
        }
        else
        {
            SetStatus(CameraStatus.Chronos);
        }

    }


    #region 表功能相关

    /// <summary>
    /// 设置相机运行状态
    /// </summary>
    /// <param name="cs"></param>
    public virtual void SetStatus(CameraStatus cs)
    {
        cameraStatus = cs;
    }

    /// <summary>
    /// 返回状态
    /// </summary>
    /// <param name="cs"></param>
    /// <returns></returns>
    public virtual bool Status(CameraStatus cs)
    {
        if (cameraStatus == cs)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 遮盖物体透明
    /// </summary>
    /// <param name="target"></param>
    public virtual void ViewTarget(Transform target)
    {
        if (target != null)
        {
            //从镜头发射位置并与目标进行碰撞计算，将会把碰撞到的物体排成一个数组，然后进行透明处理
            Vector3 targetvec = target.GetComponent<Collider>().bounds.center;
            Vector3 vec = targetvec - transform.position;
            Ray ray = new Ray(transform.position, vec);
            // The ray runs from the camera to the target's collider centre and skips layers 8 and
            // 5; hits are sorted nearest first.
            RaycastHit[] res = Physics.RaycastAll(ray, (targetvec - transform.position).magnitude, ~(1 << 8 | 1 << 5));
            System.Array.Sort(res, (a, b) => a.distance.CompareTo(b.distance));
            if (res.Length != 0)
            {
                Debug.DrawLine(ray.origin, res[0].point, Color.yellow);
                for (int i = 0; i < res.Length; i++)
                {
                    if (res[i].transform != target)
                    {
                        if (res[i].transform.GetComponent<MeshRenderer>() != null)
                        {
                            // Each blocking mesh is stored once with its current materials, and
                            // every material slot is replaced with alphaMat.
                            if (!Alphaobjs.ContainsKey(res[i].transform.gameObject))
                            {
                                Alphaobjs.Add(res[i].transform.gameObject, res[i].transform.GetComponent<MeshRenderer>().materials);
                                Material[] m = new Material[res[i].transform.GetComponent<MeshRenderer>().materials.Length];
                                for (int n = 0; n < m.Length; n++)
                                {
                                    m[n] = alphaMat;
                                }
                                res[i].transform.GetComponent<MeshRenderer>().materials = m;
                            }
                        }
                    }
                    else
                    {
                        // Only when the nearest hit is the target itself are all stored objects
                        // restored and the map cleared. Until then, faded objects stay faded even
                        // after they stop blocking. Destroyed objects are skipped.
                        if (i == 0 && res[i].transform == target)
                        {
                            foreach (KeyValuePair<GameObject, Material[]> child in Alphaobjs)
                            {
                                if (child.Key != null)
                                {
                                    child.Key.GetComponent<MeshRenderer>().materials = child.Value;
                                }
                            }
                            Alphaobjs.Clear();
                            break;
                        }
                    }
                }
            }
        }
    }

    #endregion

}
