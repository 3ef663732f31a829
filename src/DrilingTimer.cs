/*
 * Detaches from its enemy parent, waits the given seconds, then reactivates and rejoins the
 * parent, plays DrillingOut and a second later resets the enemy's status to Null.
 */
using System.Collections;
using UnityEngine;

public  class DrilingTimer:MonoBehaviour
{
    GameObject ReObj { get; set; }
    public void StartREdrilling(float tim)
    {
        StartCoroutine(ReDrilling(tim));
    }
    IEnumerator ReDrilling(float tim)
    {
        ReObj = transform.parent.gameObject;
        // Unparenting keeps this coroutine running if the parent is deactivated meanwhile.
        transform.parent = null;
        yield return new WaitForSeconds(tim);
        ReObj.SetActive(true);
        transform.parent = ReObj.transform;
        transform.localPosition = Vector3.zero;
        transform.parent.GetComponent<EnemyCon>().AnimaCon.SwitchAnimator("DrillingOut");
        Invoke("DrilingEnd", 1f);
    }
    void DrilingEnd()
    {
        transform.parent.GetComponent<EnemyCon>().SetStatus(EnemyStatus.Null);
    }
}
