/*
 * An exception type whose only member passes its message to Exception.
 */
using System;

namespace MKConnect.Model
{
    public class InsufficentDataDAWMessage : Exception
    {
        public InsufficentDataDAWMessage(string message) : base(message) { }
    }
}
