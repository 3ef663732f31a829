/*
 * Portal that loads the scene set in LoadSceneName once the player has stood in its trigger for
 * loadTime seconds, resetting the level manager's Schedule before loading.
 */
using UnityEngine;

public class ScenePortalScript : MonoBehaviour
{
    private float time=0;
    private bool inPortal=false;

    private string loadSceneName = "";
    private float loadTime = 2;
    public string LoadSceneName { get => loadSceneName;set=>loadSceneName =value; }
    void Start()
    {

    }

    private void FixedUpdate()
    {
        // Leaving the trigger stops the count, and re-entering restarts it from zero, so the two
        // seconds must be spent inside in a single stay.
        if (inPortal)
        {
            time += Time.deltaTime;
            if (time >= loadTime)
            {
                if (LoadSceneName != "")
                {
                    UnitySingleton<LevelManager>.Instance.Schedule = 0;
                    Singleton<SceneController>.Instance.LoadSceneAsync(LoadSceneName);
                    inPortal = false;
                }
                else
                {
                    Debug.Log("此传送门未定义场景名称!");
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            inPortal = true;
            time = 0;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            inPortal = false;
        }
    }
}
