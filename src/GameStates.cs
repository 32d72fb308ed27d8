/// <summary>
/// Game phases that gate player input, scoring and trigger handling.
/// </summary>
public enum GameStates
{
    MAINMENU,
    INGAME,
    ENDMENU
};
