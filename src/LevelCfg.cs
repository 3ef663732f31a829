/// <summary>
/// Level rows hold a level number, a plane and an enemy string; Level_1Cfg rows hold a name
/// instead.
/// </summary>
public class LevelCfg
{
    public string ID;
    public int Level;
    public int Plane;
    public string Enemy;
}


public class Level_1Cfg
{
    public string ID;
    public string Name;
    public string Enemy;
}
