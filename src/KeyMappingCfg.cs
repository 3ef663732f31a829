/// <summary>
/// Key-binding row from JSON; every field, including direction and parent, is a string.
/// </summary>
public class KeyMappingCfg
{
    public string ID;
    public string Value;
    public string Description;
    public string SubID;
    public string Parent;
    public string Direction;
    public string IDvalues;
}
