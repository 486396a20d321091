/*
 * Purchase states; Failed is -1 and the others run 0 to 4.
 */
namespace JALNEDOR.Purchase {
    public enum PurchaseStatus {
        Failed = -1,
        Purchased = 0,
        Canceled = 1,
        Refunded = 2,
        Consumed = 3,
        Tester = 4
    }
}
