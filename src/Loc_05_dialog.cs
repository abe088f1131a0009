/*
 * A zoom with no behaviour beyond what ZoomBase supplies.
 */
using UnityEngine;

public class Loc_05_dialog : ZoomBase
{
}
