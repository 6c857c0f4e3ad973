/*
 * Moves to the next target in sequence each time the player starts reloading. CheckNextTarget
 * reports this once per reload. GoNextTarget hides the current target, advances the step, stops if
 * the game has ended, and otherwise waits and spawns the next target.
 */
using UnityEngine;
using System.Collections;

public class TargetPointInTimeStageController : StageControllerBase
{
    private bool isChangeNextStep;
    #region STATE AREA

    /// <summary>
    /// The latch makes a reload lasting many frames return true only on its first check; it resets
    /// once the player leaves Reload.
    /// </summary>
    public override bool CheckNextTarget()
    {
        if (true == Common.InGameManager.mainPlayer.playerState.Equals(PlayerActionState.Reload))
        {
            if (false == isChangeNextStep)
            {
                isChangeNextStep = true;
                return true;
            }
        }
        else
        {
            isChangeNextStep = false;
        }

        return false;
    }

    /// <summary>
    /// The disappear coroutine is started without waiting, so it plays during the nextTargetWaitSec
    /// pause.
    /// </summary>
    public override IEnumerator GoNextTarget()
    {
        // 연출전 사라질차량 타겟 적용하여 사라짐
        StartCoroutine(stageTarget_Group[currentStep].DisappearTargetBoard());
        currentStep++;
    
        // 연출 대기
        if (CheckEndGame()) yield break;
        yield return new WaitForSeconds(nextTargetWaitSec);
        
        // 연출전 등장차량 타겟 적용하여 등장        
        StartCoroutine(stageTarget_Group[currentStep].SpawnTarget());
    }

    #endregion
}
