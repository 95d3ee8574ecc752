namespace MKConnect.Services
{
    /// <summary>
    /// Also the index of the tablet's MidiConnection, so the values run from 0.
    /// </summary>
    public enum Tablets
    {
        Tablet_1 = 0,
        Tablet_2 = 1,
        Tablet_3 = 2
    }
}
