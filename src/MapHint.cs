/*
 * Finds gamepoints the player can act on and turns them into map hints. A gamepoint qualifies when
 * the number of times it appears in the profile's opened list equals the number of times it
 * appears across all gamepoints' on-check lists. Its name prefix is then mapped to a location
 * name. HintMap acts on the first qualifying location that is available: an adjacent one gets a
 * hint on the connecting zone, and a farther one opens the teleport dialog. MapExclamationMark
 * gathers every available qualifying location instead.
 */
using Assets.Scripts;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public static class MapHint
{
    /// <summary>
    /// An active zoom-tool item in any inventory slot takes priority: its inventory hint is shown
    /// and the map is not searched.
    /// </summary>
    public static void HintMap(string currentLoc)
    {
        foreach (UIInventoryController.InventorySlot slot in UIController.Instance.UIInventoryController._slots)
        {
            if (slot != null && slot.Item != null && slot.Item.isZoomToolItem && slot.Item.isZoomToolActive)
            {
                UIHintController.Instance.HintInventory(slot.Item.name);

                return;
            }
        }
        Debug.Log("hint_map");
        // Walks the opened entries in order, so a repeated name is examined once per occurrence;
        // the first qualifying available location ends the search.
        foreach (string gp in ProfileManager.Instance.CurrentProfile.openedGamepoints)
        {
            int openedCount = 0;
            int onCheckCount = 0;
            foreach (string openedName in ProfileManager.Instance.CurrentProfile.openedGamepoints)
            {
                if (openedName == gp)
                {
                    openedCount++;
                }
            }
            foreach (Gamepoint gamepoint in GamepointManager.Instance.Gamepoints)
            {
                foreach (string onCheckName in gamepoint.GetOnCheckList())
                {
                    if (onCheckName == gp)
                    {
                        onCheckCount++;
                    }
                }
            }
            // For example, a name opened twice and listed in two on-check lists passes, while one
            // opened once but listed twice fails.
            if (onCheckCount == openedCount)
            {
                Debug.Log(gp);
                // For example, "loc03_x" gives "Loc_03". For Loc_05 and Loc_08, a second part of
                // "1" selects "Loc_05_1" or "Loc_08_1", so those names need a part after the
                // underscore.
                string[] splitString = gp.Split(System.Convert.ToChar("_"));
                string loc = splitString[0].Replace("loc", "Loc_");
                if (loc == "Loc_05" || loc == "Loc_08")
                {
                    if (splitString[1] == "1")
                    {
                        loc = loc + "_" + splitString[1];
                    }
                }
                // A distance of 1 means a direct neighbour of currentLoc; the zone leading there
                // is found by name among the current scene's zones.
                if (UIController.Instance.pathfind.CheckLocationAvaliable(loc) && UIController.Instance.pathfind.GetDistance(currentLoc, loc) == 1)
                {
                    string zoneName = UIController.Instance.pathfind.GetPathfindingZoneName(currentLoc, loc);
                    foreach (var zone in LocationBase.Instance.CurrentScene.GetComponent<LocationBase>()._zonesInScene)
                    {
                        // A back-cursor zone gets the back button animation, fading in over 0.2 s
                        // and fading out when a 1 s scale tween to (1,1,1) completes; any other
                        // matching zone gets a regular hint by name.
                        if (zone != null && zone.transform.name == zoneName && zone.GetComponent<ActionZoneBase>()._cursor == CursorType.Back)
                        {
                            UIController.Instance.UiButtons._zoneBack.Play("zone_back");
                            UIController.Instance.UiButtons._zoneBack.GetComponent<UnityEngine.UI.Image>().DOFade(1f, 0.2f);
                            UIController.Instance.UiButtons._zoneBack.transform.DOScale(Vector3.one, 1f).OnComplete(() =>
                            {
                                UIController.Instance.UiButtons._zoneBack.GetComponent<UnityEngine.UI.Image>().DOFade(0f, 0.2f);
                            });
                        }
                        else if(zone != null && zone.transform.name == zoneName && zone.GetComponent<ActionZoneBase>()._cursor != CursorType.Back)
                        {
                            UIHintController.Instance.Hint(zoneName);
                        }
                    }
                    Debug.Log("hint to another loc " + loc);
                    break;
                }
                else if (UIController.Instance.pathfind.CheckLocationAvaliable(loc))
                {
                    Debug.Log("open teleport win " + loc);
                    UIController.Instance.UIDialogsController.ButtonOpenTeleport(loc);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same qualification and name mapping as HintMap, but with no zoom-tool check and no
    /// early stop. A location appears once for each qualifying entry that maps to it.
    /// </summary>
    public static List<string> MapExclamationMark()
    {
        List<string> locations = new List<string>();
        foreach (string gp in ProfileManager.Instance.CurrentProfile.openedGamepoints)
        {
            int openedCount = 0;
            int onCheckCount = 0;
            foreach (string openedName in ProfileManager.Instance.CurrentProfile.openedGamepoints)
            {
                if (openedName == gp)
                {
                    openedCount++;
                }
            }
            foreach (Gamepoint gamepoint in GamepointManager.Instance.Gamepoints)
            {
                foreach (string onCheckName in gamepoint.GetOnCheckList())
                {
                    if (onCheckName == gp)
                    {
                        onCheckCount++;
                    }
                }
            }
            if (onCheckCount == openedCount)
            {
                Debug.Log(gp);
                string[] splitString = gp.Split(System.Convert.ToChar("_"));
                string loc = splitString[0].Replace("loc", "Loc_");
                if (loc == "Loc_05" || loc == "Loc_08")
                {
                    if (splitString[1] == "1")
                    {
                        loc = loc + "_" + splitString[1];
                    }
                }
                if (UIController.Instance.pathfind.CheckLocationAvaliable(loc))
                {
                    locations.Add(loc);
                }
            }
        }
        return locations;
    }
}
