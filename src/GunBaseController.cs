using UnityEngine;

public class GunBaseController : MonoBehaviour
{
    /// <summary>
    /// At 0 in PvP the stage ends as Fail on the next frame. In Single mode it does not end.
    /// </summary>
    public int remainBulletCount;
}
