using System.Collections;
using UnityEngine;

namespace Actions
{
	/// <summary>
	/// Runs its actions one after another on the same target, calling each one's callback as it ends.
	/// </summary>
	public class Sequence : Action
	{
		private readonly Action[] _actions;

		private Sequence(Action[] actions) : base(0f)
		{
			_actions = actions;
		}

		public static Sequence Create(params Action[] actions)
		{
			return new Sequence(actions);
		}

		internal override IEnumerator Run(GameObject target)
		{
			Target = target;
			Completed = false;
			foreach (Action action in _actions)
			{
				IEnumerator steps = action.Run(target);
				while (steps.MoveNext())
				{
					yield return steps.Current;
				}
				if (!action.Completed) yield break;
				action.Finish();
			}
			Completed = true;
		}

		protected override void OnUpdate(float progress)
		{
		}
	}
}
