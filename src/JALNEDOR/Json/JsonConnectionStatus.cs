/*
 * States of a JSON request, from Connecting through success to several failure kinds.
 */
namespace JALNEDOR.Json {

    public enum JsonConnectionStatus {

        Connecting,

        Success,

        Failure,

        Error,

        WWWError,

        JsonLack,

        JsonDeserializationFailure,

        TimeOut
    }
}
