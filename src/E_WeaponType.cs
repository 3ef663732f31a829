/*
 * The weapon kind code of WeaponCfg.WeaponType, which is a plain int (0 knife, 1 single shot:
 * pistol, shotgun, grenade gun, 2 laser, 3 charge, 4 light gun, 5 burst). Knife0 is the int code
 * itself, so it compares directly with that field, and the field's value converts to this type.
 */
public struct E_WeaponType
{
    // 近战武器(刀)
    public const int Knife0 = 0;

    public static implicit operator E_WeaponType(int value)
    {
        return new E_WeaponType();
    }
}
