/*
 * Holds the cursor textures and hotspots for one cursor set, and a CurrentCursorType setter that
 * applies the matching cursor in software mode through Cursor.SetCursor. The setter stores the
 * type first. If an inventory object is being carried and the profile does not ask for the system
 * cursor, it shows the empty cursor or one of the five magic cursors and stops there. Otherwise,
 * when a profile exists and the system cursor is off, a switch maps each type to its cursor.
 * Default, Hand, Zoom, Use and Question are lists of frames; NextFrame picks one from the static
 * cursor_dt counter, and the other types use one texture each.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets the editor's Create menu make assets of this type, so each cursor set is a separate asset.
/// </summary>
[CreateAssetMenu()]
public class CursorsPreset : ScriptableObject
{
    /// <summary>
    /// Single-frame cursors, each used with the hotspot field of the same name plus HotSpot.
    /// _cursorNone serves both the None type and the carried non-magic item case.
    /// </summary>
    [SerializeField] private Texture2D _cursorNone = null,
                                       _cursorCutscene = null,
                                       _cursorBack = null,
                                       _cursorLeft = null,
                                       _cursorRight = null,
                                       _cursorUp = null,
                                       _cursorDown = null,
                                       _cursorUpLeft = null,
                                       _cursorDownRight = null,
                                       _cursorUpRight = null,
                                       _cursorDownLeft = null,
                                       _cursorMagic1 = null,
                                       _cursorMagic2 = null,
                                       _cursorMagic3 = null,
                                       _cursorMagic4 = null,
                                       _cursorMagic5 = null;

    /// <summary>
    /// The field behind CurrentCursorType; writing to it directly stores a type without applying
    /// any cursor.
    /// </summary>
    public CursorType _currentCursorType = CursorType.Default;

    /// <summary>
    /// Hotspot offsets from the texture's top-left corner. All default to zero, so an unset hotspot
    /// clicks at that corner.
    /// </summary>
    [SerializeField] private Vector2 _cursorNoneHotSpot = Vector2.zero,
                                     _cursorDefaultHotSpot = Vector2.zero,
                                     _cursorHandHotSpot = Vector2.zero,
                                     _cursorZoomHotSpot = Vector2.zero,
                                     _cursorUseHotSpot = Vector2.zero,
                                     _cursorCutsceneHotSpot = Vector2.zero,
                                     _cursorBackHotSpot = Vector2.zero,
                                     _cursorLeftHotSpot = Vector2.zero,
                                     _cursorRightHotSpot = Vector2.zero,
                                     _cursorUpHotSpot = Vector2.zero,
                                     _cursorDownHotSpot = Vector2.zero,
                                     _cursorUpLeftHotSpot = Vector2.zero,
                                     _cursorDownRightHotSpot = Vector2.zero,
                                     _cursorUpRightHotSpot = Vector2.zero,
                                     _cursorDownLeftHotSpot = Vector2.zero,
                                     _cursorQuestionHotSpot = Vector2.zero,
                                     _cursorMagic1HotSpot = Vector2.zero,
                                     _cursorMagic2HotSpot = Vector2.zero,
                                     _cursorMagic3HotSpot = Vector2.zero,
                                     _cursorMagic4HotSpot = Vector2.zero,
                                     _cursorMagic5HotSpot = Vector2.zero;

    /// <summary>
    /// Frame lists for the animated cursors; each must hold at least one texture, since NextFrame
    /// reads frames[0].
    /// </summary>
    [SerializeField] private List<Texture2D> _cursorDefault = null,
                                             _cursorHand = null,
                                             _cursorZoom = null,
                                             _cursorUse = null,
                                             _cursorQuestion = null;

    /// <summary>
    /// Static, so every CursorsPreset asset shares one counter. NextFrame divides it by 10 to get a
    /// frame index, so each frame covers ten counts.
    /// </summary>
    public static int cursor_dt = 0;

    /// <summary>
    /// Setting this property is the only place shown that applies a cursor; it must be set again
    /// for an animated cursor to move to its next frame, because NextFrame runs once per set.
    /// </summary>
    public CursorType CurrentCursorType
    {
        get
        {
            return _currentCursorType;
        }
        set
        {
            // Stored first, so the getter reports it whichever branch below applies it.
            _currentCursorType = value;
            //magickaCursor
            if ((UIController.Instance != null && UIController.Instance.UIInventoryController.CurrentPickedObject != null) && !ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                // && binds tighter than ||, so this reads as (a UIInventoryItem that is not magic)
                // or (any DraggableItem). An object with DraggableItem hides the pointer even when
                // it also carries a magic item.
                if (UIController.Instance.UIInventoryController.CurrentPickedObject.GetComponent<UIInventoryItem>() != null && UIController.Instance.UIInventoryController.CurrentPickedObject.GetComponent<UIInventoryItem>().magic == false ||
                    UIController.Instance.UIInventoryController.CurrentPickedObject.GetComponent<DraggableItem>() != null)
                {
                    // Returning here keeps the later switch from applying a normal cursor while
                    // such an item is carried.
                    Cursor.SetCursor(_cursorNone, _cursorNoneHotSpot, CursorMode.ForceSoftware);
                    return;
                }
                // Only Magic1 to Magic5 are handled; any other type leaves the current cursor
                // unchanged while a magic item is carried.
                switch (value)
                {
                    case CursorType.Magic1:
                        {
                            Cursor.SetCursor(_cursorMagic1, _cursorMagic1HotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Magic2:
                        {
                            Cursor.SetCursor(_cursorMagic2, _cursorMagic2HotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Magic3:
                        {
                            Cursor.SetCursor(_cursorMagic3, _cursorMagic3HotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Magic4:
                        {
                            Cursor.SetCursor(_cursorMagic4, _cursorMagic4HotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Magic5:
                        {
                            Cursor.SetCursor(_cursorMagic5, _cursorMagic5HotSpot, CursorMode.ForceSoftware);
                            break;
                        }
                }

                // Ends the setter so the general switch below cannot replace the magic cursor
                // during a drag.
                return;
            }

            // With use_default_cursor set, nothing is applied here. The type is still stored
            // above, so switching the option back can reuse it.
            if (ProfileManager.Instance.CurrentProfile != null && !ProfileManager.Instance.CurrentProfile.use_default_cursor)
            {
                switch (value)
                {
                    // Uses the same texture as the carried non-magic item branch above.
                    case CursorType.None:
                        {
                            Cursor.SetCursor(_cursorNone, _cursorNoneHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    // Animated: the frame shown depends on cursor_dt at the moment of this set.
                    case CursorType.Default:
                        {
                            NextFrame(_cursorDefault, _cursorDefaultHotSpot);
                            break;
                        }

                    case CursorType.Hand:
                        {
                            NextFrame(_cursorHand, _cursorHandHotSpot);
                            break;
                        }

                    case CursorType.Zoom:
                        {
                            NextFrame(_cursorZoom, _cursorZoomHotSpot);
                            break;
                        }

                    case CursorType.Use:
                        {
                            NextFrame(_cursorUse, _cursorUseHotSpot);
                            break;
                        }

                    // The single-frame types from here on pass their own texture and hotspot
                    // straight to Cursor.SetCursor.
                    case CursorType.Cutscene:
                        {
                            Cursor.SetCursor(_cursorCutscene, _cursorCutsceneHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Back:
                        {
                            Cursor.SetCursor(_cursorBack, _cursorBackHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Left:
                        {
                            Cursor.SetCursor(_cursorLeft, _cursorLeftHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Right:
                        {
                            Cursor.SetCursor(_cursorRight, _cursorRightHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Up:
                        {
                            Cursor.SetCursor(_cursorUp, _cursorUpHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Down:
                        {
                            Cursor.SetCursor(_cursorDown, _cursorDownHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.DownLeft:
                        {
                            Cursor.SetCursor(_cursorDownLeft, _cursorDownLeftHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.DownRight:
                        {
                            Cursor.SetCursor(_cursorDownRight, _cursorDownRightHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.UpLeft:
                        {
                            Cursor.SetCursor(_cursorUpLeft, _cursorUpLeftHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.UpRight:
                        {
                            Cursor.SetCursor(_cursorUpRight, _cursorUpRightHotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    // Question is the fifth animated type, read from its frame list like Default.
                    case CursorType.Question:
                        {
                            NextFrame(_cursorQuestion, _cursorQuestionHotSpot);
                            break;
                        }

                    // The magic cursors are also applied when nothing is being carried, with the
                    // same textures as the drag branch.
                    case CursorType.Magic1:
                        {
                            Cursor.SetCursor(_cursorMagic1, _cursorMagic1HotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Magic2:
                        {
                            Cursor.SetCursor(_cursorMagic2, _cursorMagic2HotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Magic3:
                        {
                            Cursor.SetCursor(_cursorMagic3, _cursorMagic3HotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Magic4:
                        {
                            Cursor.SetCursor(_cursorMagic4, _cursorMagic4HotSpot, CursorMode.ForceSoftware);
                            break;
                        }

                    case CursorType.Magic5:
                        {
                            Cursor.SetCursor(_cursorMagic5, _cursorMagic5HotSpot, CursorMode.ForceSoftware);
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// frames must hold at least one frame, or frames[0] throws. Example: cursor_dt 25 with 4 frames shows
    /// frame 2. When cursor_dt/10 runs past the last frame, the counter is reset to -1000.
    /// </summary>
    private void NextFrame(List<Texture2D> frames, Vector2 hotSpot)
    {
        // Past the end of the list the counter is sent far negative. Example with 4 frames:
        // cursor_dt 45 gives 45/10 = 4, which is over 3, so it becomes -1000 and frame 0 is shown.
        if((cursor_dt/10) > (frames.Count - 1))
        {
            cursor_dt = -1000;
        }
        // Zero and negative counts go to the first frame, which also keeps the index from going
        // negative (-1000/10 would be -100).
        if (cursor_dt > 0)
        {
            // Integer division truncates, so counts 10 to 19 all show frame 1.
            Cursor.SetCursor(frames[cursor_dt/10], hotSpot, CursorMode.ForceSoftware);
        }
        else
        {
            Cursor.SetCursor(frames[0], hotSpot, CursorMode.ForceSoftware);
        }
    }

    void Update()
    {
    }
}
