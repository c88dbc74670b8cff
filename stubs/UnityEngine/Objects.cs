// Stand-in for the Unity engine's object world: Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour, with the lifecycle messages called by name as the engine calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null)) return b.m_destroyed;
			if (ReferenceEquals(b, null)) return a.m_destroyed;
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			return Engine.Clone(src, original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			return Engine.Clone(src, original, t => { t.position = position; t.rotation = rotation; });
		}

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject) Engine.DestroyObject((GameObject)obj);
			else if (obj is Component) Engine.DestroyComponent((Component)obj);
			else obj.m_destroyed = true;
		}

		// One scene is all the stand-in has, so nothing is unloaded.
		public static void DontDestroyOnLoad(Object target) {}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Live())
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_asset;
		Transform m_transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.s_objects.Add(this);
		}

		internal GameObject(string name, Transform t)
		{
			this.name = name;
			m_transform = t;
			t.m_gameObject = this;
			m_components.Add(t);
		}

		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && !m_destroyed && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}
		internal bool live { get { return !m_asset && activeInHierarchy; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = live;
			if (!value && was) Engine.Deactivate(this);
			m_active = value;
			if (value && !was && live) Engine.Activate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (live) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		// "a/b/c" finds an active object named a, then its child path b/c.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new char[] { '/' }, 2);
			foreach (GameObject go in Engine.Live())
			{
				if (go.name != parts[0]) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.live) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.Live())
				if (go.tag == tag) return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
					if (value.gameObject.m_asset) Engine.MakeAsset(gameObject);
				}
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, m_localPosition); }
			set
			{
				if (m_parent == null) { m_localPosition = value; return; }
				Vector3 d = m_parent.rotation.inverse * (value - m_parent.position), s = m_parent.lossyScale;
				m_localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : m_parent.rotation.inverse * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void LookAt(Transform target) { LookAt(target.position); }

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		internal bool m_awoken, m_started, m_enabledCalled;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (gameObject.live) Engine.Enable(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}
}
