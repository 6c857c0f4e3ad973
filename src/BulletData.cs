public class BulletData
{
    public float power;
    /// <summary>
    /// Shown in the popup's subWind row: 0.2 reads "+20%".
    /// </summary>
    public float decreaseWind;
}
