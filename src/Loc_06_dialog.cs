/*
 * Empty ZoomBase subclass; all its behaviour comes from the base class.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class Loc_06_dialog : ZoomBase {

}
