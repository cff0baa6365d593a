/// <summary>
/// Three named levels in declared order: Subtle is 0, Medium 1, Extreme 2.
/// </summary>
public enum ShakeStrength
{
    Subtle,
    Medium,
    Extreme
}
