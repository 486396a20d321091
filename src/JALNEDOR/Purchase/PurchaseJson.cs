using System;
using JALNEDOR.Json;

namespace JALNEDOR.Purchase
{
    /// <summary>
    /// 課金結果(サーバーでレシートを検証した結果)
    /// </summary>
    [Serializable]
    public class PurchaseJson : JsonBase
    {
        /// <summary>
        /// 状態(PurchaseStatusの値)
        /// </summary>
        public int status;

        /// <summary>
        /// 購入した商品ID(ストアの商品ID)
        /// </summary>
        public string productId;
    }
}
