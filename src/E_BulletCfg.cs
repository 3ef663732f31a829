/// <summary>
/// JSON bullet row: type, count, size, speed, attack, target tag, lifetime, and the ID of the split
/// bullet it carries.
/// </summary>
public class E_BulletCfg
{
    public string ID;//子弹类型 子弹数量 子弹大小 分裂子弹类型 子弹速度 。
    public string BulletType;//子弹类型
    public int BulletNumber;//子弹数量
    public double BulletSize;//子弹大小
    public string BySplitBulletID;//分裂附带
    public double Speed;//速度
    public int ATK;//子弹ATK
    public string TarTag;//目标的标签
    public bool IsVal;
    public double Life;//生命时间
}
