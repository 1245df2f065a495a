/*
 * Lists the splitter choices for numbers: None, Dot or Space.
 */
namespace DataBaseLib
{
    public enum NumberSplitterType
    {
        None,
        Dot,
        Space,
    }
}
