/*
 * Keeps player progress in a UserData object and persists it as UserData.json under the persistent
 * data path. Awake sets the path and loads the file, or writes a default file when none exists.
 * When the app is paused, OnApplicationPause copies stats, skills, upgrade counts, currencies,
 * weapons and level from GameManager and the Player object into userData, then saves.
 */
using LitJson;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataManager : UnitySingleton<DataManager>
{
    public UserData userData = new UserData();

    private string filePath;

    private string exitGDPath;

    GameObject player;

    private void Awake()
    {
        filePath = Application.persistentDataPath + "/UserData.json";
        LoadUserData();
    }

   

    private void Start()
    {
      
    }

    /// <summary>
    /// Snapshots only when a Player object is in the scene; otherwise nothing is saved on pause.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            //玩家操作
            player = GameObject.Find("Player");
            if (player != null)
            {
                userData.hp = GameManager.Instance.PlayerHp;
                userData.mp = GameManager.Instance.PlayerMp;
                userData.energy = GameManager.Instance.PlayerEnergy;
                // A copy, so that clearing the save data leaves the player's own list alone.
                userData.skillList = new List<string>(player.GetComponent<PlayerSkill>().skillList);
                var gift = player.GetComponent<PlayerGift>();
                userData.giftData.addAttackCount = gift.AddAttackCount;
                userData.giftData.addEnergyCount = gift.AddEnergyCount;
                userData.giftData.addHpCount = gift.AddHpCount;
                userData.giftData.addMpCount = gift.AddMpCount;
                userData.giftData.addRollDisCount = gift.AddRollDisCount;
                userData.giftData.addRollSizeCount = gift.AddRollSizeCount;
                userData.giftData.addShootDisCount = gift.AddShootDisCount;
                userData.giftData.addSpeedCount = gift.AddSpeedCount;
                userData.gold = GameManager.Instance.Gold;
                // Reading Coin resets GameManager's count to zero, so the coins are put back.
                userData.coin = GameManager.Instance.Coin;
                GameManager.Instance.Coin = userData.coin;
                userData.weapon = player.GetComponent<PlayerWeapon>().WeaponId;
                userData.backWeapon = player.GetComponent<PlayerWeapon>().BackWeaponId;
                // Level comes from the Close PlayerPrefs key, and is 0 if that key is absent.
                userData.level = PlayerPrefs.GetInt("Close");
                SaveUserData();
            }
        }
    }
    public void SaveUserData()
    {
        //判断文件是否存在，不存在创建
        if (!File.Exists(filePath))
        {
            // Dispose releases the handle from File.Create so the writer below can open the file.
            File.Create(filePath).Dispose();
        }

        string jsonData = JsonMapper.ToJson(userData);

        // This constructor overwrites any existing content, so the file holds only this JSON.
        StreamWriter sw = new StreamWriter(filePath);

        sw.Write(jsonData);

        sw.Close();

    }


    private void LoadUserData()
    {
        if (File.Exists(filePath))
        {
            //读
            StreamReader sr = new StreamReader(filePath);
            string jsonData = sr.ReadToEnd();
            sr.Close();
            // Replaces the default instance entirely with the parsed data.
            userData = JsonMapper.ToObject<UserData>(jsonData);
        }
        else
        {
            // First run: writes the default UserData so the file exists on the next load.
            SaveUserData();
        }
    }
}
