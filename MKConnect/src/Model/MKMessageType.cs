namespace MKConnect.Model
{
    /// <summary>
    /// Each value is the type byte, at [4], of a tablet's SysEx.
    /// </summary>
    public enum MKMessageType
    {
        Invalid = 0x00,
        Ping = 0x01,
        LicenseCheck = 0x04
    }
}
