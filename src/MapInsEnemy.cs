/*
 * Turns a map's Enemy string into a spawn plan and creates one inactive enemy per InsEnemy call.
 * Setting Setmap must come first. If AllStatic.IsToVal accepts the first comma-separated entry,
 * the entries become an ID pool drawn from at random, up to the map's EnemyNumber. Otherwise each
 * entry is read as ID+count and summed per ID. With two or more entries, one random non-boss ID is
 * added in either mode. GetNumber reports the planned total, and InsEnemy returns null once the
 * plan is used up.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MapInsEnemy
{
    private Map GetMap;
    /// <summary>
    /// Enumber lives in the struct itself, so calling InsEnemy on a copy counts down only that
    /// copy, while EidNumber is a shared dictionary.
    /// </summary>
    private string[] EnemyIDs;
    private int Enumber;
    private Dictionary<string, int> EidNumber;
    public Map Setmap
    {
        set
        {
            GetMap = value;
            if (value.Enemy != "")
            {
                //賦予初始字符
                string getenemyid =
                    value.Enemy;
                string randEnid;
                do
                {
                    // Unity's integer Random.Range excludes its upper bound, so this draws 1
                    // through dicEnemy.Count, and it redraws until the data is not a boss.
                    randEnid = 
                    Random.Range(1, Singleton<CfgController>.
                        Instance.dicEnemy.Count + 1).ToString();
                }
                while (Singleton<CfgController>.
                    Instance.ReadEdata(randEnid).IsBossObj);
                if (AllStatic.IsToVal(getenemyid.Split(',')[0]))
                {
                    if (getenemyid.Split(',').Length > 1)
                    {
                        getenemyid = getenemyid + "," + randEnid;
                    }
                    // Entries are drawn uniformly, so an ID listed twice is picked twice as often.
                    EnemyIDs = getenemyid.Split(',');
                    Enumber = GetMap.EnemyNumber;
                    GetNumber = Enumber;
                }
                else
                {
                    EidNumber = new Dictionary<string, int>();
                    GetNumber = 0;
                    if (getenemyid.Split(',').Length > 1)
                    {
                        getenemyid = getenemyid + "," + randEnid + "+1";
                    }
                    EnemyIDs = getenemyid.Split(',');
                    for (int i = 0; i < EnemyIDs.Length; i++)
                    {
                        // Each entry must have a +count part, or indexing enidsp[1] fails. For
                        // example, "3+2,5+1,3+1" with a random ID 7 gives 3:3, 5:1 and 7:1, with
                        // GetNumber 5.
                        string[] enidsp = EnemyIDs[i].Split('+');
                        if (!EidNumber.ContainsKey(enidsp[0]))
                        {
                            EidNumber.Add(enidsp[0], int.Parse(enidsp[1]));
                        }
                        else
                        {
                            EidNumber[enidsp[0]] = EidNumber[enidsp[0]] +
                                int.Parse(enidsp[1]);
                        }
                        GetNumber = GetNumber + int.Parse(enidsp[1]);
                    }
                }
            }
        }
    }
    public int GetNumber { get; set; }
    public GameObject InsEnemy(Vector3 point, SmallClose smallClose)
    {
        if (Enumber > 0)
        {
            Enumber--;
            // The prefab is parented to the SmallClose without keeping world position, so the
            // world position is set explicitly afterwards. It is registered with the area and left
            // inactive.
            GameObject insEnemy = GameObject.Instantiate(Resources.Load<GameObject>
                ("GamePrefabs/ObjectMap/Enemy"), smallClose.transform,false);
            insEnemy.transform.position = point;
            insEnemy.transform.localEulerAngles = Vector3.zero;
            EnemyCon enemyCon = insEnemy.GetComponent<EnemyCon>();
            enemyCon.onSmallClose = smallClose;
            enemyCon.SetData(Singleton<CfgController>.Instance.ReadEdata(
                EnemyIDs[Random.Range(0, EnemyIDs.Length)]));
            smallClose.enemyClasses.Add(enemyCon);
            insEnemy.SetActive(false);
            return insEnemy;
        }
        else
        {
            if(EidNumber != null)
            {
                // IDs are used in dictionary order until each runs out, and returning right after
                // the decrement keeps the loop from advancing past a changed entry.
                foreach(string str in EidNumber.Keys)
                {
                    if (EidNumber[str] > 0)
                    {
                        EidNumber[str] = EidNumber[str] - 1;
                        GameObject insEnemy = GameObject.Instantiate(Resources.Load<GameObject>
                ("GamePrefabs/ObjectMap/Enemy"), smallClose.transform, false);
                        insEnemy.transform.position = point;
                        insEnemy.transform.localEulerAngles = Vector3.zero;
                        EnemyCon enemyCon = insEnemy.GetComponent<EnemyCon>();
                        enemyCon.onSmallClose = smallClose;
                        enemyCon.SetData(Singleton<CfgController>.Instance.ReadEdata(str));
                        smallClose.enemyClasses.Add(enemyCon);
                        insEnemy.SetActive(false);
                        return insEnemy;
                    }
                }
            }
            return null;
        }
    }


}
