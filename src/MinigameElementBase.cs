/*
 * A plain ActionZoneBase subtype; MinigameBase.Awake gathers instances of it from its children.
 */
using UnityEngine;

public class MinigameElementBase : ActionZoneBase
{

}
