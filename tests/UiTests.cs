/*
 * UI tests for the ability popup and the particle animation event, built on SceneTest's scene
 * without playing a stage.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class UiTests : SceneTest
{
    [Fact]
    public void AbilityInfoPopup_ShowsOnlyTheRowsOfTheTabItem()
    {
        var popup = Add<AbilityInfoPopup>(scene);
        popup.abilityGroupsGrid = Add<UIGrid>(popup.gameObject);
        // Each row is a named child of the grid with a Value label, stored by reflection into the
        // popup's public field of the same name.
        var rows = new[] { "power", "reloadSpeed", "subWind", "zoomIn", "winBonus", "loseBonus" }.Select(name =>
        {
            var row = new GameObject(name);
            row.transform.SetParent(popup.abilityGroupsGrid.transform);
            Add<UILabel>(row).gameObject.name = "Value";
            typeof(AbilityInfoPopup).GetField(name).SetValue(popup, row);
            return row;
        }).ToArray();
        var item = Add<ItemIconContainer>(scene);
        scene.SetActive(true);
        // Sets the item's data, runs the popup for a tab, checks the grid was asked to reposition
        // and returns the active rows as name and label text.
        string Shown(MainMenuTab tab, object itemData)
        {
            item.itemData = itemData;
            popup.abilityGroupsGrid.repositionNow = false;
            popup.SetAbilityInfoPopup(tab, item);
            Assert.True(popup.abilityGroupsGrid.repositionNow);
            return string.Join(" ", rows.Where(r => r.activeSelf).Select(r => r.name + " " + r.transform.Find("Value").GetComponent<UILabel>().text));
        }

        // Fractions show as signed percents, 0.15 as +15%; decreaseWind fills subWind, rows from
        // an earlier tab are hidden again, and the tab decides the data type, so Gear with
        // RifleData throws.
        Assert.Equal("power +15% reloadSpeed +30%", Shown(MainMenuTab.Rifle, new RifleData { power = 0.15f, reloadSpeed = 0.3f }));
        Assert.Equal("power +5% subWind +20%", Shown(MainMenuTab.Bullet, new BulletData { power = 0.05f, decreaseWind = 0.2f }));
        Assert.Equal("winBonus +10% loseBonus +40%", Shown(MainMenuTab.Gear, new ArmData { winBonus = 0.1f, loseBonus = 0.4f }));
        Assert.Equal("", Shown(MainMenuTab.HelpItem, null));
        Assert.Throws<InvalidCastException>(() => Shown(MainMenuTab.Gear, new RifleData()));
    }

    [Fact]
    public void OnRunParticle_PutsTheEffectUnderTheObject()
    {
        var caller = Add<AnimationEventCaller>(scene);
        Host.Asset(new GameObject("Spark"), "Prefabs/Effect/Spark");
        scene.SetActive(true);

        // The argument is name, position x y z and Euler angles x y z; with only four fields an
        // IndexOutOfRangeException is expected.
        caller.OnRunParticle("Spark,1,2,3,0,90,0");
        var effect = caller.transform.Find("Spark");
        Assert.Equal(new Vector3(1f, 2f, 3f), effect.localPosition);
        Assert.Equal(new Vector3(0f, 90f, 0f), effect.localRotation.eulerAngles);
        Assert.Throws<IndexOutOfRangeException>(() => caller.OnRunParticle("Spark,1,2,3"));
    }
}
