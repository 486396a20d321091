/*
 * Country codes: JP is 0 and US follows implicitly as 1.
 */
namespace Cross {
    public enum CountryCode {

        JP = 0,
        US
    }
}
