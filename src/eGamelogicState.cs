/// <summary>
/// The game's states; MapGenerator rebuilds its track on entering Menu.
/// </summary>
public enum eGamelogicState
{
    Menu,
    Ingame,
    Pause,
    Results
}
