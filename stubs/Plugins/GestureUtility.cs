// Stands in for the gesture recognizer plug-in's Utility class (the three members GestureManager calls).
using System;
using UnityEngine;

namespace GestureRecognizer
{
	public static class Utility
	{
		/// <summary>
		/// This machine is no touch device: input comes as the mouse.
		/// </summary>
		public static bool IsTouchDevice()
		{
			return false;
		}

		public static Vector3 ClampPointToRect(Vector3 point, Rect rect)
		{
			point.x = Math.Max(rect.x, Math.Min(rect.x + rect.width, point.x));
			point.y = Math.Max(rect.y, Math.Min(rect.y + rect.height, point.y));
			return point;
		}

		/// <summary>
		/// The world point under a screen point, on the camera's near plane; the screen point itself
		/// when there is no camera.
		/// </summary>
		public static Vector3 WorldCoordinateForGesturePoint(Vector3 point, Camera camera)
		{
			if (camera == null)
				return point;
			return camera.ScreenToWorldPoint(new Vector3(point.x, point.y, camera.nearClipPlane));
		}
	}
}
