// The engine stand-in's message dispatch (no Unity counterpart of its own): calls a method by
// name, public or not, as Unity calls Awake, Update and SendMessage targets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Finds the methods of one name that take at most one parameter on a component's type and its
    /// bases below MonoBehaviour, and caches them per type and name. Pick chooses, in this order, a
    /// parameter the value is an instance of, then a method with no parameters, then a
    /// reference-type parameter when the value is null, then a parameter the value converts to.
    /// Call and Send invoke the chosen method, log any exception it throws and can start an
    /// IEnumerator result as a coroutine.
    /// </summary>
    public static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, MethodInfo[]> cache = new Dictionary<string, MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo[] found;
            if (!cache.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                }
                found = list.ToArray();
                cache[key] = found;
            }
            return found;
        }

        static MethodInfo Pick(Type type, string name, object value)
        {
            MethodInfo[] methods = Methods(type, name);
            return methods.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && value == null && !m.GetParameters()[0].ParameterType.IsValueType)
                ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null && Convertible(value, m.GetParameters()[0].ParameterType));
        }

        static bool Convertible(object value, Type type)
        {
            try
            {
                Convert(value, type);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Calls the named method on one component; an IEnumerator result starts as a coroutine.
        /// An exception is logged, as Unity logs it, and the frame goes on.
        /// </summary>
        public static object Call(Component target, string name, object value, bool startCoroutine = true)
        {
            MethodInfo method = Pick(target.GetType(), name, value);
            if (method == null)
            {
                return null;
            }
            object result = Invoke(target, method, value);
            if (startCoroutine && result is IEnumerator && target is MonoBehaviour)
            {
                ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
            }
            return result;
        }

        internal static object Invoke(object target, MethodInfo method, object value)
        {
            object[] args = method.GetParameters().Length == 1 ? new[] { Convert(value, method.GetParameters()[0].ParameterType) } : new object[0];
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>SendMessage: every MonoBehaviour of the object that has the method gets the call.</summary>
        public static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.Live.OfType<MonoBehaviour>().ToArray())
            {
                if (Pick(c.GetType(), name, value) != null)
                {
                    received = true;
                    Call(c, name, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }
    }
}
