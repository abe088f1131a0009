/*
 * Marks one rune button as the correct answer through an inspector flag.
 */
using UnityEngine;

public class ShadowMGRune : MonoBehaviour
{
	[SerializeField] private bool isCorrect;
	
	public bool IsCorrect { get { return isCorrect; } }
}
