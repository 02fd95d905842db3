/// <summary>The position part of a PC interface id: 0 is no position, any other is shown by its number.</summary>
static class PositionInfo
{
    public static bool IsValid(int position) => position > 0;

    public static int GetName(int position) => position;
}
