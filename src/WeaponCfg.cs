//武器表
public class WeaponCfg
{
	public string ID;
	public string Name;
	public double PlayerSpeed;
	public int Attack;
	public double ShootTime;
	public int Expend;
	public int MoveDis;
	public int MoveSpeed;
	public int Skill;
    public string PrefabName;
	/// <summary>
	/// An integer code whose meaning follows the trailing note. No enum limits it, so any number in
	/// the JSON loads unchanged and callers must branch on the raw values.
	/// </summary>
	public int WeaponType;//0空载 1连射 2蓄力 3循环 4CD
	public string AttackEffect;
	public string BulletName;
	public string ChargeEffect;
	public int Price;
}
