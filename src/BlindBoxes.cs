/*
 * A breakable box that opens once. It opens when the player collides with it while
 * PlayerController.OnSkill is true, or when any collider on layer 13 enters its trigger. Start
 * creates a floating hint; the player entering the trigger shows it and leaving hides it. Opening
 * rolls a random reward (a weapon prop, a supply prop or a pile of coins), removes the hint, plays
 * a sound and destroys the box.
 */
using UnityEngine;

public class BlindBoxes : MonoBehaviour
{
    public GameObject Sup_obj;
    public GameObject Wea_0bj;
    /// <summary>
    /// 随机效果音
    /// </summary>
    public AudioClip _OpenEffect;

    /// <summary>
    /// Set before Open() is called. Destroy only takes effect at the end of the frame, so without
    /// this flag a second collision or trigger event in the same frame could spawn a second reward.
    /// </summary>
    private bool IsOpen;//标记属性
    private WorldTxt _WorldTxt;
    #region 生命周期
    private void Start()
    {
        if (_WorldTxt == null)
        {
            // The hint is built only while _WorldTxt is still null and stays hidden until the
            // player walks into the trigger.
            _WorldTxt = Singleton<GlobalDatas>.Instance.InsWorldTxT(transform, Vector3.up * 2);
            _WorldTxt.ThisText.fontSize = 14;
            _WorldTxt.ThisText.text = "翻滚撞击或射击开启";
            _WorldTxt.gameObject.SetActive(false);
        }
        else { return; }
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Player" && collision.transform.GetComponent<PlayerController>().OnSkill)
        {//玩家撞击判断
            if (!IsOpen)
            {
                IsOpen = true; Open();
                collision.gameObject.GetComponent<PlayerState>().AddStruck(transform);//定义击打者为玩家,便于生成经验
                // Open() has already called Destroy(gameObject), but the object survives until the
                // end of the frame, so its ToggleBreak component can still be reached here.
                transform.GetComponent<ToggleBreak>().SwitchT(gameObject, 1000, 1f);
            }
        }
        else if (collision.contacts[0].normal.y != 0)
        {//地板判断
            Destroy(transform.GetComponent<Rigidbody>());
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 13)
        {//子弹判断
            if (!IsOpen)
            {
                IsOpen = true; Open();
                transform.GetComponent<ToggleBreak>().SwitchT(gameObject, 1000, 1f);
            }
        }
        else if (other.gameObject.tag == "Player")
        {
            _WorldTxt.TotheTarPoint();
            _WorldTxt.gameObject.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            _WorldTxt.gameObject.SetActive(false);
        }
    }
    #endregion
    /// <summary>
    /// 打开箱子
    /// </summary>
    private void Open()
    {
        // Half the time the box gives a prop and half the time coins. Inside the prop branch,
        // Range(0,4) != 0 picks a weapon 3 times in 4, so overall the odds are 37.5% weapon, 12.5%
        // supply and 50% coins.
        if (Random.Range(0, 2) == 0)
        {//奇偶概率
            GameObject Obj;
            if (Random.Range(0, 4) != 0)
            {//武器概率
                Obj = Instantiate(Wea_0bj, null, false);
                Obj.GetComponent<PropScript>().PropType = E_PropType.Weapon;
            }
            else
            {//道具概率
                Obj = Instantiate(Sup_obj, null, false);
                Obj.GetComponent<PropScript>().PropType = E_PropType.Supplies;
            }
            Vector3 point = transform.position;
            Obj.transform.position = point;
            string Id;
            switch (Obj.GetComponent<PropScript>().PropType)
            {
                case E_PropType.Weapon:
                    // The integer Random.Range excludes its maximum, so the id is first 3 to 8.
                    // Half the time it is then replaced by 18 to 20.
                    Id = Random.Range(3, 9).ToString();
                    Id = Random.Range(0, 2) == 0 ? Random.Range(18, 21).ToString() : Id;
                    break;
                case E_PropType.Supplies:
                    // Picks an id from 1 up to the number of entries in dicSupplies, both ends
                    // included.
                    Id = Random.Range(1, Singleton<CfgController>.Instance.dicSupplies.Count + 1).ToString();
                    break;
                default:
                    Id = "1";
                    break;
            }
            Obj.GetComponent<PropScript>().PropId = Id;
        }
        else
        {
            // Spawns 5 to 50 coins (the upper bound is exclusive), all at the box position.
            int num = Random.Range(5, 51);
            for (int i = 0; i < num; i++)
            {//若没有获得武器则随机生成金币
                ObjectPool.instance.Get("ObjectMap/EnemyMoney", transform.position, Quaternion.identity);
            }
        }
        if (_WorldTxt != null) { Destroy(_WorldTxt.gameObject); }
        Singleton<GlobalDatas>.Instance.PlayEffect(_OpenEffect, false);
        Destroy(gameObject);//销毁箱子
    }
}
