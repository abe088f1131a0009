/*
 * Switches its Animator's "fish" integer between zero and the inspector-set value n.
 */
using UnityEngine;

public class FishMGButton : MonoBehaviour 
{

	[SerializeField]
	int n;
	[SerializeField]
	Animator _anim;

	public void NormalState()
	{
		_anim.SetInteger("fish", 0);

	}

	public void Highlight()
	{
		_anim.SetInteger("fish", n);

	}

}
