/// <summary>
/// JSON skill row with a name, explanation text and icon name.
/// </summary>
public class PlayerSkillCfg
{
    public string ID;
    public string Name;
    public string Explain;
    public string IconName;
}
