using System;
using MKConnect.Services;

namespace MKConnect.Model
{
    public static class MKMessageFactory
    {
        /// <summary>
        /// Null when the bytes are too short for the type or do not end with F7.
        /// </summary>
        public static MKMessage Get(MKMessageType type, byte[] bytes)
        {
            // F0, three id bytes, type and product, then F7; a LicenseCheck carries its key before F7.
            int minimumLength;
            switch (type)
            {
                case MKMessageType.Ping:
                    minimumLength = 7;
                    break;
                case MKMessageType.LicenseCheck:
                    minimumLength = 8;
                    break;
                default:
                    return null;
            }

            if (bytes.Length < minimumLength || bytes[bytes.Length - 1] != 0xF7)
            {
                return null;
            }

            MKProduct product = null;
            if (Enum.IsDefined(typeof(MKProductType), (int)bytes[5]))
            {
                product = new ProductService().Product((MKProductType)bytes[5]);
            }
            return new MKMessage(type, product, bytes);
        }
    }
}
