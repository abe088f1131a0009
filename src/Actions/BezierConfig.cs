/*
 * Groups the end position, two control points and an end Transform that together describe one
 * Bezier movement.
 */
using UnityEngine;

namespace Actions
{
	public struct BezierConfig {
		public Vector3 endPosition;
		public Vector3 controlPoint1;
		public Vector3 controlPoint2;
		public Transform EndTransform;
	}
}
