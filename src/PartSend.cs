/*
 * A teleport pad. On the player's first entry it creates a label and a slider above itself; every
 * entry shows them and plays a looping sound. When the slider value drops to zero, the player is
 * moved to SendPoint, the camera named "Main Camera" is placed 5 units above it, and a completion
 * particle is spawned. Leaving hides the UI, stops the sound and forgets the player.
 */
using UnityEngine;
using DG.Tweening;

public class PartSend : MonoBehaviour
{
    public Vector3 SendPoint;
    public AudioClip _EffectAudio;

    private WorldTxt _WorldTxt;
    private Transform PlayerTran;
    private WorldSir _WorldSir;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            //创建贴图
            if (_WorldTxt == null)
            {
                _WorldTxt = Singleton<GlobalDatas>.Instance.InsWorldTxT(transform, Vector3.up * 4);
                _WorldSir = Singleton<GlobalDatas>.Instance.InsWorldSir(transform, Vector3.up*3);
                _WorldTxt.ThisText.text = "返回起点";
                _WorldSir.SetSlider(2);
                // The listener is added only once because it sits inside the null check. It reads
                // the PlayerTran field at the moment the value changes, not at the moment it was
                // registered.
                _WorldSir.ThisSlider.onValueChanged.AddListener((float v) => {
                    if (v <= 0)
                    {
                        PlayerTran.position = SendPoint;
                        //镜头头跟踪
                        GameObject.Find("Main Camera").transform.position =
                        new Vector3(SendPoint.x, SendPoint.y + 5, SendPoint.z);
                        //生成传送完成的粒子
                        ObjectPool.instance.Get("ObjectMap/SendComplete", SendPoint, Quaternion.identity);
                    }
                });
            }
            _WorldTxt.TotheTarPoint(); _WorldTxt.gameObject.SetActive(true);
            _WorldSir.TotheTarPoint(); _WorldSir.gameObject.SetActive(true);
            _WorldSir.ReadOn = true;
            Singleton<GlobalDatas>.Instance.PlayEffect(_EffectAudio, true);
            // Set on every entry and cleared on exit, so the listener moves whichever player is
            // currently inside.
            PlayerTran = other.transform;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerTran = null;
            Singleton<GlobalDatas>.Instance.StopEffect(_EffectAudio, true);
            if (_WorldTxt != null)
            {
                _WorldTxt.gameObject.SetActive(false);
                _WorldSir.gameObject.SetActive(false);
                _WorldSir.ReadOn = false;
            }
        }
    }
}
