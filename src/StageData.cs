public class StageData
{
    /// <summary>
    /// Counted in whole seconds: 1.9 times out after 1.0 s.
    /// </summary>
    public float limitTime;
    public int score0;
    /// <summary>
    /// score0 is needed for Success when the stage ends. Reaching score2 ends it at once as
    /// Success.
    /// </summary>
    public int score2;
}
