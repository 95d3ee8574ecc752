/*
 * An exception type whose only member passes its message to Exception.
 */
using System;

namespace MKConnect.Model
{
    public class InvalidDAWMessage : Exception
    {
        public InvalidDAWMessage(string message) : base(message) { }
    }
}
