// Stand-in for the Unity engine's physics (Rigidbody, ConstantForce, Collider, WheelCollider, Collision, Physics),
// plain: bodies move by their velocities at the fixed step, colliders are axis-aligned boxes as large as their
// object's world scale, overlaps send trigger and collision messages with no collision response, and rays hit boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		VelocityChange = 2,
	}

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126,
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		internal Vector3 force, torque;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force)
				this.force += force;
			else
				velocity += force;
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force)
				this.torque += torque;
			else
				angularVelocity += torque;
		}

		/// <summary>A force off the centre of mass also turns the body.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
		}

		/// <summary>Forces act through the mass; spin is held to Unity's 7 radians a second.</summary>
		internal void Integrate(float dt)
		{
			if (isKinematic || constraints == RigidbodyConstraints.FreezeAll) {
				force = torque = Vector3.zero;
				return;
			}
			ConstantForce constant = GetComponent<ConstantForce>();
			if (constant != null && constant.enabled)
				force += constant.force;
			// Drag and angular drag are not applied in this stub, unlike Unity, where a Rigidbody
			// loses speed to them each step and has an angular drag above zero by default.
			velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			// Torque is divided by mass here, unlike Unity, which turns torque into spin through
			// the body's inertia tensor.
			angularVelocity += torque / mass * dt;
			if (angularVelocity.magnitude > 7f)
				angularVelocity = angularVelocity.normalized * 7f;
			force = torque = Vector3.zero;
			transform.position += velocity * dt;
			transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	/// <summary>An axis-aligned box around its object's world position, as large as its world scale.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal Rigidbody attachedRigidbody
		{
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		/// <summary>
		/// The box ignores the object's rotation, unlike a Unity BoxCollider, which turns with its
		/// transform.
		/// </summary>
		internal Vector3 min { get { return transform.position - Extents(); } }
		internal Vector3 max { get { return transform.position + Extents(); } }

		Vector3 Extents()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f;
		}

		internal bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x > a.x && p.x < b.x && p.y > a.y && p.y < b.y && p.z > a.z && p.z < b.z;
		}
	}

	/// <summary>Grounded when a ray down from it, radius + suspensionDistance long, hits another body's box.</summary>
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float steerAngle;
		public float motorTorque;

		public bool isGrounded { get { WheelHit hit; return GetGroundHit(out hit); } }

		/// <summary>Turns a minute as fast as the body rolls over the ground.</summary>
		public float rpm
		{
			get {
				Rigidbody body = attachedRigidbody;
				return isGrounded && body != null ? Vector3.Dot(body.velocity, transform.forward) / (2f * Mathf.PI * radius) * 60f : 0f;
			}
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			RaycastHit ray;
			hit = new WheelHit();
			Rigidbody body = attachedRigidbody;
			if (!Physics.Cast(transform.position, -transform.up, out ray, radius + suspensionDistance, ~0, body))
				return false;
			hit.point = ray.point;
			hit.sidewaysSlip = body != null ? Vector3.Dot(body.velocity, transform.right) : 0f;
			return true;
		}
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		internal Collider collider;
		public ContactPoint[] contacts;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		internal Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		internal static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers, null);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Cast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, null);
		}

		static IEnumerable<Collider> Boxes()
		{
			return Engine.Live().SelectMany(go => go.components.OfType<Collider>())
				.Where(c => c.enabled && !c.destroyed && !(c is WheelCollider)).ToArray();
		}

		/// <summary>The nearest solid box in the mask that does not hold the start and is not the ignored body's.</summary>
		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, Rigidbody ignore)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Boxes()) {
				// Trigger colliders are always skipped in this stub, unlike Unity, whose raycasts
				// hit triggers by default unless queriesHitTriggers is turned off.
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(origin) || (ignore != null && c.attachedRigidbody == ignore))
					continue;
				Vector3 lo = c.min, hi = c.max;
				float near = 0f, far = maxDistance;
				int axis = -1;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs(dir[i]) < 1e-8f) {
						if (origin[i] < lo[i] || origin[i] > hi[i])
							far = -1f;
						continue;
					}
					float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
					if (Math.Min(t1, t2) > near) {
						near = Math.Min(t1, t2);
						axis = i;
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && axis >= 0 && near < best) {
					best = near;
					Vector3 normal = Vector3.zero;
					normal[axis] = -Math.Sign(dir[axis]);
					hitInfo = new RaycastHit { point = origin + dir * near, normal = normal, distance = near, collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>Moves the bodies, then sends Enter, Stay and Exit for each pair of boxes that overlaps.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.Live().SelectMany(go => go.components.OfType<Rigidbody>()).ToArray())
				body.Integrate(dt);
			Collider[] boxes = Boxes().ToArray();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++) {
					Collider a = boxes[i], b = boxes[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					bool trigger = a.isTrigger || b.isTrigger;
					bool moving = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
					if (ra == rb || !(trigger ? ra != null || rb != null : moving) || !Overlap(a, b))
						continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					Send(a, b, Engine.contacts.Contains(pair) ? "Stay" : "Enter");
				}
			foreach (Tuple<Collider, Collider> gone in Engine.contacts.Except(now).ToArray())
				if (!gone.Item1.destroyed && !gone.Item2.destroyed)
					Send(gone.Item1, gone.Item2, "Exit");
			Engine.contacts.Clear();
			Engine.contacts.UnionWith(now);
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		static void Send(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger) {
				a.gameObject.SendMessage("OnTrigger" + phase, b);
				b.gameObject.SendMessage("OnTrigger" + phase, a);
				return;
			}
			a.gameObject.SendMessage("OnCollision" + phase, Contact(a, b));
			b.gameObject.SendMessage("OnCollision" + phase, Contact(b, a));
		}

		/// <summary>One contact in the middle of the overlap, its normal out of the other box along the shallowest axis.</summary>
		static Collision Contact(Collider self, Collider other)
		{
			Vector3 lo = self.min, hi = self.max, olo = other.min, ohi = other.max, point = Vector3.zero, normal = Vector3.zero;
			float shallowest = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				point[i] = (Math.Max(lo[i], olo[i]) + Math.Min(hi[i], ohi[i])) / 2f;
				float depth = Math.Min(hi[i], ohi[i]) - Math.Max(lo[i], olo[i]);
				if (depth < shallowest) {
					shallowest = depth;
					normal = Vector3.zero;
					normal[i] = (lo[i] + hi[i]) >= (olo[i] + ohi[i]) ? 1f : -1f;
				}
			}
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
		}
	}
}
