/*
 * Holds the fixed table of 30 levels, keyed 0 to 29, that LevelComponent reads by its LevelNum,
 * along with a global money multiplicator constant. Each entry sets a Time value, the stars
 * needed, time and damage percentages, and a per-level money multiplicator. The table is built
 * once as a static dictionary and read by key, so a LevelNum with no entry throws
 * KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level data.
/// </summary>
public class LevelData {
	
	/// <summary>
	/// The global money multiplicator.
	/// </summary>
	public const float GlobalMoneyMultiplicator = 3f;
	
	#region Level data
	
	/// <summary>
	/// Multiplicators rise by 0.75 per level, from 3.00 at key 0 to 24.75 at key 29, following 3 +
	/// 0.75 × key, so key 10 gives 10.50. NeededStars climbs by 1 up to key 8, by 2 from key 9 to
	/// 16, by 3 from 17 to 28, and by 4 at key 29. Key 0 leaves NeededStars unset. Every level uses
	/// 0.5 for both percentages, and Time is the only field without a pattern.
	/// </summary>
	public static Dictionary<int, Level> Levels = new Dictionary<int, Level>(){
		{0, new Level(){TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 60, MoneyMultiplicator = 3.00f}},
		{1, new Level(){NeededStars  = 1, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 85 , MoneyMultiplicator = 3.75f}},
		{2, new Level(){NeededStars  = 2, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 160, MoneyMultiplicator = 4.50f}},
		{3, new Level(){NeededStars  = 3, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 160, MoneyMultiplicator = 5.25f}},
		{4, new Level(){NeededStars  = 4, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 180, MoneyMultiplicator = 6.00f}},
		{5, new Level(){NeededStars  = 5, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 160, MoneyMultiplicator = 6.75f}},
		{6, new Level(){NeededStars  = 6, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 170, MoneyMultiplicator = 7.50f}},
		{7, new Level(){NeededStars  = 7, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 270, MoneyMultiplicator = 8.25f}},
		{8, new Level(){NeededStars  = 8, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 200, MoneyMultiplicator = 9.00f}},
		{9, new Level(){NeededStars = 10, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 240, MoneyMultiplicator = 9.75f}},
		{10, new Level(){NeededStars = 12, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 130, MoneyMultiplicator = 10.50f}},
		{11, new Level(){NeededStars = 14, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 240, MoneyMultiplicator = 11.25f}},
		{12, new Level(){NeededStars = 16, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 250, MoneyMultiplicator = 12.00f}},
		{13, new Level(){NeededStars = 18, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 140, MoneyMultiplicator = 12.75f}},
		{14, new Level(){NeededStars = 20, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 100, MoneyMultiplicator = 13.50f}},
		{15, new Level(){NeededStars = 22, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 220, MoneyMultiplicator = 14.25f}},
		{16, new Level(){NeededStars = 24, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 150, MoneyMultiplicator = 15.00f}},
		{17, new Level(){NeededStars = 27, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 080, MoneyMultiplicator = 15.75f}},
		{18, new Level(){NeededStars = 30, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 360, MoneyMultiplicator = 16.50f}},
		{19, new Level(){NeededStars = 33, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 280, MoneyMultiplicator = 17.25f}},
		{20, new Level(){NeededStars = 36, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 320, MoneyMultiplicator = 18.00f}},
		{21, new Level(){NeededStars = 39, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 160, MoneyMultiplicator = 18.75f}},
		{22, new Level(){NeededStars = 42, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 220, MoneyMultiplicator = 19.50f}},
		{23, new Level(){NeededStars = 45, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 220, MoneyMultiplicator = 20.25f}},
		{24, new Level(){NeededStars = 48, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 140, MoneyMultiplicator = 21.00f}},
		{25, new Level(){NeededStars = 51, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 120, MoneyMultiplicator = 21.75f}},
		{26, new Level(){NeededStars = 54, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 140, MoneyMultiplicator = 22.50f}},
		{27, new Level(){NeededStars = 57, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 120, MoneyMultiplicator = 23.25f}},
		{28, new Level(){NeededStars = 60, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 260, MoneyMultiplicator = 24.00f}},
		{29, new Level(){NeededStars = 64, TimePercentage = 0.5f, DamagePercentage = 0.5f, Time = 260, MoneyMultiplicator = 24.75f}},
	};
	#endregion
		
}
