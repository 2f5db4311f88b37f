/*
 * Serializable holder of per-level float and int settings, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
	public float TimePercentage;
	public float DamagePercentage;
	
	public int Time;
	public int NeededStars;
	
	public float MoneyMultiplicator;
}
