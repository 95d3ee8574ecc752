/*
 * MKMessageFactory maps a SysEx product byte of 0 to 3 onto these values.
 */
namespace MKConnect.Model
{
    public enum MKProductType
    {
        ComposerToolsPro = 0,
        MKTransport = 1,
        MKTransportTrial = 2,
        MKConnect = 3
    }
}
