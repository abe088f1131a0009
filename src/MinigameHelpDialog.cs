/*
 * A component that holds one UI Text reference, set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

	public class MinigameHelpDialog : MonoBehaviourEx
	{
		public Text text;
	
		
	}
