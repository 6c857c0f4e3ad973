/*
 * Stage-controller tests on SceneTest's scene, each started by Play, which adds the manager last
 * and runs one 0.1 s frame. They drive the stage by setting player state, score, flow state or
 * flags directly, advance time with Host.Frame and Run, and read currentStep, animator triggers,
 * stageEndState and manager.gameFlowState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class StageTests : SceneTest
{
    [Fact]
    public void PointInTimeStage_EachReloadMovesToTheNextTargetOnce()
    {
        var stage = Add<TargetPointInTimeStageController>(scene);
        var animators = Enumerable.Range(0, 3).Select(_ => Target<HumanTargetBoard>(stage.gameObject).target.GetComponent<Animator>()).ToArray();
        stage.nextTargetWaitSec = 0.25f;
        Play(stage);

        // Switching into Reload destroys target 0 and moves to step 1 in the same frame; the next
        // spawn waits nextTargetWaitSec.
        manager.mainPlayer.playerState = PlayerActionState.Reload;
        Host.Frame(0.1f);
        Assert.Equal("Destroy", animators[0].lastTrigger);
        Assert.Equal(1, stage.currentStep);
        // 0.2 s after the reload is short of the 0.25 s wait, so target 1 has no trigger yet; one
        // more 0.1 s frame reaches 0.3 s and Spawn.
        Run(0.2f);
        Assert.Null(animators[1].lastTrigger);
        Run(0.1f);
        Assert.Equal("Spawn", animators[1].lastTrigger);
        // Staying in Reload must not advance again; only a fresh change into Reload, after the
        // Idle frame, moves to step 2.
        Run(1f);
        Assert.Equal(1, stage.currentStep);

        manager.mainPlayer.playerState = PlayerActionState.Idle;
        Host.Frame(0.1f);
        manager.mainPlayer.playerState = PlayerActionState.Reload;
        Host.Frame(0.1f);
        Assert.Equal(2, stage.currentStep);
    }

    [Fact]
    public async Task HPInTimeStage_GoNextTargetSpawnsAnotherTarget()
    {
        var stage = Add<TargetHPInTimeStageController>(scene);
        for (int i = 0; i < 3; i++)
            Target<HumanTargetBoard>(stage.gameObject);
        Play(stage);

        // Each call must move off the current step, destroying the old target and spawning the new
        // one.
        for (int i = 0; i < 10; i++)
        {
            int lastStep = stage.currentStep;
            stage.StartCoroutine(stage.GoNextTarget());
            Host.Frame(0.1f);
            Assert.NotEqual(lastStep, stage.currentStep);
            Assert.Equal("Destroy", stage.stageTarget_Group[lastStep].GetComponent<Animator>().lastTrigger);
            Assert.Equal("Spawn", stage.stageTarget_Group[stage.currentStep].GetComponent<Animator>().lastTrigger);
        }

        var alone = stage.stageTarget_Group[stage.currentStep];
        stage.stageTarget_Group = new[] { alone };
        stage.currentStep = 0;
        // With one target no other step exists; the two-second WaitAsync turns an endless search
        // into a TimeoutException instead of a hung run.
        await Task.Run(() => stage.StartCoroutine(stage.GoNextTarget())).WaitAsync(TimeSpan.FromSeconds(2));
        // Cleared so the Spawn checked below comes from this call.
        alone.GetComponent<Animator>().lastTrigger = null;
        Host.Frame(0.1f);
        Assert.Equal(0, stage.currentStep);
        Assert.Equal("Spawn", alone.GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void StageTimer_CountsWholeSecondsThenTheEndAnimationEndsTheStage()
    {
        Common.nowStageData.limitTime = 1.9f;
        var stage = Add<TargetPointInTimeStageController>(scene);
        var container = Target<HumanTargetBoard>(stage.gameObject).container;
        var endAnimation = Add<AnimationEventCaller>(scene);
        Play(stage);

        // Play took 0.1 s, so this is 0.9 s of play and not timed out; 0.2 s more makes 1.1 s and
        // timed out, well short of the 1.9 s limit.
        Run(0.8f);
        Assert.False(stage.isTimeOut);
        Run(0.2f);
        Assert.True(stage.isTimeOut);
        // Timing out leaves the flow at Start; the stage ends when the end animation calls
        // OnEndAnimation, which also freezes the container's animator.
        Assert.Equal(InGameFlowState.Start, manager.gameFlowState);

        endAnimation.OnEndAnimation();
        Assert.Equal(StageEndState.Fail, stage.stageEndState);
        Assert.Equal(InGameFlowState.End, manager.gameFlowState);
        Assert.Equal(0f, container.animator.speed);

        // Score 0 failed; exactly score0 (10) succeeds, so score0 is an inclusive pass mark.
        stage.currentScore = Common.nowStageData.score0;
        endAnimation.OnEndAnimation();
        Assert.Equal(StageEndState.Success, stage.stageEndState);
    }

    [Fact]
    public void CheckEndGame_EndsOnTopScoreNoTargetOrEmptyMagazine()
    {
        var stage = Add<TargetPointInTimeStageController>(scene);
        var container = Target<HumanTargetBoard>(stage.gameObject).container;
        Play(stage);
        var gun = manager.mainPlayer.equipGunController;
        Assert.False(stage.CheckEndGame());

        stage.currentScore = Common.nowStageData.score2;
        Assert.True(stage.CheckEndGame());
        Assert.Equal(StageEndState.Success, stage.stageEndState);
        stage.currentScore = 0;

        // An inactive container counts as no target left and ends the game as a Fail.
        container.gameObject.SetActive(false);
        Assert.True(stage.CheckEndGame());
        Assert.Equal(StageEndState.Fail, stage.stageEndState);
        container.gameObject.SetActive(true);

        // A timeout by itself does not make CheckEndGame true.
        stage.isTimeOut = true;
        Assert.False(stage.CheckEndGame());
        stage.isTimeOut = false;

        // An empty magazine is no end in Single_Mode; in PvP_Mode the next frame ends the game as
        // a Fail.
        gun.remainBulletCount = 0;
        GameManager.Instance.gamePlayMode = GamePlayMode.Single_Mode;
        Assert.False(stage.CheckEndGame());
        GameManager.Instance.gamePlayMode = GamePlayMode.PvP_Mode;
        Host.Frame(0.1f);
        Assert.Equal(InGameFlowState.End, manager.gameFlowState);
        Assert.Equal(StageEndState.Fail, stage.stageEndState);
    }

    [Fact]
    public void RandomStage_SpawnsInTheAreaUpToTheMaxApartByTheDelay()
    {
        var stage = Add<TargetPointInTimeStageController>(scene);
        stage.isRandomStage = true;
        stage.randomFixTargetResources = new GameObject[0];
        stage.randomWidth = 4f;
        stage.minDist = 5f;
        stage.maxDist = 8f;
        stage.randomMaxCount = 8;
        stage.apearDelayTime = 0.25f;
        stage.randomTargetResource = Host.Asset(new GameObject("RandomTarget"));
        stage.randomTargetResource.AddComponent<TargetBoardBase>();
        Play(stage);
        int Count() => stage.GetComponentsInChildren<TargetBoardBase>().Length;
        // One target exists after Play, so seven spawns reach randomMaxCount 8; while the flow is
        // End none are added.
        Assert.Equal(1, Count());

        manager.gameFlowState = InGameFlowState.End;
        Run(1f);
        Assert.Equal(1, Count());

        manager.gameFlowState = InGameFlowState.Start;
        var spawnTimes = new List<float>();
        // Forty 0.1 s frames cover 4 s, recording Time.time on each frame that raises the count.
        for (int i = 0; i < 40; i++)
        {
            int count = Count();
            Host.Frame(0.1f);
            if (Count() > count)
                spawnTimes.Add(Time.time);
        }
        Assert.Equal(7, spawnTimes.Count);
        // Zip pairs each spawn time with the previous one, so every gap must be at least
        // apearDelayTime.
        Assert.All(spawnTimes.Skip(1).Zip(spawnTimes), pair => Assert.True(pair.First - pair.Second >= 0.25f));
        Assert.All(stage.GetComponentsInChildren<TargetBoardBase>(), target =>
        {
            // randomWidth 4 centred on 0 gives x from -2 to 2; z lies between minDist 5 and
            // maxDist 8.
            Assert.InRange(target.transform.position.x, -2f, 2f);
            Assert.InRange(target.transform.position.z, 5f, 8f);
        });
    }

    [Fact]
    public void RandomFixedTargets_OpenWhileFewerThanTheMaxAreNotReady()
    {
        var stage = Add<TargetPointInTimeStageController>(scene);
        stage.isRandomStage = true;
        stage.randomMaxCount = 2;
        stage.apearDelayTime = 0.05f;
        var containers = Enumerable.Range(0, 3).Select(_ => Target<HumanTargetBoard>(stage.gameObject).container).ToArray();
        foreach (var container in containers)
            container.aliveDelayTimeForRandomStage = 1f;
        stage.randomFixTargetResources = containers.Select(c => c.gameObject).ToArray();
        Play(stage);
        TargetBoardContatiner[] Open() => containers.Where(c => c.animator.GetCurrentAnimatorStateInfo(0).IsName("Open")).ToArray();

        // After 1 s exactly randomMaxCount, 2 of the 3 containers, are open.
        Run(1f);
        var open = Open();
        Assert.Equal(2, open.Length);

        // Half a second after a hit that container is not ready and only one stays open; a further
        // second brings two open again.
        open[0].DamagedPostProcess();
        Run(0.5f);
        Assert.False(open[0].IsReadyTarget());
        Assert.Single(Open());
        Run(1f);
        Assert.Equal(2, Open().Length);
    }
}
