/*
 * Starts the tray application. A named mutex stops a second instance, and a registry key under the
 * current user marks whether this is the first launch; on the first launch,
 * AutoStarter.SetAutoStart is called once. An MKIcon is then displayed, and a message loop with no
 * main form runs until Application.Exit.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using MKConnect.UI;
using NLog;
using MKConnect.Utility;

namespace MKConnect
{

    static class Program
    {
        private const string FIRST_LAUNCH_REGISTRY_KEY = @"Software\MKConnect";

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            //Generate a mutex for a unique application id - disallow more than one instance.
            Mutex singleInstanceMutex = new Mutex(true, "MKConnectUniqueAppId", out bool instanceCreated);
            // When another process already owns the named mutex, instanceCreated is false, so Main
            // returns before any UI exists.
            if (!instanceCreated)
            {
                logger.Info("Another instance of the app is already running.");
                return;
            }

            GC.KeepAlive(singleInstanceMutex);  //If this is deleted, the runtime deletes the mutex, and we get more than one instance of the app.

            bool isFirstLaunch = IsFirstLaunch();
            logger.Info($"MKConnect launching. isFirstLaunch = {isFirstLaunch}");

            if (isFirstLaunch)
            {
                AutoStarter.SetAutoStart();
                // Creating the marker key makes IsFirstLaunch return false on every later launch,
                // so auto start is set up only once.
                SetIsFirstLaunch(false);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (MKIcon mkIcon = new MKIcon())
            {
                mkIcon.Display();
                Application.Run();

                // This call, placed after Application.Run returns, keeps the mutex referenced
                // through the whole message loop; the earlier call only extends it to that point.
                GC.KeepAlive(singleInstanceMutex);
            }
        }

        private static bool IsFirstLaunch() => Microsoft.Win32.Registry.CurrentUser.OpenSubKey(FIRST_LAUNCH_REGISTRY_KEY) == null;

        private static void SetIsFirstLaunch(bool isFirstLaunch)
        {
            // Passing false creates the marker key; passing true deletes it if present, which
            // restores the first-launch state.
            if (!isFirstLaunch)
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(FIRST_LAUNCH_REGISTRY_KEY);
            }
            else
            {
                if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey(FIRST_LAUNCH_REGISTRY_KEY) != null)
                {
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(FIRST_LAUNCH_REGISTRY_KEY);
                }
            }
        }
    }
}
