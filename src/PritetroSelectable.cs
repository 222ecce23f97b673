/*
 * Holds a MapObject reference and a clickable flag, true by default.
 */
using UnityEngine;

public class PritetroSelectable : MonoBehaviour {
  public MapObject mapObj;

  public bool isClickable = true;
}
