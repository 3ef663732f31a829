/*
 * WorldTxtDatas carries the content, font size, text colour and outline colour for a floating
 * label, and Default fills in white text, a half-transparent black outline, empty content and size
 * 32. WorldTxTUp applies such data to its Text and Outline. For one second after each enable it
 * rises 4 units per frame, keeps its x at the screen position of _WorldPoint and loses 0.02 alpha
 * per frame, then returns itself to ObjectPool.
 */
using UnityEngine;
using UnityEngine.UI;
public struct WorldTxtDatas
{
    public Color _TxtColor;
    public Color _OutColor;
    public string _Contents;
    public int Fontsize;
    public void Default()
    {
        _TxtColor = new Color(1, 1, 1, 1);
        _OutColor = new Color(0, 0, 0, 0.5f);
        _Contents = "";
        Fontsize = 32;
    }
}
public class WorldTxTUp : PartUIClass
{
    public Text GetText;
    public Outline GetOutline;
    public Vector3 _WorldPoint;
    float Timer;
    bool IsMove;
    public void SetWTDatas_Fun(WorldTxtDatas wdatas)
    {
        GetText.text = wdatas._Contents;
        GetText.color = wdatas._TxtColor;
        GetText.fontSize = wdatas.Fontsize;
        GetOutline.effectColor = wdatas._OutColor;
    }
    private void OnEnable()
    {
        // Pooled labels are re-enabled on reuse, so the one-second lifetime and movement restart
        // here.
        Timer = Time.timeSinceLevelLoad + 1;
        IsMove = true;
    }
    private void LateUpdate()
    {
        if (IsMove == true)
        {
            if(Timer <= Time.timeSinceLevelLoad)
            {
                ObjectPool.instance.Return(gameObject);
                // Clearing IsMove stops the label from being returned to the pool again on later
                // frames.
                IsMove = false;
            }
            else
            {
                transform.Translate(Vector3.up * 4);
                transform.position = new Vector3(Camera.main.WorldToScreenPoint(_WorldPoint).x, transform.position.y, transform.position.z);
                // The fade is per frame, so at 60 frames per second the alpha falls by 1.2 within
                // the one-second life.
                GetText.color = new Color(GetText.color.r, GetText.color.g, GetText.color.b, GetText.color.a - 0.02f);
            }
        }
    }
}
