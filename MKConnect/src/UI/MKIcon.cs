using System;
using System.Windows.Forms;
using System.Threading;
using MKConnect.Model;
using MKConnect.Services;

namespace MKConnect.UI
{
	/// <summary>
	/// Owns the tray icon and both services for the life of the process. Every DAW activity is
	/// forwarded to the MIDI service whether or not the window is open.
	/// </summary>
	public class MKIcon : IDisposable
	{
		/// <summary>
		///     Used to stop the window being created when not required.
		/// </summary>
		private bool isMKConnectRunning;
        private MKConnect mkConnect;

        /// <summary>
        ///    System Tray icon. 
        /// </summary>
        private NotifyIcon ni;

        /// <summary>
        ///    Service components
        /// </summary>

        private MidiService midiService = new MidiService();
        private DAWPlugInService dawPlugInService = new DAWPlugInService();

        /// <summary>
        ///     Constructor class - add listener to DAW service
        /// </summary>
        public MKIcon()
		{
            // Initialize icon.
            ni = new NotifyIcon();

            // Wire up the DAW activity listener
            dawPlugInService.DAWActivity += DAWService_Activity;

            // Start the DAW Plugin Service
            Thread threadDAWPlugInService = new Thread(new ThreadStart(() => 
            {
                // The service is started on its own thread so the constructor returns without
                // waiting for it.
                dawPlugInService.Start();
                Thread.CurrentThread.IsBackground = true;
                Thread.CurrentThread.Name = "DAW Plugin Service";
            }));
            
            threadDAWPlugInService.Start();
        }

        /// <summary>
        ///     Enable the icon to display on the tray
        /// </summary>
        public void Display()
        {
            // Attach a context menu
            this.ni.ContextMenuStrip = new ContextMenus().Create(this);

            // Handle the MouseClick event to activate the form.
            this.ni.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ni_MouseClick);
 
            this.ni.Icon = global::MKConnect.Properties.Resources.MK_Logo_Master_256x256;
            this.ni.Text = "MKConnect";
            this.ni.Visible = true;
        }

        public void Dispose()
        {
            // Release all services

            // Stop the Midi Service
            midiService.Shutdown();
            midiService = null;

            // Stop the DAW Plug-in Service
            dawPlugInService.DAWActivity -= DAWService_Activity;
            dawPlugInService.Shutdown();
            dawPlugInService = null;

            // Tidy away the tray icon
            this.ni.Dispose();

            // Close the application
            System.Windows.Forms.Application.ExitThread();
            // This ends the process with exit code 0, so nothing after Dispose in Main runs.
            Environment.Exit(0);
        }

        public void ShowMKConnect()
        {
            if (!isMKConnectRunning)
            {
                isMKConnectRunning = true;
                mkConnect = new MKConnect(midiService, dawPlugInService);
                // ShowDialog returns only when the window closes. A tray click arriving while the
                // window is open takes the else branch and raises the existing window instead of
                // opening a second one.
                mkConnect.ShowDialog();
                mkConnect.Dispose();
                isMKConnectRunning = false;
                mkConnect = null;
            }
            else if (mkConnect != null)
            {
                mkConnect.BringToFront();
            }
        }

        private void ni_MouseClick(object sender, MouseEventArgs e)
        {
            // Handle mouse button clicks - show form when required.
            if(e.Button == MouseButtons.Left)
            {
                ShowMKConnect();
            }
        }

        /// <summary>
        ///     Event triggered when a DAW activity call back is received.
        ///     For example, if the UI is not opened:
        ///         if a mix change is made to the DAW, this is the handler that ensures the change is
        ///         sent to the CALNELIA. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DAWService_Activity(object sender, System.EventArgs e)
        {
            // The cast throws if the service raises the event with any other EventArgs type. The
            // activity type is not checked, so every activity is forwarded.
            DAWActivityEventArgs args = (DAWActivityEventArgs)e;
            midiService.SendDAWChannelMessage(args.dawStage2Message.MidiData());
        }
	}
}
