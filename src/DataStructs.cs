/*
 * Plain value records: BasicData holds an ID with HP, ATK, CD and Speed; WeaponDatas pairs a
 * parent Transform with a WeaponType and a bullet config.
 */
using UnityEngine;

public struct BasicData
{
    public string ID;
    public int HP;
    public float ATK;
    public float CD;
    public float Speed;
}

public struct WeaponDatas
{
    public Transform parent;
    public WeaponType wt;
    public E_BulletCfg bulletCfg;
}
