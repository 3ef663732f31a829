// Stand-in for UnityEngine's Light (engine not available here).
namespace UnityEngine
{
    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1;
        public float range = 10;
        public LightShadows shadows;
    }
}
