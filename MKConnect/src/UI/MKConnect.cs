/*
 * Shows a source picker and a destination picker for each of three tablets. Each picker is filled
 * with MidiService device names, preset from the restored connection, and connects through
 * MidiService when the user commits a choice. MidiActivity events are subscribed once the window
 * is shown and dropped when it closes, and each one is passed to MidiLed on the window's thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MKConnect.Services;
using MKConnect.Utility;

namespace MKConnect.UI
{
    /// <summary>
    /// The window: picks each tablet's MIDI source and destination, and shows the activity lights.
    /// </summary>
    public partial class MKConnect : Form
    {
        private MidiService midiService;
        private MidiLed midiLed;

        public MKConnect(MidiService midiService, DAWPlugInService dawPlugInService)
        {
            InitializeComponent();

            this.midiService = midiService;
            // MidiLed is given the Sent light before the Received light.
            midiLed = new MidiLed(midiService, destinationLedPictureBox, sourceLedPictureBox);
            versionLabel.Text = Helpers.ApplicationVersion();
            Icon = global::MKConnect.Properties.Resources.MK_Logo_Master_256x256;

            // Each lambda captures its own tablet, so one SetUpMidiChoice serves all six pickers;
            // the device names are fetched again for every picker.
            SetUpMidiChoice(tablet1SourceComboBox, midiService.SourceDeviceNames(), midiService.RestoredSourceMidiConnection(Tablets.Tablet_1), name => midiService.ConnectTabletToMidiSource(Tablets.Tablet_1, name));
            SetUpMidiChoice(tablet2SourceComboBox, midiService.SourceDeviceNames(), midiService.RestoredSourceMidiConnection(Tablets.Tablet_2), name => midiService.ConnectTabletToMidiSource(Tablets.Tablet_2, name));
            SetUpMidiChoice(tablet3SourceComboBox, midiService.SourceDeviceNames(), midiService.RestoredSourceMidiConnection(Tablets.Tablet_3), name => midiService.ConnectTabletToMidiSource(Tablets.Tablet_3, name));
            SetUpMidiChoice(tablet1DestinationComboBox, midiService.DestinationDeviceNames(), midiService.RestoredDestinationMidiConnection(Tablets.Tablet_1), name => midiService.ConnectTabletToMidiDestination(Tablets.Tablet_1, name));
            SetUpMidiChoice(tablet2DestinationComboBox, midiService.DestinationDeviceNames(), midiService.RestoredDestinationMidiConnection(Tablets.Tablet_2), name => midiService.ConnectTabletToMidiDestination(Tablets.Tablet_2, name));
            SetUpMidiChoice(tablet3DestinationComboBox, midiService.DestinationDeviceNames(), midiService.RestoredDestinationMidiConnection(Tablets.Tablet_3), name => midiService.ConnectTabletToMidiDestination(Tablets.Tablet_3, name));
        }

        /// <summary>
        /// Lists the names and shows the restored one; -1, nothing restored, shows "Unassigned".
        /// </summary>
        private void SetUpMidiChoice(ComboBox comboBox, List<string> names, int restoredConnection, Func<string, bool> connect)
        {
            comboBox.Items.AddRange(names.ToArray());
            // The restored value is used directly as the list index, so it must index into names.
            // For -1, IndexOf looks up the Unassigned entry; if names lacks that entry, IndexOf
            // gives -1 and nothing is selected.
            comboBox.SelectedIndex = restoredConnection != -1 ? restoredConnection : comboBox.Items.IndexOf(MidiConnection.UnassignedDevice);
            // SelectionChangeCommitted fires only for choices the user makes, so the preset above
            // does not call connect.
            comboBox.SelectionChangeCommitted += (sender, e) =>
            {
                // A choice that fails to open is stored as "Unassigned", so that is shown again.
                if (!connect((string)comboBox.SelectedItem))
                {
                    comboBox.SelectedIndex = comboBox.Items.IndexOf(MidiConnection.UnassignedDevice);
                }
            };
        }

        private void MKConnect_Shown(object sender, EventArgs e)
        {
            // Subscribing here rather than in the constructor ensures the window handle exists,
            // which BeginInvoke needs.
            midiService.MidiActivity += MidiService_MidiActivity;
            midiLed.testFlash();
        }

        private void MKConnect_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribing stops later events from calling BeginInvoke on a closed window.
            midiService.MidiActivity -= MidiService_MidiActivity;
        }

        /// <summary>
        /// The cast assumes every MidiActivity event carries MidiActivityEventArgs; it runs later,
        /// on the window's thread.
        /// </summary>
        private void MidiService_MidiActivity(object sender, EventArgs e)
        {
            // Activity comes from device and socket threads; the lights' timers need this window's
            // thread.
            BeginInvoke(new Action(() => midiLed.Activity(((MidiActivityEventArgs)e).type)));
        }

        private void testButton_Click(object sender, EventArgs e)
        {
            midiService.TestMidi();
        }
    }
}
