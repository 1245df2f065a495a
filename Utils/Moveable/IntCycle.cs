/*
 * Keeps an integer position on a cycle of PeriodInt steps and maps it linearly onto a float range
 * of length PeriodFloat. Shift changes the integer and starts an eased float animation from the
 * current float value toward the new one. OnUpdate then advances that animation each frame. Set
 * jumps to a value with no animation.
 */
using System;

namespace Utils
{
public class MoveableIntCycle
{
private readonly float PeriodFloat;
private readonly int PeriodInt;

public int CurrentInt { get; private set; }
public float CurrentFloat { get; private set; }
public bool IsMoving { get; private set; }

private float Begin;
private float End;
private float Alpha;
private float Speed;
private Func<float, float> Func;

public MoveableIntCycle(int periodInt, float periodFloat)
{
PeriodInt = periodInt;
PeriodFloat = periodFloat;
Set(0);
}

public void Set(int value)
{
CurrentInt = value;
CurrentFloat = MapIntToFloat(value);
Begin = CurrentFloat;
End = CurrentFloat;
Alpha = 0;
IsMoving = false;
}

public void OnUpdate(float elapse)
{
if (IsMoving)
{
// Speed is the fraction of the move covered per unit of elapse, so a Speed of 2 completes the move
// after 0.5 time units.
Alpha += elapse * Speed;
if (Alpha >= 1)
{
CurrentFloat = End;
IsMoving = false;
Begin = End;
}
else
{
var t = Func(Alpha);
CurrentFloat = Begin * (1 - t) + End * t;
}
}
else
{
CurrentFloat = End;
}
}

public void Shift(int value,
float speed, Func<float, float> func, bool skipProcess = false)
{
if (skipProcess)
{
// Wraps the position and jumps straight there without animating.
CurrentInt = Helper.Mod(CurrentInt + value, PeriodInt);
CurrentFloat = MapIntToFloat(CurrentInt);
Begin = CurrentFloat;
End = CurrentFloat;
IsMoving = false;
Func = null;
Speed = 0;
return;
}

Begin = CurrentFloat;
CurrentInt += value;
CurrentFloat = MapIntToFloat(CurrentInt);
End = CurrentFloat;

// Brings CurrentInt back into [0, PeriodInt) while moving Begin and End by whole periods, so the
// animation keeps its direction and distance.
while (CurrentInt < 0)
{
ShiftPeriod(+1);
}

// With PeriodInt 4, PeriodFloat 360 and a shift from 3 by +2, the float goes from 270 to 450; one
// call moves this to 1, with Begin at -90 and End at 90, so the float still rises by 180.
while (CurrentInt >= PeriodInt)
{
ShiftPeriod(-1);
}

Speed = speed;
Func = func;
IsMoving = true;
Alpha = 0;
}

private void ShiftPeriod(int count)
{
CurrentInt += PeriodInt * count;
CurrentFloat += PeriodFloat * count;
Begin += PeriodFloat * count;
End += PeriodFloat * count;
}

private float MapIntToFloat(int value)
{
// With PeriodInt 4 and PeriodFloat 360, the value 1 maps to 90.
return PeriodFloat * value / PeriodInt;
}
}
}
