namespace GameMain.Home
{
    /// <summary>
    /// The scenes that the home screen opens, by name.
    /// </summary>
    public enum SceneName
    {
        BattleScene,
        LevelScene
    }
}
