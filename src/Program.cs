/*
 * Copies a key from the 32-bit registry view to a key in the 64-bit view of one hive, or with "/u"
 * erases a 64-bit key; other argument counts print usage and return 1.
 */
using System;
using Microsoft.Win32;

namespace RegisterBackstageX64
{
    class Program
    {
        internal static int Main(string[] args)
        {
            // Tested first, or the copy branch would hand "/u" to Enum.Parse as a hive name and
            // throw.
            if (args.Length == 3 && args[0] == "/u")
            {
                RegistryHive hive = (RegistryHive)Enum.Parse(typeof(RegistryHive), args[1]);
                RegEraseKey.Erase(hive, args[2], RegistryView.Registry64);
                return 0;
            }
            if (args.Length == 3)
            {
                RegistryHive hive = (RegistryHive)Enum.Parse(typeof(RegistryHive), args[0]);
                new RegSourceKey(hive, args[1], RegistryView.Registry32).CopyTo(new RegDestKey(hive, args[2], RegistryView.Registry64));
                return 0;
            }
            Console.Error.WriteLine("Usage: RegisterBackstageX64 <Hive> <SourceKey> <DestKey> | /u <Hive> <Key>");
            return 1;
        }
    }
}
