/*
 * Holds settings read elsewhere for one object: a damage type, a score point and an effect name.
 */
using UnityEngine;

public class TargetPointValue : MonoBehaviour {
    public DamageType damageType;
    public int scorePoint;
    public string effect;
}
