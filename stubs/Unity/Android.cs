// Stand-in for Unity's Android permissions: a request is answered "allow".
using System.Collections.Generic;

namespace UnityEngine.Android
{
    public struct Permission
    {
        public const string Camera = "android.permission.CAMERA";
        static readonly HashSet<string> granted = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission) => granted.Contains(permission);

        public static void RequestUserPermission(string permission)
        {
            Debug.Log("Permission requested: " + permission);
            // Granted at once; Unity asks the user and answers later.
            granted.Add(permission);
        }

        internal static void Reset() => granted.Clear();
    }
}
