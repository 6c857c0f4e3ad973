using UnityEngine;

public enum InGameFlowState { Wait, Start, End }

/// <summary>
/// Starts the stage of the scene, moves it on to the next target and ends it by its controller's rules.
/// </summary>
public class InGameManager : MonoBehaviour
{
    public PlayerController mainPlayer;
    public StageControllerBase stageController;
    [HideInInspector]
    public InGameFlowState gameFlowState;

    private void Awake()
    {
        Common.InGameManager = this;
    }

    private void Start()
    {
        stageController.stageTarget_Group = stageController.GetComponentsInChildren<TargetBoardBase>();
        stageController.Initialize();
        stageController.StartCoroutine(stageController.ReadyGame());
        gameFlowState = InGameFlowState.Start;
        stageController.StartCoroutine(stageController.LogicUpdate());
    }

    private void Update()
    {
        if (InGameFlowState.Start != gameFlowState)
            return;

        if (stageController.CheckEndGame())
            EndGame();
        else if (stageController.CheckNextTarget())
            stageController.StartCoroutine(stageController.GoNextTarget());
    }

    /// <summary>
    /// Called at the end animation: a forced check, so a timed-out stage ends here.
    /// </summary>
    public void OnForceEndProcess()
    {
        if (stageController.CheckEndGame(true))
            EndGame();
    }

    private void EndGame()
    {
        gameFlowState = InGameFlowState.End;
        stageController.AllStopMoveTarget(true);
    }
}
