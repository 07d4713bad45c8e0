/*
 * Holds a public, mutable static array of twenty level-up bonus integers.
 */
using UnityEngine;

public class Const {
	//level up bonus table
	public static int[] LEVEL_BONUS_VALUE = new int[] {
		1, 1000, 1, 3,
		2000, 5, 5000, 5,
		1, 8000, 12000, 8,
		10, 20000, 30000, 1,
		50000, 20, 80000, 30
	};
}
