/// <summary>
/// JSON enemy row keyed by ID. It holds stats such as HP, attack, cooldown and attack area, flags
/// for armor, drilling and boss, and string IDs for bullets, summons, buffs and actions.
/// </summary>
public class EnemyCfg
{
    public string ID;//生成物体标签
    public string Name;
    public string Name2;
    public int HP;
    public double ATK;
    public double CD;
    public double MoveDirection;
    public double AttackArea;
    public string AttackType;
    public double DeathRead;
    public string EnemyType;
    public bool ArmorOF;
    public bool IsDrilling;
    public bool IsBossObj;
    public string WeaponType;
    public string BulletID;
    public string InsEffect;
    public string DestroyType;
    public string Models;
    public string CallCfgID;
    public string Buff;
    public string Action;
    public string Stage;
    public int Value;
    public int Value2;
}
