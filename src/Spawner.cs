/*
 * Spawns waves of enemies from the Pool on a schedule. spawnTimes holds each wave's time in
 * seconds from the start, and spawnPattern holds how many enemies that wave has. Reset rewinds to
 * the first wave and starts a coroutine that waits between times, places each wave's enemies at
 * spread-out x positions at height yPos, and ends when the waves run out, the game stops running
 * or another game begins. CreateRandomSpawnPattern replaces both arrays with a random schedule
 * sized to the game's length.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour {

	public static Spawner Instance;

	public int spawnIndex = 0;
	public float yPos = 7;
	public Vector2 spawnWidth = new Vector2(-5, 5);
	public Vector2 spawnInterval = new Vector2(0.5f, 2);

	public float[] spawnTimes = new float[5] { 1, 2, 3, 4, 4 };
	public int[] spawnPattern = new int[5] { 1, 3, 5, 8, 12 };

	void Awake()
	{
		Instance = this;
	}

	public void Reset()
	{
		spawnIndex = 0;
		StartCoroutine(SpawnRoutine());
	}

	public void CreateRandomSpawnPattern()
	{
		float[] times = new float[100];
		int[] enemyCounts = new int[100];
		float currentTime = 0;
		int index = 0;
		while (currentTime < Game.Instance.spieldauer - 6)
		{
			// Each step is 0.9 to 4.2 seconds, but never past the remaining game time. No new wave
			// starts once the time reaches spieldauer - 6.
			currentTime += Random.Range(0.9f, Mathf.Min(4.2f, Game.Instance.spieldauer - currentTime));
			times[index] = currentTime;
			// The integer upper bound is exclusive. At t=10, sqrt(7) rounds up to 3, giving 1 or 2
			// enemies. Early on the bound is 1, and Range(1,1) returns 1.
			enemyCounts[index] = Random.Range(1, Mathf.CeilToInt(Mathf.Sqrt(currentTime * 0.7f)));
			index++;
		}

		spawnTimes = new float[index];
		spawnPattern = new int[index];
		for (int i = 0; i < index; i++)
		{
			spawnTimes[i] = times[i];
			spawnPattern[i] = enemyCounts[i];
		}
	}

	IEnumerator SpawnRoutine() {
		// The game count is captured so that a routine left over from an earlier game quits once a
		// new game starts.
		int gameId = Game.Instance.GetGameCount();
		yield return new WaitForSeconds(spawnTimes[spawnIndex]);
		while(spawnIndex < spawnPattern.Length && Game.Instance.IsGameRunning() && gameId == Game.Instance.GetGameCount()) {
			float[] spawnXPositions = new float[spawnPattern[spawnIndex]];
			for(int i = 0; i < spawnPattern[spawnIndex]; i++) {
				Enemy e = Pool.Instance.GetEnemy();
				spawnXPositions[i] = Random.Range(spawnWidth.x, spawnWidth.y);
				int tries = 0;
				bool goAgain = false;
				while(tries < 10)
				{
					for(int x = 0; x < i; x++)
					{
						// This enemy's x is re-rolled while it lies within 1.25 of an earlier one
						// in the wave. A first pass with no clash ends the search at once.
						if(Mathf.Abs(spawnXPositions[i] - spawnXPositions[x]) < 1.25f)
						{
							spawnXPositions[i] = Random.Range(spawnWidth.x, spawnWidth.y);
							goAgain = true;
						}
					}
					tries ++;
					if(!goAgain)
						tries = 10;
				}
				e.SetAnchor(new Vector2(spawnXPositions[i], yPos));
				e.Move();
			}

			spawnIndex++;
			if(spawnIndex < spawnPattern.Length && gameId == Game.Instance.GetGameCount())
			{
				// The wait is the gap between successive times. With the defaults, 3 then 4 waits
				// 1 second, and 4 then 4 waits 0, so those waves spawn back to back.
				yield return new WaitForSeconds(spawnTimes[spawnIndex] - (spawnIndex > 0 ? spawnTimes[spawnIndex-1] : 0));
			}
		}
	}
}
