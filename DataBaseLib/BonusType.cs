/*
 * Lists the bonus kinds; None comes first, so it has the value zero.
 */
namespace DataBaseLib
{
    public enum BonusType
    {
        None,
        Eye,
        Area,
        Fill,
        Blast,
        Life,
        Money
    }
}
