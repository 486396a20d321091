/*
 * Kinds of UI notice, from None to All, with default values 0 to 8.
 */
using Cross.Android.Ad;

public enum UINoticeType
{
    None,
    Present,
    Achieve,
    Box,
    Order,
    Shop,
    Album,
    Mission,
    All
}
