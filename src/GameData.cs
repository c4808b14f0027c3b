/// <summary>
/// Shared game values imported with "using static GameData;". It holds nothing yet.
/// </summary>
public static class GameData
{
}
