/// <summary>
/// JSON row mapping an ID to a single tip string.
/// </summary>
public class TipsCfg
{
    public string ID;
    public string Tips;
}
