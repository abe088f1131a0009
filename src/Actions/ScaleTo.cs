/*
 * Interpolates the target's local scale in a straight line from its value when the action begins,
 * stored by OnBegin, to the fixed value given to Create.
 */
using UnityEngine;

namespace Actions
{
	/// <summary>
	/// Changes the target's local scale to the given value.
	/// </summary>
	public class ScaleTo : Action
	{
		private readonly Vector3 _to;
		private Vector3 _from;

		private ScaleTo(float time, Vector3 scale) : base(time)
		{
			_to = scale;
		}

		public static ScaleTo Create(float time, Vector3 scale)
		{
			return new ScaleTo(time, scale);
		}

		protected override void OnBegin()
		{
			_from = Target.transform.localScale;
		}

		protected override void OnUpdate(float progress)
		{
			// Vector3.Lerp clamps progress to 0..1, so going from (1,1,1) to (3,3,3) at progress
			// 0.5 gives (2,2,2).
			Target.transform.localScale = Vector3.Lerp(_from, _to, progress);
		}
	}
}
