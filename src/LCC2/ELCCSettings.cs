using Microsoft.Win32;

namespace LCC2
{
    /// <summary>
    /// The user's settings, kept in the registry under HKEY_CURRENT_USER.
    /// </summary>
    public static class ELCCSettings
    {
        private const string kKeyName = @"Software\LCC2";
        private const string kShouldAlwaysShowHelpScreen = "ShouldAlwaysShowHelpScreen";

        /// <summary>
        /// True until the user turns the help screen off.
        /// </summary>
        public static bool GetShouldAlwaysShowHelpScreen()
        {
            using (RegistryKey lKey = Registry.CurrentUser.OpenSubKey(kKeyName))
            {
                return lKey == null || (int)lKey.GetValue(kShouldAlwaysShowHelpScreen, 1) != 0;
            }
        }

        public static void SetShouldAlwaysShowHelpScreen(bool inShow)
        {
            using (RegistryKey lKey = Registry.CurrentUser.CreateSubKey(kKeyName))
            {
                lKey.SetValue(kShouldAlwaysShowHelpScreen, inShow ? 1 : 0, RegistryValueKind.DWord);
            }
        }
    }
}
