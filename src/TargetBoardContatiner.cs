/*
 * Wraps a target. It moves a pivot along a path of child transforms with iTween, pauses or resumes
 * every tween and Animator beneath it, and reacts to hits by destroying itself, hiding for a
 * rebuild or playing Close. On random stages, the stage controller opens targets with OpenTarget
 * and polls IsReadyTarget, and DamagedPostProcess starts the cooldown that IsReadyTarget checks.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Util;

public class TargetBoardContatiner : MonoBehaviour
{
    public float moveSpeed = 1f;
    
    public GameObject objectPivot;
    public GameObject pathContainer;
    public iTween.EaseType easeType;
    public iTween.LoopType loopType;
    public bool isLocalMove;
    public bool isOrienttopath;
    public float moveStartDelayTime;
    /// <summary>
    /// Read by DamagedPostProcess; the default of -1 means a hit never destroys the target.
    /// </summary>
    public float damagedDestroyTime = -1f;

    // Random stage
    public float aliveDelayTimeForRandomStage = 10f;

    // 단일 타겟 전용
    public bool isWeakTarget = false;
    /// <summary>
    /// A rebuild target is hidden rather than destroyed when hit, and StopMoveTarget(false)
    /// activates it again. A rebuild-group target also asks its group to rebuild.
    /// </summary>
    public bool isReBuildTarget = false;
    public bool isReBuildTargetGroup = false;

    public GameObject targetHitEffect;
    public string targetHitSoundName;
    /// <summary>
    /// Path points: every active descendant of pathContainer except the container itself, in
    /// hierarchy order.
    /// </summary>
    private List<Transform> pathTrans = new List<Transform>();
    public bool isCompleteAutoDestory;

    [HideInInspector]
    public Animator animator;

    public int targetDestoryScore = 0;
    /// <summary>
    /// Until Time.time passes this value, IsReadyTarget reports the target as not ready.
    /// </summary>
    private float lastDisappearTime;

    private void Awake()
    {
        // A null Animator means the target has no open or close states and is always ready.
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        ResetMovePosition();

        if (null != animator)
        {
            animator.Play("Ready");
        }
    }

    /// <summary>
    /// Pauses everything and rebuilds the path list. It removes the pivot's old iTween so two moves
    /// never run at once, places the pivot on the first point, starts the move and then resumes.
    /// objectPivot must be set whenever the path has points.
    /// </summary>
    public void ResetMovePosition()
    {
        StopMoveTarget(true);

        if (null != pathContainer)
        {
            pathTrans.Clear();
            foreach (Transform trans in pathContainer.transform.GetComponentsInChildren<Transform>())
            {

                if (pathContainer.transform != trans)
                    pathTrans.Add(trans);
            }
            
            if (0 < pathTrans.Count)
            {
                if (null != objectPivot.GetComponent<iTween>())
                    Destroy(objectPivot.GetComponent<iTween>());

                objectPivot.transform.position = pathTrans[0].position;
                iTween.MoveTo(objectPivot, iTween.Hash("path", pathTrans.ToArray(),
                                                       "speed", moveSpeed,
                                                       "loopType", loopType,
                                                       "easetype", easeType,
                                                       "islocal", isLocalMove,
                                                       "delay", moveStartDelayTime,
                                                       "orienttopath", isOrienttopath,
                                                       "oncomplete", "OnCompletePath",
                                                       "oncompletetarget", gameObject));
            }
        }

        StopMoveTarget(false);
    }

    void OnDrawGizmos()
    {
        if (null != pathTrans.ToArray())
            iTween.DrawPath(pathTrans.ToArray());
    }

    /// <summary>
    /// Resuming a rebuild target first reactivates it; an active one is switched off and on again,
    /// which runs OnDisable and OnEnable. Then, for this object and its descendants, UITweeners and
    /// TweenPositions are enabled or disabled, iTweens are paused or resumed, and Animator speed is
    /// set to 0 or 1.
    /// </summary>
    public void StopMoveTarget(bool isStop)
    {
        if (false == isStop && true == isReBuildTarget)
        {
            if (false == gameObject.activeInHierarchy)
                gameObject.SetActive(true);
            else
            {
                gameObject.SetActive(false);
                gameObject.SetActive(true);
            }
        }

        List<GameObject> childList = new List<GameObject>();
        if (0 != gameObject.GetComponents<UITweener>().Length)
        {
            foreach (UITweener tweener in gameObject.GetComponents<UITweener>())
            {
                childList.Add(tweener.gameObject);
            }
        }
        FMUtil.GetAllChilds(ref childList, gameObject, typeof(UITweener));
        foreach (var child in childList.ToArray())
        {
            child.GetComponent<UITweener>().enabled = !isStop;
        }
        childList.Clear();

        if (0 != gameObject.GetComponents<TweenPosition>().Length)
        {
            foreach (UITweener tweenPosition in gameObject.GetComponents<TweenPosition>())
            {
                childList.Add(tweenPosition.gameObject);
            }
        }
        FMUtil.GetAllChilds(ref childList, gameObject, typeof(TweenPosition));
        foreach (var child in childList.ToArray())
        {
            child.GetComponent<TweenPosition>().enabled = !isStop;
        }
        childList.Clear();

        if (0 != gameObject.GetComponents<iTween>().Length)
        {
            foreach (iTween itween in gameObject.GetComponents<iTween>())
            {
                childList.Add(itween.gameObject);
            }
        }
        FMUtil.GetAllChilds(ref childList, gameObject, typeof(iTween));
        foreach (var child in childList.ToArray())
        {
            if (false == isStop)
                iTween.Resume(child);
            else
                iTween.Pause(child);
        }
        childList.Clear();

        if (null != gameObject.GetComponent<Animator>())
        {
            childList.Add(gameObject);
        }
        FMUtil.GetAllChilds(ref childList, gameObject, typeof(Animator));
        foreach (var child in childList.ToArray())
        {
            child.GetComponent<Animator>().speed = (true == isStop) ? 0f : 1f;
        }
    }
    
    public void DamagedPostProcess()
    {
        // Zero removes the target at once: rebuild targets are only hidden, and group members let
        // the group check for a rebuild. A positive value destroys the target after that many
        // seconds, but only when targetDestoryScore is not positive.
        if (0f == damagedDestroyTime)
        {
            if (true == isReBuildTarget || true == isReBuildTargetGroup)
            {
                gameObject.SetActive(false);
                if (true == isReBuildTargetGroup)
                    ClientUtil.FindParentsByType<TargetBoardGroupContatiner>(transform).CheckReBuildTargetGroup();
            }
            else
                Destroy(gameObject);
        }
        else if (-1f < damagedDestroyTime && targetDestoryScore <= 0)
        {
            Destroy(gameObject, damagedDestroyTime);
        }

        // With an Animator, the target plays Close and cannot be reopened for
        // aliveDelayTimeForRandomStage seconds: 10 s by default. Speed goes back to 1 so a target
        // frozen by StopMoveTarget still closes.
        if (null != animator)
        {
            lastDisappearTime = Time.time + aliveDelayTimeForRandomStage;
            animator.Play("Close");
            if (true == animator.GetCurrentAnimatorStateInfo(0).IsName("Close"))
                animator.speed = 1f;
        }
    }

    public void OnCompletePath()
    {
        if (true == isCompleteAutoDestory)
            Destroy(gameObject);
    }

    /// <summary>
    /// Always returns true, even without an Animator.
    /// </summary>
    public bool OpenTarget()
    {
        if (null != animator)
        {
            animator.Play("Open");
        }

        return true;
    }

    public void CloseTarget()
    {
        if (null != animator)
        {
            animator.Play("Close");
        }
    }

    /// <summary>
    /// Not ready while its Animator is in Open or its cooldown is still running.
    /// </summary>
    public bool IsReadyTarget()
    {
        if (null != animator)
        {
            if (true == animator.GetCurrentAnimatorStateInfo(0).IsName("Open")
                || Time.time < lastDisappearTime)
                return false;
        }
        return true;
    }
}
