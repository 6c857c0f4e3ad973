using UnityEngine;
using System.Collections;

public class TargetHPInTimeStageController : StageControllerBase {
    #region STATE AREA

    public override bool CheckNextTarget()
    {
        return false;
    }

    /// <summary>
    /// Hides the current target, then picks a different one at random, or the same one if it is alone.
    /// </summary>
    public override IEnumerator GoNextTarget()
    {
        // 현재 타겟 사라짐 연출 때문에 랜덤 타겟으로 적용
        StartCoroutine(stageTarget_Group[currentStep].DisappearTargetBoard());        
        int nextStep = 0;        
        // Repeats until the index differs from currentStep; a single target is drawn again.
        do
        {
            nextStep = UnityEngine.Random.Range(0, stageTarget_Group.Length);
        } while (currentStep == nextStep && 1 < stageTarget_Group.Length);
        currentStep = nextStep;
        
        // 연출 대기
        if (CheckEndGame()) yield break;        
        yield return new WaitForSeconds(nextTargetWaitSec);
                
        // 연출전 등장차량 타겟 적용하여 등장        
        StartCoroutine(stageTarget_Group[currentStep].SpawnTarget());
    }

    #endregion
}
