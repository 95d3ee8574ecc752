/*
 * Small formatting helpers: a version label built from the executing assembly's version, and a hex
 * dump of a byte array.
 */
using System.Reflection;
using System.Text;
using System.Globalization;

namespace MKConnect.Utility
{
    public static class Helpers
    {
        public static string ApplicationVersion() 
            => string.Format
                (
                CultureInfo.InvariantCulture, 
                    string.Format
                    (
                    "Version {0}.{1} ({2})", 
                    Assembly.GetExecutingAssembly().GetName().Version.Major, 
                    Assembly.GetExecutingAssembly().GetName().Version.Minor, 
                    Assembly.GetExecutingAssembly().GetName().Version.Build
                    )
                );

        public static string ByteArrayToString(byte[] ba)
        {
            // Each byte takes two uppercase hex digits and a space, e.g. {0x0A, 0xFF} gives "0A FF
            // " and TrimEnd turns it into "0A FF"; an empty array gives "", and a null array
            // throws.
            StringBuilder hex = new StringBuilder(ba.Length * 3);
            foreach (byte b in ba)
                hex.AppendFormat("{0:X2} ", b);
            return hex.ToString().TrimEnd();
        }
    }
}
