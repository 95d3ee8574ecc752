/*
 * Error kinds; Unknown, value 0, is the only one and the default.
 */
namespace MKConnect.Model
{
    public enum WooServiceError
    {
        Unknown
    }
}
