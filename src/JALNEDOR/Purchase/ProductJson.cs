using System;
using JALNEDOR.Json;

namespace JALNEDOR.Purchase
{
    /// <summary>
    /// 商品リスト
    /// </summary>
    [Serializable]
    public class ProductJson : JsonBase
    {
        /// <summary>
        /// 商品(並び順が購入時の番号 : 先頭が1)
        /// </summary>
        public ProductDto[] productList;
    }
}
