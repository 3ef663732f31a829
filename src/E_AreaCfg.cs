/// <summary>
/// JSON row giving a buff mode, a numeric value and a description for each ID.
/// </summary>
public class E_AreaCfg
{
	public string ID;//id
	public string Mode;//buff行为
	public double Value;//行为值
	public string Description;//描述

}
