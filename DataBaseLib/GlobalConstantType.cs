/*
 * Names the global constants, which are stored and parsed as integers.
 */
namespace DataBaseLib
{
    public enum GlobalConstantType
    {
        DarkFonByDefault = 1,
    }
}
