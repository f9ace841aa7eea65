using GameMain.Level;

namespace GameMain.Home
{
    /// <summary>
    /// Carries the battle's level data from the home scene to the battle scene.
    /// </summary>
    public class LevelDataBridge
    {
        public static LevelDataBridge Instance { get; } = new LevelDataBridge();

        public LevelData data;
    }
}
