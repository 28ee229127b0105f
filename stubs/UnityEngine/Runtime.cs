// Stand-in for Unity's runtime services and built-in components (UnityEngine): Time, Input, Screen,
// Application, PlayerPrefs (kept in a file), Debug, the inspector attributes, Animator, AudioSource,
// Camera, Canvas, CanvasGroup, Renderer, Collider, RectTransformUtility, and WWW/WWWForm doing a
// real HTTP POST in the background. Animator and AudioSource print what they are told.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// In this stub it is fixed at 1/60 s, unlike Unity, where it is the measured length of the
        /// last frame. Anything timed with it advances in exact 1/60 s steps.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>One finger; as in Unity, the mouse follows it (button 0 down while it touches).</summary>
    public static class Input
    {
        static bool touching;
        static Vector3 mouse;

        public static void SetTouch( Vector2? position )
        {
            touching = position.HasValue;
            if( touching ) mouse = position.Value;
        }

        public static int touchCount { get { return touching ? 1 : 0; } }
        /// <summary>
        /// The index is ignored, and a touch comes back even when touchCount is 0. Unity throws for
        /// an index out of range.
        /// </summary>
        public static Touch GetTouch( int index ) { return new Touch { position = mouse }; }
        /// <summary>
        /// Only button 0 can be true in this stub. In Unity, buttons 1 and 2 report the other mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButton( int button ) { return button == 0 && touching; }
        public static Vector3 mousePosition { get { return mouse; } }
    }

    public static class Screen
    {
        /// <summary>
        /// These can be set in this stub. In Unity, Screen.width and Screen.height are read-only
        /// and give the real display size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        public static bool isEditor { get; set; }
        /// <summary>Set by Quit; the host ends its loop.</summary>
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            Debug.Log( "Application.Quit" );
            quitRequested = true;
        }

        public static void OpenURL( string url )
        {
            // This only prints the link. Unity opens it with the system's handler for that link.
            Debug.Log( "Application.OpenURL " + url );
        }
    }

    /// <summary>Values are written to a file at once, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string _path = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), "ARGuide", "PlayerPrefs.txt" );
        static Dictionary<string, string> values;

        public static string path { get { return _path; } set { _path = value; values = null; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if( values == null )
                {
                    values = new Dictionary<string, string>();
                    if( File.Exists( _path ) )
                        foreach( string line in File.ReadAllLines( _path ) )
                            values[line.Substring( 0, line.IndexOf( '\t' ) )] = line.Substring( line.IndexOf( '\t' ) + 1 );
                }
                return values;
            }
        }

        public static bool HasKey( string key ) { return Values.ContainsKey( key ); }
        public static string GetString( string key ) { return Values.TryGetValue( key, out string v ) ? v : ""; }
        public static int GetInt( string key ) { return int.TryParse( GetString( key ), out int i ) ? i : 0; }
        public static void SetInt( string key, int value ) { SetString( key, value.ToString( CultureInfo.InvariantCulture ) ); }

        public static void SetString( string key, string value )
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory( Path.GetDirectoryName( _path ) );
            File.WriteAllLines( _path, Values.Select( kv => kv.Key + "\t" + kv.Value ) );
        }
    }

    public static class Debug
    {
        public static void Log( object message ) { Console.WriteLine( message ); }
    }

    [AttributeUsage( AttributeTargets.Field )] public class SerializeField : Attribute { }
    [AttributeUsage( AttributeTargets.Field )] public class HideInInspector : Attribute { }

    [AttributeUsage( AttributeTargets.Field )]
    public class TooltipAttribute : Attribute { public TooltipAttribute( string tooltip ) { } }

    [AttributeUsage( AttributeTargets.Method )]
    public class ContextMenu : Attribute { public ContextMenu( string itemName ) { } }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger( string name )
        {
            triggers.Add( name );
            Debug.Log( gameObject.name + ": Animator trigger " + name );
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log( gameObject.name + ": AudioSource Play" );
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log( gameObject.name + ": AudioSource Stop" );
        }
    }

    public class Camera : Behaviour { }
    public class Canvas : Behaviour { }
    public class Renderer : Behaviour { }
    public class Collider : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint( RectTransform rect, Vector2 screenPoint )
        {
            return rect.rect.Contains( rect.InverseTransformPoint( screenPoint ) );
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField( string fieldName, string value ) { fields.Add( new KeyValuePair<string, string>( fieldName, value ) ); }
    }

    /// <summary>Posts the form, urlencoded, in the background; error stays null on a 2xx answer.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        string failure;

        public WWW( string url, WWWForm form )
        {
            Task.Run( async () =>
            {
                try
                {
                    using( HttpResponseMessage answer = await client.PostAsync( url, new FormUrlEncodedContent( form.fields ), cancel.Token ) )
                        if( !answer.IsSuccessStatusCode ) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                }
                catch( Exception e )
                {
                    failure = e.Message;
                }
                done = true;
            } );
        }

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }

        /// <summary>Ends a request still in flight.</summary>
        public void Dispose() { cancel.Cancel(); }
    }
}
