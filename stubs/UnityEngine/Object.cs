// Stand-in for the game engine's object model (Unity 4 API): objects, game objects with their
// components, transforms with parents, Instantiate, Destroy, SendMessage and Invoke.
// Only what the game calls and what the host needs to build and run a scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		public bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==( Object a, Object b ) { return ReferenceEquals(Alive(a), Alive(b)); }
		public static bool operator !=( Object a, Object b ) { return !(a == b); }
		public static implicit operator bool( Object o ) { return Alive(o) != null; }
		public override bool Equals( object o ) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		static Object Alive( Object o ) { return ReferenceEquals(o, null) || o.destroyed ? null : o; }

		public static void Destroy( Object o )
		{
			// Only a GameObject is destroyed, and at once; Unity also destroys a component passed
			// in, and waits until the end of the frame.
			GameObject go = o as GameObject;
			if ( go == null ) return;
			go.SetActive(false);
			foreach ( Transform t in go.transform.children.ToArray() ) Destroy(t.gameObject);
			go.transform.parent = null;
			go.destroyed = true;
			GameObject.all.Remove(go);
		}

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			GameObject go = (GameObject)Instantiate(original);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		// Clones the object with its children and components; references inside the clone that
		// pointed at parts of the original point at the matching parts of the clone.
		public static Object Instantiate( Object original )
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject go = Clone((GameObject)original, null, map);
			foreach ( Object o in map.Values ) {
				if ( o is Transform || !(o is Component) ) continue;
				for ( Type t = o.GetType(); t != typeof(Component); t = t.BaseType ) {
					foreach ( FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ) {
						object v = f.GetValue(o);
						if ( v is Array a ) {
							a = (Array)a.Clone();
							for ( int i = 0; i < a.Length; i++ ) if ( a.GetValue(i) is Object e && map.ContainsKey(e) ) a.SetValue(map[e], i);
							f.SetValue(o, a);
						} else if ( v is Object r && map.ContainsKey(r) ) f.SetValue(o, map[r]);
					}
				}
			}
			return go;
		}

		static GameObject Clone( GameObject source, Transform parent, Dictionary<Object, Object> map )
		{
			// The clone keeps the source's name; Unity appends (Clone) to the root clone's name.
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.SetActive(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			foreach ( Component c in source.components ) {
				if ( c is Transform ) continue;
				// A List or other class-typed field stays shared with the original, since only
				// arrays are re-cloned below; Unity copies serialized fields instead.
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach ( Transform child in source.transform.children ) Clone(child.gameObject, go.transform, map);
			return go;
		}
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public string tag = "Untagged";
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject( string name )
		{
			this.name = name;
			AddComponent<Transform>();
			all.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only sets the flag; Unity also calls OnEnable or OnDisable on the behaviours.
		/// </summary>
		public void SetActive( bool value ) { active = value; }

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

		public Component AddComponent( Type type )
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach ( Component c in components ) if ( c is T t ) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach ( Component c in components ) if ( c is T t ) list.Add(t);
			return list.ToArray();
		}

		public static GameObject FindWithTag( string tag )
		{
			for ( int i = all.Count - 1; i >= 0; i-- ) if ( all[i].tag == tag && all[i].activeInHierarchy ) return all[i];
			return null;
		}

		// Calls the named method, whatever its access, on every component that has it.
		public void SendMessage( string methodName )
		{
			foreach ( Component c in components.ToArray() ) {
				// A name that no component has is ignored here; Unity's SendMessage logs an error
				// when nothing receives it.
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if ( m != null ) m.Invoke(c, null);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage( string methodName ) { gameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		// Calls waiting for the host's next frame: (behaviour, method name).
		public static List<KeyValuePair<MonoBehaviour, string>> invokes = new List<KeyValuePair<MonoBehaviour, string>>();

		public void Invoke( string methodName, float time )
		{
			// The delay is ignored; Unity runs the method after time seconds.
			invokes.Add(new KeyValuePair<MonoBehaviour, string>(this, methodName));
		}
	}

	public class Transform : Component
	{
		public List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if ( parentTransform != null ) parentTransform.children.Remove(this);
				parentTransform = value;
				if ( value != null ) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate( Vector3 translation ) { position = position + rotation * translation; }

		public void LookAt( Vector3 worldPosition ) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}
}
