/*
 * Builds a DOTween sequence: rise to y=2 while rotating to (0, 135, 0), then scale Y to 0.2, with
 * a relative X move of 4 alongside; it yoyo-loops 4 times.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {
	
	public Transform target;
	
	// Use this for initialization
	void Start () {
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(target.DOMoveY(2, 1));
		mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
		mySequence.Append(target.DOScaleY(0.2f, 1));
		// Duration() is 2 s here (two appended 1 s steps), so the X move spans the whole sequence.
		mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
		mySequence.SetLoops(4, LoopType.Yoyo);
	}
}
