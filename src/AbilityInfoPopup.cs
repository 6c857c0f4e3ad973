/*
 * Shows or hides the stat rows of an item info popup. The selected main menu tab decides which
 * item data type the container's data is cast to and which of the six stats get real values; every
 * other stat gets zero. Each setter hides its row for zero or shows it with a percentage label,
 * and the grid is then told to lay its rows out again.
 */
using UnityEngine;

public class AbilityInfoPopup : MonoBehaviour
{
    public UIGrid abilityGroupsGrid;
    public GameObject power;
    public GameObject reloadSpeed;
    public GameObject subWind;
    public GameObject zoomIn;
    public GameObject winBonus;
    public GameObject loseBonus;

    /// <summary>
    /// The cast must match the tab: Rifle needs RifleData, Bullet needs BulletData and Gear needs
    /// ArmData, or the cast throws InvalidCastException. HelpItem hides every row. A tab outside
    /// the switch leaves the rows as they were, but the grid is still repositioned.
    /// </summary>
    public void SetAbilityInfoPopup(MainMenuTab currentMainTab, ItemIconContainer itemContainer)
    {
        switch (currentMainTab)
        {
            case MainMenuTab.Rifle:
                RifleData rifleData = (RifleData)itemContainer.itemData;
                SetPower(rifleData.power);
                SetReloadSpeed(rifleData.reloadSpeed);
                SetSubWind(0);
                SetZoomIn(0);
                SetWinBonus(0);
                SetLoseBonus(0);
                break;

            case MainMenuTab.Bullet:
                BulletData bulletData = (BulletData)itemContainer.itemData;
                SetPower(bulletData.power);
                SetReloadSpeed(0);
                SetSubWind(bulletData.decreaseWind);
                SetZoomIn(0);
                SetWinBonus(0);
                SetLoseBonus(0);
                break;

            case MainMenuTab.Gear:
                ArmData armData = (ArmData)itemContainer.itemData;
                SetPower(0);
                SetReloadSpeed(0);
                SetSubWind(0);
                SetZoomIn(0);
                SetWinBonus(armData.winBonus);
                SetLoseBonus(armData.loseBonus);
                break;
            case MainMenuTab.HelpItem:
                SetPower(0);
                SetReloadSpeed(0);
                SetSubWind(0);
                SetZoomIn(0);
                SetWinBonus(0);
                SetLoseBonus(0);
                break;
        }

        // Rows were just switched on or off, so the grid must lay them out again to close the gaps
        // left by hidden rows.
        abilityGroupsGrid.repositionNow = true;
    }

    /// <summary>
    /// The six setters share one pattern. An exact zero hides the row; any other value shows it.
    /// The "+#%" format multiplies by 100, so 0.15 becomes "+15%". Each row needs a child named
    /// "Value" with a UILabel.
    /// </summary>
    private void SetPower(float value)
    {
        if (0 == value)
        {
            power.SetActive(false);
            return;
        }

        power.SetActive(true);
        power.transform.Find("Value").GetComponent<UILabel>().text = value.ToString("+#%");
    }

    private void SetReloadSpeed(float value)
    {
        if (0 == value)
        {
            reloadSpeed.SetActive(false);
            return;
        }

        reloadSpeed.SetActive(true);
        reloadSpeed.transform.Find("Value").GetComponent<UILabel>().text = value.ToString("+#%");
    }

    private void SetSubWind(float value)
    {
        if (0 == value)
        {
            subWind.SetActive(false);
            return;
        }

        subWind.SetActive(true);
        subWind.transform.Find("Value").GetComponent<UILabel>().text = value.ToString("+#%");
    }

    private void SetZoomIn(float value)
    {
        if (0 == value)
        {
            zoomIn.SetActive(false);
            return;
        }

        zoomIn.SetActive(true);
        zoomIn.transform.Find("Value").GetComponent<UILabel>().text = value.ToString("+#%");
    }

    private void SetWinBonus(float value)
    {
        if (0 == value)
        {
            winBonus.SetActive(false);
            return;
        }

        winBonus.SetActive(true);
        winBonus.transform.Find("Value").GetComponent<UILabel>().text = value.ToString("+#%");
    }

    private void SetLoseBonus(float value)
    {
        if (0 == value)
        {
            loseBonus.SetActive(false);
            return;
        }

        loseBonus.SetActive(true);
        loseBonus.transform.Find("Value").GetComponent<UILabel>().text = value.ToString("+#%");
    }
}
