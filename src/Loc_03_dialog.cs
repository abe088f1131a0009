/*
 * Declares an empty zoom type that adds no members to ZoomBase.
 */
using UnityEngine;

public class Loc_03_dialog : ZoomBase 
{
}
