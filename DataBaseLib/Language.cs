/*
 * Lists language and platform pairs; the first four have explicit values, and each later member
 * counts up from EnIos, starting at 5.
 */
namespace DataBaseLib
{
    public enum Language
    {
        RuBigfish = 1,
        RuIos = 3,
        EnBigfish = 2,
        EnIos = 4,
        JpBigfish,
        JpIos,
        DeBigfish,
        DeIos,
        EsBigfish,
        EsIos,
        FrBigfish,
        FrIos,
        ItBigfish,
        ItIos,
        NlBigfish,
        NlIos,
        PtBrBigfish,
        PtBrIos,
    }
}
