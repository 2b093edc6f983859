/// <summary>
/// Local notifications setting, saved as its number under "LocalNotifications".
/// </summary>
public enum NotificationsState
{
    Off = 0,
    On = 1
}
