using System.Collections;
using UnityEngine;

namespace Toolbox
{
	public static class Coroutines
	{
		/// <summary>
		/// Yields until Resources.UnloadUnusedAssets has finished.
		/// </summary>
		public static IEnumerator UnloadUnusedAssets()
		{
			AsyncOperation op = Resources.UnloadUnusedAssets();
			while (!op.isDone)
				yield return null;
		}
	}

	/// <summary>
	/// Sets one coordinate of a transform's position, keeping the other two.
	/// </summary>
	public static class TransformExtensions
	{
		public static void SetPositionX(this Transform t, float x)
		{
			Vector3 p = t.position;
			p.x = x;
			t.position = p;
		}

		public static void SetPositionY(this Transform t, float y)
		{
			Vector3 p = t.position;
			p.y = y;
			t.position = p;
		}

		public static void SetPositionZ(this Transform t, float z)
		{
			Vector3 p = t.position;
			p.z = z;
			t.position = p;
		}

		public static void SetLocalPositionY(this Transform t, float y)
		{
			Vector3 p = t.localPosition;
			p.y = y;
			t.localPosition = p;
		}
	}
}
