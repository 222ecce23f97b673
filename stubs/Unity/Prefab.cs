// Stand-in for the Unity engine (a host these machines lack): the text prefab loader and Instantiate (deep copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine.StandIn
{
    /// <summary>A listener wired in a prefab (Unity's persistent call): a method on an object of the prefab, with at most one argument.</summary>
    [Serializable]
    public sealed class PersistentCall
    {
        public Object Target;
        public MethodInfo Method;
        public object Argument;
        public void Invoke()
        {
            if (!Object.Alive(Target)) return;
            try { Method.Invoke(Target, Method.GetParameters().Length == 0 ? null : new[] { Argument }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    /// <summary>
    /// Prefab text format (Assets/Resources/NAME.prefab), one line per GameObject:
    ///   [indent][!]Name | Component member=value ... | Component member=value ...
    /// Indentation is 2 spaces per level (a child follows its parent); '!' = starts inactive; lines starting with '#' are comments.
    /// Every object has a RectTransform; listing "RectTransform" sets its members (anchorMin, anchorMax, pivot, sizeDelta, anchoredPosition...).
    /// Components are named by simple type name (stand-in or project class). Members are public fields or settable properties.
    /// Values: 12  -1.5  true  "text" (\" \n)  (x,y) (x,y,z) (x,y,z,w)  #RRGGBB #RRGGBBAA  EnumMember
    ///   @path     an object of this prefab, path from the root as Transform.Find takes it ('@.' = root, @"a b/c" when it has spaces);
    ///             gives the GameObject or the component of the member's type on it;
    ///   @path:Type.Method or @path:Type.Method(literal)   on a UnityEvent member: adds a persistent listener (repeat for several),
    ///             through the event's AddPersistentListener(UnityAction) if it has one, else AddListener.
    ///   $Name     the prefab Assets/Resources/Name.prefab itself, as a prefab asset wired in the editor (a GameObject member).
    /// Example:
    ///   Popup | RectTransform anchorMin=(0,0) anchorMax=(1,1) sizeDelta=(0,0) | QRPopup title=@Title
    ///     !Title | Text text="Hello" fontSize=30
    ///     Close | Image color=#FFFFFF80 | Button onClick=@.:QRPopup.Close onClick=@Title:GameObject.SetActive(true)
    /// </summary>
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> types = new();

        internal static GameObject Parse(string text, string resName)
        {
            GameObject root = null;
            var stack = new List<GameObject>();
            var refs = new List<Action>();
            int lineNo = 0;
            try
            {
                foreach (var raw in text.Split('\n'))
                {
                    lineNo++;
                    var line = raw.TrimEnd('\r', ' ', '\t');
                    var body = line.TrimStart(' ');
                    if (body.Length == 0 || body[0] == '#') continue;
                    int depth = (line.Length - body.Length) / 2;
                    var parts = Split(body, c => c == '|');
                    var name = parts[0].Trim();
                    var g = new GameObject(name.TrimStart('!').Trim(), true, true) { selfActive = !name.StartsWith('!') };
                    if (depth == 0 && root != null || depth > stack.Count) throw new FormatException("bad indentation");
                    if (depth == 0) root = g;
                    else { g.transform.parentT = stack[depth - 1].transform; stack[depth - 1].transform.kids.Add(g.transform); }
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(g);
                    var claimed = new HashSet<Component>();
                    foreach (var part in parts.Skip(1))
                    {
                        var toks = Split(part, char.IsWhiteSpace).Where(t => t.Length > 0).ToList();
                        var type = FindType(toks[0]) ?? throw new FormatException("unknown component " + toks[0]);
                        var comp = g.comps.FirstOrDefault(c => c.GetType() == type && claimed.Add(c)) ?? g.AddComponent(type);
                        claimed.Add(comp);
                        foreach (var tok in toks.Skip(1))
                        {
                            int eq = tok.IndexOf('=');
                            if (eq < 0) throw new FormatException("expected member=value: " + tok);
                            string member = tok[..eq], val = tok[(eq + 1)..];
                            int at = lineNo;
                            if (val.StartsWith('@')) refs.Add(() => { lineNo = at; Reference(comp, member, val[1..], root); });
                            else if (val.StartsWith('$')) Set(comp, member, t => Resources.Load<GameObject>(val[1..]) ?? throw new FormatException("no prefab " + val[1..]));
                            else Set(comp, member, v => Literal(val, v));
                        }
                    }
                }
                foreach (var r in refs) r();
            }
            catch (Exception ex) when (ex is not PrefabException)
            {
                throw new PrefabException($"{resName}.prefab:{lineNo}: {ex.Message}", ex);
            }
            return root ?? throw new PrefabException(resName + ".prefab: empty", null);
        }

        // Splits outside quotes and parentheses.
        static List<string> Split(string s, Func<char, bool> sep)
        {
            var r = new List<string>();
            var sb = new StringBuilder();
            bool q = false;
            int par = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (q && ch == '\\' && i + 1 < s.Length) { sb.Append(ch).Append(s[++i]); continue; }
                if (ch == '"') q = !q;
                else if (!q && ch == '(') par++;
                else if (!q && ch == ')') par--;
                if (!q && par == 0 && sep(ch)) { r.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(ch);
            }
            r.Add(sb.ToString());
            return r;
        }

        internal static Type FindType(string n)
        {
            if (types.TryGetValue(n, out var t)) return t;
            var me = typeof(Object).Assembly;
            t = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == me || a.GetReferencedAssemblies().Any(r => r.Name == me.GetName().Name))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
                .FirstOrDefault(x => x.Name == n && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
            if (t != null) types[n] = t;
            return t;
        }

        // Sets a public field or settable property; make gets the member's type and its current value.
        static void Set(Component comp, string member, Func<Type, object> make) => Member(comp, member, make, false);
        static object Member(Component comp, string member, Func<Type, object> make, bool get)
        {
            var t = comp.GetType();
            if (t.GetField(member, BindingFlags.Public | BindingFlags.Instance) is FieldInfo f)
            {
                if (get) return f.GetValue(comp);
                f.SetValue(comp, make(f.FieldType));
                return null;
            }
            var p = t.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == member && x.CanWrite)
                ?? throw new FormatException($"{t.Name} has no public member {member}");
            if (get) return p.GetValue(comp);
            p.SetValue(comp, make(p.PropertyType));
            return null;
        }

        static object Literal(string s, Type t)
        {
            var ci = CultureInfo.InvariantCulture;
            if (s.StartsWith('"'))
                return s[1..^1].Replace("\\n", "\n").Replace("\\\"", "\"").Replace("\\\\", "\\");
            if (t.IsEnum) return Enum.Parse(t, s);
            if (s.StartsWith('#'))
            {
                var hex = s[1..] + (s.Length == 7 ? "FF" : "");
                byte B(int i) => byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
                var c32 = new Color32(B(0), B(1), B(2), B(3));
                return t == typeof(Color32) ? c32 : (Color)c32;
            }
            if (s.StartsWith('('))
            {
                var f = s[1..^1].Split(',').Select(x => float.Parse(x, ci)).Append(0).Append(0).ToArray();
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
                if (t == typeof(Vector2Int)) return new Vector2Int((int)f[0], (int)f[1]);
                if (t == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);
                throw new FormatException($"a vector for a {t.Name}");
            }
            return Convert.ChangeType(s, Nullable.GetUnderlyingType(t) ?? t, ci);
        }

        // "path" or "path:Type.Method(arg)" (the '@' removed).
        static void Reference(Component comp, string spec, string val, GameObject root)
        {
            string path, rest = "";
            if (val.StartsWith('"')) { int e = val.IndexOf('"', 1); path = val[1..e]; rest = val[(e + 1)..]; }
            else { int c = val.IndexOf(':'); path = c < 0 ? val : val[..c]; rest = c < 0 ? "" : val[c..]; }
            var target = path == "." ? root : root.transform.Find(path)?.go ?? throw new FormatException("no object " + path);
            if (rest.Length == 0)
            {
                Set(comp, spec, t => t.IsAssignableFrom(typeof(GameObject)) ? target
                    : target.Comp(t) ?? throw new FormatException($"no {t.Name} on {path}"));
                return;
            }
            var call = rest[1..];
            int paren = call.IndexOf('(');
            string arg = paren < 0 ? null : call[(paren + 1)..^1];
            if (paren >= 0) call = call[..paren];
            int dot = call.LastIndexOf('.');
            string tn = call[..dot], mn = call[(dot + 1)..];
            Object tgt = tn == "GameObject" ? target
                : target.Comp(FindType(tn) ?? throw new FormatException("unknown type " + tn)) ?? throw new FormatException($"no {tn} on {path}");
            var m = tgt.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == mn && x.GetParameters().Length == (arg == null ? 0 : 1))
                ?? throw new FormatException($"no method {tn}.{mn}");
            var pc = new PersistentCall { Target = tgt, Method = m, Argument = arg == null ? null : Literal(arg, m.GetParameters()[0].ParameterType) };
            var ev = Member(comp, spec, null, true);
            if (ev == null) Set(comp, spec, t => ev = Activator.CreateInstance(t, true));
            if (ev is not UnityEvent ue) throw new FormatException(spec + " is not a UnityEvent");
            var add = ev.GetType().GetMethod("AddPersistentListener", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (add != null) add.Invoke(ev, new object[] { (UnityAction)pc.Invoke }); else ue.AddListener(pc.Invoke);
        }
    }

    public sealed class PrefabException : Exception { public PrefabException(string m, Exception inner) : base(m, inner) { } }

    /// <summary>
    /// Instantiate: copies the hierarchy and every component. Copied fields: for project classes the public (non-readonly,
    /// not [NonSerialized]) and [SerializeField] ones; for stand-in classes every field not [NonSerialized]. Values: references to
    /// objects of the copied hierarchy are remapped to the copy, other objects kept; arrays and List&lt;T&gt; are copied element by
    /// element; UnityEvents and other stand-in classes (e.g. PersistentCall) are copied field by field; delegates are dropped
    /// (runtime listeners are not copied), except those bound to a PersistentCall, bound to its copy; anything else is shared.
    /// </summary>
    internal static class Cloner
    {
        static readonly Assembly me = typeof(Object).Assembly;
        static readonly object Drop = new();
        static readonly HashSet<Type> core = new() { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is not GameObject && original is not Component)
            {
                var copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var g = Build(src, map);
            foreach (var (from, to) in map.ToArray())
                if (from is Component c && c is not Transform) CopyFields(c, to, c.GetType(), map);
            g.name = src.name + "(Clone)";
            var st = src.transform;
            if (st.parentT is not null && parent is null) { g.transform.position = st.position; g.transform.rotation = st.rotation; }
            if (parent is not null) g.transform.SetParent(parent, false);
            Publish(g);
            if (g.activeInHierarchy) Engine.ActiveChanged(g, false);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var st = src.transform;
            var g = new GameObject(src.name, st is RectTransform, true) { selfActive = src.selfActive };
            var t = g.transform;
            map[src] = g;
            map[st] = t;
            (t.lpos, t.lrot, t.lscale) = (st.lpos, st.lrot, st.lscale);
            if (st is RectTransform sr && t is RectTransform r)
                (r.anchorMin, r.anchorMax, r.pivot, r.sizeDelta, r.anchoredPosition) = (sr.anchorMin, sr.anchorMax, sr.pivot, sr.sizeDelta, sr.anchoredPosition);
            foreach (var c in src.comps.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (var k in st.kids)
            {
                var kg = Build(k.go, map);
                kg.transform.parentT = t;
                t.kids.Add(kg.transform);
            }
            return g;
        }

        static void Publish(GameObject g)
        {
            g.asset = false;
            Engine.objects.Add(g);
            foreach (var k in g.transform.kids) Publish(k.go);
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && !core.Contains(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t.Assembly != me && !(f.IsPublic && !f.IsInitOnly) && !f.IsDefined(typeof(SerializeField))) continue;
                    var v = Copy(f.GetValue(from), map);
                    f.SetValue(to, v == Drop ? null : v);
                }
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Delegate d: return d.Target is PersistentCall pc ? Delegate.CreateDelegate(d.GetType(), Copy(pc, map), d.Method) : Drop;
                case Array a when a.Rank == 1:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) { var x = Copy(a.GetValue(i), map); na.SetValue(x == Drop ? null : x, i); }
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) if (Copy(x, map) is var y && y != Drop) nl.Add(y);
                    return nl;
            }
            var t = v.GetType();
            if (!(t.Assembly == me || v is UnityEvent) || !t.IsClass) return v;
            var n = Activator.CreateInstance(t, true);
            CopyFields(v, n, t, map);
            return n;
        }
    }
}
