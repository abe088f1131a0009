using System.Collections;
using UnityEngine;

namespace Actions
{
	/// <summary>
	/// Base of the timed actions. MonoBehaviourEx.RunAction drives one on a target GameObject:
	/// OnBegin at once, then OnUpdate with the progress 0..1 every frame on scaled time, and the
	/// done callback (given the target) when it ends. It stops quietly if the target is destroyed.
	/// </summary>
	public abstract class Action
	{
		protected readonly float Duration;
		protected GameObject Target;
		private readonly System.Action<GameObject> _done;

		/// <summary>
		/// True once the last run reached its end.
		/// </summary>
		internal bool Completed { get; set; }

		protected Action(float duration, System.Action<GameObject> done = null)
		{
			Duration = duration;
			_done = done;
		}

		/// <summary>
		/// Steps the action on target, one frame per iteration.
		/// </summary>
		internal virtual IEnumerator Run(GameObject target)
		{
			Target = target;
			Completed = false;
			if (!Target) yield break;
			OnBegin();
			float elapsed = 0f;
			while (elapsed < Duration)
			{
				yield return null;
				if (!Target) yield break;
				elapsed += Time.deltaTime;
				OnUpdate(Mathf.Clamp01(elapsed / Duration));
			}
			if (Duration <= 0f)
			{
				OnUpdate(1f);
			}
			Completed = true;
		}

		/// <summary>
		/// Calls the done callback if the last run completed.
		/// </summary>
		internal void Finish()
		{
			if (Completed && _done != null)
			{
				_done(Target);
			}
		}

		protected virtual void OnBegin()
		{
		}

		protected abstract void OnUpdate(float progress);
	}
}
