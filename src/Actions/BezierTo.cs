using UnityEngine;

namespace Actions
{
	/// <summary>
	/// Flies the target along a cubic Bézier curve to a Transform, bowing to one side. The target
	/// may move: the end point and the control point next to it follow it, so the flight ends on it.
	/// </summary>
	public class BezierTo : Action
	{
		private BezierConfig _config;
		private Vector3 _start;

		private BezierTo(float time, Transform end, System.Action<GameObject> done) : base(time, done)
		{
			_config.EndTransform = end;
		}

		public static BezierTo Create(float time, Transform end, System.Action<GameObject> done = null)
		{
			return new BezierTo(time, end, done);
		}

		protected override void OnBegin()
		{
			_start = Target.transform.position;
			_config.endPosition = _config.EndTransform != null ? _config.EndTransform.position : _start;
			// The control points sit at a quarter and three quarters of the way, pushed sideways by a
			// quarter of the distance.
			Vector3 delta = _config.endPosition - _start;
			Vector3 side = new Vector3(-delta.y, delta.x, 0f) * 0.25f;
			_config.controlPoint1 = _start + delta * 0.25f + side;
			_config.controlPoint2 = _start + delta * 0.75f + side;
		}

		protected override void OnUpdate(float progress)
		{
			if (_config.EndTransform != null)
			{
				Vector3 end = _config.EndTransform.position;
				_config.controlPoint2 += end - _config.endPosition;
				_config.endPosition = end;
			}
			float u = 1f - progress;
			Target.transform.position = u * u * u * _start
				+ 3f * u * u * progress * _config.controlPoint1
				+ 3f * u * progress * progress * _config.controlPoint2
				+ progress * progress * progress * _config.endPosition;
		}
	}
}
