/*
 * Numbers ten puzzle kinds from 1 to 10, each name carrying its own number.
 */
namespace DataBaseLib
{
    public enum PuzzleType
    {
        Puzzle1Swap = 1,
        Puzzle2Memory = 2,
        Puzzle3Rotate = 3,
        Puzzle4Fiftteen = 4,
        Puzzle5Shift = 5,
        Puzzle6SwapRowColumn = 6,
        Puzzle7SwapNearMirror = 7,
        Puzzle8SwapVerticalHorizontal = 8,
        Puzzle9SwapNearDiagonal = 9,
        Puzzle10SwapCenterToTop = 10
    }
}
