/*
 * Runs one stage's state. Initialize resets the score, step and time. The LogicUpdate coroutine
 * counts down the remaining time each frame and, on random stages, spawns new targets or opens
 * fixed ones. CheckEndGame decides success or failure from remaining bullets, the score
 * thresholds, a timeout and the containers still present. Subclasses override CheckNextTarget and
 * GoNextTarget and use these public fields to move between targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Util;
using System.Linq;

public class StageControllerBase : MonoBehaviour
{
    [HideInInspector]
    public StageData stageData;
    [HideInInspector]
    public StageEndState stageEndState;
    [HideInInspector]
    public int currentScore;
    [HideInInspector]
    public int currentStep;
    [HideInInspector]
    public float nextTargetWaitSec;
    [HideInInspector]
    public TargetBoardBase[] stageTarget_Group;

    [HideInInspector]
    public float remainTime;
    [HideInInspector]
    public bool isTimeOut = false;
    [HideInInspector]
    public bool isCheckNoTarget;


    #region 랜덤 스테이지 전용 데이터
    [HideInInspector]
    public bool isRemainTimeStop = false;
    [HideInInspector]
    public bool isRandomStage = false;
    [HideInInspector]
    public float waringRemainTime = 10f;
    [HideInInspector]
    public float apearDelayTime = 1f;
    [HideInInspector]
    public int randomMaxCount = 5;
    [HideInInspector]
    public float randomWidth = 1f;
    [HideInInspector]
    public float minDist = 0f;
    [HideInInspector]
    public float maxDist = 1f;
    [HideInInspector]
    public GameObject randomTargetResource;
    [HideInInspector]
    public GameObject[] randomFixTargetResources;
    /// <summary>
    /// Compared against Time.time: a random spawn or open happens only once Time.time has passed
    /// this value. It also grows by the frame time while the flow state is neither Wait nor Start.
    /// </summary>
    private float lastAppearTime = 0f;
    private int nowRandomIndex = 0;
    #endregion

    #region STATE AREA

    public virtual bool CheckNextTarget()
    {
        return false;
    }

    public virtual IEnumerator GoNextTarget()
    {
        yield return null;
    }

    private void Awake()
    {
    }

    /// <summary>
    /// A timed-out game counts as ended only when isForceCheck is set. Single_Mode never ends here.
    /// Running out of bullets, or a timeout, fails when the score is below score0: with score0 100,
    /// a score of 80 and no bullets, the result is Fail. Reaching score2 is a Success. On a
    /// non-random stage, losing the last TargetBoardContatiner applies the same score0 test.
    /// </summary>
    public virtual bool CheckEndGame(bool isForceCheck = false)
    {
        if (true == isTimeOut && false == isForceCheck) return false;
        if (GamePlayMode.Single_Mode == GameManager.Instance.gamePlayMode) return false;

        if (0 >= Common.InGameManager.mainPlayer.equipGunController.remainBulletCount || isTimeOut)
        {
            if (Common.nowStageData.score0 > currentScore)
                stageEndState = StageEndState.Fail;
            else
                stageEndState = StageEndState.Success;

            return true;
        }
        else if (currentScore >= Common.nowStageData.score2)
        {
            stageEndState = StageEndState.Success;
            return true;
        }
        else if (false == isRandomStage && null == gameObject.GetComponentInChildren<TargetBoardContatiner>())
        {
            if (Common.nowStageData.score0 > currentScore)
                stageEndState = StageEndState.Fail;
            else
                stageEndState = StageEndState.Success;

            return true;
        }

        return false;
    }

    #endregion

    public void Initialize()
    {
        stageEndState = StageEndState.NotYet;
        currentScore = 0;
        currentStep = 0;
        // The limit is truncated to whole seconds, so 45.7 becomes 45.
        remainTime = (int)Common.nowStageData.limitTime;
    }

    public IEnumerator ReadyGame()
    {
        currentStep = 0;
        yield return null;
    }

    public void ResetTargetBoardMovePosition()
    {
        ResetTargetBoardMovePosition(transform);
    }

    /// <summary>
    /// Walks every descendant depth first, so containers nested inside other containers are reset
    /// as well.
    /// </summary>
    private void ResetTargetBoardMovePosition(Transform rootTrans)
    {
        foreach (Transform trans in rootTrans)
        {
            var cont = trans.GetComponent<TargetBoardContatiner>();
            if (cont != null)
                cont.ResetMovePosition();

            ResetTargetBoardMovePosition(trans);
        }
    }

    public IEnumerator LogicUpdate()
    {
        while (true)
        {
            // Single_Mode at stage index 0 leaves the loop at once, so no timing or spawning
            // happens there.
            if (Common.mainUserInfo.currentStageIndex == 0 && GameManager.Instance.gamePlayMode == GamePlayMode.Single_Mode)
                break;


            if (stageEndState == StageEndState.NotYet)
            {
                // A limitTime of zero means the stage has no countdown, and isRemainTimeStop
                // pauses it. isTimeOut is worked out again every frame.
                if (Common.nowStageData.limitTime != 0 && false == isRemainTimeStop)
                {
                    remainTime -= Time.deltaTime;
                    if (remainTime <= 0)
                        isTimeOut = true;
                    else
                        isTimeOut = false;
                }

                // Free targets spawn only in the Wait or Start flow states; in any other state
                // this branch just adds the frame time.
                if (Common.InGameManager.gameFlowState != InGameFlowState.Wait
                     && Common.InGameManager.gameFlowState != InGameFlowState.Start)
                {
                    lastAppearTime += Time.deltaTime;
                }
                else if (true == isRandomStage && 0 == randomFixTargetResources.Length
                                               && gameObject.GetComponentsInChildren<TargetBoardBase>().Length < randomMaxCount
                                               && lastAppearTime < Time.time)
                {
                    // x falls within plus or minus randomWidth/2 and z between minDist and
                    // maxDist; with the defaults, x lies in [-0.5, 0.5] and z in [0, 1]. The
                    // position is in world space even though the target is parented here.
                    Vector3 spawnPosition = new Vector3();
                    spawnPosition.x = UnityEngine.Random.Range(((randomWidth / 2f) * -1f), (randomWidth / 2f));
                    spawnPosition.y = 0f;
                    spawnPosition.z = UnityEngine.Random.Range(minDist, maxDist);

                    GameObject.Instantiate(randomTargetResource, spawnPosition, Quaternion.identity, transform);
                    // lastAppearTime holds the earliest time of the next spawn, not the time of the
                    // last one.
                    lastAppearTime = Time.time + apearDelayTime;
                }

                // Random 타겟 일때 처리.
                if (true == isRandomStage && null != randomFixTargetResources && lastAppearTime < Time.time)
                {
                    // Random.
                    List<GameObject> readyList = new List<GameObject>();
                    // Collects the fixed targets whose container is neither open nor still cooling
                    // down. Every entry must carry a TargetBoardContatiner.
                    for (int i = 0; i < randomFixTargetResources.Length; i++)
                    {
                        if (randomFixTargetResources[i].GetComponent<TargetBoardContatiner>().IsReadyTarget())
                            readyList.Add(randomFixTargetResources[i]);
                    }

                    // Length minus ready gives the targets that are open or cooling. With 8 fixed
                    // targets and 5 ready, 3 are busy, which is fewer than 5, so one ready target
                    // is opened at random and the next opening is delayed.
                    if (0 < readyList.Count && (randomFixTargetResources.Length - readyList.Count) < randomMaxCount)
                    {
                        // Open.
                        readyList[UnityEngine.Random.Range(0, readyList.Count)].GetComponent<TargetBoardContatiner>().OpenTarget();
                        lastAppearTime = Time.time + apearDelayTime;
                    }
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Finds every TargetBoardContatiner below this stage and pauses or resumes each one's tweens
    /// and animators.
    /// </summary>
    public void AllStopMoveTarget(bool isStop)
    {
        List<GameObject> containerList = new List<GameObject>();
        FMUtil.GetAllChilds(ref containerList, gameObject, typeof(TargetBoardContatiner));

        foreach (var cont in containerList.ToArray())
        {
            cont.GetComponent<TargetBoardContatiner>().StopMoveTarget(isStop);
        }
    }
}
