// Stand-in for Unity's object model (UnityEngine): game objects, components, transforms and the
// player loop that sends Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate and OnDisable to
// scripts, runs their coroutines and Invokes. Frames are a fixed 1/60 s. The host builds objects,
// calls PlayerLoop.Frame() once a frame and PlayerLoop.Clear() to start over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Only a null reference is false here; in Unity a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool( Object o ) { return o != null; }

        public static T FindObjectOfType<T>()
        {
            foreach( GameObject go in PlayerLoop.objects.ToArray() )
                if( go.activeInHierarchy )
                    foreach( Component c in go.components )
                        if( c is T found ) return found;
            return default( T );
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>A UI object is made with typeof( RectTransform ), which then is its transform.</summary>
        public GameObject( string name, params Type[] components )
        {
            this.name = name;
            transform = Array.IndexOf( components, typeof( RectTransform ) ) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add( transform );
            PlayerLoop.objects.Add( this );
        }

        public void SetActive( bool value )
        {
            if( activeSelf == value ) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if( was != activeInHierarchy ) PlayerLoop.Activate( this, !was );
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            PlayerLoop.InitSerializedFields( c );
            components.Add( c );
            if( c is Behaviour b && activeInHierarchy ) PlayerLoop.Enable( b );
            return c;
        }

        public T GetComponent<T>()
        {
            foreach( Component c in components )
                if( c is T found ) return found;
            return default( T );
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach( Component c in components )
                if( c is T found ) list.Add( found );
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>( false );
            return all.Length > 0 ? all[0] : default( T );
        }

        public T[] GetComponentsInChildren<T>( bool includeInactive )
        {
            List<T> list = new List<T>();
            Collect( this, includeInactive, list );
            return list.ToArray();
        }

        static void Collect<T>( GameObject go, bool includeInactive, List<T> list )
        {
            if( !includeInactive && !go.activeInHierarchy ) return;
            list.AddRange( go.GetComponents<T>() );
            foreach( Transform child in go.transform.children )
                Collect( child.gameObject, includeInactive, list );
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>( bool includeInactive ) { return gameObject.GetComponentsInChildren<T>( includeInactive ); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if( _enabled == value ) return;
                _enabled = value;
                if( gameObject.activeInHierarchy ) PlayerLoop.Send( this, value ? "OnEnable" : "OnDisable" );
            }
        }

        internal bool live { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        internal readonly List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

        public void StartCoroutine( IEnumerator routine )
        {
            // The first step runs at once, as in Unity, but later steps run one per frame whatever
            // the routine yields, so a yielded WaitForSeconds does not delay it here as it does in
            // Unity.
            if( routine.MoveNext() ) coroutines.Add( routine );
        }

        public void Invoke( string methodName, float time )
        {
            invokes.Add( new KeyValuePair<string, double>( methodName, PlayerLoop.time + time ) );
        }

        public void CancelInvoke( string methodName )
        {
            invokes.RemoveAll( i => i.Key == methodName );
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public int childCount { get { return children.Count; } }
        public Transform GetChild( int index ) { return children[index]; }

        /// <summary>
        /// Only position and rotation are kept when worldPositionStays is true; Unity also adjusts
        /// the local scale to keep the world scale.
        /// </summary>
        public void SetParent( Transform newParent, bool worldPositionStays )
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if( parent != null ) parent.children.Remove( this );
            parent = newParent;
            if( parent != null ) parent.children.Add( this );
            if( worldPositionStays )
            {
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint( localPosition ); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint( value ); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse( parent.rotation ) * value; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>Rotates about an axis given in this transform's own space.</summary>
        public void Rotate( Vector3 axis, float angle )
        {
            localRotation = localRotation * Quaternion.AngleAxis( angle, axis );
        }

        public Vector3 TransformPoint( Vector3 point )
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale( localScale, point );
            return parent == null ? p : parent.TransformPoint( p );
        }

        public Vector3 InverseTransformPoint( Vector3 point )
        {
            if( parent != null ) point = parent.InverseTransformPoint( point );
            Vector3 p = Quaternion.Inverse( localRotation ) * (point - localPosition);
            return new Vector3( p.x / localScale.x, p.y / localScale.y, p.z / localScale.z );
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>The rectangle in this transform's own space; the host sets it.</summary>
        public Rect rect;
        /// <summary>
        /// Here this is simply localPosition; in Unity it is the pivot's position relative to the
        /// anchors, which in general differs from localPosition.
        /// </summary>
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }

    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double time;
        static readonly Dictionary<Type, object> scoped = new Dictionary<Type, object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Forgets every object and all state of the stand-ins, as a fresh start of the app.</summary>
        public static void Clear()
        {
            objects.Clear();
            scoped.Clear();
            time = 0;
            Input.SetTouch( null );
            Application.isEditor = false;
            Application.quitRequested = false;
        }

        /// <summary>One state object of type T per app start (the Vuforia camera, the tween driver).</summary>
        internal static T Scoped<T>( Func<T> make )
        {
            if( !scoped.TryGetValue( typeof( T ), out object value ) ) scoped[typeof( T )] = value = make();
            return (T)value;
        }

        public static void Frame()
        {
            foreach( Behaviour b in Live() )
                if( !b.started && b.live )
                {
                    b.started = true;
                    Send( b, "Start" );
                }
            Phase( "FixedUpdate" );
            Phase( "Update" );
            foreach( GameObject go in objects.ToArray() )
                foreach( Component c in go.components.ToArray() )
                    if( c is MonoBehaviour mb && go.activeInHierarchy )
                    {
                        foreach( IEnumerator routine in mb.coroutines.ToArray() )
                            if( go.activeInHierarchy && !routine.MoveNext() ) mb.coroutines.Remove( routine );
                        foreach( KeyValuePair<string, double> due in mb.invokes.ToArray() )
                            if( due.Value <= time + 1e-6 && mb.invokes.Remove( due ) ) Send( mb, due.Key );
                    }
            Phase( "LateUpdate" );
            time += Time.deltaTime;
        }

        static void Phase( string message )
        {
            foreach( Behaviour b in Live() )
                if( b.started && b.live ) Send( b, message );
        }

        static List<Behaviour> Live()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach( GameObject go in objects.ToArray() )
                if( go.activeInHierarchy )
                    foreach( Component c in go.components )
                        if( c is Behaviour b && b.enabled ) list.Add( b );
            return list;
        }

        internal static void Enable( Behaviour b )
        {
            if( !b.awoken )
            {
                b.awoken = true;
                Send( b, "Awake" );
            }
            if( b.enabled && b.gameObject.activeInHierarchy ) Send( b, "OnEnable" );
        }

        internal static void Activate( GameObject go, bool on )
        {
            foreach( Component c in go.components.ToArray() )
                if( c is Behaviour b )
                {
                    if( on ) Enable( b );
                    else
                    {
                        if( b.enabled ) Send( b, "OnDisable" );
                        if( b is MonoBehaviour mb ) mb.coroutines.Clear();
                    }
                }
            foreach( Transform child in go.transform.children.ToArray() )
                if( child.gameObject.activeSelf ) Activate( child.gameObject, on );
        }

        /// <summary>Calls a message method by name, private ones too; an exception is logged as Unity does.</summary>
        internal static void Send( Behaviour b, string message )
        {
            Type type = b.GetType();
            if( !messages.TryGetValue( (type, message), out MethodInfo method ) )
            {
                for( Type t = type; method == null && t != typeof( Behaviour ); t = t.BaseType )
                    method = t.GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke( b, null );
            }
            catch( TargetInvocationException e )
            {
                Debug.Log( e.InnerException );
            }
        }

        /// <summary>As Unity's serializer does, arrays and UnityEvents of a new script are never null.</summary>
        internal static void InitSerializedFields( Component c )
        {
            // Only arrays and UnityEvents are filled in here. Unity's serializer also gives
            // serialized List fields an empty list and string fields an empty string, and those
            // stay null in this stub.
            foreach( FieldInfo f in c.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) )
                if( (f.IsPublic || f.IsDefined( typeof( SerializeField ) )) && f.GetValue( c ) == null )
                {
                    if( f.FieldType.IsArray ) f.SetValue( c, Array.CreateInstance( f.FieldType.GetElementType(), 0 ) );
                    else if( f.FieldType == typeof( Events.UnityEvent ) ) f.SetValue( c, new Events.UnityEvent() );
                }
        }
    }
}
