/*
 * Turns a text type or a number into localized text.
 */
namespace DataBaseLib
{
    public interface ILocalizer
    {
        string GetLocalizedText(LocalizedTextType type);
        string GetLocalizedNumber(int number);
    }
}
