using UnityEngine;

/// <summary>
/// Gun controller with no behaviour of its own beyond what GunBaseController provides.
/// </summary>
public class ShotGunController : GunBaseController
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
