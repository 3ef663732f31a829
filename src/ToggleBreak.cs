/*
 * Breakable prop that swaps itself for a fractured copy when hit. Collisions and triggers both go
 * to SwitchT, whose breakType case decides whether the hit breaks it and with what force;
 * projectiles on layer 13 are exploded and pooled by ReBullect. On breaking it shows the copy at
 * its own pose, plays a sound, hides itself, destroys itself and the copy 2 s later and calls
 * InvokeNavArea on a SmallClose parent.
 */
using UnityEngine;

public class ToggleBreak : MonoBehaviour
{
    public GameObject BreakObj;
    public Transform ModelScale;
    public BreakType breakType;
    public bool IsDestroy;//是否可以取代
    public AudioClip _BBAudio;
    GameObject _BreakObj;

    private void OnCollisionEnter(Collision collision)
    {
        SwitchT(collision.gameObject);
        // A replaceable piece hit by a bridge removes every sibling at exactly its x and z, then
        // itself; Destroy takes effect at frame end, so the child count stays stable during the
        // loop.
        if (IsDestroy && collision.transform.tag == "Bridges")
        {
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (transform.parent.GetChild(i).position.x == transform.position.x && transform.parent.GetChild(i).position.z == transform.position.z)
                {
                    if (transform.parent.GetChild(i) != transform)
                        Destroy(transform.parent.GetChild(i).gameObject);
                }
            }
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        SwitchT(other.gameObject);
    }

    public void SwitchT(GameObject obj, float Power = 0, float scalOne = 1)
    {
        switch (breakType)
        {
            case BreakType.Null:
                // Null: a projectile is consumed without breaking the prop; anything else breaks
                // it with no force.
                if (ReBullect(obj))
                    return;
                break;
            case BreakType.Do:
                // Do: breaks only when called with this object itself; other hitters just have
                // projectiles recycled.
                if (obj != gameObject)
                {
                    ReBullect(obj);
                    return;
                }
                break;
            case BreakType.OnSkillm:
                if ((obj.tag == "Player" && obj.GetComponent<PlayerController>().OnSkill) || (obj.tag == "Enemy" && !obj.GetComponent<EnemyCon>().Status(EnemyStatus.Null)))
                {

                }
                else
                {
                    ReBullect(obj);
                    return;
                }
                break;
            case BreakType.Bullet:
                // Bullet: only layers 13 and 11 break it, always with force 2000.
                if (obj.layer == 13 || obj.layer == 11)
                    Power = 2000;
                else
                    return;
                break;
            case BreakType.On:
                // On: a projectile breaks it with force 2000; a skill-using player, an enemy in a
                // non-Null status or layer 11 breaks it with the force passed in.
                if (ReBullect(obj))
                {
                    Power = 2000;
                }
                else if ((obj.tag == "Player" && obj.GetComponent<PlayerController>().OnSkill) || (obj.tag == "Enemy" && !obj.GetComponent<EnemyCon>().Status(EnemyStatus.Null)) || (obj.layer == 11))
                {

                }
                else
                    return;
                break;
            default:
                break;
        }
        if (_BreakObj == null)
        {
            try
            {
                // The fractured copy is built once and parked hidden; if BreakObj cannot be
                // instantiated the prop stays intact.
                _BreakObj = Instantiate(BreakObj, new Vector3(0, -99, 0), Quaternion.identity);
                _BreakObj.SetActive(false);
            }
            catch (System.Exception)
            {
                return;
            }

        }
        _BreakObj.transform.position = transform.position;
        _BreakObj.transform.eulerAngles = transform.eulerAngles;
        _BreakObj.SetActive(true);
        if (ModelScale == null)
        {
            _BreakObj.transform.localScale = Vector3.one * scalOne;
        }
        else
        {
            _BreakObj.transform.localScale = ModelScale.localScale;
        }

        // Only with a force are the pieces exploded away from the hitter and their renderers
        // switched on.
        if (Power != 0)
        {
            MeshRenderer[] mr = _BreakObj.GetComponentsInChildren<MeshRenderer>();
            FracturedObject[] fo = _BreakObj.GetComponentsInChildren<FracturedObject>();

            foreach (var item in fo)
            {
                item.Explode(obj.transform.position, Power);
            }
            for (int i = 0; i < mr.Length; i++)
            {
                mr[i].enabled = true;
            }
            Destroy(_BreakObj);
        }
        Singleton<GlobalDatas>.Instance.PlayEffect(_BBAudio);
        ReBullect(obj);
        gameObject.SetActive(false);
        Invoke("ReDestroy", 2);
        try
        {
            // The catch covers a missing parent or SmallClose component.
            transform.parent.GetComponent<SmallClose>().InvokeNavArea(0.1f);
        }
        catch (System.Exception)
        {
        }
    }

    void ReDestroy()
    {
        Destroy(_BreakObj);
        Destroy(gameObject);
    }

    //回收子弹
    bool ReBullect(GameObject obj)
    {
        if (obj.layer == 13)
        {
            try
            {
                obj.GetComponent<SciFiArsenal.SciFiProjectileScript>().Explode();
                ObjectPool.instance.Return(obj);
            }
            catch (System.Exception)
            {
            }
            // Returns true for any layer 13 object, even when exploding or pooling it threw.
            return true;
        }
        return false;

    }
}
