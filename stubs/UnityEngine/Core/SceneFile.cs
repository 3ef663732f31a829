// Stand-in for Unity's prefab and scene assets (engine not available here): reads the plain-text .prefab and .scene files.
//
// File format (prefabs under Resources/ as NAME.prefab, scenes under Scenes/ as NAME.scene):
// - One GameObject per line; two spaces of indent per child level. Blank lines and lines starting with "//" are skipped.
// - A line is   Name [#Tag] [@Layer] [-] [: Component Component(field=value, ...) ...]
//   The name may hold spaces ("Main Camera"); a name with ':' is written in quotes ("mixamorig:RightHand").
//   "#Player" sets the tag, "@14" the layer (a number), "-" makes the object inactive.
// - Components by class name (the full name, e.g. UnityEngine.UI.Image, when two classes share a name). "Transform(...)"
//   sets the object's own Transform; "RectTransform" makes it a RectTransform.
// - Fields or settable properties of any access level, separated by commas, take these values:
//     12  -0.5  1e3      a number of the member's type
//     true  false
//     "text"             a string, with C escapes (\" \\ \n)
//     (1, 2, 3)          a Vector2/Vector3/Color/... built by its constructor of that many floats; a Quaternion from
//                        Euler angles (x, y, z)
//     Name  A|B          an enum member; flags joined by |
//     /Root/Child        an object of this file by its path from a root: the GameObject, or its component of the
//                        member's type (Transform included)
//     res:Dir/Name       Resources.Load(Dir/Name, member type)
//     [a, b, c]          an array or List<> of such values
// - A prefab holds one root; a scene may hold several. Example:
//     StartUi : RectTransform StartUi(coinText=/StartUi/Coin/Bg/CoinCount)
//       StartBtn : Button
//       Coin
//         Bg
//           CoinCount : Text(text="0")
//       Tips - : Transform(localPosition=(0, 120, 0))
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    static class SceneFile
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // Builds the file's objects outside the scene and returns its roots.
        internal static List<GameObject> Load(string file)
        {
            List<GameObject> roots = new List<GameObject>();
            List<GameObject> path = new List<GameObject>();
            List<KeyValuePair<Component, string>> fields = new List<KeyValuePair<Component, string>>();
            GameObject.building++;
            try
            {
                foreach (string raw in File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("//"))
                    {
                        continue;
                    }
                    int depth = raw.IndexOf(line[0]) / 2;
                    int start = line[0] == '"' ? line.IndexOf('"', 1) + 1 : 0;
                    int colon = line.IndexOf(':', start);
                    List<string> words = new List<string>((colon < 0 ? line.Substring(start) : line.Substring(start, colon - start)).Split(' ', StringSplitOptions.RemoveEmptyEntries));
                    if (start > 0)
                    {
                        words.Insert(0, line.Substring(1, start - 2));
                    }
                    GameObject go = new GameObject();
                    for (string w = words[words.Count - 1]; words.Count > 1 && (w[0] == '#' || w[0] == '@' || w == "-"); w = words[words.Count - 1])
                    {
                        if (w[0] == '#')
                        {
                            go.tag = w.Substring(1);
                        }
                        else if (w[0] == '@')
                        {
                            go.layer = int.Parse(w.Substring(1));
                        }
                        else
                        {
                            go.self = false;
                        }
                        words.RemoveAt(words.Count - 1);
                    }
                    go.name = string.Join(" ", words);
                    path.RemoveRange(depth, path.Count - depth);
                    path.Add(go);
                    if (depth == 0)
                    {
                        roots.Add(go);
                    }
                    else
                    {
                        go.transform.SetParent(path[depth - 1].transform, false);
                    }
                    if (colon >= 0)
                    {
                        AddComponents(go, line.Substring(colon + 1), fields);
                    }
                }
                foreach (KeyValuePair<Component, string> f in fields)
                {
                    SetFields(f.Key, f.Value, roots);
                }
            }
            finally
            {
                GameObject.building--;
            }
            return roots;
        }

        static void AddComponents(GameObject go, string text, List<KeyValuePair<Component, string>> fields)
        {
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] == ' ')
                {
                    i++;
                    continue;
                }
                int start = i;
                while (i < text.Length && text[i] != ' ' && text[i] != '(')
                {
                    i++;
                }
                Component c = go.AddComponent(FindType(text.Substring(start, i - start)));
                if (i < text.Length && text[i] == '(')
                {
                    int end = Closing(text, i);
                    fields.Add(new KeyValuePair<Component, string>(c, text.Substring(i + 1, end - i - 1)));
                    i = end + 1;
                }
            }
        }

        static void SetFields(Component c, string list, List<GameObject> roots)
        {
            foreach (string item in Split(list))
            {
                int eq = item.IndexOf('=');
                string member = item.Substring(0, eq).Trim();
                string value = item.Substring(eq + 1).Trim();
                FieldInfo f = null;
                PropertyInfo p = null;
                for (Type t = c.GetType(); f == null && p == null && t != null; t = t.BaseType)
                {
                    BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    f = t.GetField(member, flags);
                    p = f == null ? t.GetProperty(member, flags) : null;
                }
                if (f != null)
                {
                    f.SetValue(c, Value(value, f.FieldType, roots));
                }
                else if (p != null)
                {
                    p.SetValue(c, Value(value, p.PropertyType, roots));
                }
                else
                {
                    throw new Exception("No member " + member + " on " + c.GetType().Name);
                }
            }
        }

        static object Value(string text, Type type, List<GameObject> roots)
        {
            if (text[0] == '"')
            {
                return Regex.Unescape(text.Substring(1, text.Length - 2));
            }
            if (text[0] == '[')
            {
                List<string> items = Split(text.Substring(1, text.Length - 2));
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = Value(items[i], element, roots);
                    if (type.IsArray)
                    {
                        list[i] = v;
                    }
                    else
                    {
                        list.Add(v);
                    }
                }
                return list;
            }
            if (text[0] == '(')
            {
                List<string> items = Split(text.Substring(1, text.Length - 2));
                object[] n = new object[items.Count];
                for (int i = 0; i < n.Length; i++)
                {
                    n[i] = float.Parse(items[i], CultureInfo.InvariantCulture);
                }
                return type == typeof(Quaternion) ? Quaternion.Euler((float)n[0], (float)n[1], (float)n[2]) : Activator.CreateInstance(type, n);
            }
            if (text[0] == '/')
            {
                string[] parts = text.Substring(1).Split('/', 2);
                Transform t = roots.Find(r => r.name == parts[0]).transform;
                GameObject go = (parts.Length > 1 ? t.Find(parts[1]) : t).gameObject;
                return type.IsAssignableFrom(typeof(GameObject)) ? go : go.GetComponent(type);
            }
            if (text.StartsWith("res:"))
            {
                return Resources.Load(text.Substring(4), type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text.Replace('|', ','));
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        // Index of the bracket closing the one at open, skipping strings and nested brackets.
        static int Closing(string text, int open)
        {
            int depth = 0;
            for (int i = open; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == '"')
                {
                    i = EndOfString(text, i);
                }
                else if (ch == '(' || ch == '[')
                {
                    depth++;
                }
                else if ((ch == ')' || ch == ']') && --depth == 0)
                {
                    return i;
                }
            }
            throw new FormatException("Unclosed bracket in: " + text);
        }

        static int EndOfString(string text, int quote)
        {
            int i = quote + 1;
            while (text[i] != '"')
            {
                i += text[i] == '\\' ? 2 : 1;
            }
            return i;
        }

        // Splits at the commas outside strings and brackets.
        static List<string> Split(string text)
        {
            List<string> parts = new List<string>();
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == '"')
                {
                    i = EndOfString(text, i);
                }
                else if (ch == '(' || ch == '[')
                {
                    i = Closing(text, i);
                }
                else if (ch == ',')
                {
                    parts.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            if (text.Trim().Length > 0)
            {
                parts.Add(text.Substring(start).Trim());
            }
            return parts;
        }

        // A component class by simple or full name, in this assembly or one that uses it (the game's is loaded if needed).
        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                type = Search(name);
                if (type == null)
                {
                    Assembly.Load("Assembly-CSharp");
                    type = Search(name);
                }
                types[name] = type ?? throw new Exception("Unknown component " + name);
            }
            return type;
        }

        static Type Search(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != typeof(Component).Assembly && Array.Find(a.GetReferencedAssemblies(), n => n.Name == "UnityEngine") == null)
                {
                    continue;
                }
                foreach (Type t in a.GetTypes())
                {
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
