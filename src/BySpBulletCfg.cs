/// <summary>
/// One row of split-bullet settings, loaded from JSON by string ID.
/// </summary>
public class BySpBulletCfg
{
    public string ID;//根据子弹类型 自身子弹id 分裂子弹id 分裂时间 分裂形态循环次数
    public string OnBulletType;//子弹类型 
    public string ByBulletID;
    public double Timing;
    public string SplitMode;//分裂形态
    public bool DestroyOn;
}
