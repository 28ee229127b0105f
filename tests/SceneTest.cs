using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>Each test starts the app afresh: the scene that example/ builds, driven by its commands.</summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut( log );
        PlayerPrefs.path = Path.Combine( Path.GetTempPath(), "arguide-test-" + Guid.NewGuid() + ".txt" );
        Host.Load();
    }

    public void Dispose()
    {
        Console.SetOut( console );
        File.Delete( PlayerPrefs.path );
    }

    /// <summary>Runs the commands as typed into the start, frames not paced by the clock.</summary>
    protected static void Do( params string[] lines )
    {
        BlockingCollection<string> input = new BlockingCollection<string>();
        foreach( string line in lines ) input.Add( line );
        input.Add( null );
        Host.Run( input, false );
    }

    /// <summary>What the app printed while it ran the commands.</summary>
    protected string Said( params string[] lines )
    {
        int from = log.GetStringBuilder().Length;
        Do( lines );
        return log.ToString().Substring( from );
    }

    protected string Log { get { return log.ToString(); } }

    protected static T Get<T>( string name ) { return Host.Find( name ).GetComponent<T>(); }
    protected static bool Active( string name ) { return Host.Find( name ).activeInHierarchy; }

    protected static void Near( Vector3 expected, Vector3 actual )
    {
        Assert.True( Vector3.Distance( expected, actual ) < 1e-4f, expected + " expected, got " + actual );
    }

    /// <summary>The user's way from the intro to scanning: the slider hides as Next does on the last page.</summary>
    protected static void OpenScan() { Do( "call Slider hide", "wait 1" ); }

    /// <summary>Runs frames in real time until the condition holds (a reply over the network).</summary>
    protected static void WaitFor( Func<bool> condition )
    {
        for( int i = 0; i < 250 && !condition(); i++ )
        {
            Thread.Sleep( 20 );
            Do();
        }
    }
}
