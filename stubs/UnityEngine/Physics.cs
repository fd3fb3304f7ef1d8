// Stand-in for the game engine (UnityEngine 4.x): bodies, agents, box colliders, rays and the camera.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce(Vector3 a_Force)
		{
			velocity += a_Force;
		}
	}

	/// <summary>Walks its object straight toward its destination at its speed.</summary>
	public class NavMeshAgent : Component
	{
		public float speed;
		Vector3? m_Destination;

		public void SetDestination(Vector3 a_Target)
		{
			m_Destination = a_Target;
		}

		internal void Walk(float a_Time)
		{
			if (m_Destination.HasValue)
			{
				Vector3 lv_Way = m_Destination.Value - transform.position;
				transform.position += lv_Way.normalized * Math.Min(speed * a_Time, lv_Way.magnitude);
			}
		}
	}

	/// <summary>A box of the given size centred on its object.</summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		internal bool Overlaps(Collider a_Other)
		{
			Vector3 lv_Gap = a_Other.transform.position - transform.position;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(lv_Gap[i]) >= (size[i] + a_Other.size[i]) / 2)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>Where the ray enters the box, and the normal of the face that it enters by.</summary>
		internal bool Crosses(Ray a_Ray, out float a_Distance, out Vector3 a_Normal)
		{
			float lf_Far = float.MaxValue;
			a_Distance = float.MinValue;
			a_Normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float lf_Low = transform.position[i] - size[i] / 2 - a_Ray.origin[i];
				float lf_High = lf_Low + size[i];
				if (a_Ray.direction[i] == 0)
				{
					if (lf_Low > 0 || lf_High < 0)
					{
						return false;
					}
					continue;
				}
				float lf_Enter = Math.Min(lf_Low / a_Ray.direction[i], lf_High / a_Ray.direction[i]);
				lf_Far = Math.Min(lf_Far, Math.Max(lf_Low / a_Ray.direction[i], lf_High / a_Ray.direction[i]));
				if (lf_Enter > a_Distance)
				{
					a_Distance = lf_Enter;
					a_Normal = Vector3.zero;
					a_Normal[i] = -Math.Sign(a_Ray.direction[i]);
				}
			}
			return a_Distance >= 0 && a_Distance <= lf_Far;
		}
	}

	public class Collision
	{
		public Collision(Collider a_Other)
		{
			transform = a_Other.transform;
			gameObject = a_Other.gameObject;
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get; private set; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 a_Origin, Vector3 a_Direction)
		{
			origin = a_Origin;
			direction = a_Direction;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>The nearest box of the level that the ray hits.</summary>
		public static bool Raycast(Ray a_Ray, out RaycastHit a_Hit)
		{
			a_Hit = new RaycastHit();
			float lf_Nearest = float.MaxValue;
			foreach (Collider lc_Collider in Engine.Colliders())
			{
				float lf_Distance;
				Vector3 lv_Normal;
				if (lc_Collider.Crosses(a_Ray, out lf_Distance, out lv_Normal) && lf_Distance < lf_Nearest)
				{
					lf_Nearest = lf_Distance;
					a_Hit = new RaycastHit { point = a_Ray.origin + a_Ray.direction * lf_Distance, normal = lv_Normal, transform = lc_Collider.transform };
				}
			}
			return lf_Nearest < float.MaxValue;
		}
	}

	/// <summary>
	/// Looks straight down from its position, 10 pixels to a world unit: screen x runs along world x,
	/// screen y along world z, and the screen's centre is below the camera.
	/// </summary>
	public class Camera : Component
	{
		const float PixelsPerUnit = 10;

		public static Camera main
		{
			get
			{
				foreach (GameObject lg_Object in Engine.s_Level)
				{
					if (lg_Object.GetComponent<Camera>() != null)
					{
						return lg_Object.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 a_Point)
		{
			Vector3 lv_Offset = a_Point - transform.position;
			return new Vector3(Screen.width / 2 + lv_Offset.x * PixelsPerUnit, Screen.height / 2 + lv_Offset.z * PixelsPerUnit, -lv_Offset.y);
		}

		public Ray ScreenPointToRay(Vector3 a_Point)
		{
			Vector3 lv_Offset = new Vector3((a_Point.x - Screen.width / 2) / PixelsPerUnit, 0, (a_Point.y - Screen.height / 2) / PixelsPerUnit);
			return new Ray(transform.position + lv_Offset, new Vector3(0, -1, 0));
		}
	}
}
