/*
 * Spawns one pooled projectile of the configured type at this object's position, aimed along its
 * local up axis, so rotating or mirroring the cannon changes where shots go.
 */
using UnityEngine;

public class Cannon : MonoBehaviour
{
    public Pool.ProjectileType projectileType;

    public void Fire()
    {
        Projectile p = Pool.Instance.GetProjectile(projectileType);
        p.transform.position = transform.position;
        p.SetDirection(transform.up);
    }
}
