/*
 * Copies registry values between keys in a chosen hive and view (such as the 32- or 64-bit view),
 * and deletes keys. RegSourceKey opens the source, RegDestKey creates or opens the destination,
 * and CopyTo passes each source value with its kind to the destination's Write. Only values are
 * copied, not subkeys. Erase opens the parent key writable and removes the named child.
 */
using System;
using Microsoft.Win32;

namespace RegisterBackstageX64
{
    class RegDestKey
    {
        /// <summary>
        /// Writable key returned by CreateSubKey, kept open so each Write goes to it.
        /// </summary>
        private RegistryKey _hKey;

        public RegDestKey(RegistryHive hive, String subKey, RegistryView view)
        {
            RegistryKey hHive = RegistryKey.OpenBaseKey(hive, view);
            // The created subkey has its own handle, so disposing the base key here leaves _hKey
            // usable.
            using (hHive)
            {
                _hKey = hHive.CreateSubKey(subKey);
            }
        }

        public void Write(string valueName, object value, RegistryValueKind valueKind)
        {
            _hKey.SetValue(valueName, value, valueKind);
        }
    }

    class RegEraseKey
    {
        public static void Erase(RegistryHive hive, String subKey, RegistryView view)
        {
            RegistryKey hHive = RegistryKey.OpenBaseKey(hive, view);
            // The last backslash splits the path, e.g. "A\B\C" gives parent "A\B" and key "C". A
            // path without a backslash has the hive itself as parent (an empty parent path).
            int iLastIndex = subKey.LastIndexOf('\\');
            String strParent = subKey.Substring(0, Math.Max(iLastIndex, 0));
            String strKeyName = subKey.Substring(iLastIndex + 1);
            // Write access is required, because DeleteSubKey changes the parent.
            RegistryKey destKey = hHive.OpenSubKey(strParent, true);
            using (hHive)
            using (destKey)
            {
                // DeleteSubKey throws if the key still has subkeys.
                destKey.DeleteSubKey(strKeyName);
            }
        }
    }

    class RegSourceKey
    {
        private RegistryKey _hKey;

        public RegSourceKey(RegistryHive hive, String subKey, RegistryView view)
        {
            _hKey = RegistryKey.OpenBaseKey(hive, view);
            // An empty path keeps the hive root itself as the source.
            if (subKey.Length > 0)
            {
                // The base handle is disposed once the subkey is opened read-only in its place.
                using (RegistryKey hHive = _hKey)
                {
                    _hKey = _hKey.OpenSubKey(subKey);
                }
            }
        }

        public void CopyTo(RegDestKey destKey)
        {
            // Copy all values from the source key to the target key
            CopyValues(destKey);
        }

        private void CopyValues(RegDestKey destKey)
        {
            String[] strValueNames = _hKey.GetValueNames();
            foreach (String strValueName in strValueNames)
            {
                RegistryValueKind valueKind = _hKey.GetValueKind(strValueName);
                // DoNotExpandEnvironmentNames keeps expandable strings as stored, so
                // "%SystemRoot%" is written back unexpanded with the same kind.
                Object objValue = _hKey.GetValue(strValueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                destKey.Write(strValueName, objValue, valueKind);
            }
        }
    }
}
