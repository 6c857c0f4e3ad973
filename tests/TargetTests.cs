/*
 * Target-board tests that build boards with SceneTest helpers and, except where a stage is played,
 * just activate the scene without a manager. Each test hits, moves, stops or respawns boards
 * through their public calls, advances time with Host.Frame and Run, and checks scale and
 * position, alert material values, animator triggers, states and speeds, and which containers
 * remain active.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TargetTests : SceneTest
{
    [Fact]
    public void DamagedTarget_ScalesThePartHitForATenthOfASecond()
    {
        var target = Target<HumanTargetBoard>(scene).target;
        target.damagedTargetRescale = 1.5f;
        target.multiTargetResourceBaseHead = new GameObject("Head");
        target.multiTargetResourceBaseBody = new GameObject("Body");
        scene.SetActive(true);
        var head = target.multiTargetResourceBaseHead.transform;
        var body = target.multiTargetResourceBaseBody.transform;
        var one = new Vector3(1f, 1f, 1f);
        var grown = new Vector3(1.5f, 1.5f, 1.5f);

        // DamagedTarget(12) grows the head part to damagedTargetRescale and DamagedTarget(5) grows
        // the body; either returns to scale 1 after one 0.1 s frame.
        target.DamagedTarget(12);
        Assert.Equal(grown, head.localScale);
        Assert.Equal(one, body.localScale);
        Host.Frame(0.1f);
        Assert.Equal(one, head.localScale);
        target.DamagedTarget(5);
        Assert.Equal(one, head.localScale);
        Assert.Equal(grown, body.localScale);

        // In Single_Mode the hit scales the target's own transform to 1.1 instead, again for one
        // frame.
        GameManager.Instance.gamePlayMode = GamePlayMode.Single_Mode;
        var single = Target<HumanTargetBoard>(scene).target;
        single.DamagedTarget(12);
        Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), single.transform.localScale);
        Host.Frame(0.1f);
        Assert.Equal(one, single.transform.localScale);
    }

    [Fact]
    public void DamagedTarget_AlertShowsThePointTextureAndBlinksFiveTimes()
    {
        var target = Target<HumanTargetBoard>(scene).target;
        scene.SetActive(true);
        var alert = target.GetComponent<MeshRenderer>().materials[1];

        // The value 2 picks alertTextures[2] for the second material, tinted opaque red.
        target.DamagedTarget(2);
        Assert.Same(alertTextures[2], alert.GetTexture("_MainTex"));
        var tint = alert.GetColor("_TintColor");
        Assert.Equal(new Color(1f, 0f, 0f, 1f), tint);
        int blinks = 0;
        // Sixty 0.05 s frames cover 3 s; a blink is a frame where alpha drops from 1 straight to
        // 0, and five are expected before the tint settles at fully transparent black.
        for (int i = 0; i < 60; i++)
        {
            Host.Frame(0.05f);
            var now = alert.GetColor("_TintColor");
            if (1f == tint.a && 0f == now.a)
                blinks++;
            tint = now;
        }
        Assert.Equal(5, blinks);
        Assert.Equal(new Color(0f, 0f, 0f, 0f), tint);
    }

    [Fact]
    public void DamagedTarget_NoAlertForWeakOrRebuildTargetsOrPointsPastTheTextures()
    {
        var targets = Enumerable.Range(0, 4).Select(_ => Target<HumanTargetBoard>(scene)).ToArray();
        targets[0].container.isWeakTarget = true;
        targets[1].container.isReBuildTarget = true;
        targets[2].container.isReBuildTargetGroup = true;
        scene.SetActive(true);

        for (int i = 0; i < 3; i++)
            targets[i].target.DamagedTarget(1);
        // alertTextures holds three textures, so 3 is one past the last index; like the weak and
        // rebuild containers it must leave the texture unset rather than throw.
        targets[3].target.DamagedTarget(alertTextures.Length);
        Assert.All(targets, t => Assert.Null(t.target.GetComponent<MeshRenderer>().materials[1].GetTexture("_MainTex")));
    }

    [Fact]
    public void DamagedTarget_DestroysHidesOrKeepsTheContainerByDamagedDestroyTime()
    {
        var targets = Enumerable.Range(0, 4).Select(_ => Target<HumanTargetBoard>(scene)).ToArray();
        var (destroyed, hidden, later, kept) = (targets[0].container, targets[1].container, targets[2].container, targets[3].container);
        destroyed.damagedDestroyTime = 0f;
        hidden.damagedDestroyTime = 0f;
        hidden.isReBuildTarget = true;
        later.damagedDestroyTime = 0.5f;
        scene.SetActive(true);
        Host.Frame(0.1f);

        foreach (var (_, target) in targets)
            target.DamagedTarget(5);
        // The container without damagedDestroyTime set closes but stays.
        Assert.Equal("Close", kept.animator.state);
        Host.Frame(0.1f);
        // After one frame the rebuild container is only deactivated, still under the scene, while
        // the plain one is gone; GetComponentsInChildren skips inactive objects, so only later and
        // kept remain.
        Assert.False(hidden.gameObject.activeSelf);
        Assert.Same(scene.transform, hidden.transform.parent);
        Assert.Equal(new[] { later, kept }, scene.GetComponentsInChildren<TargetBoardContatiner>());
        // The 0.5 s container survives to 0.4 s after the hit and is gone by 0.6 s.
        Run(0.3f);
        Assert.Contains(later, scene.GetComponentsInChildren<TargetBoardContatiner>());
        Run(0.2f);
        Assert.Equal(new[] { kept }, scene.GetComponentsInChildren<TargetBoardContatiner>());
    }

    [Fact]
    public void Container_MovesAlongThePathStopsResumesAndEnds()
    {
        var (container, target) = Target<HumanTargetBoard>(scene);
        Path(container, target.gameObject, new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 0f));
        container.isCompleteAutoDestory = true;
        container.isReBuildTarget = true;
        var tween = container.gameObject.AddComponent<TweenPosition>();
        tween.to = new Vector3(0f, 10f, 0f);
        tween.duration = 10f;
        scene.SetActive(true);
        // The target moves 0.5 along x in 0.5 s, one unit per second along the container's path.
        Run(0.5f);
        float x = target.transform.position.x;
        Run(0.5f);
        Assert.Equal(x + 0.5f, target.transform.position.x, 3);

        // Stopping freezes both the path movement and the TweenPosition on y, and sets both
        // animators' speed to 0.
        container.StopMoveTarget(true);
        x = target.transform.position.x;
        float y = container.transform.localPosition.y;
        Run(0.5f);
        Assert.Equal(x, target.transform.position.x);
        Assert.Equal(y, container.transform.localPosition.y);
        Assert.Equal(0f, container.animator.speed);
        Assert.Equal(0f, target.GetComponent<Animator>().speed);

        // StopMoveTarget(false) also reactivates a deactivated container before resuming the path
        // and tween.
        container.gameObject.SetActive(false);
        container.StopMoveTarget(false);
        Assert.True(container.gameObject.activeSelf);
        Assert.Equal(1f, target.GetComponent<Animator>().speed);
        Run(0.5f);
        Assert.Equal(x + 0.5f, target.transform.position.x, 3);
        Assert.True(container.transform.localPosition.y > y);

        // About 3 s of movement has now passed, more than the 2-unit path needs, so
        // isCompleteAutoDestory leaves no active container even though isReBuildTarget is set.
        Run(1.5f);
        Assert.Empty(scene.GetComponentsInChildren<TargetBoardContatiner>());
    }

    [Fact]
    public void Stage_ResetsAndStopsNestedContainers()
    {
        var stage = Add<TargetPointInTimeStageController>(scene);
        var outer = Target<HumanTargetBoard>(stage.gameObject).target;
        // The moving container sits under another target, checking that the stage's reset and stop
        // reach nested containers.
        var (inner, innerTarget) = Target<HumanTargetBoard>(outer.gameObject);
        Path(inner, innerTarget.gameObject, new Vector3(0f, 0f, 0f), new Vector3(10f, 0f, 0f));
        Play(stage);
        Run(1f);
        Assert.True(innerTarget.transform.position.x > 0.5f);

        // Reset returns the inner target to its first waypoint at x 0, and once stopped it stays
        // there for 0.5 s.
        stage.ResetTargetBoardMovePosition();
        Assert.Equal(0f, innerTarget.transform.position.x);
        stage.AllStopMoveTarget(true);
        Run(0.5f);
        Assert.Equal(0f, innerTarget.transform.position.x);
        Assert.Equal(0f, inner.animator.speed);
    }

    [Fact]
    public void Group_RebuildsOnlyOnceEveryTargetIsHidden()
    {
        var group = Add<TargetBoardGroupContatiner>(scene);
        group.reBuildDelayTime = 1f;
        var targets = Enumerable.Range(0, 2).Select(_ => Target<HumanTargetBoard>(group.gameObject)).ToArray();
        foreach (var (container, _) in targets)
        {
            container.damagedDestroyTime = 0f;
            container.isReBuildTargetGroup = true;
        }
        group.targetObjectList = targets.Select(t => t.container.gameObject).ToArray();
        scene.SetActive(true);
        Host.Frame(0.1f);

        // After 2 s, twice reBuildDelayTime, the first container is still hidden because its
        // partner is alive.
        targets[0].target.DamagedTarget(5);
        Run(2f);
        Assert.Equal(new[] { false, true }, group.targetObjectList.Select(t => t.activeSelf));
        // Once the second is hit both are hidden at 0.5 s and both return by 1.1 s, past the 1 s
        // delay.
        targets[1].target.DamagedTarget(5);
        Run(0.5f);
        Assert.Equal(new[] { false, false }, group.targetObjectList.Select(t => t.activeSelf));
        Run(0.6f);
        Assert.Equal(new[] { true, true }, group.targetObjectList.Select(t => t.activeSelf));
    }

    [Fact]
    public void Boards_PaperAppearsFromStartToDest_HumanTriggersSpawnAndDestroy()
    {
        var paper = Target<HumanPaperTargetBoard>(scene).target;
        paper.startPosition = new Vector3(0f, -2f, 0f);
        paper.destPosition = new Vector3(0f, 0f, 0f);
        paper.moveSpeed = 5f;
        var human = Target<HumanTargetBoard>(scene).target;
        scene.SetActive(true);
        Assert.Equal(paper.startPosition, paper.transform.position);
        Host.Frame(0.1f);

        // Placing the paper at destPosition first shows that SpawnTarget restarts below y -0.5 at
        // once, then climbs back to destPosition within 2 s.
        paper.transform.position = paper.destPosition;
        paper.StartCoroutine(paper.SpawnTarget());
        Assert.Equal("Spawn", paper.GetComponent<Animator>().lastTrigger);
        Assert.True(paper.transform.position.y < -0.5f);
        Run(2f);
        Assert.Equal(paper.destPosition, paper.transform.position);
        Assert.Equal("SpawnComplete", paper.GetComponent<Animator>().lastTrigger);

        // The human board sets Spawn and Destroy as soon as each coroutine starts, without a
        // frame.
        human.StartCoroutine(human.SpawnTarget());
        Assert.Equal("Spawn", human.GetComponent<Animator>().lastTrigger);
        human.StartCoroutine(human.DisappearTargetBoard());
        Assert.Equal("Destroy", human.GetComponent<Animator>().lastTrigger);
    }
}
