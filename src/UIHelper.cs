using UnityEngine;

public static class UIHelper
{
    /// <summary>
    /// A colour from 0..255 channel values.
    /// </summary>
    public static Color ColorPercentFromBinary(float r, float g, float b, float a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
}
