/*
 * Keeps the object with the highest or lowest grade passed to Set, depending on the constructor
 * flag.
 */
namespace Utils
{
public class Optimizer<T>
where T : class
{
private readonly bool Max;

public T BestObj { get; private set; }

private float Grade;


public Optimizer(bool max)
{
BestObj = null;
Max = max;
if (Max)
{
Grade = float.MinValue;
}
else
{
Grade = float.MaxValue;
}
}

public bool Any()
{
return BestObj != null;
}

public bool SecondIsBetter(float g1, float g2)
{
if (Max)
{
return g2 > g1;
}

return g2 < g1;
}

public void Set(T obj, float grade)
{
// Only a strictly better grade replaces the stored one, so on ties the earlier object is kept.
if (SecondIsBetter(Grade, grade))
{
BestObj = obj;
Grade = grade;
}
}
}
}
