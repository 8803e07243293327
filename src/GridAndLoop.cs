/*
 * A looping grid of items; maxIndex is the last item's index.
 */
using UnityEngine;

public class GridAndLoop : MonoBehaviour {
	public int maxIndex;
}
