// Stand-in for the Unity engine (not Unity's code): objects, components and the transform hierarchy,
// with only what the game and its host call. Unity itself can't run here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;

		public string name { get; set; }

		// a destroyed object compares equal to null, as in Unity
		static bool Alive(Object a_obj) => (object)a_obj != null && !a_obj.m_destroyed;
		public static implicit operator bool(Object a_obj) => Alive(a_obj);
		public static bool operator ==(Object a_a, Object a_b) => Alive(a_a) || Alive(a_b) ? ReferenceEquals(a_a, a_b) : true;
		public static bool operator !=(Object a_a, Object a_b) => !(a_a == a_b);
		public override bool Equals(object a_other) => base.Equals(a_other);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>
		/// Takes effect at once, together with children and components, unlike Unity, which
		/// destroys the object at the end of the current frame.
		/// </summary>
		public static void Destroy(Object a_obj)
		{
			if (!a_obj)
			{
				return;
			}

			if (a_obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_children.ToArray())
				{
					Destroy(child.gameObject);
				}

				go.transform.parent = null;
				foreach (Component component in go.m_components.ToArray())
				{
					Destroy(component);
				}

				Host.s_objects.Remove(go);
			}
			else if (a_obj is Component component)
			{
				component.gameObject.m_components.Remove(component);
				if (component is MonoBehaviour behaviour && behaviour.m_awoken)
				{
					Host.Call(behaviour, "OnDestroy");
				}
			}

			a_obj.m_destroyed = true;
		}

		public static void DontDestroyOnLoad(Object a_target)
		{
			GameObject go = a_target as GameObject ?? ((Component)a_target).gameObject;
			go.m_keep = true;
		}

		// clones the original's object with its children and components; the clone of an inactive original is inactive
		public static Object Instantiate(Object a_original, Vector3 a_position, Quaternion a_rotation)
		{
			GameObject source = a_original as GameObject ?? ((Component)a_original).gameObject;
			GameObject clone = Clone(source, null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = a_position;
			clone.transform.rotation = a_rotation;
			Host.AwakeTree(clone);

			if (a_original is Component)
			{
				return clone.m_components[source.m_components.IndexOf((Component)a_original)];
			}

			return clone;
		}

		static GameObject Clone(GameObject a_source, Transform a_parent)
		{
			GameObject go = new GameObject(a_source.name);
			go.m_activeSelf = a_source.m_activeSelf;
			go.transform.parent = a_parent;
			go.transform.localPosition = a_source.transform.localPosition;
			go.transform.rotation = a_source.transform.rotation;
			go.transform.localScale = a_source.transform.localScale;

			foreach (Component component in a_source.m_components)
			{
				if (component is Transform)
				{
					continue;
				}

				Component copy = (Component)component.MemberwiseClone();
				copy.m_gameObject = go;
				if (copy is MonoBehaviour behaviour)
				{
					behaviour.m_awoken = false;
					behaviour.m_started = false;
				}

				go.m_components.Add(copy);
			}

			foreach (Transform child in a_source.transform.m_children)
			{
				Clone(child.gameObject, go.transform);
			}

			return go;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Host.s_objects)
			{
				if (go.activeInHierarchy)
				{
					found.AddRange(go.m_components.FindAll(c => c is T).ConvertAll(c => (T)c));
				}
			}

			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;

		public GameObject(string a_name)
		{
			name = a_name;
			transform = new Transform();
			transform.m_gameObject = this;
			m_components.Add(transform);
			Host.s_objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy => !m_destroyed && m_activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

		public static GameObject Find(string a_name) => Host.s_objects.Find(go => go.name == a_name && go.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.m_gameObject = this;
			m_components.Add(component);
			Host.AwakeTree(this);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_components)
			{
				if (component is T found)
				{
					return found;
				}
			}

			return default(T);
		}

		public void SetActive(bool a_value)
		{
			m_activeSelf = a_value;
			Host.AwakeTree(this);
		}

		// calls the method, private too, on each behaviour of the object, as a UI button does
		public void SendMessage(string a_methodName)
		{
			bool received = false;
			foreach (Component component in m_components.ToArray())
			{
				received |= component is MonoBehaviour behaviour && Host.Call(behaviour, a_methodName);
			}

			if (!received)
			{
				Debug.Log("SendMessage " + a_methodName + " has no receiver!");
			}
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();

		/// <summary>
		/// Includes components on inactive objects, unlike Unity's parameterless overload, which
		/// skips inactive ones.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			if (GetComponent<T>() is T own)
			{
				found.Add(own);
			}

			foreach (Transform child in transform.m_children)
			{
				found.AddRange(child.GetComponentsInChildren<T>());
			}

			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		public void StartCoroutine(IEnumerator a_routine)
		{
			Host.StartCoroutine(this, a_routine);
		}
	}

	// world position = the parent's position + the local one; rotation is kept but not applied
	public class Transform : Component
	{
		internal List<Transform> m_children = new List<Transform>();
		Transform m_parent;

		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			// Here the parent's scale doesn't apply to the child's local position either, unlike
			// Unity, which transforms it by the parent's rotation and scale.
			get => m_parent ? m_parent.position + localPosition : localPosition;
			set => localPosition = m_parent ? value - m_parent.position : value;
		}

		public Vector3 lossyScale => m_parent ? Vector3.Scale(m_parent.lossyScale, localScale) : localScale;

		public Transform parent
		{
			get => m_parent;
			set
			{
				Vector3 worldPosition = position;
				if ((object)m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}

				m_parent = value;
				if (value)
				{
					value.m_children.Add(this);
				}

				position = worldPosition;
			}
		}

		public void Translate(Vector3 a_translation)
		{
			position += a_translation;
		}

		/// <summary>
		/// Empty here; Unity turns the transform to face the point.
		/// </summary>
		public void LookAt(Vector3 a_worldPosition)
		{
		}
	}

	public class WaitForSeconds
	{
		internal float m_seconds;

		public WaitForSeconds(float a_seconds)
		{
			m_seconds = a_seconds;
		}
	}

	public class RangeAttribute : System.Attribute
	{
		public RangeAttribute(float a_min, float a_max)
		{
		}
	}
}
