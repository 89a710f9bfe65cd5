// Stand-in for the two helpers of the scripting runtime that the scripts call (Boo.Lang is not served).
namespace Boo.Lang.Runtime {
    public static class RuntimeServices {
        /// <summary>The scripting language's +, as the scripts use it: joins the two values as text.</summary>
        public static string op_Addition(object left, object right) => string.Concat(left, right);
    }
}

namespace UnityScript.Lang {
    public static class Extensions {
        public static int get_length(System.Array array) => array.Length;
    }
}
