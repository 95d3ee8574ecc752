/*
 * Two DAW message stages, numbered 0 and 1 in declaration order.
 */
namespace MKConnect.Services
{
    public enum DAWMessageType
    {
        stage1,
        stage2
    }
}
