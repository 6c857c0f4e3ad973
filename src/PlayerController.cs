using UnityEngine;

public enum PlayerActionState { Idle, Reload }

public class PlayerController : MonoBehaviour
{
    public GunBaseController equipGunController;
    /// <summary>
    /// Each change into Reload moves a point-in-time stage on by one target.
    /// </summary>
    [HideInInspector]
    public PlayerActionState playerState;
}
