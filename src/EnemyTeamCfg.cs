/// <summary>
/// JSON row holding a team string and a description for each ID.
/// </summary>
public class EnemyTeamCfg
{
    public string ID;
    public string Team;
    public string Description;
}
