/*
 * Animates a vector from its current value toward a target source; End is read again on every
 * update, so a target that changes is followed. A history queue is fed on every update and
 * supplies the end point for an inertia move. The move methods return a process delegate that
 * reports completion once the move has ended.
 */
using System;
using Helper = Utils.Helper;

namespace Utils
{
public class MoveableVec : IGetValue<Vec>
{
public Vec Current { get; private set; }
public IGetValue<Vec> End { get; private set; }
public bool IsMoving { get; private set; }
private readonly HistoryQueue<Vec, MoveableVec> History;

private IGetValue<Vec> Begin;
private float Alpha;
private float Speed;
private Func<float, float> Func;

public MoveableVec(IGetValue<Vec> value)
{
// Set runs before History is created, so Set must not use History.
Set(value);
History = new HistoryQueue<Vec, MoveableVec>(this, new VecVectorSpace());
}

public void Set(IGetValue<Vec> value)
{
Current = value.Get();
Begin = value;
End = value;
Alpha = 0;
IsMoving = false;
}

public Vec Get()
{
return Current;
}

public void OnUpdate(float elapse)
{
History.OnUpdate(elapse);
if (IsMoving)
{
Alpha += elapse * Speed;
if (Alpha >= 1)
{
Current = End.Get();
IsMoving = false;
Begin = End;
}
else
{
var t = Func(Alpha);
Current = Begin.Get().Interp(End.Get(), t);
}
}
else
{
Current = End.Get();
}
}

public Helper.ProcessDelegate MoveToWithConstTime(IGetValue<Vec> end,
float speed, Func<float, float> func)
{
Begin = Current;
End = end;
Speed = speed;
Func = func;
IsMoving = true;
Alpha = 0;
return (elapse) =>
{
return !IsMoving;
};
}

public Helper.ProcessDelegate MoveByInertia()
{
return MoveToWithConstTime(History.GetInertiaEnd(), 1f, Helper.Slow);
}
}
}
