// Stand-in for UnityScript's runtime library, which ships with the Unity engine (not the real one): the member of
// UnityScript.Lang that the game's scripts call.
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
}
