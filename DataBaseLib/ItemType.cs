/*
 * Ranks item types from Cheap as 1 to Deluxe as 4.
 */
namespace DataBaseLib
{
    public enum ItemType
    {
        Cheap = 1,
        Ordinary = 2,
        Expensive = 3,
        Deluxe = 4
    }
}
