/*
 * Runs in-app purchases through Unity IAP and checks each receipt on the server, keeping all state
 * in static members plus one auto-created listener object. Initialize fetches the product list
 * from the server, registers those products with a ConfigurationBuilder and passes the lazily
 * created Instance to UnityPurchasing; OnInitialized then marks setup Complete. Purchase maps a
 * 1-based index to a product and starts or resumes a store purchase. ProcessPurchase leaves every
 * transaction Pending until the receipt has been posted to the server and a status has come back.
 * Every outcome reaches the registered IPurchaseListener.
 */
using JALNEDOR.Json;
using JALNEDOR.User;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace JALNEDOR.Purchase
{
    public class PurchaseManager : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Purchase and the restore call both require Complete; OnInitialized falls back to Idle
        /// when the listener's success callback throws.
        /// </summary>
        public enum InitializeStatus
        {
            Idle = 0,
            Loading,
            Complete
        }

        /// <summary>
        /// The outstanding receipt-verification request. While it is non-null, a second receipt
        /// check is refused; both server callbacks set it back to null.
        /// </summary>
        private static JsonController<PurchaseJson> _jsonController;
        private static PurchaseManager _purchaseManager;
        /// <summary>
        /// Receives every outcome. It is replaced only by an Initialize call that gets past the
        /// network and busy checks.
        /// </summary>
        private static IPurchaseListener _purchaseListener = null;
        /// <summary>
        /// The server product list from the last successful fetch. Purchase indexes into its
        /// productList, and IsInitialized only reaches Complete after this has been set.
        /// </summary>
        private static ProductJson _productJson = null;
        /// <summary>
        /// Transactions the store delivered while no purchase was in progress. They are kept so
        /// that a later Purchase of the same product verifies that receipt instead of buying again.
        /// An entry leaves the list only after a server reply confirms it.
        /// </summary>
        private static List<Product> _purchasedProductList = new List<Product>();
        /// <summary>
        /// User identifier sent with both the product-list request and the receipt request.
        /// </summary>
        private static string _generateId = string.Empty;

        public static IStoreController StoreController { get; private set; }
        public static IExtensionProvider ExtensionProvider { get; private set; }

        public static InitializeStatus IsInitialized { get; private set; }
        /// <summary>
        /// Set at the start of a Purchase and cleared by a server reply, by the store's failure
        /// callback or by a restore failure. While set, it blocks both a new Purchase and
        /// Initialize.
        /// </summary>
        public static bool IsLoading { get; private set; }

        public static string ProductId { get; private set; }

        /// <summary>
        /// The store product whose receipt is being verified; ConfirmPendingPurchase uses it once
        /// the server replies.
        /// </summary>
        public static Product CurrenrtProduct { get; private set; }
        /// <summary>
        /// The server entry chosen by Purchase. Whether it is null decides how ProcessPurchase
        /// treats an incoming transaction.
        /// </summary>
        public static ProductDto CurrenrtProductDto { get; private set; }

        /// <summary>
        /// Deduplicates by transactionID, so a transaction the store delivers again is kept only
        /// once.
        /// </summary>
        private static void AddPurchasedProduct(Product product)
        {
            for (int i = 0, imax = _purchasedProductList.Count; i < imax; i++)
            {
                if (_purchasedProductList[i].transactionID == product.transactionID) return;
            }
            _purchasedProductList.Add(product);
        }
        /// <summary>
        /// Scans from the end and removes the first entry with the same transactionID.
        /// </summary>
        private static void RemovePurchasedProduct(Product product)
        {
            for (int i = _purchasedProductList.Count - 1; i >= 0; i--)
            {
                if (_purchasedProductList[i].transactionID == product.transactionID)
                {
                    _purchasedProductList.RemoveAt(i);
                    return;
                }
            }
        }
        /// <summary>
        /// Matches on storeSpecificId rather than transactionID, so any cached transaction for the
        /// same store product satisfies a Purchase of that product.
        /// </summary>
        private static Product GetPurchasedProduct(Product product)
        {
            for (int i = 0, imax = _purchasedProductList.Count; i < imax; i++)
            {
                if (_purchasedProductList[i].definition.storeSpecificId == product.definition.storeSpecificId)
                {
                    return _purchasedProductList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Lazily creates a GameObject that carries this component and marks it DontDestroyOnLoad,
        /// so the store listener survives scene changes.
        /// </summary>
        private static PurchaseManager Instance
        {
            get
            {
                if (_purchaseManager == null)
                {
                    GameObject go = new GameObject("PurchaseManager");
                    DontDestroyOnLoad(go);
                    _purchaseManager = go.AddComponent<PurchaseManager>();
                }

                return _purchaseManager;
            }
        }

        /// <summary>
        /// True for any reachability other than NotReachable; it shows that a route exists, not
        /// that the server answers.
        /// </summary>
        private static bool HasNetworkConnection
        {
            get
            {
                return (Application.internetReachability != NetworkReachability.NotReachable);
            }
        }

        public static void Initialize(IPurchaseListener purchaseListener)
        {
            // Sends UserManager.GenerateId as the user identifier.
            Initialize(purchaseListener, UserManager.GenerateId);
        }

        public static void Initialize(IPurchaseListener purchaseListener, string generateId)
        {
            // These guards run before any state changes, so a rejected call keeps the previous
            // listener and identifier, and its message goes to the previously registered listener,
            // if any.
            if (!HasNetworkConnection)
            {
                OnInitializeFailed("通信ができません");
                return;
            }

            if (IsInitialized == InitializeStatus.Loading)
            {
                OnInitializeFailed("初期化処理が実行中です");
                return;
            }

            if (IsLoading)
            {
                OnInitializeFailed("他の課金処理が実行中です");
                return;
            }

            _generateId = generateId;

            _purchaseListener = purchaseListener;

            CurrenrtProduct = null;
            CurrenrtProductDto = null;

            if (_purchaseListener == null)
            {
                OnInitializeFailed("IPurchaseListenerが登録されていません");
                return;
            }

            // Cleared before the request so that a failed fetch leaves no stale list behind.
            _productJson = null;
            // The result arrives at OnGetProductListSuccess or OnGetProductListFailed; the
            // controller object itself is not kept.
            new JsonController<ProductJson>(Url.Purchase("GetProductList"), OnGetProductListSuccess, OnGetProductListFailed, "generateId", _generateId);
        }

        private static void OnGetProductListSuccess(ProductJson json)
        {
            _productJson = json;

            StandardPurchasingModule standardPurchasingModule = StandardPurchasingModule.Instance();
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(standardPurchasingModule, new IPurchasingModule[0]);

            // Each non-null parameter is registered under its name, product type and store IDs.
            ProductParameter[] productParameter = ProductParameter.ToProductParameter(_productJson.productList);

            if (productParameter != null)
            {
                for (int i = 0, imax = productParameter.Length; i < imax; i++)
                {
                    // 課金アイテム
                    ProductParameter parameter = productParameter[i];

                    if (parameter == null) continue;

                    // 登録
                    builder.AddProduct(parameter.Name, parameter.ProductType, parameter.IDs);
                }
            }

            // Creates Instance if needed; it becomes the IStoreListener that receives
            // OnInitialized, ProcessPurchase and the failure callbacks.
            UnityPurchasing.Initialize(Instance, builder);
        }
        private static void OnGetProductListFailed()
        {
            _purchaseListener.OnInitializeFailed("商品リストの取得に失敗しまいした");
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // If the connection is lost at this point, the failure is reported as
            // PurchasingUnavailable and the controller is not stored.
            if (!HasNetworkConnection)
            {
                OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                return;
            }

            StoreController = controller;
            ExtensionProvider = extensions;

            // On Apple platforms, deferred purchases are forwarded to the listener through
            // OnRegisterPurchaseDeferred.
            if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IAppleExtensions appleExtensions = ExtensionProvider.GetExtension<IAppleExtensions>();

                appleExtensions.RegisterPurchaseDeferredListener((Product product) =>
                {
                    OnRegisterPurchaseDeferred(product);
                });
            }

            // Complete is set before the listener runs. If the listener throws, the status returns
            // to Idle and the error is only logged, so Initialize can be called again.
            try
            {
                IsInitialized = InitializeStatus.Complete;
                _purchaseListener.OnInitializeSeccess(_productJson);
            }
            catch (Exception e)
            {
                IsInitialized = InitializeStatus.Idle;
                Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// The listener receives two messages: a generic one, then the name of the failure reason.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason initializationFailureReason)
        {
            if (_purchaseListener != null)
            {
                _purchaseListener.OnInitializeFailed("初期化処理に失敗しました");
            }

            OnInitializeFailed(initializationFailureReason.ToString());
        }
        private static void OnInitializeFailed(string error)
        {
            if (_purchaseListener != null)
            {
                _purchaseListener.OnInitializeFailed(error);
            }
        }

        /// <summary>
        /// productId is a 1-based position in the server list, not a store ID: Purchase(1) reads
        /// productList[0] and uses that entry's productId string to find the store product.
        /// </summary>
        public static void Purchase(int productId)
        {
            if (!HasNetworkConnection)
            {
                OnPurchaseFailed("通信ができません");
                return;
            }

            if (IsInitialized != InitializeStatus.Complete)
            {
                OnPurchaseFailed("初期化処理が終わっていません");
                return;
            }

            if (IsLoading)
            {
                OnPurchaseFailed("他の課金処理が実行中です");
                return;
            }

            // Set before the product lookup; the server callbacks and the store failure callback
            // are what clear it.
            IsLoading = true;

            CurrenrtProduct = null;
            CurrenrtProductDto = _productJson.productList[productId - 1];
            ProductId = CurrenrtProductDto.productId;
            Product productDto = StoreController.products.WithID(ProductId);
            // A cached transaction for the same store product takes priority over starting a new
            // purchase, so its receipt is verified instead.
            Product productNative = GetPurchasedProduct(productDto);

            if (productDto == null)
            {
                OnPurchaseFailed("商品が存在しません");
            }
            else if (productNative != null)
            {
                OnInitializedProcessPurchase(productNative);
            }
            else if (productDto.availableToPurchase)
            {
                // The store answers through ProcessPurchase, or through OnPurchaseFailed with a
                // PurchaseFailureReason.
                StoreController.InitiatePurchase(ProductId);
            }
            else
            {
                OnPurchaseFailed("商品が課金できる状態ではありません");
            }
        }

        /// <summary>
        /// Every transaction is returned as Pending, so the store keeps it until
        /// ConfirmPendingPurchase. When no purchase is in progress (CurrenrtProductDto is null),
        /// the product is only cached; otherwise its receipt goes to the server.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            if (e != null)
            {
                if (CurrenrtProductDto == null)
                {
                    OnInitializeProcessPurchase(e.purchasedProduct);
                }
                else
                {
                    OnInitializedProcessPurchase(e.purchasedProduct);
                }
            }

            return PurchaseProcessingResult.Pending;
        }

        private static void OnInitializeProcessPurchase(Product product)
        {
            if (product == null) return;

            AddPurchasedProduct(product);
        }

        private static void OnInitializedProcessPurchase(Product product)
        {
            // A product without a receipt is rejected before any server call.
            if (product == null || string.IsNullOrEmpty(product.receipt))
            {
                OnPurchaseFailed("有効な商品ではありません");
                return;
            }

            // Only one verification runs at a time; a transaction that arrives while one is
            // outstanding is reported as a failure and is not cached.
            if (_jsonController != null)
            {
                OnPurchaseFailed("通信中です");
                return;
            }

            CurrenrtProduct = product;
            CheckReceipt(CurrenrtProduct.receipt);

            return;
        }

        private static void CheckReceipt(string receipt)
        {
            if (CurrenrtProductDto == null)
            {
                OnPurchaseServerFailed();
                return;
            }

            // Alternating key/value strings. productId here is the server entry's numeric id, not
            // the store productId string.
            string[] keyValues = new string[]{
                "generateId", _generateId,
                "productId", CurrenrtProductDto.id.ToString(),
                "language", Application.systemLanguage.ToString(),
                "receipt", receipt,
                "appVer", Application.version,
                "model", SystemInfo.deviceModel
            };

            _jsonController = new JsonController<PurchaseJson>(Url.Purchase("Purchase"), OnPurchaseServerSeccess, OnPurchaseServerFailed, keyValues);
        }

        private static void OnPurchaseServerSeccess(PurchaseJson purchaseJson)
        {
            try
            {
                if (_purchaseListener == null)
                {
                    OnPurchaseFailed("OnPurchaseServerSeccess(_purchaseListener : null)");
                    return;
                }

                // The server's integer status is cast only when PurchaseStatus defines it; any
                // other value is logged raw and treated as Failed.
                PurchaseStatus status = PurchaseStatus.Failed;

                if (Enum.IsDefined(typeof(PurchaseStatus), purchaseJson.status))
                {
                    status = (PurchaseStatus)Enum.ToObject(typeof(PurchaseStatus), purchaseJson.status);
                    Debug.Log("OnPurchaseServerSeccess.StoreController.ConfirmPendingPurchase : " + status);
                }
                else
                {
                    Debug.Log("OnPurchaseServerSeccess.StoreController.ConfirmPendingPurchase : " + purchaseJson.status);
                }

                // Purchased and Tester report success; Canceled, Refunded and Consumed report
                // failure but still fall through to confirmation. Failed and unknown values return
                // early, so the transaction stays pending with the store.
                switch (status)
                {
                    case PurchaseStatus.Purchased:
                    case PurchaseStatus.Tester: // テストユーザー
                        _purchaseListener.OnPurchaseSeccess(purchaseJson);
                        break;
                    case PurchaseStatus.Canceled:
                    case PurchaseStatus.Refunded:
                    case PurchaseStatus.Consumed:
                        OnPurchaseFailed("OnPurchaseServerSeccess.PurchaseStatus : " + status);
                        break;
                    case PurchaseStatus.Failed:
                    default:
                        OnPurchaseFailed("OnPurchaseServerSeccess.PurchaseStatus : " + status);

                        return;
                }

                // Confirming tells the store the transaction is finished; the matching cache
                // entry, if any, is removed as well.
                StoreController.ConfirmPendingPurchase(CurrenrtProduct);
                RemovePurchasedProduct(CurrenrtProduct);
            }
            catch (Exception e)
            {
                string error = "OnPurchaseServerSeccess error : " + e.Message;
                Debug.Log(error);
                OnPurchaseFailed(error);
                throw e;
            }
            finally
            {
                // The finally block runs even after the early return, so every reply clears the
                // busy flag, the request slot and the current product before the next Purchase.
                IsLoading = false;
                _jsonController = null;

                CurrenrtProduct = null;
                CurrenrtProductDto = null;

                ProductId = null;
            }
        }

        /// <summary>
        /// Also reached when CurrenrtProductDto is null. The same state is reset as after a server
        /// reply, but nothing is confirmed, so the transaction stays pending with the store.
        /// </summary>
        private static void OnPurchaseServerFailed()
        {
            Debug.LogError("PurchaseManager.OnPurchaseServerFailed()");

            try
            {
                if (_purchaseListener != null)
                {
                    _purchaseListener.OnPurchaseFailed("サーバーでの処理が失敗しました");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                IsLoading = false;
                _jsonController = null;

                CurrenrtProduct = null;
                CurrenrtProductDto = null;

                ProductId = null;
            }
        }

        public void OnRegisterPurchaseDeferred(Product product)
        {
            Debug.Log("OnRegisterPurchaseDeferred(Product product : " + product + ")");

            // Forwarded from the Apple extension that OnInitialized registers.
            _purchaseListener.OnRegisterPurchaseDeferred(product);
        }

        #region リストア機能

        /// <summary>
        /// Checks the platform first, then setup, then connectivity; each failure goes through
        /// OnRestoreTransactionsFailed, which also clears IsLoading.
        /// </summary>
        public static void RestoreNonConsumableIOS()
        {
            if (Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.IPhonePlayer)
            {
                Instance.OnRestoreTransactionsFailed("iOS環境ではありません");
                return;
            }

            if (IsInitialized != InitializeStatus.Complete)
            {
                Instance.OnRestoreTransactionsFailed("初期化が終わっていません");
                return;
            }

            if (!HasNetworkConnection)
            {
                Instance.OnRestoreTransactionsFailed("通信ができません");
                return;
            }

            IAppleExtensions appleExtensions = ExtensionProvider.GetExtension<IAppleExtensions>();

            // The store's bool result is delivered later to OnRestoreTransactionsSuccess.
            appleExtensions.RestoreTransactions(Instance.OnRestoreTransactionsSuccess);
        }

        public void OnRestoreTransactionsSuccess(bool result)
        {
            Debug.Log("OnRestoreTransactionsSuccess(bool " + result + ")");

            _purchaseListener.OnRestoreTransactionsSuccess(result);
        }

        public void OnRestoreTransactionsFailed(string error)
        {
            Debug.LogError("OnRestoreTransactionsFailed(string error : " + error + ")");

            try
            {
                if (_purchaseListener != null)
                {
                    _purchaseListener.OnRestoreTransactionsFailed(error);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                IsLoading = false;
            }
        }

        #endregion

        #region 課金失敗

        /// <summary>
        /// 購入に失敗したら呼ばれる
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
            // The listener receives a generic message, then a detail line containing the receipt
            // (or "null" when there is none) and the failure reason; finally clears IsLoading.
            try
            {
                if (_purchaseListener != null)
                {
                    _purchaseListener.OnPurchaseFailed("課金処理が失敗しました");
                }

                string log = "null";
                if (item != null && !string.IsNullOrEmpty(item.receipt))
                {
                    log = item.receipt;
                }

                OnPurchaseFailed("Product:" + log + ", PurchaseFailureReason:" + r.ToString());
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                IsLoading = false;
            }
        }
        private static void OnPurchaseFailed(string error)
        {
            // Logs "null" for an empty message, then forwards it unchanged; IsLoading is left as
            // it is.
            Debug.LogError("PurchaseManager.OnPurchaseFailed(error:" + (!string.IsNullOrEmpty(error) ? error : "null") + ")");
            try
            {
                if (_purchaseListener != null)
                {
                    _purchaseListener.OnPurchaseFailed(error);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        /// <summary>
        /// Posts the error text to the failure-history endpoint with no success or failure
        /// callback; the returned controller is the only handle on the request.
        /// </summary>
        private static JsonController<JsonBase> InsertHistoryPurchaseFailed(string error)
        {
            string[] keyValues = new string[]{
                "error", error
            };

            JsonController<JsonBase> controller = new JsonController<JsonBase>(Url.Purchase("InsertHistoryPurchaseFailed"), null, null, keyValues);

            return controller;
        }
        /// <summary>
        /// Same endpoint, with the full purchase context. Numbers become strings by concatenation
        /// with an empty string; for example, status 2 is sent as "2".
        /// </summary>
        private static JsonController<JsonBase> InsertHistoryPurchaseFailed(int status, int userId, int productId, string language, string store, string transactionId, string payload, string receipt, string appVer, string model, string error)
        {
            string[] keyValues = new string[]{
                "status", status + "",
                "userId", userId + "",
                "productId", productId + "",
                "language", language,
                "store", store,
                "transactionId", transactionId,
                "payload", payload,
                "receipt", receipt,
                "appVer", appVer,
                "model", model,
                "error", error
            };

            JsonController<JsonBase> controller = new JsonController<JsonBase>(Url.Purchase("InsertHistoryPurchaseFailed"), null, null, keyValues);

            return controller;
        }
    }
}
