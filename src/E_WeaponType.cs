/*
 * The weapon kind code of WeaponCfg.WeaponType, which is a plain int (0 knife, 1 rapid fire,
 * 2 laser, 3 charge, 4 light gun, 5 shotgun). Knife0 is the int code itself, so it compares
 * directly with that field, and the field's value converts to this type.
 */
public struct E_WeaponType
{
    // 近战武器(刀)
    public const int Knife0 = 0;

    private int value;

    public static implicit operator E_WeaponType(int value)
    {
        E_WeaponType weaponType;
        weaponType.value = value;
        return weaponType;
    }
}
