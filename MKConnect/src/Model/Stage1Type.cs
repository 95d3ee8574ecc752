/*
 * Has one named value, stage2, numbered 1 rather than 0.
 */
namespace MKConnect.Model
{
    public enum Stage1Type
    {
        stage2 = 1
    }
}
