/*
 * Opens and closes zoom views. A zoom object grows from the point where it was requested to a
 * fixed spot, framed by a border over a dimming fader. ZoomTo and the two close paths share
 * _currentOpenedZoom, _currentBorder and _zoomStartPos, so a close returns the zoom and border to
 * where they came from. While a zoom is open, the main camera's 2D raycaster reaches only the Zoom
 * layer. UIController.controlEnabled stays off while the open and close animations run.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIZoomController : MonoBehaviourEx
{
    [SerializeField]
    private GameObject _border640x480;
    [SerializeField]
    private GameObject _border300x300;
    [SerializeField]
    private List<GameObject> _borders;

    [SerializeField]
    private List<GameObject> _closeBtn;
    [SerializeField]
    private List<GameObject> _closeBtnSpecial;

    public ZoomBase CurrentOpenedZoom
    {
        get
        {
            return _currentOpenedZoom;
        }
    }

	public SpriteRenderer _zoomFader;

	[SerializeField]
	private ZoomBase _currentOpenedZoom;

    /// <summary>
    /// World position that the zoom and its border move to, with z at 0.
    /// </summary>
    private Vector3 _zoomInFinishPos = new Vector2(0, 0.5f);
    /// <summary>
    /// Position the last ZoomTo started from, reused as the target when closing.
    /// </summary>
    private Vector3 _zoomStartPos = new Vector2();
    /// <summary>
    /// Length in seconds of every move and scale tween started here.
    /// </summary>
    private float _zoomingTime = 0.5f;

    private GameObject _currentBorder;

	public void ZoomTo(ZoomBase zoom, Vector2 fromPos, bool withBorder = true, bool withCloseBtn = true)
    {
        // The hint event is added before the open check, so a call retried from the close callback
        // adds it again.
        zoom.AddHintEvent();
        if (_currentOpenedZoom != null)
        {
            // Closes the current zoom and reopens from its callback. When control is disabled,
            // CloseZoom returns early, the callback never runs and this request is dropped.
            CloseZoom(() => ZoomTo(zoom, fromPos, withBorder, withCloseBtn));
            return;
        }

        foreach (var closeBtn in _closeBtn)
        {
            if(closeBtn.GetComponent<SpriteRenderer>())
                closeBtn.GetComponent<SpriteRenderer>().DOFade(1, .2f);
            if (closeBtn.GetComponent<Image>())
                closeBtn.GetComponent<Image>().DOFade(1, .2f);
        }
		_currentOpenedZoom = zoom;

        // Normal and special close buttons are exclusive: withCloseBtn shows one set and hides the
        // other.
        foreach (var closeBtn in _closeBtn)
        {
            closeBtn.SetActive(withCloseBtn);
        }
        foreach (var closeBtn in _closeBtnSpecial)
        {
            closeBtn.SetActive(!withCloseBtn);
        }
        foreach (var border in _borders)
        {
            border.SetActive(withBorder);
        }
        // Only colliders on the Zoom layer receive pointer events while the zoom is open.
        Camera.main.GetComponent<Physics2DRaycaster>().eventMask = 1 << LayerMask.NameToLayer("Zoom");

        zoom.gameObject.SetActive(true);
        _zoomStartPos = fromPos;
        zoom.transform.position = _zoomStartPos;
        // Starting at scale zero makes the zoom appear to grow out of fromPos.
        zoom.transform.localScale = Vector2.zero;

        RunAction(Actions.MoveTo.Create(_zoomingTime, _zoomInFinishPos), zoom.gameObject);
        RunAction(Actions.ScaleTo.Create(_zoomingTime, Vector2.one), zoom.gameObject);

        _zoomFader.DOFade(0.7f, 0.5f);

        // Input stays off until the border's move finishes and its callback turns it back on.
        UIController.Instance.controlEnabled = false;

        // The 640x480 border is the default, and only ZoomType._300x300 uses the smaller one.
        _currentBorder = _border640x480;

        if(zoom.Type == ZoomType._300x300)
        {
            _currentBorder = _border300x300;
        }

        _currentBorder.SetActive(true);
        _currentBorder.transform.position = _zoomStartPos;
        _currentBorder.transform.localScale = Vector2.zero;

        RunAction(Actions.MoveTo.Create(_zoomingTime, _zoomInFinishPos, callback => UIController.Instance.controlEnabled = true), _currentBorder);
        RunAction(Actions.ScaleTo.Create(_zoomingTime, Vector2.one), _currentBorder);
    }

    private void CloseZoom(System.Action onZoomClose = null)
    {
        // Does nothing when no zoom is open.
        if(!CurrentOpenedZoom)
        {
            return;
        }

        // A close request during a zoom animation is dropped, and the zoom keeps its hint event.
        if (!UIController.Instance.controlEnabled)
            return;

        _currentOpenedZoom.DelHintEvent();

        foreach (var closeBtn in _closeBtn)
        {
            if (closeBtn.GetComponent<SpriteRenderer>())
                closeBtn.GetComponent<SpriteRenderer>().DOFade(0, .2f);
            if (closeBtn.GetComponent<Image>())
                closeBtn.GetComponent<Image>().DOFade(0, .2f);
        }
        // Replaces the Zoom-only mask set by ZoomTo.
        Camera.main.GetComponent<Physics2DRaycaster>().eventMask = LayerMask.NameToLayer("Everything");

        UIController.Instance.controlEnabled = false;
        _zoomFader.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
        // All cleanup waits for the zoom's move back to finish. A ZoomTool zoom is recycled and
        // cleared from the inventory, and any other zoom is deactivated. The field is then cleared
        // and control restored before onZoomClose runs, so a chained ZoomTo finds no open zoom.
        RunAction(Actions.MoveTo.Create(_zoomingTime, _zoomStartPos, (callback) => {
            
            if (_currentOpenedZoom.Type == ZoomType.ZoomTool)
            {
                _currentOpenedZoom.DelHintEvent();
                _currentOpenedZoom.Recycle();
                UIController.Instance.UIInventoryController.CurrentOpenedZoomTool = null;
            }
            else
            {
                _currentOpenedZoom.gameObject.SetActive(false);
            }

            _currentBorder.SetActive(false);

            _currentOpenedZoom.DelHintEvent();

            _currentOpenedZoom = null;

            UIController.Instance.controlEnabled = true;

            if (onZoomClose != null) 
                onZoomClose();
        }), _currentOpenedZoom.gameObject);
        RunAction(Actions.ScaleTo.Create(_zoomingTime, Vector2.zero), _currentOpenedZoom.gameObject);

        RunAction(Actions.MoveTo.Create(_zoomingTime, _zoomStartPos), _currentBorder);
        RunAction(Actions.ScaleTo.Create(_zoomingTime, Vector2.zero), _currentBorder);

        // Finished actions fire when the close starts, not when its animation ends.
        if (_currentOpenedZoom._zoomFinishedActions != null)
        {
            _currentOpenedZoom._zoomFinishedActions.Invoke();
        }
        
    }

    /// <summary>
    /// Closes like CloseZoom but skips the open and control checks and does not fade the close
    /// buttons. Its callback never sets controlEnabled back to true, so input stays off afterwards.
    /// </summary>
    private void CloseZoomControlDisabled(System.Action onZoomClose = null)
    {
        _currentOpenedZoom.DelHintEvent();
        Camera.main.GetComponent<Physics2DRaycaster>().eventMask = LayerMask.NameToLayer("Everything");

        UIController.Instance.controlEnabled = false;
        _zoomFader.gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
        RunAction(Actions.MoveTo.Create(_zoomingTime, _zoomStartPos, (callback) => {

            if (_currentOpenedZoom.Type == ZoomType.ZoomTool)
            {
                _currentOpenedZoom.DelHintEvent();
                _currentOpenedZoom.Recycle();
                UIController.Instance.UIInventoryController.CurrentOpenedZoomTool = null;
            }
            else
            {
                _currentOpenedZoom.gameObject.SetActive(false);
            }

            _currentBorder.SetActive(false);

            _currentOpenedZoom.DelHintEvent();

            _currentOpenedZoom = null;

            if (onZoomClose != null)
                onZoomClose();
        }), _currentOpenedZoom.gameObject);
        RunAction(Actions.ScaleTo.Create(_zoomingTime, Vector2.zero), _currentOpenedZoom.gameObject);

        RunAction(Actions.MoveTo.Create(_zoomingTime, _zoomStartPos), _currentBorder);
        RunAction(Actions.ScaleTo.Create(_zoomingTime, Vector2.zero), _currentBorder);

        if (_currentOpenedZoom._zoomFinishedActions != null)
        {
            _currentOpenedZoom._zoomFinishedActions.Invoke();
        }

    }

	/// <summary>
	/// Button entry point that respects the control lock checked in CloseZoom.
	/// </summary>
	public void ButtonCloseZoom()
	{
		CloseZoom();
	}

    /// <summary>
    /// Button entry point that closes even while control is disabled.
    /// </summary>
    public void ButtonCloseZoomControlDisabled()
    {
        CloseZoomControlDisabled();
    }
}
