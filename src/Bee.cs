/*
 * Enemy variant that shows its sting sprite only while armed: visible at Init when it can shoot,
 * and hidden once it has fired.
 */
using UnityEngine;

public class Bee : Enemy
{
    public SpriteRenderer sting;

    public override void Init()
    {
        SetSting(canShoot);
        base.Init();
    }

    public override void Shoot()
    {
        base.Shoot();
        
        SetSting(false);
    }

    public void SetSting(bool b)
    {
        sting.color = b ? Color.white : Color.clear;
    }
}
