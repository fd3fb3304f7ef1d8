// Stand-in for the game engine (UnityEngine 4.x): objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		/// <summary>Clones the original's object with its children and components, at the given position.</summary>
		public static Object Instantiate(Object a_Original, Vector3 a_Position, Quaternion a_Rotation)
		{
			Component lc_Original = a_Original as Component;
			GameObject lg_Source = ReferenceEquals(lc_Original, null) ? (GameObject)a_Original : lc_Original.gameObject;
			GameObject lg_Copy = lg_Source.Copy(null);
			// The rotation argument is ignored here, while Unity applies it to the copy.
			lg_Copy.transform.position = a_Position;
			if (ReferenceEquals(lc_Original, null))
			{
				return lg_Copy;
			}
			return lg_Copy.m_Components[lg_Source.m_Components.IndexOf(lc_Original)];
		}

		public static void Destroy(Object a_Object, float a_Delay = 0)
		{
			// Only a GameObject can be destroyed here, since a component fails the cast, while
			// Unity removes just that component.
			Engine.Destroy((GameObject)a_Object, a_Delay);
		}

		internal virtual bool IsDestroyed()
		{
			return false;
		}

		/// <summary>A destroyed object equals null.</summary>
		public static bool operator ==(Object a_Left, Object a_Right)
		{
			return IsNull(a_Left) ? IsNull(a_Right) : ReferenceEquals(a_Left, a_Right);
		}

		public static bool operator !=(Object a_Left, Object a_Right)
		{
			return !(a_Left == a_Right);
		}

		static bool IsNull(Object a_Object)
		{
			return ReferenceEquals(a_Object, null) || a_Object.IsDestroyed();
		}

		public override bool Equals(object a_Other)
		{
			return ReferenceEquals(this, a_Other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Destroyed;

		public string tag = "Untagged";

		/// <summary>The new object joins the running level at once.</summary>
		public GameObject(string a_Name)
		{
			name = a_Name;
			AddComponent<Transform>();
			Engine.s_Level.Add(this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Add(new T());
		}

		public T GetComponent<T>() where T : Component
		{
			return m_Components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string a_Name)
		{
			return Engine.s_Level.Find(lg_Object => lg_Object.name == a_Name);
		}

		public static GameObject FindWithTag(string a_Tag)
		{
			return Engine.s_Level.Find(lg_Object => lg_Object.tag == a_Tag);
		}

		internal override bool IsDestroyed()
		{
			return m_Destroyed;
		}

		internal IEnumerable<MonoBehaviour> Behaviours()
		{
			return m_Components.OfType<MonoBehaviour>();
		}

		/// <summary>Copies this object, its components' field values and its children, which keep their offsets.</summary>
		internal GameObject Copy(Transform a_Parent)
		{
			GameObject lg_Copy = new GameObject(name);
			lg_Copy.tag = tag;
			lg_Copy.transform.position = transform.position;
			lg_Copy.transform.eulerAngles = transform.eulerAngles;
			lg_Copy.transform.parent = a_Parent;
			foreach (Component lc_Component in m_Components.Skip(1))
			{
				lg_Copy.Add(lc_Component.Copy());
			}
			foreach (Transform lt_Child in transform.m_Children)
			{
				lt_Child.gameObject.Copy(lg_Copy.transform);
			}
			return lg_Copy;
		}

		Component Add(Component a_Component)
		{
			a_Component.m_GameObject = this;
			m_Components.Add(a_Component);
			return a_Component;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public string tag { get { return m_GameObject.tag; } }
		/// <summary>
		/// Setting a component's name goes to the base field here, not to its game object, unlike
		/// Unity.
		/// </summary>
		public override string name { get { return m_GameObject.name; } }

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}

		internal override bool IsDestroyed()
		{
			return m_GameObject.m_Destroyed;
		}

		internal Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_Started;

		/// <summary>Runs the routine up to its first yield, then on the frames when its waits end.</summary>
		public void StartCoroutine(IEnumerator a_Routine)
		{
			Engine.Resume(this, a_Routine);
		}
	}

	public class WaitForSeconds
	{
		internal float m_Seconds;

		public WaitForSeconds(float a_Seconds)
		{
			m_Seconds = a_Seconds;
		}
	}

	public class MeshRenderer : Component
	{
	}

	public class Transform : Component
	{
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_Position;
		Transform m_Parent;

		public Vector3 eulerAngles;

		/// <summary>Moving a transform moves its children with it.</summary>
		public Vector3 position
		{
			get { return m_Position; }
			set
			{
				Vector3 lv_Shift = value - m_Position;
				m_Position = value;
				foreach (Transform lt_Child in m_Children)
				{
					lt_Child.position += lv_Shift;
				}
			}
		}

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (!ReferenceEquals(m_Parent, null))
				{
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if (!ReferenceEquals(value, null))
				{
					value.m_Children.Add(this);
				}
			}
		}

		public Transform FindChild(string a_Name)
		{
			return m_Children.Find(lt_Child => lt_Child.name == a_Name);
		}

		/// <summary>Turns to face the target: pitch (negative upward) and yaw, in degrees.</summary>
		public void LookAt(Transform a_Target)
		{
			Vector3 lv_Way = a_Target.position - position;
			double ld_Flat = Math.Sqrt(lv_Way.x * lv_Way.x + lv_Way.z * lv_Way.z);
			eulerAngles = new Vector3((float)(-Math.Atan2(lv_Way.y, ld_Flat) * 180 / Math.PI), (float)(Math.Atan2(lv_Way.x, lv_Way.z) * 180 / Math.PI), 0);
		}
	}
}
