public class RifleData
{
    /// <summary>
    /// These are fractions shown as percentages: 0.15 reads "+15%".
    /// </summary>
    public float power;
    public float reloadSpeed;
}
