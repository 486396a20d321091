using System;

namespace JALNEDOR.Purchase
{
    /// <summary>
    /// 商品
    /// </summary>
    [Serializable]
    public class ProductDto
    {
        /// <summary>
        /// サーバーの商品ID(レシート検証に送る)
        /// </summary>
        public int id;

        /// <summary>
        /// ストアの商品ID
        /// </summary>
        public string productId;

        /// <summary>
        /// 商品の種類(0 : 消費型、1 : 非消費型、2 : 定期購入)
        /// </summary>
        public int productType;
    }
}
