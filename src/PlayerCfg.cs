/// <summary>
/// JSON row pairing a name with a double value, keyed by ID.
/// </summary>
public class PlayerCfg
{
	public string ID;
    public string Name;
    public double Value;
}
