/// <summary>
/// Empty subclass of UnitySingleton that adds no members of its own.
/// </summary>
public class CoroutineController : UnitySingleton<CoroutineController>
{

}
