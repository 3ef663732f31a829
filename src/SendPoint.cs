/*
 * Acts as the exit to the next level. While the player stands in its trigger, a slider and a label
 * appear above it and an audio clip plays; leaving hides them and stops the clip. The slider's
 * listener calls LevelUp once the value falls to 0 or below. LevelUp raises the saved "Close"
 * number and either ends the game at 13 or loads the next level scene.
 */
using UnityEngine;

public class SendPoint : MonoBehaviour {
    public AudioClip ReadAudio;

    WorldSir _WorldSir;
    WorldTxt _WorldTxt;

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            // Slider and label are created on first entry only, so the value listener is added
            // just once; later entries reuse and re-show them.
            if (_WorldSir == null) {
                _WorldSir = Singleton<GlobalDatas>.Instance.InsWorldSir(this.transform, Vector3.up * 4);
                _WorldSir.SetSlider(2f);
                _WorldSir.ThisSlider.onValueChanged.AddListener((v) => {
                    if (v<=0)
                    {
                        LevelUp();
                    }
                } );
            } else {
                _WorldSir.TotheTarPoint();
                _WorldSir.gameObject.SetActive(true);
            }
            _WorldSir.ReadOn=true;

            Singleton<GlobalDatas>.Instance.PlayEffect(ReadAudio, true);

            if (_WorldTxt==null)
            {
                _WorldTxt=Singleton<GlobalDatas>.Instance.InsWorldTxT(this.transform, Vector3.up * 6);
                _WorldTxt.ThisText.text = "下一关";
                _WorldTxt.ThisText.fontSize = 14;
            }
            _WorldTxt.TotheTarPoint();
            _WorldTxt.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            Singleton<GlobalDatas>.Instance.StopEffect(ReadAudio, true);
            if (_WorldSir!=null)
            {
                _WorldSir.ReadOn=false;
                _WorldSir.gameObject.SetActive(false);
            }
            if (_WorldTxt!=null)
            {
                _WorldTxt.gameObject.SetActive(false);
            }
        }
    }

    void LevelUp()
    {
        // Example: a saved 12 becomes 13 and wins; a saved 5 becomes 6 and loads the next level
        // scene.
        PlayerPrefs.SetInt("Close", PlayerPrefs.GetInt("Close") + 1);
        int num=PlayerPrefs.GetInt("Close");
        //达成最终目标  
        if (num==13)
        {
            UnitySingleton<GameManager>.Instance.IsWin = true;
            UnitySingleton<GameCore.UiManager>.Instance.ShowUI(E_UIID.GameOverUi, false);
        }else
        {
            Singleton<SceneController>.Instance.LoadCloseScene();
        }
        UnitySingleton<AudioManager>.Instance.PlayAllBGMs(AudioType.other);
    }
}
