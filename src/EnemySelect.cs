/*
 * Fills this menu with one clone of the demo button per enemy config entry; clicking one stores
 * its number in InsEnemy.InsID and reloads the active scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class EnemySelect : MonoBehaviour
{
    public Button demo;

    public void Start()
    {
        demo.GetComponentInChildren<Text>().text = "当前：" + InsEnemy.InsID + "," + Singleton<CfgController>.Instance.dicEnemy[InsEnemy.InsID].Name;
        // Config keys must be "1" to Count, or the lookup throws; clicking "3,Name" stores "3".
        for (int i = 1; i <= Singleton<CfgController>.Instance.dicEnemy.Count; i++)
        {
            GameObject game = Instantiate<GameObject>(demo.gameObject,transform,false);
            game.GetComponentInChildren<Text>().text = i+ "," + Singleton<CfgController>.Instance.dicEnemy[i.ToString()].Name;
            game.GetComponent<Button>().onClick.AddListener(
                () => 
                {
                    InsEnemy.InsID = game.GetComponentInChildren<Text>().text.Split(',')[0];
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
              );
        }
    }
}
