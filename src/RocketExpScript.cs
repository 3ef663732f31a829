/*
 * Applies a blast's damage at most once to each enemy inside a sphere trigger, during the 0.2 s
 * after the object is enabled, and then disables the collider. An enemy is damaged and knocked
 * back only if it is not a dead body, not the hit object, not already in targetList, and not in
 * Hit status. Other colliders with ObstacleScript or AutoBarbetteScript lose Attack points
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GameCore;

public class RocketExpScript : MonoBehaviour
{
    List<GameObject> targetList = new List<GameObject>();

    int attack;
    public int Attack
    {
        get
        {
            return attack;
        }
        set
        {
            attack = value;
        }
    }

    public GameObject hit;

    /// <summary>
    /// Clears the damaged list and re-enables the collider on every enable, so each activation
    /// starts a new 0.2 s damage window.
    /// </summary>
    private void OnEnable()
    {
        targetList.Clear();
        GetComponent<SphereCollider>().enabled = true;
        StartCoroutine("HideTrigger");
    }

    void Start()
    {
        


    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy")
        {
            //如果不等于尸体
            if (other.GetComponent<EnemyCon>().Status(EnemyStatus.DeadBody) == false
                && !other.gameObject.Equals(hit) //与碰撞到的敌人不同
                && !targetList.Contains(other.gameObject) //不包含已受伤的列表
                && other.GetComponent<EnemyCon>().Status(EnemyStatus.Hit) == false)
            {
                other.GetComponent<EnemyCon>().Hit(Attack, transform, AttackType.Gun, Color.yellow, new Color(1f, 0.5f, 0.2f));
                other.GetComponent<EnemyCon>().BouncePower(transform, 2);
                
                // Recording the enemy stops it taking damage twice from the same blast.
                targetList.Add(other.gameObject);
            }
        }
        else
        { 
            // Obstacles and barbettes are not recorded in targetList, so they are damaged again
            // each time they enter within the window.
            if (other.GetComponent<ObstacleScript>() != null)
            {
                other.GetComponent<ObstacleScript>().ToBeAttack(attack);
            }
            else if(other.GetComponent<AutoBarbetteScript>() != null)
            { 
                other.GetComponent<AutoBarbetteScript>().Hp -= attack;
            }
        }
    }

    IEnumerator HideTrigger()
    {
        yield return new WaitForSeconds(0.2f);
        GetComponent<SphereCollider>().enabled = false;
    }

}
