/*
 * Initializes DOTween with errors-only logging, then moves both cubes endlessly between their
 * start and start plus (-2, 2, 0), cubeA through DOMove and cubeB through a generic getter/setter
 * tween.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {

	public Transform cubeA;
	public Transform cubeB;
	// Use this for initialization
	void Start () {
		DOTween.Init (false, true, LogBehaviour.ErrorsOnly);
		cubeA.DOMove (new Vector3 (-2, 2, 0), 1).SetRelative ().SetLoops(-1, LoopType.Yoyo);
		DOTween.To(()=> cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
		
	}
}
