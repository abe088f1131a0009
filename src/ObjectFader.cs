/*
 * Fades this GameObject in or out over a given time. Without an ImageVisibility it runs the
 * Actions fade on the whole object; with one, it tweens SpriteRenderer alpha itself, enabling
 * renderers before fading in and disabling them after fading out.
 */
using UnityEngine;
using DG.Tweening;

public class ObjectFader : MonoBehaviourEx 
{	
	public void FadeInByTime(float time)
	{
		if (GetComponent<ImageVisibility>() == null)
		{
			RunAction(Actions.FadeIn.Create(time), gameObject);
		}
		else
		{
			foreach (SpriteRenderer child in GetComponent<ImageVisibility>().imagesList)
			{
				child.enabled = true;
				child.DOFade(1, time);
			}
			if (GetComponent<ImageVisibility>().image != null)
			{
				GetComponent<ImageVisibility>().image.enabled = true;
				// Both the ImageVisibility image and this SpriteRenderer are enabled, because
				// FadeOutByTime may have disabled them.
				GetComponent<SpriteRenderer>().enabled = true;
				GetComponent<SpriteRenderer>().DOFade(1, time);
			}
			else if (GetComponent<SpriteRenderer>() != null)
			{
				// Fade out faded this sprite without disabling it, so only its alpha comes back.
				GetComponent<SpriteRenderer>().DOFade(1, time);
			}
		}
	}
	
	public void FadeOutByTime(float time)
	{
		if (GetComponent<ImageVisibility>() == null)
		{
            RunAction(Actions.FadeOut.Create(time), gameObject);
        }
		else
		{
			foreach (SpriteRenderer child in GetComponent<ImageVisibility>().imagesList) 
			{
				child.DOFade(0, time).OnComplete(()=>{child.enabled = false;});
			}
			// The else path expects this object to have a SpriteRenderer, since it is faded
			// without a null check.
			gameObject.GetComponent<SpriteRenderer>().DOFade(0, time).OnComplete(()=>{
				if (GetComponent<ImageVisibility>().image != null)
					GetComponent<ImageVisibility>().image.enabled = false;});
		}
	}
}
