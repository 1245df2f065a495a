namespace Utils
{
/// <summary>
/// Преобразовать значения из системы координат BA в систему координат C
/// AB - характеристика преобразования из системы В в систему А
/// </summary>
public struct Trans
{
public readonly Vec Position;
public readonly double Rotation;

public static Trans Identity => new Trans(Vec.Zero, 0);

public Trans(Vec position, double rotation)
{
Position = position;
Rotation = rotation;
}

/// <summary>
/// Добавить смещение
/// </summary>
public Trans Shift(Vec shift)
{
// The shift is in the local frame, so it is rotated by the current Rotation before being added.
return new Trans(
Position.Plus(shift.Rotate(Rotation)),
Rotation
);
}

/// <summary>
/// Добавить поворот
/// </summary>
public Trans Rotate(double rotation)
{
return new Trans(Position, Rotation + rotation);
}

/// <summary>
/// Последовательное преобразование
/// </summary>
public Trans Mult(Trans trans)
{
// Applies this transform first, then trans in the resulting frame.
return Shift(trans.Position).Rotate(trans.Rotation);
}

public Trans Div(Trans trans)
{
return Rotate(-trans.Rotation).Shift(trans.Position.Back());
}

/// <summary>
/// Преобразовать точку
/// </summary>
public Vec Mult(Vec vec)
{
// Rotates the point first, then translates it.
return vec.Rotate(Rotation).Plus(Position);
}

/// <summary>
/// Вернуть обратное преобразование
/// </summary>
public Trans Back()
{
// The inverse is built by dividing Identity by this transform.
return Identity.Div(this);
}
}
}
