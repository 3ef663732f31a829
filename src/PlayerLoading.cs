/*
 * Restores a saved player into the player object. When the shared user data holds a nonzero hp, it
 * copies gift counts, vitals, currency, weapons and skills into the sibling components and the
 * game manager, then calls ClearData on that data.
 */
using UnityEngine;

public class PlayerLoading : MonoBehaviour
{
    private PlayerGift gift;
    private PlayerSkill skill;
    private PlayerWeapon weapon;
    private UserData userData;

    void Awake()
    {
        gift = GetComponent<PlayerGift>();
        skill = GetComponent<PlayerSkill>();
        weapon = GetComponent<PlayerWeapon>();

        userData = UnitySingleton<DataManager>.Instance.userData;
    }
    void Start()
    {
        // A zero hp is read as having no saved state, so the values the other components set for
        // themselves are kept.
        if (userData.hp!=0)
        {
            LoadPlayerState();
        }
    }

    private void LoadPlayerState()
    {
        // Assigning counts goes through the PlayerGift setters, so each bonus is recomputed from
        // its count.
        gift.AddAttackCount = userData.giftData.addAttackCount;
        gift.AddEnergyCount = userData.giftData.addEnergyCount;
        gift.AddHpCount = userData.giftData.addHpCount;
        gift.AddMpCount = userData.giftData.addMpCount;
        gift.AddRollDisCount = userData.giftData.addRollDisCount;
        gift.AddRollSizeCount = userData.giftData.addRollSizeCount;
        gift.AddShootDisCount = userData.giftData.addShootDisCount;
        gift.AddSpeedCount = userData.giftData.addSpeedCount;

        UnitySingleton<GameManager>.Instance.PlayerHp = userData.hp;
        UnitySingleton<GameManager>.Instance.PlayerMp = userData.mp;
        UnitySingleton<GameManager>.Instance.PlayerEnergy = userData.energy;
        UnitySingleton<GameManager>.Instance.Gold = userData.gold;
        UnitySingleton<GameManager>.Instance.Coin = userData.coin;
        weapon.WeaponId = userData.weapon;
        weapon.BackWeaponId = userData.backWeapon;
        // Both weapon ids must be set before InitWeapon runs.
        weapon.InitWeapon();
        SendMessageCenter.SendMessage(E_MessageType.PlayerWeaponListener);

        for(int i=0;i<userData.skillList.Count;i++)
        {
            skill.SetSkill(userData.skillList[i]);
        }
        SendMessageCenter.SendMessage(E_MessageType.PlayerSkillUiListener);

        // Cleared last, only after every value has been copied out of it.
        UnitySingleton<DataManager>.Instance.userData.ClearData();
    }
}
