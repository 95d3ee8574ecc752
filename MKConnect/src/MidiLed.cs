/*
 * Drives two status LEDs shown as PictureBox images: one for outgoing (destination) and one for
 * incoming (source) MIDI traffic. Activity maps an activity type to a flash. Each flash swaps in
 * an on or error image and starts a WinForms timer. The timer's first tick restores the off image
 * and clears the timer field. A non-null timer field marks an LED as lit, so flashes requested
 * while it is lit are dropped.
 */
using MKConnect.Services;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MKConnect
{
    public class MidiLed
    {
        private PictureBox destination;
        private PictureBox source;

        private Image ledOffImage = Properties.Resources.ledOffLight;

        private Image ledDestinationOnImage = Properties.Resources.ledDestination;

        private Image ledSourceOnImage = Properties.Resources.ledSource;
        private Image ledSourceErrorImage = Properties.Resources.ledError;

        /// <summary>
        /// Null means the LED is off and may be flashed; non-null means a flash is in progress.
        /// </summary>
        private Timer destinationTimer;
        private Timer sourceTimer;

        public MidiLed( MidiService midiService, PictureBox destination, PictureBox source)
        {
            this.destination = destination;
            this.destination.Image = ledOffImage;
            this.source = source;
            this.source.Image = ledOffImage;
            destinationTimer = null;
            sourceTimer = null;
        }

        ~MidiLed()
        {
            if (destinationTimer != null && destinationTimer.Enabled ) 
            {
                destinationTimer.Stop();
            }
            if (sourceTimer != null && sourceTimer.Enabled)
            {
                sourceTimer.Stop();
            }
        }

        /// <summary>
        /// Lights both LEDs for 2000 ms each.
        /// </summary>
        public void testFlash()
        {
            MidiDestination(2000);
            MidiSource(2000);
        }

        /// <summary>
        /// Receive flashes the source LED and Send flashes the destination LED. Error shows the
        /// error image on the source LED. Each lasts 300 ms, and other values are ignored.
        /// </summary>
        public void Activity( MKMidiServiceActivityType type)
        {
            Console.WriteLine("Event : {0}", type );
            switch( type)
            {
                case MKMidiServiceActivityType.Receive:
                    MidiSource( 300 );
                    break;
                case MKMidiServiceActivityType.Send:
                    MidiDestination( 300 );
                    break;
                case MKMidiServiceActivityType.Error:
                    MidiSourceError( 300 );
                    break;
                default: break;
            }
        }

        public void MidiDestination( int interval)
        {
            // Calls made during a flash return at once, so the flash is neither restarted nor
            // extended.
            if (destinationTimer != null)
            {
                return;
            }

            destination.Image = ledDestinationOnImage;
            destinationTimer = new Timer();
            destinationTimer.Interval = interval;
            destinationTimer.Tick += new EventHandler(DestinationCompleted);
            destinationTimer.Start();
            // Pumps pending window messages so the new image is painted before the caller
            // continues.
            Application.DoEvents();
        }

        public void MidiSource(int interval)
        {
            if (sourceTimer != null)
            {
                return;
            }

            this.source.Image = ledSourceOnImage;
            sourceTimer = new Timer();
            sourceTimer.Interval = interval;
            sourceTimer.Tick += new EventHandler(SourceCompleted);
            sourceTimer.Start();
            Application.DoEvents();
        }

        public void MidiSourceError(int interval)
        {
            // Shares sourceTimer with MidiSource, so an error cannot replace a normal source
            // flash, and a normal flash cannot replace an error.
            if (sourceTimer != null)
            {
                return;
            }

            this.source.Image = ledSourceErrorImage;
            sourceTimer = new Timer();
            sourceTimer.Interval = interval;
            sourceTimer.Tick += new EventHandler(SourceCompleted);
            sourceTimer.Start();
            Application.DoEvents();
        }

        public void MidiDestinationError(int interval)
        {
            if (destinationTimer != null)
            {
                return;
            }

            this.destination.Image = ledSourceErrorImage;
            destinationTimer = new Timer();
            destinationTimer.Interval = interval;
            destinationTimer.Tick += new EventHandler(DestinationCompleted);
            destinationTimer.Start();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs on the first tick, so the LED stays lit for one interval. Stopping the timer and
        /// setting it to null lets the next flash start.
        /// </summary>
        private void DestinationCompleted(object sender, EventArgs eArgs)
        {
            this.destination.Image = ledOffImage;

            destinationTimer.Stop();
            destinationTimer = null;
        }

        /// <summary>
        /// Same as DestinationCompleted, but ends both normal and error flashes on the source LED.
        /// </summary>
        private void SourceCompleted(object sender, EventArgs eArgs)
        {
            this.source.Image = ledOffImage;

            sourceTimer.Stop();
            sourceTimer = null;

        }

    }
}
