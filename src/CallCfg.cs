//敌人召唤表
/// <summary>
/// {
	//召唤条件ID
	///“ID”:“1”，

		///敌人的ID
	///”EnemyCfgID”:"66"，


	///召唤数量
	///”Number“:“1”，

	///召唤模式
	///”CallMod“:“1”，


		///召唤CD
	///”CD“:“1”，
///}
///
public class CallCfg
{ /// 1、不提前召唤
   ///2、定时
   /// 3、保证场上眼球吃
   ///4、议固定的站位去召唤
   /// </summary>
    public  string ID;
    /// <summary>
    /// 敌人ID
    /// </summary>
    public string EnemyCfgID;
    /// <summary>
    /// How many enemies one summon produces. LitJson fills it from the JSON member with exactly
    /// this field name, so renaming the field breaks loading.
    /// </summary>
    public int Number;
    /// <summary>
    ///召唤模式
    /// </summary>
    public string CallMod;
    /// <summary>
    /// CD时间
    /// </summary>
    public double CD;
}
