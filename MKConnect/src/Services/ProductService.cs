/*
 * Loads and stores product records as BinaryFormatter-serialized bytes in a registry entry chosen
 * by product type, returning a new MKProduct when nothing is stored. It also derives a list of
 * decimal digits from a single byte. Each call creates its own ModifyRegistry, so no state is
 * shared between calls.
 */
using MKConnect.Model;
using MKConnect.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

namespace MKConnect.Services
{
    internal class ProductService
    {
        public ProductService() { }

        public MKProduct Product (MKProductType productType)
        {
            ModifyRegistry modifyRegistry = new ModifyRegistry();
            byte[] productData = modifyRegistry.ReadBinary(ProductRegistryEntry(productType));

            // Null or empty data falls through to a new default product for the requested type.
            if (productData != null && productData.Count() > 0)
            {

                System.IO.Stream stream = new System.IO.MemoryStream(productData);
                BinaryFormatter formatter = new BinaryFormatter();
                MKProduct product = (MKProduct)formatter.Deserialize(stream);
                stream.Close();

                return product;
            }

            return new MKProduct(productType);
        }

        public void UpdateProduct(MKProduct product)
        {
            var memoryStream = new System.IO.MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();

            formatter.Serialize(memoryStream, product);
            byte[] productData = memoryStream.ToArray();

            ModifyRegistry modifyRegistry = new ModifyRegistry();
            // The entry is chosen from product.type, so the write replaces what Product will read
            // for that type.
            modifyRegistry.WriteBinary(ProductRegistryEntry(product.type), productData);
            memoryStream.Close();
        }

        public System.Collections.Generic.List<byte> GeneratePassword(byte key)
        {
            // The clamp has no effect on a byte. The key is scaled, floored and shifted right by
            // 3, which is integer division by 8, and the result is split into decimal digits. For
            // example, key 1 gives 220701, then 27587, then [2,7,5,8,7]. Key 0 gives an empty
            // list.
            int seedValue = Convert.ToInt32(Math.Floor((double)(Math.Min(Math.Max((int)key, 0), 255) * 220701f))) >> 3;
            System.Collections.Generic.List<byte> password = new System.Collections.Generic.List<byte>();
            for (; seedValue > 0; seedValue /= 10)
            {
                password.Add((byte)(seedValue % 10));
            }
            // Digits are collected least significant first, so the reverse puts the most
            // significant digit first.
            password.Reverse();
            return password;
        }

        private string ProductRegistryEntry(MKProductType productType)
        {
            switch (productType)
            {
                case MKProductType.ComposerToolsPro:
                    return "1D15CC19-A7DB-44E1-AD3A-BC129D25714E";
                case MKProductType.MKTransport:
                    return "E4F83733-52EE-4F5D-BC69-C6B318D75170";
                case MKProductType.MKTransportTrial:
                // Trial, MKConnect and any type not listed share one entry.
                case MKProductType.MKConnect:
                default:
                    return "B9D235F7-D4E8-4020-88E8-810A6F5D2198";
            }
        }
    }
}
