/*
 * Lists two platform values, numbered 1 and 2.
 */
namespace DataBaseLib
{
    public enum PlatformType
    {
        Bigfish = 1,
        Ios = 2,
    }
}
