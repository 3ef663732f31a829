/// <summary>
/// One JSON row keyed by ID that mixes integer counts and widths with string ID fields, such as
/// bridge and decor IDs.
/// </summary>
public class CloseCfg
{
    public string ID;
    public int Close;
    public int Clointerval;
    public int BridgeWidth;
    public string BridgeID;
    public int SmallNumber;
    public string RewardNumber;
    public int BossNumber;
    public int MarketsNumber;
    public string EteamsID;
    public string DecorID;
}
