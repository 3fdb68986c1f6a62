/*
 * Spawns zombies at the monster points in turn during Game_Run. Spawns are paced by createInterval
 * and capped at maxMonsterNum entries in monsterList. Wave settings come from LevelManager: each
 * zombie gets the current wave's hpRatio. After zombieMaxNum spawns, the wave index advances and
 * stops at the last wave. Zombies report back through RemoveInActiveMonster, which prunes inactive
 * entries and counts them in killMinsterNum. Start must load the waves before the first spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterPointerManager : MonoBehaviour
{
	public static MonsterPointerManager instance;

	public MonsterPoint[] monsterPoints;

	public Transform player;
	public Transform monsterParent;

	public bool openSpawn = true;

	public int maxMonsterNum = 10;

	public float createInterval = 1f;

	//UI用到
	public int killMinsterNum;
	public RecycleObject recycleObj;

	private int createNum;
	private float currentInterval;

	public List<GameObject> monsterList = new List<GameObject> (3);

	public bool IsActiveFull;

	/// <summary>
	/// 怪物波数索引
	/// </summary>
	private int waveIndex;

	private int currentZombieNum;
	private ZombieWave[] zombieWaves;
	private ZombieWave zombieWave;

	void Awake ()
	{
		instance = this;

		if (player == null) {
			player = GameObject.Find ("Player").transform;
		}

		//判断怪物的父节点有没有   木有就创建
		JudgeParent ();

		//判断是否开启怪物出生器
		if (!openSpawn)
			return;
	}

	// Use this for initialization
	void Start ()
	{
		//获取关卡信息
		GetLevelManagerInfo ();

	}

	/// <summary>
	/// 判断怪物的父节点有没有   木有就创建
	/// </summary>
	private void JudgeParent ()
	{
		if (monsterParent == null) {
			monsterParent = new GameObject ("MonsterParent").transform;
		}
	}

	/// <summary>
	/// 创建怪物
	/// </summary>
	public void CreateMonsters ()
	{
		currentInterval -= Time.deltaTime;

		// The timer resets even when the cap is hit, so a full list waits a whole createInterval
		// before checking again.
		if (currentInterval < 0) {
			currentInterval = createInterval;

			//当屏幕上存在的怪物数量小于最大值时  创建怪物
			if (monsterList.Count >= maxMonsterNum) {
				return;
			}

			//生成怪物
			GameObject currentMonster = monsterPoints [createNum].CreateMonster ();
			// The wave's hpRatio scales the spawned zombie's base HP inside Zombie.Init.
			currentMonster.GetComponent<Zombie> ().Init (zombieWave.hpRatio);
			currentMonster.transform.parent = monsterParent;
			monsterList.Add (currentMonster);

			//检测结束当前波
			currentZombieNum++;
			if (currentZombieNum >= zombieWave.zombieMaxNum) {
				currentZombieNum = 0;

				//加波数  要重要到下一波次的在该判断中获取zombieWave
				waveIndex++;

				// Example with 3 waves: the index goes 0, 1, 2 and then stays at 2, so the last
				// wave repeats.
				if (waveIndex >= zombieWaves.Length - 1)
				 {
					waveIndex = zombieWaves.Length - 1;
				}
				// Reloads the wave array and selects zombieWaves[waveIndex] for the following
				// spawns.
				GetLevelManagerInfo ();
			}

			createNum++;

			// Wrapping makes the points take turns round-robin.
			if (createNum == monsterPoints.Length) {
				createNum = 0;

			}
		}
	}


	// Update is called once per frame
	void Update ()
	{
		// Spawning runs only while the state is Game_Run.
		if (CommonDefine.CurrentGameState != Game_State.Game_Run)
			return;

		if (openSpawn) {
			CreateMonsters ();
		}
	}

	/// <summary>
	/// 移除未激活状态下怪物 
	/// </summary>
	public void RemoveInActiveMonster ()
	{
		if (monsterList != null && monsterList.Count > 0) {
			for (int i = 0; i < monsterList.Count; i++) {
				
				if (!monsterList [i].activeSelf) {
					monsterList.Remove (monsterList [i]);
					killMinsterNum++;
					// Stepping i back after a removal keeps the element that shifted into slot i
					// from being skipped.
					i--;
				}
			}
		}
	}

	/// <summary>
	/// 清空怪物集合
	/// </summary>
	public void ClearMonsterList ()
	{
		if (monsterList != null && monsterList.Count > 0) {
			
			// Walks from the end. Each Zombie.Clear calls back into RemoveInActiveMonster on this
			// same list during the loop.
			for (int i = monsterList.Count - 1; i >= 0; i--) {
				monsterList [i].GetComponent<Zombie> ().Clear ();
			}
		}
		// The next spawn starts at the first monster point again; waveIndex and the wave counter
		// are kept.
		createNum = 0;
	}

	/// <summary>
	/// 获取关卡信息
	/// </summary>
	private void GetLevelManagerInfo ()
	{
		zombieWaves = LevelManager.instance.zombieWave;
		GetZombieWave ();
	}

	private void GetZombieWave ()
	{
		//获取关卡但波次的信息
		zombieWave = zombieWaves [waveIndex];

	}
}
