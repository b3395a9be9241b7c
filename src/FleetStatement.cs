/// <summary>
/// Values of Fleet.status.
/// </summary>
public static class FleetStatement
{
    public const int NORMAL = 0;
}
