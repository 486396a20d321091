/*
 * Callbacks for Unity IAP purchasing: initialization and purchase results, deferred purchases
 * given the Product, and restore outcomes.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Purchasing;

namespace JALNEDOR.Purchase {
    public interface IPurchaseListener {

        void OnInitializeSeccess(ProductJson json);

        void OnInitializeFailed(string error);

        void OnPurchaseSeccess(PurchaseJson purchaseJson);

        void OnPurchaseFailed(string error);

        void OnRegisterPurchaseDeferred(Product product);

        void OnRestoreTransactionsSuccess(bool result);

        void OnRestoreTransactionsFailed(string error);
    }
}
