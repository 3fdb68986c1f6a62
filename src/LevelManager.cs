/*
 * Holds the per-wave zombie settings and exposes the last-awakened manager through a static
 * instance.
 */
using UnityEngine;
using System;

public class LevelManager : MonoBehaviour {

	public static LevelManager instance;

	//每一波僵尸的配置
	public ZombieWave[] zombieWave;

	void Awake()
	{
		instance = this;
	}
}

/// <summary>
/// 一波僵尸：血量倍率和这一波的数量
/// </summary>
[Serializable]
public class ZombieWave
{
	public float hpRatio;
	public int zombieMaxNum;
}
