// Stand-in for UnityScript's runtime library, which ships with the Unity engine (not the real one): the members of
// UnityScript.Lang and Boo.Lang.Runtime that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    // grows when set past its end; reading a hole or past the end gives null
    public class Array
    {
        readonly List<object> items = new List<object>();

        public object this[int index]
        {
            get => index >= 0 && index < items.Count ? items[index] : null;
            set
            {
                while (items.Count <= index)
                    items.Add(null);
                items[index] = value;
            }
        }
    }

    public static class UnityBuiltins
    {
        public static float parseFloat(int value) => value;
    }

    public static class Extensions
    {
        public static int get_length(System.Array array) => array.Length;
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) => obj is IEnumerable e ? e.GetEnumerator() : System.Array.Empty<object>().GetEnumerator();
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static object Coerce(object value, Type toType) =>
            value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
    }
}
