// Stand-in for Unity's physics (engine stand-in): colliders, rigidbodies moved by velocity and gravity, joints, raycasts, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	public struct Ray
	{
		Vector3 dir;
		public Vector3 origin;
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + dir * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask
	{
		/// <summary>Host-settable layer names (index = layer).</summary>
		public static string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layerNames, layerName); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}
		/// <summary>Distance along the ray to the first hit from outside, or -1.</summary>
		internal virtual float Hit(Ray ray) { return -1; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override float Hit(Ray ray)
		{
			var t = transform;
			var o = t.InverseTransformPoint(ray.origin);
			var d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - Mathf.Abs(size[i]) / 2, hi = center[i] + Mathf.Abs(size[i]) / 2;
				if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return -1; continue; }
				float a = (lo - o[i]) / d[i], b = (hi - o[i]) / d[i];
				tmin = Mathf.Max(tmin, Mathf.Min(a, b)); tmax = Mathf.Min(tmax, Mathf.Max(a, b));
			}
			return tmin <= tmax && tmin >= 0 ? tmin : -1;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		/// <summary>One physics step: a body held by a joint keeps its offset to the connected body; a free one moves by velocity and gravity.</summary>
		internal static void StepAll(Component[] list)
		{
			float dt = Time.deltaTime;
			foreach (var c in list)
			{
				if (!(c is Rigidbody rb) || rb.dead || !rb.gameObject.active || rb.gameObject.asset) continue;
				var j = rb.GetComponent<Joint>();
				if (j != null && j.Follow(rb)) continue;
				if (rb.isKinematic) continue;
				// Bodies only move by velocity and gravity here, with no collisions, drag, mass or
				// rotation, and constraints only zero velocity axes; Unity simulates all of these.
				var v = rb.velocity + (rb.useGravity ? Physics.gravity * dt : Vector3.zero);
				var k = rb.constraints;
				if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				rb.velocity = v;
				rb.transform.position += v * dt;
			}
		}
	}

	[RequireComponent(typeof(Rigidbody))]
	public class Joint : Component
	{
		Rigidbody body;
		/// <summary>Setting it records the offset that this body keeps to the connected one.</summary>
		public Rigidbody connectedBody { get { return body; } set { body = value; if (value) Bind(transform, value.transform); } }
		Rigidbody bound;
		Vector3 offPos;
		Quaternion offRot;

		void Bind(Transform t, Transform ct)
		{
			bound = body;
			offPos = ct.InverseTransformPoint(t.position);
			offRot = Quaternion.Inverse(ct.rotation) * t.rotation;
		}

		internal bool Follow(Rigidbody self)
		{
			var cb = connectedBody;
			if (!cb) return false;
			Transform t = self.transform, ct = cb.transform;
			if (!ReferenceEquals(bound, cb)) Bind(t, ct);
			t.position = ct.TransformPoint(offPos);
			// Only a FixedJoint copies rotation, and HingeJoint's motor and useMotor are never
			// read, while Unity drives hinges physically.
			if (this is FixedJoint) t.rotation = ct.rotation * offRot;
			self.velocity = cb.velocity;
			return true;
		}
	}

	public class FixedJoint : Joint { }

	public struct JointMotor { public float force; }

	public class HingeJoint : Joint
	{
		public JointMotor motor;
		public bool useMotor;
	}

	public class Collision
	{
		public Collider collider { get; private set; }
		public Collision(Collider other) { collider = other; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>Hits the enabled colliders of active objects in the mask, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var r = new List<RaycastHit>();
			foreach (var c in EngineHost.comps)
				if (c is Collider col && col.enabled && !col.dead && col.gameObject.active && !col.gameObject.asset && (layerMask & (1 << col.gameObject.layer)) != 0)
				{
					// Only BoxCollider overrides Hit, so other collider kinds are never hit here,
					// unlike Unity, which tests each shape.
					float d = col.Hit(ray);
					// The normal is always the reversed ray direction here, not the surface normal
					// Unity reports.
					if (d >= 0 && d <= distance) r.Add(new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
				}
			// Hits are sorted nearest first here; Unity's RaycastAll guarantees no order.
			r.Sort((a, b) => a.distance.CompareTo(b.distance));
			return r.ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var a = RaycastAll(ray, distance, layerMask);
			hitInfo = a.Length > 0 ? a[0] : default(RaycastHit);
			return a.Length > 0;
		}

		internal static void Send(Collider c, string message, object arg)
		{
			if (!c) return;
			c.gameObject.Deliver(message, arg);
			var rb = c.attachedRigidbody;
			if (rb && rb.gameObject != c.gameObject) rb.gameObject.Deliver(message, arg);
		}
	}
}
