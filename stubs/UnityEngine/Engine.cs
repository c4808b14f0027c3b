// Stand-in for the Unity engine: Engine, the host's handle on the object model – scene loading, the player loop
// (Start, Update, coroutines, LateUpdate, built-in ticks, end of frame, destroys), Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        // Live objects and components in creation order.
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<GameObject, double>> s_Destroys = new List<KeyValuePair<GameObject, double>>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        private static bool s_Loading;       // between BeginSceneLoad and EndSceneLoad
        private static int s_Suspended;      // while Instantiate builds a copy
        private static bool s_InStep;
        private static bool s_InEndOfFrame;
        private static bool s_SceneLoadRequested;

        /// <summary>The host's builder of the scene, run again by SceneManager.LoadScene.</summary>
        public static Action SceneBuilder { get; set; }

        // Scaled time kept in double, so that waits of whole seconds end on the step that reaches them;
        // a wait is over within TIME_TOLERANCE of its end.
        private static double s_Time;
        private const double TIME_TOLERANCE = 1e-4;

        /// <summary>Until EndSceneLoad, new objects and components get no Awake / OnEnable.</summary>
        public static void BeginSceneLoad()
        {
            s_Loading = true;
        }

        /// <summary>
        /// Like Unity loading a scene: for every object, in creation order, Awake then OnEnable on each
        /// MonoBehaviour of the objects active in the hierarchy (inactive ones wait until first activated).
        /// </summary>
        public static void EndSceneLoad()
        {
            s_Loading = false;
            foreach (GameObject go in s_Objects.ToArray())
                RefreshComponents(go);
        }

        /// <summary>One frame of dt unscaled seconds.</summary>
        public static void Step(float dt)
        {
            s_InStep = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = dt;
                Time.deltaTime = dt * Time.timeScale;
                s_Time += Time.deltaTime;
                Time.time = (float)s_Time;

                Component[] components = s_Components.ToArray();
                foreach (Component c in components)
                {
                    if (c is MonoBehaviour b && b.m_Live && !b.m_Started)
                    {
                        b.m_Started = true;
                        Send(b, "Start");
                    }
                }
                foreach (Component c in components)
                {
                    if (c is MonoBehaviour b && b.m_Live && b.m_Started)
                        Send(b, "Update");
                }

                ResumeCoroutines(false);

                components = s_Components.ToArray();
                foreach (Component c in components)
                {
                    if (c is MonoBehaviour b && b.m_Live && b.m_Started)
                        Send(b, "LateUpdate");
                }
                // Built-in components such as Animator advance here, after LateUpdate, while Unity
                // runs its animation update before LateUpdate; so a script's LateUpdate sees the
                // animator state of the previous step here, but this frame's state in Unity.
                foreach (Component c in components)
                {
                    if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy)
                        c.EngineTick(Time.deltaTime);
                }

                s_InEndOfFrame = true;
                ResumeCoroutines(true);
                s_InEndOfFrame = false;

                DestroyDue();

                if (s_SceneLoadRequested)
                {
                    s_SceneLoadRequested = false;
                    DestroyAll();
                    SceneBuilder();
                }
            }
            finally
            {
                s_InStep = false;
                s_InEndOfFrame = false;
                Input.EndFrame();
            }
        }

        /// <summary>Steps until `seconds` of unscaled time have passed (the last step may be shorter).</summary>
        public static void Run(float seconds, float step = 0.02f)
        {
            double left = seconds;
            while (left > 1e-6)
            {
                float dt = (float)Math.Min(step, left);
                Step(dt);
                left -= dt;
            }
        }

        /// <summary>Destroys every object at once (OnDisable / OnDestroy run), clears Time, Input and pending work.</summary>
        public static void Reset()
        {
            s_Loading = false;
            s_Suspended = 0;
            s_SceneLoadRequested = false;
            DestroyAll();
            s_Objects.Clear();
            s_Components.Clear();
            s_Coroutines.Clear();
            s_Time = 0;
            Time.Clear();
            Input.ResetState();
        }

        internal static void RequestSceneLoad()
        {
            s_SceneLoadRequested = true;
        }

        private static void DestroyAll()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                    DestroyNow(go);
            }
            s_Destroys.Clear();
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(Component c)
        {
            s_Components.Add(c);
        }

        internal static void Replace(Component old, Component replacement)
        {
            s_Components[s_Components.IndexOf(old)] = replacement;
            old.m_Destroyed = true;
        }

        internal static T[] FindObjects<T>(bool includeInactive) where T : Object
        {
            List<T> found = new List<T>();
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
            {
                foreach (GameObject go in s_Objects)
                {
                    if (includeInactive || go.activeInHierarchy)
                        found.Add((T)(Object)go);
                }
            }
            else
            {
                foreach (Component c in s_Components)
                {
                    if (c is T t && (includeInactive || c.m_GameObject.activeInHierarchy))
                        found.Add(t);
                }
            }
            return found.ToArray();
        }

        // ---- lifecycle ----

        /// <summary>
        /// Brings a MonoBehaviour's state in line with its object: Awake then OnEnable once its object is active
        /// in the hierarchy, OnDisable (and its coroutines stopped) when it leaves.
        /// </summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (s_Loading || s_Suspended > 0)
                return;
            GameObject go = b.m_GameObject;
            if (!go.activeInHierarchy)
            {
                StopCoroutines(b, co => true);
                if (b.m_Live)
                {
                    b.m_Live = false;
                    Send(b, "OnDisable");
                }
                return;
            }
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (!b.m_Live)
            {
                b.m_Live = true;
                Send(b, "OnEnable");
            }
        }

        private static void RefreshComponents(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b)
                    Refresh(b);
            }
        }

        /// <summary>Refresh for every MonoBehaviour of the object and its children, parents first.</summary>
        internal static void RefreshHierarchy(GameObject root)
        {
            if (s_Loading || s_Suspended > 0)
                return;
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(root.transform, subtree);
            foreach (GameObject go in subtree)
                RefreshComponents(go);
        }

        private static void CollectSubtree(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
                CollectSubtree(child, into);
        }

        /// <summary>Calls the parameterless message method (any access level, declared anywhere in the script's classes).</summary>
        private static void Send(MonoBehaviour b, string message)
        {
            MethodInfo method = FindMessage(b.GetType(), message);
            if (method == null)
                return;
            try
            {
                // The return value is dropped, so a Start declared as returning IEnumerator only
                // builds its iterator and its body never runs; Unity runs such a Start as a
                // coroutine.
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            MethodInfo method;
            if (s_Messages.TryGetValue((type, message), out method))
                return method;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            s_Messages[(type, message)] = method;
            return method;
        }

        /// <summary>An exception from a script goes to standard error, as to Unity's console, and the frame goes on.</summary>
        private static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (!co.m_Done && ReferenceEquals(co.m_Owner, owner) && which(co))
                    co.m_Done = true;
            }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    co.m_Done = true;
                    Report(e);
                    return;
                }
                if (co.m_Done)
                    return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                        co.m_Done = true;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                // Any other yielded value, null included, waits one frame, and so does a Coroutine
                // from StartCoroutine; Unity resumes after yield return StartCoroutine(...) only
                // once that coroutine has finished.
                co.m_ResumeFrame = Time.frameCount + 1;
                co.m_ResumeTime = double.NegativeInfinity;
                co.m_AtEndOfFrame = false;
                if (yielded is WaitForSeconds wait)
                {
                    co.m_ResumeTime = s_Time + wait.m_Seconds;
                }
                else if (yielded is WaitForEndOfFrame)
                {
                    co.m_AtEndOfFrame = true;
                    co.m_ResumeFrame = s_InStep && !s_InEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                }
                return;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_AtEndOfFrame != endOfFrame)
                    continue;
                if (Time.frameCount >= co.m_ResumeFrame && s_Time >= co.m_ResumeTime - TIME_TOLERANCE)
                    Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(GameObject go, float delay)
        {
            s_Destroys.Add(new KeyValuePair<GameObject, double>(go, s_Time + delay));
        }

        private static void DestroyDue()
        {
            List<GameObject> due = new List<GameObject>();
            for (int i = 0; i < s_Destroys.Count; i++)
            {
                if (s_Destroys[i].Value <= s_Time + TIME_TOLERANCE)
                {
                    due.Add(s_Destroys[i].Key);
                    s_Destroys.RemoveAt(i);
                    i--;
                }
            }
            foreach (GameObject go in due)
                DestroyNow(go);
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            List<GameObject> subtree = new List<GameObject>();
            CollectSubtree(go.transform, subtree);
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.m_Components)
                {
                    if (c is MonoBehaviour b)
                        behaviours.Add(b);
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                StopCoroutines(b, co => true);
                if (b.m_Live)
                {
                    b.m_Live = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.m_Awoken)
                    Send(b, "OnDestroy");
            }
            Transform t = go.transform;
            if (t.m_Parent != null)
                t.m_Parent.m_Children.Remove(t);
            t.m_Parent = null;
            foreach (GameObject g in subtree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                    c.m_Destroyed = true;
            }
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }

        // ---- instantiate ----

        /// <summary>
        /// Copies the GameObject hierarchy of `original` (a GameObject or a component on one): new component
        /// instances, serialized fields copied with references into the hierarchy re-pointed at the copies.
        /// Returns the copy of `original`.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? ((Component)original).m_GameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            s_Suspended++;
            try
            {
                root = CopyObject(sourceRoot.transform, null, map, pairs);
                root.name = sourceRoot.name + "(Clone)";
                Func<Object, Object> remap = o =>
                {
                    Object mapped;
                    return !ReferenceEquals(o, null) && map.TryGetValue(o, out mapped) ? mapped : o;
                };
                foreach (KeyValuePair<Component, Component> pair in pairs)
                    CopyComponent(pair.Key, pair.Value, remap);
                foreach (KeyValuePair<Component, Component> pair in pairs)
                    pair.Value.AfterInstantiateCopy(pair.Key);

                Transform rootTransform = root.transform;
                if (parent != null)
                {
                    rootTransform.SetParent(parent, false);
                }
                else if (sourceRoot.transform.m_Parent != null)
                {
                    rootTransform.m_LocalPosition = sourceRoot.transform.position;
                    rootTransform.m_LocalRotation = sourceRoot.transform.rotation;
                }
                if (placed)
                {
                    rootTransform.position = position;
                    rootTransform.rotation = rotation;
                }
            }
            finally
            {
                s_Suspended--;
            }
            RefreshHierarchy(root);
            return map[original];
        }

        private static GameObject CopyObject(Transform source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject src = source.m_GameObject;
            GameObject copy = new GameObject(src.name);
            copy.tag = src.tag;
            copy.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = copy;
            Transform t = copy.transform;
            if (source.GetType() != typeof(Transform))
                t = Transform.Replace(t, source.GetType());
            t.m_LocalPosition = source.m_LocalPosition;
            t.m_LocalRotation = source.m_LocalRotation;
            t.m_LocalScale = source.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            map[source] = t;
            pairs.Add(new KeyValuePair<Component, Component>(source, t));
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                Register(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.m_Children)
                CopyObject(child, t, map, pairs);
            return copy;
        }

        private static readonly Assembly s_EngineAssembly = typeof(Engine).Assembly;

        private static bool IsCoreClass(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        // Built-in components (classes of this assembly) copy all their fields; the game's scripts their serialized ones.
        private static void CopyComponent(Component source, Component copy, Func<Object, Object> remap)
        {
            for (Type t = source.GetType(); t != null && !IsCoreClass(t); t = t.BaseType)
            {
                bool builtIn = t.Assembly == s_EngineAssembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (builtIn ? f.IsInitOnly && IsPlainReference(f.FieldType) : !IsSerialized(f))
                        continue;
                    f.SetValue(copy, CopyValue(f.GetValue(source), remap, builtIn, 0));
                }
            }
        }

        // A readonly built-in field holding a collection keeps the copy's own (fresh) instance.
        private static bool IsPlainReference(Type type)
        {
            return !type.IsValueType && type != typeof(string);
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                return false;
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
                return true;
            if (typeof(Object).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type))
                return true;
            // An array of lists passes here, because its element type is checked on its own; Unity
            // does not serialize nested containers such as List<int>[].
            if (type.IsArray)
                return type.GetArrayRank() == 1 && !type.GetElementType().IsArray && IsSerializableType(type.GetElementType());
            // A list of lists or of arrays passes here as well, while Unity does not serialize
            // such nested lists.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(type.GetGenericArguments()[0]);
            if (type.Assembly == s_EngineAssembly)
                return true;
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsInterface && !type.IsGenericType
                && type.Assembly != typeof(object).Assembly && !(type.Namespace ?? "").StartsWith("System");
        }

        private static object CopyValue(object value, Func<Object, Object> remap, bool builtIn, int depth)
        {
            // A null value stays null in the copy; for a field of a [Serializable] class of the
            // game, Unity's serializer, which has no null for such classes, gives the copy a new
            // instance instead.
            if (value == null)
                return null;
            if (value is Object o)
                return remap(o);
            if (value is UnityEventBase e)
                return e.CloneForInstantiate(remap);
            Type type = value.GetType();
            if (type.IsValueType || value is string)
                return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), remap, builtIn, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type, list.Count);
                foreach (object item in list)
                    copy.Add(CopyValue(item, remap, builtIn, depth + 1));
                return copy;
            }
            // A [Serializable] class of the game is copied field by field, as Unity serializes it (to a depth of 10).
            if (!builtIn && type.Assembly != s_EngineAssembly && depth < 10 && IsSerializableType(type))
            {
                // The copy keeps the value's runtime class; Unity, without SerializeReference,
                // serializes by the field's declared type, so a derived instance comes back there
                // as the declared base class.
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f))
                            f.SetValue(copy, CopyValue(f.GetValue(value), remap, false, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
