using System;
using System.Collections.Generic;
using MKConnect.Services;
using MKConnect.Utility;
using Sanford.Multimedia.Midi;

namespace MKConnect.Model
{
    /// <summary>
    /// A tablet's SysEx: F0, the id bytes 00 01 00, the type byte at [4], the product byte at [5],
    /// then what the type carries, then F7.
    /// </summary>
    public class MKMessage
    {
        public MKMessageType type;
        /// <summary>
        /// The stored product the product byte names, or null when it names none.
        /// </summary>
        public MKProduct product;

        private byte[] bytes;

        public MKMessage(MKMessageType type, MKProduct product, byte[] bytes)
        {
            this.type = type;
            this.product = product;
            this.bytes = bytes;
        }

        public static MKMessageType MessageTypeForTypeByte(byte typeByte)
        {
            return Enum.IsDefined(typeof(MKMessageType), (int)typeByte) ? (MKMessageType)typeByte : MKMessageType.Invalid;
        }

        /// <summary>
        /// A Ping is answered with itself. A LicenseCheck is answered with the password of its key,
        /// the byte before F7, only when the product is licensed.
        /// </summary>
        public MKMessage Response
        {
            get
            {
                switch (type)
                {
                    case MKMessageType.Ping:
                        return this;
                    case MKMessageType.LicenseCheck:
                        List<byte> response = new List<byte> { 0xF0, 0x00, 0x01, 0x00, (byte)type, bytes[5] };
                        if (product.licensed)
                        {
                            response.AddRange(new ProductService().GeneratePassword(bytes[bytes.Length - 2]));
                        }
                        response.Add(0xF7);
                        return new MKMessage(type, product, response.ToArray());
                    default:
                        return null;
                }
            }
        }

        public SysExMessage SysexMessage()
        {
            return new SysExMessage(bytes);
        }

        public override string ToString()
        {
            return $"{type} product [{(product != null ? product.type.ToString() : "none")}] [{Helpers.ByteArrayToString(bytes)}]";
        }
    }
}
