/*
 * Holds one run's stats, skills, currency, level and two weapon IDs, plus a nested GiftData that
 * counts stat upgrades. Each ClearData resets every value to its field initializer, so a cleared
 * object matches a new one.
 */
using System.Collections.Generic;

public class UserData
{
    public int hp;
    public int mp;
    public int energy;
    public List<string> skillList = new List<string>();
    public GiftData giftData = new GiftData();
    public int gold;
    public int coin;
    public string weapon = "0";
    public string backWeapon = "0";
    public int level;

    //清空数据
    public void ClearData()
    {
        hp = 0;
        mp = 0;
        energy = 0;
        // Clears the list in place instead of replacing it, so code already holding skillList or
        // giftData sees the reset.
        skillList.Clear();
        giftData.ClearData();
        gold = 0;
        coin = 0;
        // Reset to the same "0" ID used by the initializers.
        weapon = "0";
        backWeapon = "0";
        level = 0;
    }
}

public class GiftData
{
    public int addHpCount;
    public int addMpCount;
    public int addEnergyCount;
    public int addAttackCount;
    public int addSpeedCount;
    public int addShootDisCount;
    public int addRollDisCount;
    public int addRollSizeCount;

    public void ClearData()
    {
        addHpCount = 0;
        addMpCount = 0;
        addEnergyCount = 0;
        addAttackCount = 0;
        addSpeedCount = 0;
        addShootDisCount = 0;
        addRollDisCount = 0;
        addRollSizeCount = 0;
    }
}
