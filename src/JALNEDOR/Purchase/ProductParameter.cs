/*
 * Converts the server's product list into store registration entries. Each entry registers one
 * product ID under the same name for both Google Play and the Apple App Store. The conversion
 * skips null entries and entries without an ID.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace JALNEDOR.Purchase
{
    /// <summary>
    /// ストアに登録する商品
    /// </summary>
    public class ProductParameter
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 商品の種類
        /// </summary>
        public ProductType ProductType { get; private set; }

        /// <summary>
        /// ストアごとの商品ID
        /// </summary>
        public IDs IDs { get; private set; }

        public ProductParameter(string name, ProductType productType)
        {
            Name = name;
            ProductType = productType;

            IDs = new IDs();
            // The same ID is used for both stores, so both store listings must use that
            // identifier.
            IDs.Add(name, GooglePlay.Name);
            IDs.Add(name, AppleAppStore.Name);
        }

        /// <summary>
        /// サーバーの商品リストから変換
        /// </summary>
        /// <param name="productDtoArray">商品リスト</param>
        /// <returns>商品(商品IDのないものは除く)、リストがなければnull</returns>
        public static ProductParameter[] ToProductParameter(ProductDto[] productDtoArray)
        {
            if (productDtoArray == null) return null;

            List<ProductParameter> list = new List<ProductParameter>();

            for (int i = 0, imax = productDtoArray.Length; i < imax; i++)
            {
                ProductDto dto = productDtoArray[i];

                if (dto == null || string.IsNullOrEmpty(dto.productId)) continue;

                // IsDefined checks the numeric value against the enum. For example, productType 5
                // is undefined and becomes Consumable.
                ProductType type = System.Enum.IsDefined(typeof(ProductType), dto.productType) ? (ProductType)dto.productType : ProductType.Consumable;

                list.Add(new ProductParameter(dto.productId, type));
            }

            // A non-null input where every entry is skipped gives an empty array, not null.
            return list.ToArray();
        }
    }
}
