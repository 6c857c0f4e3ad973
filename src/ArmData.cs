public class ArmData
{
    /// <summary>
    /// These are fractions shown as percentages: 0.3 reads "+30%".
    /// </summary>
    public float winBonus;
    public float loseBonus;
}
