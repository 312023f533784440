/*
 * Stores the level index of a level button, set by LevelList.
 */
using UnityEngine;

public class ItemPack : MonoBehaviour {
	public int index;
}
