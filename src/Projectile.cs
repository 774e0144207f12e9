/*
 * Moves a projectile along its direction each frame while spinning it, and hands it back to the
 * Pool once its y leaves the range -9 to 5.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

	public Pool.ProjectileType type;
	public Vector2 direction = Vector2.up;
	public float speed = 3;




	void Update()
	{
		transform.position += (Vector3)direction * Time.deltaTime * speed;
		// The angle comes from Time.time, so the spin runs at 90 degrees per second.
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, Time.time * 90));

		if(transform.position.y > 5 || transform.position.y < -9)
			Reset();
	}

	public void Reset()
	{
		Pool.Instance.ReturnProjectile(this, type);
	}

	public void SetDirection(Vector2 dir)
	{
		direction = dir;
	}
}
