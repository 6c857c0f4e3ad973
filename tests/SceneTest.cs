using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds what a stage scene holds, inactive until it is loaded, as the example does.
/// </summary>
public abstract class SceneTest
{
    protected static readonly Texture[] alertTextures = { new Texture(), new Texture(), new Texture() };
    protected readonly GameObject scene = new GameObject("Scene");
    protected InGameManager manager;

    protected SceneTest()
    {
        Host.Reset();
        scene.SetActive(false);
        GameManager.Instance.gamePlayMode = GamePlayMode.PvP_Mode;
        Common.nowStageData = new StageData { limitTime = 30f, score0 = 10, score2 = 100 };
        Common.mainUserInfo.currentStageIndex = 1;
    }

    protected static T Add<T>(GameObject parent) where T : Component, new()
    {
        var gameObject = new GameObject(typeof(T).Name);
        gameObject.transform.SetParent(parent.transform);
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// A container with an Animator, holding a target with an Animator and two materials.
    /// </summary>
    protected static (TargetBoardContatiner container, T target) Target<T>(GameObject parent) where T : TargetBoardBase, new()
    {
        var container = Add<TargetBoardContatiner>(parent);
        container.gameObject.AddComponent<Animator>();
        var target = Add<T>(container.gameObject);
        target.gameObject.AddComponent<Animator>();
        target.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
        target.alertTextures = alertTextures;
        return (container, target);
    }

    protected static void Path(TargetBoardContatiner container, GameObject pivot, params Vector3[] points)
    {
        container.objectPivot = pivot;
        container.pathContainer = new GameObject("Path");
        container.pathContainer.transform.SetParent(container.transform);
        foreach (var point in points)
        {
            var waypoint = new GameObject("Waypoint");
            waypoint.transform.SetParent(container.pathContainer.transform);
            waypoint.transform.localPosition = point;
        }
    }

    /// <summary>
    /// Adds the manager with its player and gun last, so that its Start runs after the targets', and loads the scene.
    /// </summary>
    protected void Play(StageControllerBase stage)
    {
        manager = Add<InGameManager>(scene);
        manager.mainPlayer = Add<PlayerController>(scene);
        manager.mainPlayer.equipGunController = Add<SniperGunController>(scene);
        manager.mainPlayer.equipGunController.remainBulletCount = 5;
        manager.stageController = stage;
        scene.SetActive(true);
        Host.Frame(0.1f);
    }

    protected static void Run(float seconds, float deltaTime = 0.1f)
    {
        for (int i = 0; i < Math.Round(seconds / deltaTime); i++)
            Host.Frame(deltaTime);
    }
}
