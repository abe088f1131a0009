/*
 * Base for a minigame location. On Awake it makes itself the static Instance and collects every
 * MinigameElementBase beneath it, inactive ones included. It then raises OnStart and OnReset, in
 * that order, so only handlers attached before or during Awake see them. Finish raises OnFinish,
 * marks the game finished and tells the UI minigame controller to exit. Skip leaves the whole
 * decision to that same controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MinigameBase : LocationBase
{
    public bool _isStandart = true;

	/// <summary>
	/// Each event starts with an empty delegate, so raising it needs no null check even with no
	/// subscribers.
	/// </summary>
	public event Action OnStart = delegate { };
	public event Action OnFinish = delegate { };
	public event Action OnReset = delegate { };
	private List<MinigameElementBase> _elements = new List<MinigameElementBase>();

	public static MinigameBase Instance = null;

	public List<MinigameElementBase> Elements
	{
		get { return _elements; }
	}

	[SerializeField]
	private string _helpText;

	public string HelpText
	{
		get { return _helpText; }
		set { _helpText = value; }
	}
	private bool _finished;

	public bool Finished
	{
		get { return _finished; }
		set { _finished = value; }
	}

	/// <summary>
	/// Finishes at once, without going through the UI controller's skip flow that Skip uses.
	/// </summary>
	public virtual void StorySkip()
	{
		Finish();
	}
	
	public virtual void Skip()
	{
		UIController.Instance.UIMGController.Skip();
	}

	/// <summary>
	/// An empty override, so the location's hint mechanism does nothing inside a minigame.
	/// </summary>
	protected override void Hint(object sender, EventArgs e)
    {
    }

	public virtual void Awake()
	{
		base.Awake();
        Instance = null;
        Instance = this;
        // The true argument includes inactive children, so elements hidden at start are still in
        // Elements.
        _elements.AddRange(GetComponentsInChildren<MinigameElementBase>(true));
		OnStart();
        ButtonReset();
    }

    /// <summary>
    /// Points the global EventSystem.current at the UIController's EventSystem so this scene's UI
    /// input uses it.
    /// </summary>
    void Start()
    {
        EventSystem.current = UIController.Instance.EventSystem;
    }

	public virtual void Finish()
	{
		// Handlers run before _finished is set, so they still read Finished as false.
		OnFinish();
		_finished = true;
		UIController.Instance.UIMGController.MinigameExit();
	}

	public virtual void ButtonReset()
	{
		OnReset();
	}
}
