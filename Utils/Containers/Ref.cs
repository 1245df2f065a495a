/*
 * Mutable box that holds a value plus a flag marking it as unset.
 */
namespace Utils
{
public class Ref<T>
{
public T Value;

public bool IsNull;

public Ref()
{
IsNull = true;
}

public Ref(T value)
{
Value = value;
IsNull = false;
}
}
}
