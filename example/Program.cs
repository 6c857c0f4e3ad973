// Plays Unity's part for one stage: sets what the menus would, builds what the scene would hold,
// runs frames, and does what the player and the animations would, printing what a player would see.
using System;
using UnityEngine;

// The stage reads these static settings while it starts, so they are set before the scene is
// built.
GameManager.Instance.gamePlayMode = GamePlayMode.PvP_Mode;
Common.nowStageData = new StageData { limitTime = 3.5f, score0 = 10, score2 = 100 };
Common.mainUserInfo.currentStageIndex = 1;

var scene = new GameObject("Scene");
// The scene is kept inactive while it is built, so every field below is set before
// scene.SetActive(true) starts its scripts.
scene.SetActive(false);
var manager = Add<InGameManager>("InGameManager", scene);
manager.mainPlayer = Add<PlayerController>("Player", scene);
var gun = Add<SniperGunController>("SniperGun", manager.mainPlayer.gameObject);
gun.remainBulletCount = 5;
manager.mainPlayer.equipGunController = gun;
var stage = Add<TargetPointInTimeStageController>("Stage", scene);
stage.nextTargetWaitSec = 0.3f;
manager.stageController = stage;

var alertTextures = new[] { new Texture { name = "Alert0" }, new Texture { name = "Alert1" }, new Texture { name = "Alert2" }, new Texture { name = "Alert3" } };
Target<HumanTargetBoard>("Human");
var paper = Target<HumanPaperTargetBoard>("Paper");
paper.startPosition = new Vector3(0f, -2f, 10f);
paper.destPosition = new Vector3(0f, 0f, 10f);
paper.moveSpeed = 8f;
var walker = Target<HumanTargetBoard>("Walker");
// Target() puts each board under its own container, so the walker's container is its parent.
var walkerContainer = walker.transform.parent.GetComponent<TargetBoardContatiner>();
walkerContainer.objectPivot = new GameObject("Pivot");
walkerContainer.objectPivot.transform.SetParent(walkerContainer.transform);
// The walker goes under the pivot, so moving the pivot along the path carries the walker.
walker.transform.SetParent(walkerContainer.objectPivot.transform);
walkerContainer.pathContainer = new GameObject("Path");
walkerContainer.pathContainer.transform.SetParent(walkerContainer.transform);
foreach (var point in new[] { new Vector3(-2f, 0f, 5f), new Vector3(2f, 0f, 5f), new Vector3(2f, 0f, 8f) })
{
    var waypoint = new GameObject("Waypoint");
    waypoint.transform.SetParent(walkerContainer.pathContainer.transform);
    // Waypoints are local to the path object, so x runs from -2 to 2 at z 5, then out to z 8.
    waypoint.transform.localPosition = point;
}
walkerContainer.moveSpeed = 2f;
walkerContainer.loopType = iTween.LoopType.pingPong;

var animationEvents = Add<AnimationEventCaller>("EndAnimation", scene);
// Registers the prefab under the path that OnRunParticle loads "Spark" from.
Host.Asset(new GameObject("Spark"), "Prefabs/Effect/Spark");

var popup = Add<AbilityInfoPopup>("AbilityInfoPopup", scene);
popup.abilityGroupsGrid = Add<UIGrid>("Grid", popup.gameObject);
popup.power = Row("Power");
popup.reloadSpeed = Row("ReloadSpeed");
popup.subWind = Row("SubWind");
popup.zoomIn = Row("ZoomIn");
popup.winBonus = Row("WinBonus");
popup.loseBonus = Row("LoseBonus");

scene.SetActive(true);
Host.Frame(0.1f);
Show("stage started");

Shoot(3);
// Each switch into Reload moves a point-in-time stage on by one target. The state goes back to
// Idle so that the next reload counts.
manager.mainPlayer.playerState = PlayerActionState.Reload;
Host.Frame(0.1f);
manager.mainPlayer.playerState = PlayerActionState.Idle;
Run(1f);
Show("after a reload");
Shoot(12);

// The format is name, then local x,y,z, then euler x,y,z. With fewer than seven parts it throws
// IndexOutOfRangeException.
animationEvents.gameObject.SendMessage("OnRunParticle", "Spark,0,1.5,0,0,90,0");
var effect = animationEvents.transform.Find("Spark");
Console.WriteLine($"effect {effect.gameObject.name} at local {effect.localPosition}, rotation {effect.localRotation.eulerAngles}");

while (false == stage.isTimeOut)
    Host.Frame(0.1f);
Show("time out");
// Timing out alone leaves the flow in Start. The end animation's event is what sets stageEndState
// and ends the flow.
animationEvents.gameObject.SendMessage("OnEndAnimation");
Run(0.5f);
Show($"end animation: stage {stage.stageEndState}, flow {manager.gameFlowState}");

var tabItems = new (MainMenuTab, object)[]
{
    (MainMenuTab.Rifle, new RifleData { power = 0.15f, reloadSpeed = 0.1f }),
    (MainMenuTab.Bullet, new BulletData { power = 0.05f, decreaseWind = 0.2f }),
    (MainMenuTab.Gear, new ArmData { winBonus = 0.3f, loseBonus = 0.1f }),
    (MainMenuTab.HelpItem, "Help item"),
};
foreach (var (tab, itemData) in tabItems)
{
    var item = Add<ItemIconContainer>(tab + "Item", scene);
    item.itemData = itemData;
    popup.SetAbilityInfoPopup(tab, item);
    Host.Frame(0.1f);
    var shownRows = "";
    foreach (Transform row in popup.abilityGroupsGrid.transform)
    {
        if (row.gameObject.activeSelf)
            shownRows += $" {row.gameObject.name} {row.Find("Value").GetComponent<UILabel>().text} (y {row.localPosition.y});";
    }
    Console.WriteLine($"popup {tab}:{(0 == shownRows.Length ? " no rows" : shownRows)}");
}

T Add<T>(string name, GameObject parent) where T : Component, new()
{
    var gameObject = new GameObject(name);
    gameObject.transform.SetParent(parent.transform);
    return gameObject.AddComponent<T>();
}

T Target<T>(string name) where T : TargetBoardBase, new()
{
    var container = Add<TargetBoardContatiner>(name + "Container", stage.gameObject);
    container.gameObject.AddComponent<Animator>();
    var target = Add<T>(name, container.gameObject);
    target.gameObject.AddComponent<Animator>();
    // The second material is the one the alert texture and tint are put on.
    target.gameObject.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "Board" }, new Material { name = "Alert" } };
    // The point of a hit picks the texture, so Shoot(3) shows Alert3. Shoot(12) is past the last
    // index and shows no alert.
    target.alertTextures = alertTextures;
    return target;
}

GameObject Row(string name)
{
    var row = new GameObject(name);
    row.transform.SetParent(popup.abilityGroupsGrid.transform);
    Add<UILabel>("Value", row);
    return row;
}

void Run(float seconds)
{
    // The frame count is rounded because seconds / 0.1f is inexact: 0.3f / 0.1f gives 2.9999…,
    // which rounds to 3 frames.
    for (int i = 0; i < Math.Round(seconds / 0.1f); i++)
        Host.Frame(0.1f);
}

void Shoot(int point)
{
    var shown = stage.stageTarget_Group[stage.currentStep];
    // This is what the player's bullet would do: hit the target shown now, add the points and
    // spend a bullet.
    shown.DamagedTarget(point);
    stage.currentScore += point;
    gun.remainBulletCount--;
    Console.WriteLine($"shot {point} on {shown.gameObject.name}: scale {shown.transform.localScale}");
    Host.Frame(0.1f);
    // The part that was hit scales back after 0.1 s.
    Console.WriteLine($"0.1 s later: scale {shown.transform.localScale}");
}

void Show(string step)
{
    var shown = stage.stageTarget_Group[stage.currentStep];
    Console.WriteLine($"{step}: target {shown.gameObject.name} (trigger {shown.GetComponent<Animator>().lastTrigger ?? "none"}) at {shown.transform.position}; "
        + $"walker at {walker.transform.position}; score {stage.currentScore}, bullets {gun.remainBulletCount}, time left {stage.remainTime:F1}");
}
