/*
 * An empty struct with no fields or members.
 */
namespace MKConnect.Model
{
    public struct WooCommerceResults
    {
    }
}
