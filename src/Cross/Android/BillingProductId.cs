/*
 * Lists billing product names, with default values 0 to 11 in declaration order.
 */
namespace Cross.Android {

    public enum BillingProductId {

        diamond1,
        diamond2,
        diamond3,
        diamond4,
        diamond5,
        diamond6,

        lifepoint,
        stageunlock,

        continueticket,
        eventcontinueticket,

        itempack,
        cat22,
    }
}
