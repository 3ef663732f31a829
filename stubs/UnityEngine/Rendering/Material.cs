// Stand-in for UnityEngine's Material and RenderSettings (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps what is set on it; nothing is drawn.
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue = 2000;

        private Dictionary<string, float> values = new Dictionary<string, float>();
        private List<string> keywords = new List<string>();

        public void SetFloat(string name, float value)
        {
            values[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            values.TryGetValue(name, out v);
            return v;
        }

        public void SetInt(string name, int value)
        {
            values[name] = value;
        }

        public void EnableKeyword(string keyword)
        {
            if (!keywords.Contains(keyword))
            {
                keywords.Add(keyword);
            }
        }

        public void DisableKeyword(string keyword)
        {
            keywords.Remove(keyword);
        }
    }

    public static class RenderSettings
    {
        /// <summary>
        /// A blank material here; Unity's skybox is the scene's own material and may be null.
        /// </summary>
        public static Material skybox = new Material();
    }
}
