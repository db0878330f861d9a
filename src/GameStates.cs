public enum GameStates
{
    FIRST_TIME_PLAYING,
    CONTINUE_PLAYING,
    GAMEOVER_MENU
}
