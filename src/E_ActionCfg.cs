/// <summary>
/// JSON row, keyed by ID, holding an action and its value as strings.
/// </summary>
public class E_ActionCfg
{
	public string ID;//ID
	public string Actions;//行为
    public string Value;
}
