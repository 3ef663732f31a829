/*
 * Screen-space UI that tracks a world target: PartUIClass converts the target position plus offset
 * to screen coordinates, SliderCon does so every physics step for health bars with an armor
 * sub-bar, and WorldImg adds image and animator fields.
 */
using UnityEngine;
using UnityEngine.UI;

//挂接所有UI的世界坐标
public class PartUIClass : MonoBehaviour
{
    [System.NonSerialized]
    public Transform Target;
    [System.NonSerialized]
    public Vector3 Offset = new Vector3(0, 0, 0);

    public void TotheTarPoint()
    {
        if (Target != null)
        {
            transform.position = Camera.main.WorldToScreenPoint(Target.position + Offset);
        }
    }

    public void ReLoad()
    {
        // Copies the state of the Toggle on this object into the global IsReData flag.
        Singleton<GlobalDatas>.Instance.IsReData = transform.GetComponent<Toggle>().isOn;
    }
}

public class SliderCon : PartUIClass
{
    public GameObject Armor;
    public Slider ThisSlider;
    public Text ThisText;
    public GameObject AttackPre;

    private void Awake()
    {
        try
        {
            ThisSlider.onValueChanged.AddListener((val) =>
            {
            });

            Armor.GetComponentInChildren<Slider>().onValueChanged.AddListener((val) =>
            {
                // When the armor bar reaches zero its animation is enabled and the armor is hidden
                // 1.2 s later; exceptions from missing references are swallowed.
                if (val <= 0)
                {
                    Armor.GetComponentInChildren<Animator>().enabled = true;
                    Invoke("StaticArmor", 1.2f);
                }
            });
        }
        catch (System.Exception)
        {
        }
    }

    private void FixedUpdate()
    {
        TotheTarPoint();
    }

    void StaticArmor()
    {
        Armor.SetActive(false);
    }
}

public class WorldImg : PartUIClass
{
    public Image ThisImg;
    public Animator ThisAnima;
}
