/*
 * Fixed-point scales for synced values: positions and speeds travel as ints of hundredths, and
 * local speed deltas are rounded to thousandths.
 */
public static class GlobalConst
{
    public const float Scale100 = 100f;
    public const float Scale1000 = 1000f;
    public const float Scale001 = 0.01f;
    public const float Scale0001 = 0.001f;
}
