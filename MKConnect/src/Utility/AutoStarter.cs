using System.Windows.Forms;
using Microsoft.Win32;

namespace MKConnect.Utility
{
    public static class AutoStarter
    {
        private const string RUN_REGISTRY_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Registers the program to start at logon: the value MKConnect under the user's Run key
        /// holds the quoted path of the executable.
        /// </summary>
        public static void SetAutoStart()
        {
            using (RegistryKey runKey = Registry.CurrentUser.CreateSubKey(RUN_REGISTRY_KEY))
            {
                runKey.SetValue("MKConnect", $"\"{Application.ExecutablePath}\"");
            }
        }
    }
}
