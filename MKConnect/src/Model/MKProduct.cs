using System;

namespace MKConnect.Model
{
    /// <summary>
    /// Stored by ProductService as it is serialized here.
    /// </summary>
    [Serializable]
    public class MKProduct
    {
        public MKProductType type;
        public bool licensed;

        public MKProduct(MKProductType type)
        {
            this.type = type;
            licensed = false;
        }
    }
}
