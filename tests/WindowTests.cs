/*
 * Opens the MKConnect window over test port files with a stored tablet 2 source, then checks each
 * tablet's combo boxes and the source light. A second test drives a MidiLed on two bare
 * PictureBoxes. A light counts as a given image when its top-left pixel matches that resource
 * image's pixel. WaitFor handles window messages in between, so the window's events run during the
 * wait.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using MKConnect;
using MKConnect.Properties;
using MKConnect.Services;
using MKConnect.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The window and its lights, under Xvfb with the real resources.
    /// </summary>
    public class WindowTests : IDisposable
    {
        private readonly TestPorts ports = new TestPorts();

        private static Color Colour(Image image)
        {
            return ((Bitmap)image).GetPixel(0, 0);
        }

        [Fact]
        public void WindowListsThePortsShowsTheStoredChoiceAndLightsOnActivity()
        {
            ports.Port("in", "Tablet in");
            ports.Port("out", "Tablet out");
            // Written before MidiService and the window are created, so the window shows "Tablet
            // in" as tablet 2's stored source.
            new ModifyRegistry().Write("tablet2MidiFromName", "Tablet in");
            MidiService midiService = new MidiService();

            using (MKConnect.UI.MKConnect window = new MKConnect.UI.MKConnect(midiService, new DAWPlugInService()))
            {
                window.Show();

                foreach (string tablet in new[] { "tablet1", "tablet2", "tablet3" })
                {
                    ComboBox source = (ComboBox)window.Controls[tablet + "SourceComboBox"];
                    ComboBox destination = (ComboBox)window.Controls[tablet + "DestinationComboBox"];
                    // Each list begins with "Unassigned", followed by the one port of that
                    // direction.
                    Assert.Equal(new object[] { "Unassigned", "Tablet in" }, source.Items.Cast<object>());
                    Assert.Equal(new object[] { "Unassigned", "Tablet out" }, destination.Items.Cast<object>());
                    Assert.Equal(tablet == "tablet2" ? "Tablet in" : "Unassigned", source.SelectedItem);
                    // No destination was stored for any tablet, so every destination shows
                    // "Unassigned".
                    Assert.Equal("Unassigned", destination.SelectedItem);
                }

                // The test flash runs when the window is shown; once it is over, the Test button's
                // message lights the source light.
                PictureBox sourceLight = (PictureBox)window.Controls["sourceLedPictureBox"];
                Assert.True(TestPorts.WaitFor(() => Colour(sourceLight.Image) == Colour(Resources.ledSource)));
                Assert.True(TestPorts.WaitFor(() => Colour(sourceLight.Image) == Colour(Resources.ledOffLight)));
                ((Button)window.Controls["testButton"]).PerformClick();
                Assert.True(TestPorts.WaitFor(() => Colour(sourceLight.Image) == Colour(Resources.ledSource)));
                window.Close();
            }
            // The service is shut down only after the window is disposed.
            midiService.Shutdown();
        }

        [Fact]
        public void LightsShowActivityThenTheOffImageAfterTheirInterval()
        {
            PictureBox destination = new PictureBox();
            PictureBox source = new PictureBox();
            // The first argument is null, and the destination box comes before the source box.
            MidiLed midiLed = new MidiLed(null, destination, source);

            // Receive lights the source box and Send lights the destination box, right away and
            // without waiting.
            midiLed.Activity(MKMidiServiceActivityType.Receive);
            midiLed.Activity(MKMidiServiceActivityType.Send);
            Assert.Equal(Colour(Resources.ledSource), Colour(source.Image));
            Assert.Equal(Colour(Resources.ledDestination), Colour(destination.Image));

            // Each light falls back to the off image on its own after its interval, well within
            // WaitFor's five seconds.
            Assert.True(TestPorts.WaitFor(() => Colour(source.Image) == Colour(Resources.ledOffLight) && Colour(destination.Image) == Colour(Resources.ledOffLight)));
            midiLed.Activity(MKMidiServiceActivityType.Error);
            // An error is shown on the source light.
            Assert.Equal(Colour(Resources.ledError), Colour(source.Image));
        }

        public void Dispose()
        {
            ports.Dispose();
        }
    }
}
