/*
 * Holds one entry's data in public fields only, with no methods: a prefab, a name, two integer
 * keys, level, time, loss amounts, a success flag and counters.
 */
using UnityEngine;

public class RevengeList
{
	public GameObject prefab;
	public string name;
	/// <summary>
	/// MyKey
	/// </summary>
	public int RKey;
	/// <summary>
	/// Key
	/// </summary>
	public int key;
	public int level;
	public long time;
	public int loseGold;
	public int loseFood;
	public int losePoint;
	public bool succ;
	public int revenged;

	public int ableFood;
	public int ableGold;
	public int Point;
	public int ur;
	public int hsr;
	public int sr;
	public int r;
	public int n;
	public int nVIPLevel;
}
