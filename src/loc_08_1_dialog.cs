/*
 * Dialog zoom for Loc_08_1 with no behaviour beyond ZoomBase.
 */
using UnityEngine;

public class loc_08_1_dialog : ZoomBase
{

}
