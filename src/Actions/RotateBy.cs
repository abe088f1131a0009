using UnityEngine;

namespace Actions
{
	/// <summary>
	/// Turns the target around its local z axis by the given degrees, relative to where it starts.
	/// </summary>
	public class RotateBy : Action
	{
		private readonly float _degrees;
		private float _applied;

		private RotateBy(float time, float degrees) : base(time)
		{
			_degrees = degrees;
		}

		public static RotateBy Create(float time, float degrees)
		{
			return new RotateBy(time, degrees);
		}

		protected override void OnBegin()
		{
			_applied = 0f;
		}

		protected override void OnUpdate(float progress)
		{
			float angle = _degrees * progress;
			Target.transform.Rotate(0f, 0f, angle - _applied);
			_applied = angle;
		}
	}
}
