using UnityEngine;

namespace Actions
{
	/// <summary>
	/// Moves the target's world position in a straight line to a fixed point.
	/// </summary>
	public class MoveTo : Action
	{
		private readonly Vector3 _to;
		private Vector3 _from;

		private MoveTo(float time, Vector3 position, System.Action<GameObject> done) : base(time, done)
		{
			_to = position;
		}

		public static MoveTo Create(float time, Vector3 position, System.Action<GameObject> done = null)
		{
			return new MoveTo(time, position, done);
		}

		protected override void OnBegin()
		{
			_from = Target.transform.position;
		}

		protected override void OnUpdate(float progress)
		{
			Target.transform.position = Vector3.Lerp(_from, _to, progress);
		}
	}
}
