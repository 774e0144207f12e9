/*
 * Keeps per-kind lists of idle, deactivated projectiles and enemies, parented under this object,
 * so they can be reused instead of instantiated every time. Awake sets the static Instance and
 * fills each list with five copies, each picked at random from its prefab array. The Get methods
 * top a list up by one copy when it holds fewer than three, then activate and hand out its first
 * entry. The Return methods add the object back and deactivate it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool : MonoBehaviour {

	public enum ProjectileType { Player, Enemy, Sting }

	public static Pool Instance;

	public Projectile[] playerProjectilePrefabs;
	public Projectile[] enemyProjectilePrefabs;
	public Projectile[] stingProjectilePrefabs;
	public Enemy[] enemyPrefabs;

	List<Projectile> idlePlayerProjectiles;
	List<Projectile> idleEnemyProjectiles;
	List<Projectile> idleStingProjectiles;
	List<Enemy> idleEnemies;


	void Awake () {
		// Other classes reach the pool only through this static, so it has to be set before any of
		// them asks for an object.
		Instance = this;

		idlePlayerProjectiles = new List<Projectile>();
		idleEnemyProjectiles = new List<Projectile>();
		idleStingProjectiles = new List<Projectile>();
		idleEnemies = new List<Enemy>();

		// CreateEnemy reads Game.Instance, so Game must already be set up when this Awake runs.
		for(int i = 0; i < 5; i++)
		{
			CreatePlayerProjectile();
			CreateEnemyProjectile();
			CreateStingProjectile();
			CreateEnemy();
		}
	}

	void CreatePlayerProjectile() {
		// Integer Random.Range excludes its upper bound, so any index from zero to Length minus
		// one can be picked.
		Projectile p = Instantiate(playerProjectilePrefabs[Random.Range(0, playerProjectilePrefabs.Length)], transform);
		idlePlayerProjectiles.Add(p);
		p.gameObject.SetActive(false);
	}

	void CreateEnemyProjectile() {
		Projectile p = Instantiate(enemyProjectilePrefabs[Random.Range(0, enemyProjectilePrefabs.Length)], transform);
		idleEnemyProjectiles.Add(p);
		p.gameObject.SetActive(false);
	}

	void CreateStingProjectile() {
		Projectile p = Instantiate(stingProjectilePrefabs[Random.Range(0, stingProjectilePrefabs.Length)], transform);
		idleStingProjectiles.Add(p);
		p.gameObject.SetActive(false);
	}

	void CreateEnemy() {
		Enemy e = Instantiate(enemyPrefabs[Random.Range(0, enemyPrefabs.Length)], transform);
		idleEnemies.Add(e);
		// Speed is set once, at creation: Enemy1 gets the first Game value and every other type
		// gets the second.
		e.speed = e.type == Enemy.EnemyType.Enemy1 ? Game.Instance.geschwindigkeitGegner1 : Game.Instance.geschwindigkeitGegner2;
		e.gameObject.SetActive(false);
	}

	public Projectile GetProjectile(ProjectileType type) {
		Projectile p = null;
		switch(type)
		{
			case ProjectileType.Player:
				// Topping up below three keeps index 0 valid. With three idle, nothing is created
				// and two remain after the take.
				if(idlePlayerProjectiles.Count < 3) CreatePlayerProjectile();
				p = idlePlayerProjectiles[0];
				p.gameObject.SetActive(true);
				idlePlayerProjectiles.Remove(p);
				return p; 
			case ProjectileType.Enemy:
				if(idleEnemyProjectiles.Count < 3) CreateEnemyProjectile();
				p = idleEnemyProjectiles[0];
				p.gameObject.SetActive(true);
				idleEnemyProjectiles.Remove(p);
				return p;
			case ProjectileType.Sting:
				if(idleStingProjectiles.Count < 3) CreateStingProjectile();
				p = idleStingProjectiles[0];
				p.gameObject.SetActive(true);
				idleStingProjectiles.Remove(p);
				return p;
			// Any unlisted type gets null.
			default: 
				return p;
		}
	}

	public Enemy GetEnemy() {
		if(idleEnemies.Count < 3) CreateEnemy();
		Enemy e = idleEnemies[0];
		e.gameObject.SetActive(true);
		// A reused enemy keeps state from its last use, so every hand-out restores full health,
		// picks a random facing and calls Init.
		e.health = e.maxHealth;
		e.FlipSprite(Random.value > 0.5f);
		e.Init();
		idleEnemies.Remove(e);
		return e;
	}

	public void ReturnProjectile(Projectile p, ProjectileType type) {

		// The type argument alone decides which list the object rejoins.
		switch (type)
		{
			case ProjectileType.Player: 
				idlePlayerProjectiles.Add(p);
				p.gameObject.SetActive(false);
				break;
			case ProjectileType.Enemy: 
				idleEnemyProjectiles.Add(p);
				p.gameObject.SetActive(false);
				break;
			case ProjectileType.Sting: 
				idleStingProjectiles.Add(p);
				p.gameObject.SetActive(false);
				break;
			default:
				break;
		}

	}

	public void ReturnEnemy(Enemy e) {
		idleEnemies.Add(e);
		// Undoes any scale or rotation change and parks the enemy at (0, 7), the same height as
		// Spawner's default yPos.
		e.transform.localScale = Vector3.one;
		e.transform.rotation = Quaternion.identity;
		e.transform.position = Vector2.up * 7;
		e.gameObject.SetActive(false);
	}

}
