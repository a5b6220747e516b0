// Stand-in for Unity's scene and prefab serialization (not Unity's code): builds GameObjects from the
// plain ".layout" files of src/Scenes and src/Resources, and UnityEngine.Events' UnityEvent with the
// persistent calls that Unity's inspector would wire.
//
// One object a line, two spaces of indent a level, '#' at the start of a line is a comment:
//   Name [#Tag] [off] [: Comp Comp(field=value, ...) ...]
// Values: 1, -2.5, true, "text", EnumMember, (x,y[,z]) vectors, (r,g,b[,a]) colours, (x,y,z) Euler angles
// for a Quaternion, @path/from/root (the field's type picks the object or its component), [a, b] for
// arrays and lists, null, and "Res/Path" for an asset field (Resources.Load). Event fields take calls
// Comp.Method(arg) (constant argument), Comp.Method() (none), Comp.Method (the event's own argument),
// or @path:Comp.Method(...), or a list [call, call]. Comp is found on this object or the nearest ancestor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Layout
    {
        internal static bool loadingTemplate;   // objects made meanwhile are prefab templates: in no scene
        static Dictionary<string, Type> types;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>A prefab: its root, an inactive template that is in no scene.</summary>
        internal static GameObject LoadPrefab(string file) => Build(file, true).FirstOrDefault();

        /// <summary>A scene: builds its objects, then wakes the active ones.</summary>
        internal static void LoadScene(string file)
        {
            foreach (GameObject root in Build(file, false))
                if (root.activeInHierarchy) Engine.Activate(root);
        }

        static List<GameObject> Build(string file, bool template)
        {
            var roots = new List<GameObject>();
            var stack = new List<GameObject>();
            var nodes = new List<(GameObject go, string spec, int line)>();
            var values = new List<(Component c, string args, int line)>();
            Engine.building++;
            loadingTemplate = template;
            try
            {
                string[] lines = File.ReadAllLines(file);
                for (int n = 0; n < lines.Length; n++)
                {
                    string text = lines[n].Trim();
                    if (text.Length == 0 || text[0] == '#') continue;
                    int level = (lines[n].Length - lines[n].TrimStart(' ').Length) / 2;
                    if (level > stack.Count) throw Error(file, n, "indented too deep");
                    int colon = text.IndexOf(':');
                    string[] words = (colon < 0 ? text : text[..colon]).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var go = new GameObject(words[0]);
                    foreach (string w in words.Skip(1))
                    {
                        if (w[0] == '#') go.tag = w[1..];
                        else if (w == "off") go.selfActive = false;
                        else throw Error(file, n, "unexpected '" + w + "'");
                    }
                    stack.RemoveRange(level, stack.Count - level);
                    if (level > 0) go.transform.Attach(stack[level - 1].transform);
                    else roots.Add(go);
                    stack.Add(go);
                    nodes.Add((go, colon < 0 ? "" : text[(colon + 1)..], n));
                }
                foreach (var (go, spec, line) in nodes)
                {
                    var listed = new HashSet<Component>();
                    foreach (var (name, args) in Components(spec))
                    {
                        Component c;
                        if (name == "Transform") c = go.transform;
                        else if (name == "RectTransform") c = go.MakeRect();
                        else
                        {
                            Type t = FindType(name) ?? throw Error(file, line, "unknown component " + name);
                            // a component that a RequireComponent already added is the listed one
                            c = go.comps.FirstOrDefault(x => x.GetType() == t && !listed.Contains(x)) ?? go.AddComponent(t);
                        }
                        listed.Add(c);
                        if (args.Length > 0) values.Add((c, args, line));
                    }
                    if (go.transform.parent is RectTransform) go.MakeRect();   // UI children are UI too
                }
                var ctx = new Ctx { roots = roots };
                foreach (var (c, args, line) in values)
                    foreach (string arg in Split(args, ','))
                    {
                        int eq = arg.IndexOf('=');
                        if (eq < 0) throw Error(file, line, "expected field=value: " + arg);
                        try { Assign(c, arg[..eq].Trim(), arg[(eq + 1)..].Trim(), ctx); }
                        catch (Exception e)
                        {
                            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                            throw Error(file, line, c.GetType().Name + "." + arg[..eq].Trim() + ": " + e.Message);
                        }
                    }
            }
            finally
            {
                Engine.building--;
                loadingTemplate = false;
            }
            return roots;
        }

        static FormatException Error(string file, int line, string message) => new FormatException(file + ":" + (line + 1) + ": " + message);

        sealed class Ctx
        {
            public List<GameObject> roots;

            // "@path": relative to the single root, else led by a root's name; "@" alone is the first root.
            public GameObject Resolve(string path)
            {
                if (path.Length == 0) return roots.FirstOrDefault();
                if (roots.Count == 1 && roots[0].transform.Find(path) is Transform t) return t.go;
                string[] parts = path.Split('/', 2);
                foreach (GameObject root in roots.Where(r => r.name == parts[0]))
                {
                    if (parts.Length == 1) return root;
                    if (root.transform.Find(parts[1]) is Transform found) return found.go;
                }
                throw new FormatException("no object at @" + path);
            }
        }

        static Type FindType(string name)
        {
            if (types == null || !types.ContainsKey(name))
            {
                try { Assembly.Load(new AssemblyName("Game")); } catch (Exception) { }
                types = new Dictionary<string, Type>();
                string engine = typeof(Component).Assembly.GetName().Name;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a != typeof(Component).Assembly && !a.GetReferencedAssemblies().Any(r => r.Name == engine)) continue;
                    Type[] found;
                    try { found = a.GetTypes(); } catch (ReflectionTypeLoadException e) { found = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in found)
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                        {
                            types.TryAdd(t.Name, t);
                            types.TryAdd(t.FullName, t);
                        }
                }
            }
            return types.TryGetValue(name, out Type type) ? type : null;
        }

        // "A B(x=1, y=(1,2)) C" -> (A, ""), (B, "x=1, y=(1,2)"), (C, "")
        static List<(string name, string args)> Components(string spec)
        {
            var list = new List<(string, string)>();
            int i = 0;
            while (true)
            {
                while (i < spec.Length && spec[i] == ' ') i++;
                if (i >= spec.Length) return list;
                int start = i;
                while (i < spec.Length && spec[i] != ' ' && spec[i] != '(') i++;
                string name = spec[start..i], args = "";
                if (i < spec.Length && spec[i] == '(')
                {
                    int end = Close(spec, i);
                    args = spec[(i + 1)..end];
                    i = end + 1;
                }
                list.Add((name, args));
            }
        }

        // The index of the bracket that closes the one at i; quoted strings are skipped.
        static int Close(string s, int i)
        {
            int depth = 0;
            for (; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"') i = EndQuote(s, i);
                else if (c == '(' || c == '[') depth++;
                else if ((c == ')' || c == ']') && --depth == 0) return i;
            }
            throw new FormatException("unclosed bracket in " + s);
        }

        static int EndQuote(string s, int i)
        {
            for (i++; i < s.Length && s[i] != '"'; i++) if (s[i] == '\\') i++;
            return i;
        }

        // Splits at separators outside brackets and quotes.
        static List<string> Split(string s, char sep)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"') i = EndQuote(s, i);
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == sep && depth == 0) { parts.Add(s[start..i].Trim()); start = i + 1; }
            }
            string last = s[start..].Trim();
            if (last.Length > 0 || parts.Count > 0) parts.Add(last);
            return parts;
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[^1] != '"') return s;
            var sb = new System.Text.StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 2 < s.Length) { c = s[++i]; if (c == 'n') c = '\n'; else if (c == 't') c = '\t'; }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static void Assign(Component c, string key, string value, Ctx ctx)
        {
            MemberInfo m = null;
            for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                m = (MemberInfo)t.GetField(key, all) ?? (t.GetProperty(key, all) is PropertyInfo p && p.CanWrite ? p : null);
            }
            if (m == null) throw new FormatException("no field or settable property " + key);
            var field = m as FieldInfo;
            var prop = m as PropertyInfo;
            Type type = field?.FieldType ?? prop.PropertyType;
            object result;
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var ev = (UnityEventBase)((field != null ? field.GetValue(c) : prop.CanRead ? prop.GetValue(c) : null) ?? Activator.CreateInstance(type));
                foreach (string call in value.StartsWith("[") ? Split(value[1..^1], ',') : new List<string> { value })
                    ev.persistentCalls.Add(Call(call, c.go, ctx));
                result = ev;
            }
            else result = Parse(value, type, ctx);
            if (field != null) field.SetValue(c, result);
            else prop.SetValue(c, result);
        }

        static object Parse(string s, Type t, Ctx ctx)
        {
            if (s == "null") return null;
            if (s.StartsWith("@"))
            {
                GameObject go = ctx.Resolve(s[1..]);
                if (t == typeof(GameObject) || t == typeof(Object)) return go;
                return go.GetComponent(t) ?? throw new FormatException("@" + s[1..] + " has no " + t.Name);
            }
            if (t == typeof(string)) return Unquote(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsPrimitive) return Convert.ChangeType(double.Parse(s, Inv), t, Inv);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                List<string> items = s.StartsWith("[") ? Split(s[1..^1], ',') : new List<string> { s };
                IList list = t.IsArray ? Array.CreateInstance(e, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = Parse(items[i], e, ctx);
                    if (t.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            if (s.StartsWith("("))
            {
                float[] n = Split(s[1..^1], ',').Select(x => float.Parse(x, Inv)).ToArray();
                float At(int i, float d) => i < n.Length ? n[i] : d;
                if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (t == typeof(Vector3)) return new Vector3(n[0], n[1], At(2, 0));
                if (t == typeof(Color)) return new Color(n[0], n[1], n[2], At(3, 1));
                if (t == typeof(Quaternion)) return n.Length == 3 ? Quaternion.Euler(n[0], n[1], n[2]) : new Quaternion(n[0], n[1], n[2], n[3]);
            }
            if (typeof(Object).IsAssignableFrom(t) && s.StartsWith("\""))
                return Resources.Load(Unquote(s), t) ?? throw new FormatException("no resource " + s);
            throw new FormatException("cannot read " + s + " as " + t.Name);
        }

        // [@path:]Comp.Method[(arg)]
        static PersistentCall Call(string text, GameObject self, Ctx ctx)
        {
            GameObject from = self;
            if (text.StartsWith("@"))
            {
                int colon = text.IndexOf(':');
                from = ctx.Resolve(text[1..colon]);
                text = text[(colon + 1)..];
            }
            int paren = text.IndexOf('(');
            string head = paren < 0 ? text : text[..paren];
            int dot = head.LastIndexOf('.');
            if (dot < 0) throw new FormatException("expected Comp.Method: " + text);
            string comp = head[..dot];
            var call = new PersistentCall { methodName = head[(dot + 1)..], dynamic = paren < 0 };
            if (paren >= 0)
            {
                string arg = text[(paren + 1)..text.LastIndexOf(')')].Trim();
                if (arg.Length > 0) call.argument = Unquote(arg);
            }
            for (GameObject g = from; g != null && call.target is null; g = g.transform.parent?.go)
                call.target = comp == "GameObject" ? g : g.comps.FirstOrDefault(x => Named(x.GetType(), comp));
            return call.target is null ? throw new FormatException("no " + comp + " for " + text) : call;
        }

        static bool Named(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
            return false;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call wired in the layout, as by Unity's inspector: target, method and an optional constant.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;   // constant argument, converted to the parameter's type; null: none
        public bool dynamic;      // passes the event's own argument

        internal void Invoke(object eventArg, bool hasArg)
        {
            if (target == null) return;
            int argc = (dynamic && hasArg) || argument != null ? 1 : 0;
            MethodInfo m = Method(argc) ?? Method(0);
            if (m == null) { Debug.LogError("Missing method " + methodName + " on " + target); return; }
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                // A constant argument is converted to whatever single parameter type the method
                // has, using an enum parse or Convert.ChangeType with the invariant culture;
                // Unity's persistent calls accept only Object, int, float, string or bool
                // constants.
                args = new[] { dynamic ? eventArg : p == typeof(string) ? argument : p.IsEnum ? Enum.Parse(p, argument)
                    : Convert.ChangeType(argument, p, CultureInfo.InvariantCulture) };
            }
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        MethodInfo Method(int argc)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == methodName && m.GetParameters().Length == argc) return m;
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Unity keeps persistent calls in a private group reached only through its inspector and
        /// the Get/SetPersistent methods, whereas this stub exposes them as a public list that
        /// Layout.Assign appends to directly.
        /// </summary>
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Persistent calls run first, then runtime listeners, as in Unity.
        protected void InvokePersistent(object arg, bool hasArg)
        {
            foreach (PersistentCall call in persistentCalls.ToArray()) call.Invoke(arg, hasArg);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        /// <summary>Removes the runtime listeners; persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        /// <summary>Removes the runtime listeners; persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
        }
    }
}
