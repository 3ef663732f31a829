/*
 * Runs a turret that does nothing while Open is false. While it is true, the turret fires a scaled
 * laser prefab from its ShootPoint child every shootDis seconds. When freezeRotation is nonzero,
 * it also swings its yaw back and forth around the heading it had in Awake, pausing rotateDis
 * seconds at each end. The Stop coroutine shares isStop and toLeft with FixedUpdate: it halts
 * shooting and turning, then reverses the swing direction. When started, CheckThePlayer sets Open
 * once a second from the distance to the object named "Player", and the Hp setter destroys the
 * turret at zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoBarbetteScript : MonoBehaviour
{
    //炮塔子弹射速
    [Header("每次射击间隔")]
    public float shootDis = 0.2f;
    //炮塔攻击力
    [Header("攻击力")]
    public int attack = 5;
    //炮塔旋转角度
    [Header("炮塔旋转角度(0-360)")]
    public int freezeRotation;
    //炮塔旋转后停留时间
    [Header("旋转后停留间隔")]
    public int rotateDis = 2;
    /// <summary>
    /// Starts at 0, so the first fixed step after opening fires immediately.
    /// </summary>
    float shootTime;
    private int hp = 20;
    //0-180表示所处角度旋转
    int rotation = 0;
    //是否往左旋转
    private bool toLeft = true;
    //玩家位置
    private Transform player;
    //是否停止旋转
    private bool isStop = false;
    //炮塔旋转速度
    private int rotateSpeed = 30;
    //子弹
    private GameObject bullet;
    //射击点
    private Transform shootPoint;

    private float startRotation_Y;
    //炮台判断是否攻击玩家
    private bool open = false;
    /// <summary>
    /// The setter stores any value without clamping and destroys the object once hp drops to zero
    /// or below.
    /// </summary>
    public int Hp
    {
        get
        {
            return hp;
        }
        set
        {
            this.hp = value;
            if (hp <= 0)
            {
                Destroy(this.gameObject);
            }
        }
    }
    //是否开启炮塔模式
    public bool Open
    {
        get { return open; }
        set { open = value; }
    }
    private void Awake()
    {
        bullet = Resources.Load("GamePrefabs/PlayerBullet/RedLaserSmallOBJ") as GameObject;
        shootPoint = transform.Find("ShootPoint");
        // The yaw at wake-up is the centre of the swing; both end angles are measured from it.
        startRotation_Y = transform.eulerAngles.y;
    }
    private void Start()
    {
        player = GameObject.Find("Player").transform;
    }
    private void FixedUpdate()
    {
        if (!Open)
        {
            return;
        }
        if (freezeRotation != 0)
        {
            // Half the configured arc goes on each side, by integer division: freezeRotation 90
            // gives rotation 45, and 91 also gives 45.
            rotation = freezeRotation / 2;
        }
        if (!isStop)
        {
            if (shootTime <= 0)
            {
                Shoot();
                shootTime = shootDis;
            }
            else
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so the countdown runs in
                // physics time.
                shootTime -= Time.deltaTime;
            }

            if (rotation != 0)
            {
                int standAngle = 0;
                if (toLeft)
                {
                    transform.Rotate(Vector3.down * rotateSpeed * Time.deltaTime);
                    // The left end wraps into 0-360 to match eulerAngles: a start yaw of 30 with
                    // rotation 45 gives -15, which becomes 345.
                    standAngle = (int)(startRotation_Y - rotation);
                    if (standAngle < 0)
                    {
                        standAngle += 360;
                    }

                    // Within 3 degrees of the end the pause begins. The difference is truncated to
                    // an int, so a raw gap of 3.9 still counts as 3 and does not match.
                    if (Mathf.Abs((int)(transform.eulerAngles.y - standAngle)) < 3)
                    {
                        // Stop sets isStop before its first yield, so the next fixed step skips
                        // this block and the coroutine is not started twice for the same end.
                        StartCoroutine("Stop");
                    }
                    
                }
                else
                {
                    transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
                    // The right end wraps down: a start yaw of 350 with rotation 45 gives 395,
                    // which becomes 35.
                    standAngle = (int)(startRotation_Y + rotation);
                    if (standAngle >= 360)
                    {
                        standAngle -= 360;
                    }

                    if (Mathf.Abs((int)(transform.eulerAngles.y - standAngle)) < 3)
                    {
                        StartCoroutine("Stop");
                    }
                }
            }
        }
    }

    //射击
    void Shoot()
    {
        GameObject obj = Instantiate(bullet, shootPoint.position, shootPoint.rotation);
        // Each spawned bullet is shrunk to a fifth of its prefab size.
        obj.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        // The turret's attack value is passed as the first argument to the projectile's
        // InitBullet.
        obj.GetComponent<SciFiArsenal.SciFiProjectileScript>().InitBullet(attack, 30, 5, 0,true);
    }
    IEnumerator Stop()
    {
        // While this is true, FixedUpdate neither shoots nor rotates.
        isStop = true;
        yield return new WaitForSeconds(rotateDis);
        isStop = false;
        // Flipping the direction after the pause sends the next rotation toward the opposite end.
        if (toLeft)
        {
            toLeft = false;
        }
        else
        {
            toLeft = true;
        }
    }
    IEnumerator CheckThePlayer()
    {
        // With no player found, Open keeps its previous value.
        if (player != null)
        {
            if (Vector3.Distance(player.transform.position, transform.position) <= 30)
            {
                Open = true;
            }
            else
            {
                Open = false;
            }
        }
        yield return new WaitForSeconds(1);
        // Re-starting itself by name after the one-second wait turns this into a polling loop that
        // runs as long as the object lives.
        StartCoroutine("CheckThePlayer");
    }
}
