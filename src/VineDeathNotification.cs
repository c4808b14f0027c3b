/// <summary>
/// Adds no members to AbstractNotification; it only introduces a distinct type.
/// </summary>
public class VineDeathNotification : AbstractNotification
{
}
