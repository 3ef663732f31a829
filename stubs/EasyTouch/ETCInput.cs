// Stand-in for EasyTouch's ETCInput (touch controls not available here): the host sets the axes.
using System.Collections.Generic;

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName)
    {
        float value;
        axes.TryGetValue(axisName, out value);
        return value;
    }

    // Called by the host (joystick input) and by tests.
    public static void SetAxis(string axisName, float value)
    {
        axes[axisName] = value;
    }
}
