/*
 * Receives animation events: one ends the current in-game process, and the other spawns an effect
 * prefab under this object from a comma-separated parameter.
 */
using UnityEngine;

public class AnimationEventCaller : MonoBehaviour {

    public void OnEndAnimation()
    {
        Common.InGameManager.OnForceEndProcess();
    }
    /// <summary>
    /// param needs seven comma-separated fields: the prefab name under Prefabs/Effect/, then the
    /// local x, y, z position, then the Euler x, y, z rotation, for example "Spark,0,1,0,0,90,0".
    /// Fewer fields throw.
    /// </summary>
    public void OnRunParticle(string param)
    {
        var param_Split = param.Split(',');
        Vector3 localPos = new Vector3(float.Parse(param_Split[1]), float.Parse(param_Split[2]), float.Parse(param_Split[3]));
        Quaternion localRot = Quaternion.Euler(new Vector3(float.Parse(param_Split[4]), float.Parse(param_Split[5]), float.Parse(param_Split[6])));

        var particle = Instantiate(Common.ResourceLoad("Prefabs/Effect/" + param_Split[0], FileType.prefab, true), transform) as GameObject;
        particle.transform.localPosition = localPos;
        particle.transform.localRotation = localRot;
    }
}
