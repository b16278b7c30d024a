// Stand-in for the Unity engine, not the real thing: axis-aligned boxes, circles and pushes, enough
// for the game's collisions and the exploders; rotation is ignored and bodies are not integrated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// Bounds here are axis-aligned and ignore rotation and scale, unlike Unity, which applies
		/// the transform's scale and rotation to the box.
		/// </summary>
		internal Vector3 min => transform.position + center - size * 0.5f;
		internal Vector3 max => transform.position + center + size * 0.5f;
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Velocity is never integrated here, so it does not move the body, unlike Unity.
		/// </summary>
		public Vector3 velocity;
		public float mass = 1f;

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			var away = transform.position - explosionPosition;
			if (away.magnitude < explosionRadius)
				velocity += away.normalized * (explosionForce * (1f - away.magnitude / explosionRadius) / mass);
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics
	{
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		internal static T Up<T>(Transform t) where T : Component => t == null ? null : t.GetComponent<T>() ?? Up<T>(t.parent);

		/// <summary>
		/// Trigger colliders are left out, so no OnTriggerEnter is ever sent, unlike Unity, which
		/// sends it when a trigger is touched.
		/// </summary>
		static BoxCollider[] Solid() => Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled && !c.isTrigger).ToArray();

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Solid().Where(c =>
			{
				var nearest = new Vector3(Math.Clamp(position.x, c.min.x, c.max.x), Math.Clamp(position.y, c.min.y, c.max.y), Math.Clamp(position.z, c.min.z, c.max.z));
				return (nearest - position).magnitude <= radius;
			}).ToArray();

		internal static void Collide()
		{
			var cols = Solid();
			var bodies = cols.Select(c => Up<Rigidbody>(c.transform)).ToArray();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = 0; j < cols.Length; j++)
					if (bodies[i] != null && bodies[j] != bodies[i] && (bodies[j] == null || j > i) && Overlap(cols[i], cols[j]))
						now.Add((cols[i], cols[j]));
			var entered = now.Where(p => !touching.Contains(p)).ToArray();
			touching = now;
			foreach (var (a, b) in entered)
			{
				Hit(a, b);
				Hit(b, a);
			}
		}

		static bool Overlap(BoxCollider a, BoxCollider b) =>
			a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

		static void Hit(Collider self, Collider other)
		{
			foreach (var m in self.GetComponents<MonoBehaviour>())
				Engine.Call(m, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
		}
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;

		/// <summary>
		/// The position is ignored here, so no torque results, unlike Unity.
		/// </summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position) => velocity += force / mass;
	}

	public struct Ray2D
	{
		public Vector2 origin, direction;

		public Ray2D(Vector2 origin, Vector2 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public Vector2 point, normal;
		public float fraction;
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			var d = direction.normalized;
			var best = new RaycastHit2D();
			foreach (var c in Object.FindObjectsOfType<Collider2D>().Where(c => !c.isTrigger))
			{
				Vector2 centre = c.transform.position;
				var m = origin - centre;
				float b = Vector2.Dot(m, d), inside = Vector2.Dot(m, m) - c.radius * c.radius, disc = b * b - inside;
				if (inside > 0f && (b > 0f || disc < 0f))
					continue;
				float t = inside > 0f ? -b - MathF.Sqrt(disc) : 0f;
				if (t > distance || best.collider != null && t / distance >= best.fraction)
					continue;
				var point = origin + d * t;
				best = new RaycastHit2D
				{
					collider = c,
					rigidbody = Physics.Up<Rigidbody2D>(c.transform),
					point = point,
					normal = inside > 0f ? (point - centre).normalized : d * -1f,
					fraction = t / distance,
				};
			}
			return best;
		}
	}
}
