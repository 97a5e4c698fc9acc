public class Define
{
    public enum InputEvent
    {
        Down,
        Up,
        Press,
        Click
    }

    public enum Scene
    {
        Unknown,
        Game
    }

    /// <summary>
    /// Parsed from the "type" of an enemy entry, ignoring case; anything else is Unknown.
    /// </summary>
    public enum EnemyType
    {
        Unknown,
        Ground,
        Air
    }

    public enum CameraMode
    {
        QuarterView
    }
}
