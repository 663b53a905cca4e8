// Stand-in for the Unity engine (UnityEngine): a plain physics step (velocity, drag, gravity, pushes, OnCollisionEnter) and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		const float Gravity = -9.81f;
		// Share of the closing speed kept after a hit; slower hits than the threshold do not bounce.
		const float Bounce = 0.8f;
		const float BounceThreshold = 1f;

		// Collider pairs that touched during the last step, so OnCollisionEnter goes out once per contact.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// A collider belongs to the rigidbody on its object or the nearest parent.
		internal static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody r = t.GetComponent<Rigidbody>();
				if (r != null)
					return r;
			}
			return null;
		}

		static bool Moves(Rigidbody r)
		{
			return r != null && !r.isKinematic;
		}

		static List<Collider> Colliders(List<Rigidbody> bodies)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				Collider c = go.GetComponent<Collider>();
				if (c != null && c.enabled)
					list.Add(c);
				Rigidbody r = go.GetComponent<Rigidbody>();
				if (bodies != null && Moves(r))
					bodies.Add(r);
			}
			return list;
		}

		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
			List<Collider> all = new List<Collider>(), rest = new List<Collider>();
			foreach (Collider c in Colliders(bodies))
			{
				bodyOf[c] = Body(c);
				(Moves(bodyOf[c]) ? all : rest).Add(c);
			}
			int moving = all.Count;
			all.AddRange(rest);

			// Substeps: no moving collider travels more than half its size in one.
			float fastest = 0, smallest = float.MaxValue;
			foreach (Rigidbody r in bodies)
				fastest = Math.Max(fastest, r.velocity.magnitude * dt);
			for (int i = 0; i < moving; i++)
			{
				Vector3 e = all[i].Extents;
				smallest = Math.Min(smallest, Math.Min(e.x, Math.Min(e.y, e.z)));
			}
			int steps = smallest > 0 && smallest < float.MaxValue ? Mathf.Clamp(Mathf.CeilToInt(fastest / (smallest * 0.5f)), 1, 64) : 1;
			float h = dt / steps;

			Dictionary<(Collider, Collider), Vector3> now = new Dictionary<(Collider, Collider), Vector3>();
			for (int s = 0; s < steps; s++)
			{
				foreach (Rigidbody r in bodies)
				{
					Vector3 v = r.velocity;
					if (r.useGravity)
						v.y += Gravity * h;
					r.velocity = Vector3.Scale(v, r.Free) * (1f / (1f + r.drag * h));
					r.transform.position += r.velocity * h;
				}
				for (int i = 0; i < moving; i++)
					for (int j = i + 1; j < all.Count; j++)
						Touch(all[i], all[j], bodyOf[all[i]], bodyOf[all[j]], now);
			}

			HashSet<(Collider, Collider)> before = touching;
			touching = new HashSet<(Collider, Collider)>(now.Keys);
			foreach (KeyValuePair<(Collider, Collider), Vector3> p in now)
			{
				Collider a = p.Key.Item1, b = p.Key.Item2;
				if (before.Contains((a, b)) || before.Contains((b, a)))
					continue;
				Engine.Send(a.gameObject, "OnCollisionEnter", Hit(b, p.Value));
				Engine.Send(b.gameObject, "OnCollisionEnter", Hit(a, p.Value));
			}
		}

		static Collision Hit(Collider other, Vector3 point)
		{
			Collision c = new Collision();
			c.gameObject = other.gameObject;
			c.contacts = new ContactPoint[] { new ContactPoint { point = point } };
			return c;
		}

		static float InvMass(Rigidbody r)
		{
			return Moves(r) ? 1f / r.mass : 0f;
		}

		// How easily r gives way along n: its inverse mass, counting only the axes it may move on.
		static float Give(Rigidbody r, Vector3 n)
		{
			return InvMass(r) * Vector3.Dot(Vector3.Scale(n, n), r == null ? Vector3.zero : r.Free);
		}

		// Pushes two overlapping colliders apart by mass and exchanges an elastic-ish impulse.
		static void Touch(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Dictionary<(Collider, Collider), Vector3> now)
		{
			Vector3 n, point;
			float depth;
			if (ra == rb || !Overlap(a, b, out n, out depth, out point))
				return;
			if (!now.ContainsKey((a, b)))
				now[(a, b)] = point;
			float ga = Give(ra, n), gb = Give(rb, n);
			if (ga + gb <= 0)
				return;
			if (ga > 0)
				ra.transform.position -= Vector3.Scale(n * (depth * ga / (ga + gb)), ra.Free);
			if (gb > 0)
				rb.transform.position += Vector3.Scale(n * (depth * gb / (ga + gb)), rb.Free);
			Vector3 va = Moves(ra) ? ra.velocity : Vector3.zero, vb = Moves(rb) ? rb.velocity : Vector3.zero;
			float closing = Vector3.Dot(vb - va, n);
			if (closing >= 0)
				return;
			float impulse = -(1f + (closing < -BounceThreshold ? Bounce : 0f)) * closing / (ga + gb);
			if (ga > 0)
				ra.velocity -= Vector3.Scale(n * (impulse * InvMass(ra)), ra.Free);
			if (gb > 0)
				rb.velocity += Vector3.Scale(n * (impulse * InvMass(rb)), rb.Free);
		}

		static int Shallowest(Vector3 v)
		{
			return v.x <= v.y && v.x <= v.z ? 0 : v.y <= v.z ? 1 : 2;
		}

		static Vector3 Axis(int k, float sign)
		{
			Vector3 v = Vector3.zero;
			v[k] = sign < 0 ? -1 : 1;
			return v;
		}

		// n points from a to b; depth is how far they overlap.
		static bool Overlap(Collider a, Collider b, out Vector3 n, out float depth, out Vector3 point)
		{
			float ra = a.Radius, rb = b.Radius;
			Vector3 ca = a.Center, cb = b.Center, d = cb - ca;
			if (ra >= 0 && rb >= 0)
			{
				float dist = d.magnitude;
				n = dist > 1e-6f ? d / dist : new Vector3(0, 1, 0);
				depth = ra + rb - dist;
				point = ca + n * ra;
				return depth > 0;
			}
			if (ra >= 0 || rb >= 0)
			{
				// Sphere against box: the box point nearest the sphere's centre.
				bool sphereFirst = ra >= 0;
				Vector3 c = sphereFirst ? ca : cb, bc = sphereFirst ? cb : ca, e = (sphereFirst ? b : a).Extents;
				float r = Math.Max(ra, rb);
				point = new Vector3(Mathf.Clamp(c.x, bc.x - e.x, bc.x + e.x), Mathf.Clamp(c.y, bc.y - e.y, bc.y + e.y),
					Mathf.Clamp(c.z, bc.z - e.z, bc.z + e.z));
				Vector3 toBox = point - c;
				float dist = toBox.magnitude;
				if (dist > 1e-6f)
				{
					n = toBox / dist;
					depth = r - dist;
				}
				else
				{
					// The centre is inside: leave by the nearest face.
					Vector3 o = c - bc;
					Vector3 room = e - new Vector3(Math.Abs(o.x), Math.Abs(o.y), Math.Abs(o.z));
					int k = Shallowest(room);
					n = Axis(k, -o[k]);
					depth = room[k] + r;
				}
				if (!sphereFirst)
					n = -n;
				return depth > 0;
			}
			Vector3 ea = a.Extents, eb = b.Extents;
			Vector3 over = ea + eb - new Vector3(Math.Abs(d.x), Math.Abs(d.y), Math.Abs(d.z));
			int axis = Shallowest(over);
			n = Axis(axis, d[axis]);
			depth = over[axis];
			point = Vector3.zero;
			for (int k = 0; k < 3; k++)
				point[k] = (Math.Max(ca[k] - ea[k], cb[k] - eb[k]) + Math.Min(ca[k] + ea[k], cb[k] + eb[k])) / 2;
			return depth > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			return Raycast(ray.origin, ray.direction, out hit);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, float.PositiveInfinity);
			hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		// Hits nearest first. Like Unity, a collider the ray starts inside is not hit.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
		{
			Vector3 dir = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(null))
			{
				float t = Cast(c, origin, dir);
				if (t >= 0 && t <= maxDistance)
					hits.Add(new RaycastHit { collider = c, distance = t });
			}
			hits.Sort((p, q) => p.distance.CompareTo(q.distance));
			return hits.ToArray();
		}

		// Distance along dir to where the ray enters c, or -1.
		static float Cast(Collider c, Vector3 o, Vector3 dir)
		{
			Vector3 center = c.Center, oc = o - center;
			float r = c.Radius;
			if (r >= 0)
			{
				float b = Vector3.Dot(oc, dir), cc = oc.sqrMagnitude - r * r;
				float disc = b * b - cc;
				if (cc <= 0 || disc < 0 || b > 0)
					return -1;
				return -b - (float)Math.Sqrt(disc);
			}
			Vector3 e = c.Extents;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int k = 0; k < 3; k++)
			{
				if (Math.Abs(dir[k]) < 1e-9f)
				{
					if (Math.Abs(oc[k]) > e[k])
						return -1;
					continue;
				}
				float t1 = (-e[k] - oc[k]) / dir[k], t2 = (e[k] - oc[k]) / dir[k];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}
}
