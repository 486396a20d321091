/*
 * Converts between Permission values and Android permission name strings through one ordered
 * table. A Permission's numeric value is its index in the table, so GetName and ToPermission only
 * work while the enum and the table list the same permissions in the same order. The array and
 * list overloads map each element through GetName. ToPermissionList goes the other way and skips
 * null or empty strings.
 */
using System.Collections.Generic;

namespace JALNEDOR
{
    /// <summary>
    /// パーミッション用拡張メソッド
    /// </summary>
    public static class PermissionExtentions
    {
        /// <summary>
        /// Order matters: position i must hold the name for (Permission)i, and inserting or
        /// reordering entries shifts every mapping after that point.
        /// </summary>
        private static readonly string[] Permissions = {
            "android.permission.ACCESS_COARSE_LOCATION",
            "android.permission.ACCESS_FINE_LOCATION",
            "com.android.voicemail.permission.ADD_VOICEMAIL",
            "android.permission.BODY_SENSORS",
            "android.permission.CALL_PHONE",
            "android.permission.CAMERA",
            "android.permission.GET_ACCOUNTS",
            "android.permission.PROCESS_OUTGOING_CALLS",
            "android.permission.READ_CALENDAR",
            "android.permission.READ_CALL_LOG",
            "android.permission.READ_CONTACTS",
            "android.permission.READ_EXTERNAL_STORAGE",
            "android.permission.READ_PHONE_STATE",
            "android.permission.READ_SMS",
            "android.permission.RECEIVE_MMS",
            "android.permission.RECEIVE_SMS",
            "android.permission.RECEIVE_WAP_PUSH",
            "android.permission.RECORD_AUDIO",
            "android.permission.SEND_SMS",
            "android.permission.USE_SIP",
            "android.permission.WRITE_CALENDAR",
            "android.permission.WRITE_CALL_LOG",
            "android.permission.WRITE_CONTACTS",
            "android.permission.WRITE_EXTERNAL_STORAGE"
        };

        public static string GetName(this Permission permission)
        {
            // For example, (Permission)5 gives "android.permission.CAMERA"; a value outside 0 to
            // 23 throws IndexOutOfRangeException.
            return Permissions[(int)permission];
        }

        public static string[] ToStringArray(this Permission[] permissions)
        {
            // Null or empty input yields null, not an empty array.
            if (permissions == null || permissions.Length == 0) return null;

            string[] strArray = new string[permissions.Length];

            for (int i = 0, imax = permissions.Length; i < imax; i++)
            {
                strArray[i] = permissions[i].GetName();
            }

            return strArray;
        }
        public static string[] ToStringArray(this List<Permission> permissions)
        {
            // Same contract as the array overload: null or empty input yields null.
            if (permissions == null || permissions.Count == 0) return null;

            string[] strArray = new string[permissions.Count];

            for (int i = 0, imax = permissions.Count; i < imax; i++)
            {
                strArray[i] = permissions[i].GetName();
            }

            return strArray;
        }

        /// <summary>
        /// Uses an exact, case-sensitive linear match; a string that is not in the table yields
        /// Permission.ACCESS_COARSE_LOCATION.
        /// </summary>
        public static Permission ToPermission(this string s)
        {
            for (int i = 0, imax = Permissions.Length; i < imax; i++)
            {
                if (Permissions[i] == s)
                {
                    return (Permission)i;
                }
            }

            return Permission.ACCESS_COARSE_LOCATION;
        }

        public static List<Permission> ToPermissionList(this string[] word)
        {
            List<Permission> permissions = new List<Permission>();

            for (int i = 0, imax = word.Length; i < imax; i++)
            {
                string w = word[i];

                // Skipped entries make the result shorter, so its positions need not line up with
                // the input's.
                if (string.IsNullOrEmpty(w)) continue;

                permissions.Add(w.ToPermission());
            }

            return permissions;
        }
    }
}
