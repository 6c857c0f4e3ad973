public enum GamePlayMode { Single_Mode, PvP_Mode, Elimination_Mode, OfflineBattle }

/// <summary>
/// Holds the play mode chosen in the menus.
/// </summary>
public class GameManager
{
    public static readonly GameManager Instance = new GameManager();

    public GamePlayMode gamePlayMode;
}
