/// <summary>
/// JSON row linking an ID to stage content and new-weapon strings.
/// </summary>
public class E_Stage
{
    /// <summary>
    /// 根据关卡数据建立召唤子弹时间逻辑。
    /// </summary>
    public string ID;
    public string Stage; //关卡内容
    public string NewWeapons; //游戏子弹改变表
}
