/*
 * Runs Main against scratch keys under HKEY_CURRENT_USER and checks the registry afterwards: a
 * copy must keep value kinds and overwrite existing values, and erasing must remove only the named
 * key, whether nested or directly under the hive.
 */
using Microsoft.Win32;
using Xunit;

namespace RegisterBackstageX64
{
    public class ProgramTests
    {
        const string Test = @"Software\RegisterBackstageX64Tests";

        /// <summary>
        /// xUnit builds a new instance for each test, so this clears leftovers before every one;
        /// passing false keeps an absent key from throwing.
        /// </summary>
        public ProgramTests()
        {
            Registry.CurrentUser.DeleteSubKeyTree(Test, false);
            Registry.CurrentUser.DeleteSubKeyTree("RegisterBackstageX64Top", false);
        }

        [Fact]
        public void RegisterCopiesValuesWithKindsUnexpanded()
        {
            RegistryKey src = Registry.CurrentUser.CreateSubKey(Test + @"\A");
            src.SetValue("", "default");
            src.SetValue("Count", 7, RegistryValueKind.DWord);
            src.SetValue("Path", "%HOME%\\x", RegistryValueKind.ExpandString);
            // B already holds Count = 1, so reading 7 afterwards shows that the copy overwrites
            // existing values.
            Registry.CurrentUser.CreateSubKey(Test + @"\B").SetValue("Count", 1, RegistryValueKind.DWord);

            Assert.Equal(0, Program.Main(new[] { "CurrentUser", Test + @"\A", Test + @"\B" }));

            RegistryKey dest = Registry.CurrentUser.OpenSubKey(Test + @"\B");
            Assert.Equal("default", dest.GetValue(""));
            Assert.Equal(RegistryValueKind.DWord, dest.GetValueKind("Count"));
            Assert.Equal(7, dest.GetValue("Count"));
            Assert.Equal(RegistryValueKind.ExpandString, dest.GetValueKind("Path"));
            // Reading without expansion checks that the literal %HOME% text was copied rather than
            // an expanded path.
            Assert.Equal("%HOME%\\x", dest.GetValue("Path", null, RegistryValueOptions.DoNotExpandEnvironmentNames));
        }

        [Fact]
        public void UnregisterErasesNestedAndTopLevelKeys()
        {
            Registry.CurrentUser.CreateSubKey(Test + @"\B");
            Registry.CurrentUser.CreateSubKey("RegisterBackstageX64Top");

            Assert.Equal(0, Program.Main(new[] { "/u", "CurrentUser", Test + @"\B" }));
            Assert.Equal(0, Program.Main(new[] { "/u", "CurrentUser", "RegisterBackstageX64Top" }));

            Assert.Null(Registry.CurrentUser.OpenSubKey(Test + @"\B"));
            // The parent key must survive, so erasing stops at the named key.
            Assert.NotNull(Registry.CurrentUser.OpenSubKey(Test));
            Assert.Null(Registry.CurrentUser.OpenSubKey("RegisterBackstageX64Top"));
        }

        [Fact]
        public void NoArgumentsReturnsOne()
        {
            Assert.Equal(1, Program.Main(new string[0]));
        }
    }
}
