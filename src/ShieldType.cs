/// <summary>
/// Shield shapes: full circle, spoon on the catapult or spinning blade, each destroying or
/// reflecting what hits it.
/// </summary>
public enum ShieldType
{
    FullDestroy,
    FullReflect,
    SpoonDestroy,
    SpoonReflect,
    SpinDestroy,
    SpinReflect
}
