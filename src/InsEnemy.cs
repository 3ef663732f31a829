/*
 * Keeps one enemy alive under this spawner: Start spawns a child enemy configured from the shared
 * static InsID, and when no children remain the ID advances and Start runs again.
 */
using UnityEngine;

public class InsEnemy : MonoBehaviour
{
    public static string InsID = "1";
    public GameObject gameObject;
    int Number = 1;

    private void Start()
    {
        for (int i = 0; i < Number; i++)
        {
            GameObject obj = Instantiate(gameObject, transform, false);
            obj.transform.localPosition = new Vector3(Random.Range(-10, 10), 3, Random.Range(-10, 10));
            obj.GetComponent<EnemyCon>().SetData(Singleton<CfgController>.Instance.ReadEdata(InsID));
        }
    }

    private void LateUpdate()
    {
        if (transform.childCount == 0)
        {
            // Clamped to the enemy table size, e.g. ID 5 of 5 stays 5.
            InsID = Mathf.Min(int.Parse(InsID) + 1, Singleton<CfgController>.Instance.dicEnemy.Count).ToString();
            Start();
        }
    }
}
