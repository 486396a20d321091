// Stand-in for Unity's physics: Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, Rigidbody,
// Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D, Rigidbody2D, Physics, Physics2D, RaycastHit(2D),
// Collision(2D), ContactPoint(2D). There is no physics world: components hold what the code sets; a collider's own
// bounds answer Raycast/OverlapPoint on it; the world queries (Physics.Raycast, Physics2D.Raycast …) find no hit; 2D colliders
// whose outlines begin or end to overlap get their trigger or collision enter/exit messages once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum ForceMode2D { Force, Impulse }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
	public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
	public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	[Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

	public class PhysicMaterial : Object
	{
		public float bounciness { get; set; }
		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
	}

	public class PhysicsMaterial2D : Object
	{
		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}

	// ---- 3D ----

	public class Collider : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public float contactOffset { get; set; } = 0.01f;
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// The world box of the collider (its local box moved and scaled by the transform; rotation is not applied).
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// Gives the nearest point of the bounds box for every collider shape. Unity measures to
		/// the sphere, capsule or mesh itself: for a SphereCollider of radius 0.5 at the origin and
		/// point (1,1,0) this gives (0.5,0.5,0), where Unity gives about (0.35,0.35,0).
		/// </summary>
		public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!m_Enabled || !bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
			// The normal is just the reversed ray direction, so a ray slanting onto a box face
			// gets a slanted normal here. Unity gives the surface normal at the hit.
			hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = -ray.direction, distance = d, m_Collider = this };
			return true;
		}
		internal Bounds LocalBox(Vector3 center, Vector3 size)
		{
			Vector3 s = transform.lossyScale;
			Vector3 sz = Vector3.Scale(size, s);
			return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return LocalBox(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { return LocalBox(center, Vector3.one * radius * 2f); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		public override Bounds bounds
		{
			get { var s = Vector3.one * radius * 2f; s[direction] = Math.Max(height, radius * 2f); return LocalBox(center, s); }
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		public override Bounds bounds { get { return sharedMesh != null ? LocalBox(sharedMesh.bounds.center, sharedMesh.bounds.size) : base.bounds; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				default: velocity += force / mass * Time.fixedDeltaTime; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		/// <summary>
		/// AddTorque and AddExplosionForce are empty and leave angularVelocity and velocity as they
		/// were, whereas Unity applies them.
		/// </summary>
		public void AddTorque(Vector3 torque) { }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { }
		/// <summary>
		/// True exactly when velocity is zero. Sleep only zeroes the velocities, and WakeUp does
		/// nothing, whereas Unity keeps a sleep state of its own.
		/// </summary>
		public bool IsSleeping() { return velocity == Vector3.zero; }
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Vector3 barycentricCoordinate { get; set; }
		/// <summary>
		/// Fixed at -1 and zero even for a MeshCollider hit, where Unity reports the triangle hit
		/// and its texture coordinates.
		/// </summary>
		public int triangleIndex { get { return -1; } }
		public Vector2 textureCoord { get { return Vector2.zero; } }
		public Vector2 textureCoord2 { get { return Vector2.zero; } }
		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Collider thisCollider { get; set; }
		public Collider otherCollider { get; set; }
		public float separation { get; set; }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public Rigidbody rigidbody { get; set; }
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public int contactCount { get { return contacts.Length; } }
		public ContactPoint GetContact(int index) { return contacts[index]; }
		public Vector3 impulse { get; set; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool autoSimulation { get; set; } = true;

		public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q) { return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray) { return false; }
		public static bool Raycast(Ray ray, float maxDistance) { return false; }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction q) { hitInfo = new RaycastHit(); return false; }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit[0]; }
		public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return 0; }
		public static bool Linecast(Vector3 start, Vector3 end) { return false; }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hitInfo = new RaycastHit(); return false; }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) { return new Collider[0]; }
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) { return new Collider[0]; }
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) { return false; }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return false; }
		public static void Simulate(float step) { }
		public static void SyncTransforms() { }
	}

	// ---- 2D ----

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public bool usedByEffector { get; set; }
		public bool usedByComposite { get; set; }
		public Vector2 offset { get; set; }
		public float density { get; set; } = 1f;
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		public int shapeCount { get { return 1; } }
		public float friction { get { return sharedMaterial != null ? sharedMaterial.friction : 0.4f; } }
		public float bounciness { get { return sharedMaterial != null ? sharedMaterial.bounciness : 0f; } }
		/// The world box of the collider (its shape's box moved and scaled by the transform; rotation is not applied).
		public virtual Bounds bounds { get { return Box(Vector2.zero, Vector2.zero); } }
		internal Bounds Box(Vector2 min, Vector2 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 a = transform.position + Vector3.Scale(new Vector3(min.x + offset.x, min.y + offset.y, 0f), s);
			Vector3 b = transform.position + Vector3.Scale(new Vector3(max.x + offset.x, max.y + offset.y, 0f), s);
			var r = new Bounds(); r.SetMinMax(Vector3.Min(a, b), Vector3.Max(a, b));
			return r;
		}
		/// The collider's outline in the world, for the contact pass: its box's corners.
		internal virtual Vector2[] Outline()
		{
			Bounds b = bounds;
			return new[] { new Vector2(b.min.x, b.min.y), new Vector2(b.max.x, b.min.y), new Vector2(b.max.x, b.max.y), new Vector2(b.min.x, b.max.y) };
		}
		public virtual bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return enabled && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
		/// <summary>
		/// Always false, even for a pair that the Contacts pass below found overlapping and sent
		/// Enter messages for. Unity answers from its contact list.
		/// </summary>
		public bool IsTouching(Collider2D collider) { return false; }
		public bool IsTouchingLayers() { return false; }
		public bool IsTouchingLayers(int layerMask) { return false; }
		public Vector2 ClosestPoint(Vector2 position) { Vector3 p = bounds.ClosestPoint(position); return new Vector2(p.x, p.y); }
		/// <summary>
		/// Returns a default value with isValid false and distance 0, unlike Unity, which measures
		/// the two shapes.
		/// </summary>
		public ColliderDistance2D Distance(Collider2D collider) { return new ColliderDistance2D(); }
		/// <summary>
		/// These three always find nothing (0) and leave the arrays untouched, whereas Unity fills
		/// them from its world.
		/// </summary>
		public int Raycast(Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity) { return 0; }
		public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results) { return 0; }
		public int GetContacts(ContactPoint2D[] contacts) { return 0; }
	}

	public struct ColliderDistance2D
	{
		public Vector2 pointA { get; set; }
		public Vector2 pointB { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public bool isOverlapped { get { return distance < 0f; } }
		public bool isValid { get; set; }
	}

	public struct ContactFilter2D
	{
		public bool useTriggers;
		public bool useLayerMask;
		public LayerMask layerMask;
		public ContactFilter2D NoFilter() { return new ContactFilter2D(); }
		public void SetLayerMask(LayerMask mask) { layerMask = mask; useLayerMask = true; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public float edgeRadius { get; set; }
		public bool autoTiling { get; set; }
		public override Bounds bounds { get { return Box(-size * 0.5f, size * 0.5f); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { return Box(new Vector2(-radius, -radius), new Vector2(radius, radius)); } }
		public override bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return enabled && ((Vector2)b.center - point).magnitude <= b.extents.x;
		}
	}

	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
		/// <summary>
		/// OverlapPoint and the contact outline use this whole box, so the corners that Unity's
		/// rounded capsule leaves out count as inside here.
		/// </summary>
		public override Bounds bounds { get { return Box(-size * 0.5f, size * 0.5f); } }
	}

	public class EdgeCollider2D : Collider2D
	{
		/// <summary>
		/// bounds is not overridden here, so OverlapPoint and the contact pass see a zero-size box
		/// at the transform's position and these points take no part. Unity collides along the
		/// edges.
		/// </summary>
		Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
		public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public int pointCount { get { return m_Points.Length; } }
		public int edgeCount { get { return Math.Max(0, m_Points.Length - 1); } }
		public float edgeRadius { get; set; }
	}

	/// Keeps its paths; the arrays are copied in and out, as Unity does.
	public class PolygonCollider2D : Collider2D
	{
		Vector2[][] m_Paths = { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

		public bool autoTiling { get; set; }
		public Vector2[] points { get { return GetPath(0); } set { SetPath(0, value); } }
		public int pathCount
		{
			get { return m_Paths.Length; }
			set
			{
				var p = new Vector2[Math.Max(0, value)][];
				for (int i = 0; i < p.Length; i++) p[i] = i < m_Paths.Length ? m_Paths[i] : new Vector2[0];
				m_Paths = p;
			}
		}
		public Vector2[] GetPath(int index)
		{
			if (index < 0 || index >= m_Paths.Length) throw new ArgumentOutOfRangeException("index", "Path " + index + " does not exist.");
			return (Vector2[])m_Paths[index].Clone();
		}
		public int GetPath(int index, List<Vector2> points) { points.Clear(); points.AddRange(GetPath(index)); return points.Count; }
		public void SetPath(int index, Vector2[] points)
		{
			if (index < 0) throw new ArgumentOutOfRangeException("index");
			var p = (Vector2[][])m_Paths.Clone();
			if (index >= p.Length) { Array.Resize(ref p, index + 1); for (int i = 0; i < p.Length; i++) if (p[i] == null) p[i] = new Vector2[0]; }
			p[index] = points != null ? (Vector2[])points.Clone() : new Vector2[0];
			m_Paths = p;
		}
		public void SetPath(int index, List<Vector2> points) { SetPath(index, points.ToArray()); }
		public int GetTotalPointCount() { int n = 0; foreach (var p in m_Paths) n += p.Length; return n; }
		public void CreatePrimitive(int sides) { CreatePrimitive(sides, Vector2.one, Vector2.zero); }
		public void CreatePrimitive(int sides, Vector2 scale) { CreatePrimitive(sides, scale, Vector2.zero); }
		public void CreatePrimitive(int sides, Vector2 scale, Vector2 offset)
		{
			var pts = new Vector2[Math.Max(3, sides)];
			for (int i = 0; i < pts.Length; i++)
			{
				float a = Mathf.PI * 2f * i / pts.Length;
				pts[i] = new Vector2(Mathf.Sin(a) * 0.5f * scale.x, Mathf.Cos(a) * 0.5f * scale.y) + offset;
			}
			m_Paths = new[] { pts };
		}
		public override Bounds bounds
		{
			get
			{
				bool any = false; Vector2 min = Vector2.zero, max = Vector2.zero;
				foreach (var path in m_Paths)
					foreach (var v in path)
					{
						if (!any) { min = max = v; any = true; }
						else { min = Vector2.Min(min, v); max = Vector2.Max(max, v); }
					}
				return Box(min, max);
			}
		}
		/// Its first path placed by the transform's position and scale.
		internal override Vector2[] Outline()
		{
			Vector3 s = transform.lossyScale, o = transform.position;
			return Array.ConvertAll(m_Paths[0], v => new Vector2(o.x + (v.x + offset.x) * s.x, o.y + (v.y + offset.y) * s.y));
		}
		/// Point in polygon (even-odd) on the paths, placed by the transform's position and scale.
		public override bool OverlapPoint(Vector2 point)
		{
			if (!enabled) return false;
			Vector3 s = transform.lossyScale, o = transform.position;
			bool inside = false;
			foreach (var path in m_Paths)
			{
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
				{
					Vector2 a = new Vector2(o.x + (path[i].x + offset.x) * s.x, o.y + (path[i].y + offset.y) * s.y);
					Vector2 b = new Vector2(o.x + (path[j].x + offset.x) * s.x, o.y + (path[j].y + offset.y) * s.y);
					if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
				}
			}
			return inside;
		}
	}

	public class Rigidbody2D : Component
	{
		RigidbodyType2D m_BodyType;

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1f;
		public float inertia { get; set; }
		public bool simulated { get; set; } = true;
		public bool useAutoMass { get; set; }
		public bool useFullKinematicContacts { get; set; }
		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
			set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
		}
		public RigidbodyConstraints2D constraints { get; set; }
		public RigidbodyType2D bodyType { get { return m_BodyType; } set { m_BodyType = value; } }
		public bool isKinematic { get { return m_BodyType == RigidbodyType2D.Kinematic; } set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public RigidbodyInterpolation2D interpolation { get; set; }
		public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public Vector2 centerOfMass { get; set; }
		public Vector2 worldCenterOfMass { get { return position + centerOfMass; } }
		public Vector2 position { get { Vector3 p = transform.position; return new Vector2(p.x, p.y); } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		/// <summary>
		/// Read back through eulerAngles.z, which lies in 0 to 360, so 450 reads back as 90 and -30
		/// as 330. Unity's Rigidbody2D keeps the angle as it was set.
		/// </summary>
		public float rotation { get { return transform.eulerAngles.z; } set { Vector3 e = transform.eulerAngles; e.z = value; transform.eulerAngles = e; } }
		public void MovePosition(Vector2 position) { this.position = position; }
		public void MoveRotation(float angle) { rotation = angle; }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (m_BodyType != RigidbodyType2D.Dynamic || mass <= 0f) return;
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
		/// <summary>
		/// The position and the body's rotation are ignored: both overloads add the force as given,
		/// with no torque. A relative force is not turned into world space as Unity does.
		/// </summary>
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) { AddForce(force, mode); }
		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) { AddForce(relativeForce, mode); }
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { }
		public void Sleep() { velocity = Vector2.zero; angularVelocity = 0f; }
		public void WakeUp() { }
		public bool IsSleeping() { return velocity == Vector2.zero; }
		public bool IsAwake() { return !IsSleeping(); }
		/// <summary>
		/// Always false, like Collider2D.IsTouching.
		/// </summary>
		public bool IsTouching(Collider2D collider) { return false; }
		public bool IsTouchingLayers(int layerMask = -1) { return false; }
		public bool OverlapPoint(Vector2 point) { foreach (var c in GetComponentsInChildren<Collider2D>()) if (c.OverlapPoint(point)) return true; return false; }
		/// <summary>
		/// Only subtracts the position and does not apply rotation, unlike Unity's world-to-local
		/// conversion. For a body at (2,0) turned 90 degrees, point (2,1) gives (0,1) here, where
		/// Unity gives (1,0).
		/// </summary>
		public Vector2 GetPoint(Vector2 point) { return point - position; }
		public Vector2 GetRelativePoint(Vector2 relativePoint) { return relativePoint + position; }
	}

	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		public Vector2 centroid { get; set; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Collider2D collider { get { return m_Collider; } }
		public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public Collider2D collider { get; set; }
		public Collider2D otherCollider { get; set; }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
		public float separation { get; set; }
		public float normalImpulse { get; set; }
		public float tangentImpulse { get; set; }
		public Vector2 relativeVelocity { get; set; }
		public bool enabled { get; set; }
	}

	/// What OnCollisionEnter2D/Stay2D/Exit2D receive: the other collider (collider) and this one (otherCollider).
	public class Collision2D
	{
		public Collision2D() { }
		public Collision2D(Collider2D collider, Collider2D otherCollider) { this.collider = collider; this.otherCollider = otherCollider; }
		public Collider2D collider { get; set; }
		public Collider2D otherCollider { get; set; }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Vector2 relativeVelocity { get; set; }
		public bool enabled { get; set; } = true;
		public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
		public int contactCount { get { return contacts.Length; } }
		public ContactPoint2D GetContact(int index) { return contacts[index]; }
		public int GetContacts(ContactPoint2D[] contacts) { int n = Math.Min(contacts.Length, this.contacts.Length); Array.Copy(this.contacts, contacts, n); return n; }
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool queriesStartInColliders { get; set; } = true;
		public static bool autoSimulation { get; set; } = true;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth = Mathf.Infinity) { return new RaycastHit2D(); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit2D[0]; }
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return 0; }
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) { return new RaycastHit2D(); }
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit2D(); }
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit2D[0]; }
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit2D(); }
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return new RaycastHit2D(); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { return null; }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) { return new Collider2D[0]; }
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) { return null; }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) { return new Collider2D[0]; }
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers) { return null; }
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) { return null; }
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) { }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return false; }
		public static bool IsTouching(Collider2D collider1, Collider2D collider2) { return false; }
		public static bool IsTouchingLayers(Collider2D collider, int layerMask = AllLayers) { return false; }
		public static bool Simulate(float step) { return true; }
		public static void SyncTransforms() { }

		static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

		/// Once a frame (EngineLoop.Frame): a plain overlap pass over the enabled 2D colliders' outlines (convex, as the
		/// town's tiles are; touching edges do not overlap); a pair that begins or ends to overlap gets OnTriggerEnter2D/Exit2D
		/// (either is a trigger) or OnCollisionEnter2D/Exit2D on both objects.
		internal static void Contacts()
		{
			var colliders = new List<Collider2D>();
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.activeInHierarchy) colliders.AddRange(Array.FindAll(go.GetComponents<Collider2D>(), c => c.enabled));
			}
			Vector2[][] outlines = colliders.ConvertAll(c => c.Outline()).ToArray();
			// the colliders' own world boxes (in the plane: their z may differ) rule out most pairs before their outlines are compared
			Rect[] boxes = colliders.ConvertAll(c => { Bounds b = c.bounds; return Rect.MinMaxRect(b.min.x, b.min.y, b.max.x, b.max.y); }).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			// Every pair of active, enabled colliders is tested, with or without a Rigidbody2D,
			// and the empty IgnoreCollision cannot exclude one. Unity reports a pair only when one
			// of its colliders has a Rigidbody2D.
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (boxes[i].Overlaps(boxes[j]) && !Apart(outlines[i], outlines[j]) && !Apart(outlines[j], outlines[i])) now.Add((colliders[i], colliders[j]));
				}
			}
			var was = s_Touching;
			s_Touching = now;
			// A pair that keeps overlapping gets no OnTriggerStay2D or OnCollisionStay2D, which
			// Unity sends every physics step.
			foreach (var pair in now) if (!was.Contains(pair)) Contact(pair.Item1, pair.Item2, "Enter");
			foreach (var pair in was) if (!now.Contains(pair)) Contact(pair.Item1, pair.Item2, "Exit");
		}

		/// True when an edge of p separates the two outlines (no overlap past a touch).
		static bool Apart(Vector2[] p, Vector2[] q)
		{
			if (p.Length < 3 || q.Length < 3) return true;
			for (int i = 0; i < p.Length; i++)
			{
				Vector2 edge = p[(i + 1) % p.Length] - p[i], axis = new Vector2(-edge.y, edge.x);
				if (axis == Vector2.zero) continue;
				float pMin = float.MaxValue, pMax = float.MinValue, qMin = float.MaxValue, qMax = float.MinValue;
				foreach (Vector2 v in p) { float d = Vector2.Dot(v, axis); pMin = Math.Min(pMin, d); pMax = Math.Max(pMax, d); }
				foreach (Vector2 v in q) { float d = Vector2.Dot(v, axis); qMin = Math.Min(qMin, d); qMax = Math.Max(qMax, d); }
				float slack = 1e-4f * (pMax - pMin + qMax - qMin);
				if (pMax <= qMin + slack || qMax <= pMin + slack) return true;
			}
			return false;
		}

		static void Contact(Collider2D a, Collider2D b, string phase)
		{
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				if (!self) continue;
				// The Collision2D built for a collision carries no contact points and a zero
				// relativeVelocity, so contactCount is 0, unlike the one Unity passes.
				if (a.isTrigger || b.isTrigger) self.gameObject.SendMessage("OnTrigger" + phase + "2D", other, SendMessageOptions.DontRequireReceiver);
				else self.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D(other, self), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
