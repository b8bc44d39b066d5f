/// <summary>
/// Build indexes of the scenes the code names. No intro scene came with the game, so IntroScene
/// opens the main menu as well.
/// </summary>
public enum CFPTSceneEnum
{
    MainMenu = 1,
    IntroScene = 1
}
