/*
 * A component with empty Start and Update, so it has no behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UIFROGController : MonoBehaviour
{	
	private void Start()
	{
	}
	
	private void Update()
	{
		
	}
}
