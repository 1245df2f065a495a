/*
 * Immutable pairing of a value with an integer index, both fixed at construction.
 */
namespace Utils
{
public struct ObjectIndexPair<TA>
{
public readonly TA Object;
public readonly int Index;

public ObjectIndexPair(TA obj, int index)
{
Object = obj;
Index = index;
}
}
}
