/*
 * Declares a ZoomBase subclass with no members of its own.
 */
using UnityEngine;
using DG.Tweening;

public class Loc_02_dialog : ZoomBase
{

}
