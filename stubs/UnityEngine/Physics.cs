// Stand-in for UnityEngine.Physics: 3D ray casts against the live enabled BoxColliders on active objects (their
// world boxes), the nearest one entered from outside within the distance and layer mask.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
					foreach (Component c in go.components)
						if (c is BoxCollider box && box.enabled && Enter(ray, box.bounds, out float d) && d <= nearest && (hitInfo.collider == null || d < nearest))
						{
							hitInfo.collider = box;
							nearest = d;
						}
			return hitInfo.collider != null;
		}

		// Where the ray enters the box (slab test), if it does from its origin on.
		static bool Enter(Ray ray, Bounds b, out float near)
		{
			Vector3 o = ray.origin, d = ray.direction, min = b.center - b.size * 0.5f, max = b.center + b.size * 0.5f;
			near = float.MinValue;
			float far = float.MaxValue;
			return Slab(o.x, d.x, min.x, max.x, ref near, ref far) && Slab(o.y, d.y, min.y, max.y, ref near, ref far)
				&& Slab(o.z, d.z, min.z, max.z, ref near, ref far) && near >= 0f;
		}
		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (d == 0f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = System.Math.Max(near, System.Math.Min(t1, t2));
			far = System.Math.Min(far, System.Math.Max(t1, t2));
			return near <= far;
		}
	}
}
