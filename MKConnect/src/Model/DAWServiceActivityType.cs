/*
 * Kinds of DAW service activity; Send is the only one.
 */
namespace MKConnect.Model
{
    public enum DAWServiceActivityType
    {
        Send
    }
}
