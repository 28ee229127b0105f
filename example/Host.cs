/*
 * Drives the scene by hand in place of the Unity player, one fixed 60th-of-a-second frame at a
 * time, and takes text commands from standard input. A background thread queues every input line
 * and queues a null once input ends. Run advances the frames and takes at most one command per
 * frame, and a command can hold back the next one for some frames. Execute parses the command,
 * finds objects by name across the whole scene, inactive ones included, and calls methods by
 * reflection. Show prints the active objects, and it compares positions against the snapshot that
 * Load records.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuforia;

/// <summary>
/// Plays Unity's part: loads the scene, runs 60 frames a second and, between frames, takes one
/// command a line (see README.md): a button press, a finger, a marker seen or lost, and so on.
/// </summary>
public static class Host
{
    /// <summary>
    /// World position of every transform, inactive ones included, as it was right after the last
    /// Load; Show prints "at" only for objects that have since moved.
    /// </summary>
    static readonly Dictionary<Transform, Vector3> placed = new Dictionary<Transform, Vector3>();

    public static void Main()
    {
        BlockingCollection<string> input = new BlockingCollection<string>();
        // Console.ReadLine blocks, so reading runs on its own thread and frames keep running while
        // no input comes; the null added at end of input makes Run return.
        Thread reader = new Thread( () =>
        {
            string line;
            while( (line = Console.ReadLine()) != null ) input.Add( line );
            input.Add( null );
        } );
        // A background thread does not keep the process alive, so returning on "quit" ends the
        // program even while ReadLine is still waiting.
        reader.IsBackground = true;
        reader.Start();
        Load();
        Run( input, true );
    }

    public static void Load()
    {
        Scene.Load();
        // Cleared first so transforms from an earlier load do not stay on as keys.
        placed.Clear();
        foreach( Transform t in All() ) placed[t] = t.position;
    }

    /// <summary>Runs frames until quit, Application.Quit or a null line (end of input).</summary>
    public static void Run( BlockingCollection<string> input, bool realTime )
    {
        Stopwatch clock = Stopwatch.StartNew();
        // resume is the first frame at which the next command may be taken; it starts at 0, so the
        // first command can run after frame 1.
        long frame = 0, resume = 0;
        while( !Application.quitRequested )
        {
            PlayerLoop.Frame();
            frame++;
            // Milliseconds the frame count is ahead of the wall clock, in integer math: at frame 3
            // the target is 3*1000/60 = 50 ms, so after 40 ms it sleeps 10. When behind, frames
            // run back to back until they catch up; with realTime false they never sleep.
            long ahead = frame * 1000 / 60 - clock.ElapsedMilliseconds;
            if( realTime && ahead > 0 ) Thread.Sleep( (int)ahead );
            // TryTake does not block, so frames keep running while no line is queued, and at most
            // one command is taken per frame.
            if( frame >= resume && input.TryTake( out string line ) )
            {
                if( line == null || line.Trim() == "quit" ) return;
                // Execute gives the frames to wait: "wait 0.5" returns 30, so the next command is
                // taken 30 frames later; every other command returns 0.
                resume = frame + Execute( line );
            }
        }
    }

    /// <summary>Carries out one command; returns how many frames to run before the next.</summary>
    static int Execute( string line )
    {
        // Removing empty entries keeps repeated spaces from making empty words, and a blank line
        // becomes zero words.
        string[] w = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
        try
        {
            switch( w.Length == 0 ? "" : w[0] )
            {
                case "": break;
                // Seconds are turned into whole frames: 0.25 s gives 15 frames, and 0.01 s gives
                // 0.6, which rounds to 1.
                case "wait": return (int)Math.Round( Number( w[1] ) * 60 );
                // All words after the method name are joined back with single spaces into one
                // argument; with no such words the argument is null and only zero-parameter
                // methods match.
                case "call": Call( Find( w[1] ), w[2], w.Length > 3 ? string.Join( " ", w.Skip( 3 ) ) : null ); break;
                case "type": Find( w[1] ).GetComponent<InputField>().text = string.Join( " ", w.Skip( 2 ) ); break;
                case "select":
                    // Every component on the object that implements ISelectHandler gets OnSelect,
                    // in component order.
                    foreach( ISelectHandler handler in Find( w[1] ).GetComponents<ISelectHandler>() ) handler.OnSelect( new BaseEventData() );
                    break;
                case "touch": Input.SetTouch( new Vector2( Number( w[1] ), Number( w[2] ) ) ); break;
                case "release": Input.SetTouch( null ); break;
                case "track": Find( w[1] ).GetComponent<TrackableBehaviour>().SetStatus( TrackableBehaviour.Status.TRACKED ); break;
                case "lose": Find( w[1] ).GetComponent<TrackableBehaviour>().SetStatus( TrackableBehaviour.Status.NO_POSE ); break;
                case "move":
                    Transform t = Find( w[1] ).transform;
                    t.position = new Vector3( Number( w[2] ), Number( w[3] ), Number( w[4] ) );
                    // The rotation is set only when all three angles are given, that is eight
                    // words; with six or seven words the extra words are ignored.
                    if( w.Length > 7 ) t.rotation = Quaternion.Euler( Number( w[5] ), Number( w[6] ), Number( w[7] ) );
                    break;
                case "pause": VuforiaARController.Instance.SetPaused( true ); break;
                case "resume": VuforiaARController.Instance.SetPaused( false ); break;
                case "show":
                    foreach( GameObject root in Scene.roots ) Show( root.transform, "" );
                    break;
                default: Console.WriteLine( "unknown command: " + line ); break;
            }
        }
        catch( TargetInvocationException e )
        {
            // A method invoked through Call threw, so its own exception is printed rather than the
            // reflection wrapper.
            Console.WriteLine( e.InnerException );
        }
        catch( Exception e ) when( e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException )
        {
            // Only these kinds are caught: a missing word, a bad number, an unknown object or
            // method, or a missing component (GetComponent gives null). Any other exception leaves
            // Run.
            Console.WriteLine( "cannot do \"" + line + "\": " + e.Message );
        }
        return 0;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses with a dot whatever the machine's locale is.
    /// </summary>
    static float Number( string s ) { return float.Parse( s, CultureInfo.InvariantCulture ); }

    static IEnumerable<Transform> All()
    {
        // Inactive objects are included so commands can reach things such as ScanCanvas before it
        // is switched on.
        return Scene.roots.SelectMany( root => root.GetComponentsInChildren<Transform>( true ) );
    }

    public static GameObject Find( string name )
    {
        // The first match, roots in scene order and then depth first, wins when names repeat.
        Transform found = All().FirstOrDefault( t => t.name == name );
        if( found == null ) throw new ArgumentException( "no object named " + name );
        return found.gameObject;
    }

    /// <summary>As a button or animation event does: a public method of 0 or 1 argument; "Type.Method" picks the component.</summary>
    static void Call( GameObject go, string spec, string arg )
    {
        // The type is everything before the last dot: "MainCanvasScript.FirstScanOpen" gives type
        // "MainCanvasScript" and method "FirstScanOpen". With no dot, dot is -1, the whole spec is
        // the name, and any component may match; types are compared by short name only.
        int dot = spec.LastIndexOf( '.' );
        string type = dot < 0 ? null : spec.Substring( 0, dot ), name = spec.Substring( dot + 1 );
        // The OrderBy puts methods whose parameters are all strings first, since false sorts
        // before true, so a string overload wins over one needing a conversion. Components are
        // tried in order, and the first match is the one invoked.
        foreach( Component c in go.GetComponents<Component>() )
            if( type == null || c.GetType().Name == type )
                foreach( MethodInfo m in c.GetType().GetMethods().OrderBy( m => m.GetParameters().Any( p => p.ParameterType != typeof( string ) ) ) )
                    if( m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1) )
                    {
                        Type p = arg == null ? null : m.GetParameters()[0].ParameterType;
                        // An enum parameter is parsed by member name; other types go through
                        // Convert.ChangeType with invariant culture, so "2" becomes an int and
                        // "true" becomes a bool.
                        m.Invoke( c, arg == null ? null : new[] { p.IsEnum ? Enum.Parse( p, arg ) : Convert.ChangeType( arg, p, CultureInfo.InvariantCulture ) } );
                        return;
                    }
        throw new ArgumentException( go.name + " has no public method " + spec );
    }

    /// <summary>Prints an active object and its children with what a user would see of them.</summary>
    static void Show( Transform t, string indent )
    {
        // Checks activeSelf and returns before recursing, so an inactive object hides its whole
        // subtree.
        if( !t.gameObject.activeSelf ) return;
        List<string> seen = t.gameObject.GetComponents<Component>().Select( Describe ).Where( d => d != null ).ToList();
        // Movement of up to 1e-4 since load counts as not moved.
        if( placed.TryGetValue( t, out Vector3 at ) && Vector3.Distance( at, t.position ) > 1e-4f ) seen.Add( "at " + t.position );
        Console.WriteLine( indent + t.name + (seen.Count > 0 ? ": " + string.Join( ", ", seen ) : "") );
        // Each level of depth adds two spaces of indent.
        for( int i = 0; i < t.childCount; i++ ) Show( t.GetChild( i ), indent + "  " );
    }

    static string Describe( Component c )
    {
        switch( c )
        {
            // Newlines are escaped so each object stays on one output line.
            case Text text: return "\"" + text.text.Replace( "\n", "\\n" ) + "\"";
            case InputField field: return "field \"" + field.text + "\"";
            case Image image: return "alpha " + F( image.color.a );
            case CanvasGroup group: return "alpha " + F( group.alpha ) + (group.interactable ? "" : " locked");
            // A null result leaves the component out of the line, for example a disabled renderer
            // or an off toggle.
            case Renderer renderer: return renderer.enabled ? "visible" : null;
            case Canvas canvas: return canvas.enabled ? "canvas on" : null;
            case Toggle toggle: return toggle.isOn ? "on" : null;
            case VideoPlayer video: return "video " + F( video.time ) + (video.isPlaying ? " playing" : "");
            case AudioSource audio: return audio.isPlaying ? (audio.mute ? "sound muted" : "sound") : null;
            case Animator animator: return animator.speed != 1f ? "speed " + F( animator.speed ) : null;
            case CustomSlider slider: return "pageIndex " + F( slider.pageIndex );
            case FABRIK ik: return "IK weight " + F( ik.solver.IKPositionWeight );
            default: return null;
        }
    }

    /// <summary>
    /// Shows at most three decimals and drops trailing zeros: 0.2 prints "0.2", 1/3 prints "0.333",
    /// 1 prints "1".
    /// </summary>
    static string F( double value ) { return value.ToString( "0.###", CultureInfo.InvariantCulture ); }
}
