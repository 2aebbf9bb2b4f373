/*
 * Links a collider to its blast zone and records whether it belongs to a shell, torpedo or depth
 * charge.
 */
using UnityEngine;

public class Projectile_Collider : MonoBehaviour
{
    public Blastzone blastzone;

    public bool isShell;

    public bool isTorpedo;

    public bool isDepthCharge;
}
