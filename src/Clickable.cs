/*
 * A Graphic with nothing added, usable as a plain UI raycast target.
 */
using UnityEngine.UI;

public class Clickable : Graphic {
}
