/*
 * Kinds of MIDI service activity: receive, send or error, numbered 0 to 2.
 */
namespace MKConnect.Services
{
    public enum MKMidiServiceActivityType
    {
        Receive,
        Send,
        Error
    }
}
