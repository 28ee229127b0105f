/*
 * Each test drives the app with text commands passed to Do, such as touch, wait, call, track, lose
 * and type, then checks scene objects found by name through Get, Active and Host.Find. The checks
 * rely on the stubs: Animator keeps every trigger in order, VideoPlayer and AudioSource expose
 * isPlaying, CameraDevice.Instance reports whether the camera is on, and printed output is
 * searched through Log and Said. Time windows are set about a frame wide or wider, since the stubs
 * advance time in fixed 1/60 s steps. The staff-screen test starts FormServer on a free loopback
 * port, because the stub WWW really posts over HTTP.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuforia;
using Xunit;

/// <summary>One test for each job of the app, as a user runs it from the start.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void IntroSwipeAndNextLeadToScanning()
    {
        // The drag goes through the stub Input, where the one finger is also mouse button 0. The
        // slider sees the drag whichever of the two it reads.
        Do( "touch 900 1000", "touch 300 1000", "release", "wait 0.5" );
        Assert.Equal( 1f, Get<CustomSlider>( "Slider" ).pageIndex );
        Assert.True( Get<Image>( "Girl" ).color.a > 0.5f );
        Assert.Equal( 0f, Get<CanvasGroup>( "Hint" ).alpha );
        Do( "call StartCanvas GoNextPage", "wait 0.5", "call StartCanvas GoNextPage", "wait 0.5" );
        Assert.Equal( "Приступить", Get<Text>( "NextButton" ).text );
        // The camera must still be off on the last intro page. Only leaving the intro turns it on,
        // which is checked three lines below.
        Assert.False( CameraDevice.Instance.IsActive() );
        Do( "call StartCanvas GoNextPage", "wait 1" );
        Assert.False( Active( "StartCanvas" ) );
        Assert.True( Active( "ScanCanvas" ) );
        Assert.True( CameraDevice.Instance.IsActive() );
        Assert.Equal( 1, PlayerPrefs.GetInt( "not_first_launch" ) );
    }

    [Fact]
    public void ScreensOpenAndCloseByNameAndFiveSecretClicksOpenTheStaffScreen()
    {
        Do( "call MainCanvas OpenScreen Scan" );
        Assert.True( Active( "ScanCanvas" ) );
        Do( "call MainCanvas CloseScreen Scan", "call MainCanvas ScanCameraSet true" );
        Assert.False( Active( "ScanCanvas" ) );
        Assert.True( CameraDevice.Instance.IsActive() );
        Do( "call MainCanvas ScanCameraSet false" );
        Assert.False( CameraDevice.Instance.IsActive() );
        // Four clicks must leave the staff screen closed and the fifth must open it, which fixes
        // the count at exactly five.
        Do( Enumerable.Repeat( "call MainCanvas SecretButtonClicks", 4 ).ToArray() );
        Assert.False( Active( "FioCanvas" ) );
        Do( "call MainCanvas SecretButtonClicks" );
        Assert.True( Active( "FioCanvas" ) );
    }

    [Fact]
    public void MarkerFoundShowsItsContentAndLostBringsThePromptBack()
    {
        OpenScan();
        Assert.False( Get<Renderer>( "Robot" ).enabled );
        Do( "track RoboHand" );
        Assert.False( Active( "Circles" ) );
        Assert.True( Get<Renderer>( "Robot" ).enabled );
        Assert.Equal( "Задайте свой вопрос \nи нажмите на кнопку", Get<Text>( "BottomRamp" ).text );
        Do( "lose RoboHand" );
        Assert.True( Active( "Circles" ) );
        Assert.False( Get<Renderer>( "Robot" ).enabled );
        Assert.Equal( "Наведите камеру на метку", Get<Text>( "BottomRamp" ).text );
        TrackableBehaviour marker = Get<TrackableBehaviour>( "RoboHand" );
        // The stub's SetStatus passes on both of these changes, because each differs from the
        // current state. After NO_POSE the prompt circles must be back.
        marker.SetStatus( TrackableBehaviour.Status.EXTENDED_TRACKED );
        marker.SetStatus( TrackableBehaviour.Status.NO_POSE );
        Assert.True( Active( "Circles" ) );
    }

    [Fact]
    public void RobotWakesThenTheHandReachesAndLetsGoWhenLost()
    {
        OpenScan();
        FABRIK ik = Get<FABRIK>( "Hand" );
        // At 2.9 s the robot has had exactly one trigger and the hand has not moved yet (weight
        // 0). One second later the IK weight must be past 0.5.
        Do( "track RoboHand", "wait 2.9" );
        Assert.Equal( new[] { "Detected" }, Get<Animator>( "Robot" ).triggers );
        Assert.True( Active( "HandLight" ) );
        Assert.Equal( 0f, ik.solver.IKPositionWeight );
        Do( "wait 1" );
        float reached = ik.solver.IKPositionWeight;
        Assert.True( reached > 0.5f );
        Do( "lose RoboHand", "wait 0.5" );
        Assert.Equal( "Lost", Get<Animator>( "Robot" ).triggers.Last() );
        Assert.False( Active( "HandLight" ) );
        // Within 0.5 s of loss the weight must drop below half of what it reached; for example,
        // from 0.8 to under 0.4.
        Assert.True( ik.solver.IKPositionWeight < reached * 0.5f );
    }

    [Fact]
    public void EnterUrgantPlaysItsVideoWhileFound()
    {
        OpenScan();
        VideoPlayer video = Get<VideoPlayer>( "UrgantVideo" );
        Do( "track EnterUrgant", "wait 1" );
        Assert.True( video.isPlaying );
        // The stub VideoPlayer adds 1/60 s per Update while playing, so one second of play gives
        // about 1.0. The range allows several frames either way.
        Assert.InRange( video.time, 0.9, 1.1 );
        Do( "lose EnterUrgant" );
        Assert.False( video.isPlaying );
        // The stub's Stop zeroes time but Pause does not, so 0 shows the video was stopped.
        Assert.Equal( 0, video.time );
        Assert.Equal( new[] { "Detected", "Lost" }, Get<Animator>( "UrgantVideo" ).triggers );
    }

    [Fact]
    public void DravezaBallFliesItsPathAndTheVideoWaitsForTheBallCanvas()
    {
        OpenScan();
        VideoPlayer video = Get<VideoPlayer>( "DravezaVideo" );
        Transform ball = Host.Find( "Ball" ).transform;
        Do( "track BigDataDraveza", "wait 2" );
        Assert.False( video.isPlaying );
        // The window from 1.7 to 1.72 is about one 1/60 s step wide, so it pins the played time to
        // within a frame.
        Assert.InRange( video.time, 1.7, 1.72 );
        Do( "wait 7" );
        Assert.Equal( Host.Find( "TargetPos" ).transform.position, ball.position );
        Assert.Equal( "InPosition", Get<Animator>( "BallCanvas" ).triggers.Last() );
        Do( "call BallCanvas AnimStart", "call BallCanvas AnimEnd", "call BallCanvas AnimStart", "wait 1" );
        Assert.True( video.isPlaying );
        Assert.False( Get<AudioSource>( "DravezaVideo" ).mute );
        Do( "lose BigDataDraveza" );
        // Losing the marker must put the ball back at StartBall and rewind the video at once, with
        // no wait in between.
        Assert.Equal( Host.Find( "StartBall" ).transform.position, ball.position );
        Assert.Equal( 0, video.time );
        Assert.False( Get<BallCanvasInfo>( "BallCanvas" ).ended );
    }

    [Fact]
    public void LabaAnimatesWhenFoundAndLost()
    {
        OpenScan();
        Do( "track Laba", "lose Laba" );
        Assert.Equal( new[] { "Detected", "Lost" }, Get<Animator>( "LabaModel" ).triggers );
    }

    [Fact]
    public void AlienBlockUfoFliesWithItsSound()
    {
        OpenScan();
        AudioSource sound = Get<AudioSource>( "Ufo" );
        Do( "track AlienBlock" );
        Assert.True( sound.isPlaying );
        Do( "lose AlienBlock" );
        Assert.False( sound.isPlaying );
        Assert.Equal( new[] { "Detected", "Lost" }, Get<Animator>( "Ufo" ).triggers );
    }

    [Fact]
    public void KovshShowsThreeSecondsAfterFound()
    {
        OpenScan();
        // Waiting 2.9 s and then 0.2 s brackets the three-second mark: the Show trigger must be
        // absent just before it and present exactly once just after.
        Do( "track Kovsh", "wait 2.9" );
        Assert.True( Get<VideoPlayer>( "KovshVideo" ).isPlaying );
        Assert.Empty( Get<Animator>( "KovshModel" ).triggers );
        Do( "wait 0.2" );
        Assert.Equal( new[] { "Show" }, Get<Animator>( "KovshModel" ).triggers );
    }

    [Fact]
    public void KickVideoKicksTheBallToTheCameraHoldsItAndLetsItFly()
    {
        SmoothTransform smooth = Get<SmoothTransform>( "ARCamera" );
        VideoPlayer video = Get<VideoPlayer>( "KickVideo" );
        Transform ball = Host.Find( "KickBall" ).transform;
        // The video is started directly, with no marker. The kick is then sampled at 1.25, 1.85,
        // 4.85 and 6.35 s.
        Do( "call KickVideo VideoPlayer.Play", "wait 1.25" );
        Assert.True( smooth.enabled );
        Do( "wait 0.6" );
        Assert.Equal( Host.Find( "KickTarget" ).transform.position, ball.position );
        Assert.False( smooth.enabled );
        Assert.False( video.isPlaying );
        Do( "wait 3" );
        Assert.True( video.isPlaying );
        Assert.True( smooth.enabled );
        Assert.False( Get<AudioSource>( "KickVideo" ).mute );
        Do( "wait 1.5" );
        Assert.False( smooth.enabled );
        Assert.True( Vector3.Distance( ball.position, Host.Find( "KickOut" ).transform.position ) < 0.1f );
    }

    [Fact]
    public void StaffScreenSendsTheVisitorToTheServer()
    {
        int port = FreePort();
        // The server runs on a background thread so it cannot keep the test process alive. The
        // test waits for its "listening on" line before sending anything.
        new Thread( () => FormServer.Main( new[] { "http://127.0.0.1:" + port + "/" } ) ) { IsBackground = true }.Start();
        WaitFor( () => Log.Contains( "listening on" ) );
        OpenScan();
        Do( Enumerable.Repeat( "call IpBeh SecretButt", 5 ).ToArray() );
        Assert.True( Active( "FioCanvas" ) );
        Assert.False( CameraDevice.Instance.IsActive() );
        Do( "call FioCanvas IpButton", "type IpField 127.0.0.1:" + port, "call FioCanvas IpConfirm" );

        Host.Load();
        OpenScan();
        Do( "call IpBeh DebugSecretButt", "call FioCanvas IpButton" );
        Assert.Equal( "127.0.0.1:" + port, Get<InputField>( "IpField" ).text );
        Do( "call FioCanvas IpClose", "select Fio", "type Fio Ivan Petrov", "type Email ivan@example.org", "call FioCanvas StartFio" );
        Assert.False( Active( "Placeholder" ) );
        // The stub WWW posts on a background task, so the result text is polled until it leaves
        // "Sending" rather than checked at once.
        WaitFor( () => Get<Text>( "SendResult" ).text != "Sending" );
        Assert.Equal( "Completed", Get<Text>( "SendResult" ).text );
        Assert.Contains( "name: Ivan Petrov, email: ivan@example.org", Log );
        Do( "call FioCanvas BackPressed" );
        Assert.Equal( "Sending", Get<Text>( "SendResult" ).text );
        Assert.False( Active( "SendPanel" ) );
        Assert.Equal( "", Get<InputField>( "Fio" ).text );
        Do( "call FioCanvas FioClose" );
        Assert.False( Active( "FioCanvas" ) );
        Assert.True( Active( "ScanCanvas" ) );
        Assert.True( CameraDevice.Instance.IsActive() );
    }

    [Fact]
    public void StoreButtonOpensTheLink()
    {
        OpenScan();
        // The stub's OpenURL only prints "Application.OpenURL " followed by the link, so the click
        // is checked by that printed line.
        Assert.Contains( "Application.OpenURL https://files.example/d/placeholder", Said( "call StoreButton MarkClick" ) );
    }

    [Fact]
    public void ScanningIndicatorSpeedEasesToItsTargetInOneSecond()
    {
        OpenScan();
        // Half a second into the one-second ease, Circle0 must be within the 2.4–2.5 band. By 1.1
        // s both circles must hold exactly 3.
        Do( "call Circles set_targetSpeed 3", "wait 0.5" );
        Assert.InRange( Get<Animator>( "Circle0" ).speed, 2.4f, 2.5f );
        Do( "wait 0.6" );
        Assert.Equal( 3f, Get<Animator>( "Circle0" ).speed );
        Assert.Equal( 3f, Get<Animator>( "Circle1" ).speed );
    }

    [Fact]
    public void CameraFocusIsContinuousWhenVuforiaStartsAndOnResume()
    {
        Assert.Equal( CameraDevice.FocusMode.FOCUS_MODE_NORMAL, CameraDevice.Instance.focusMode );
        OpenScan();
        Assert.Equal( CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.focusMode );
        // The stub's SetFocusMode prints "Vuforia: focus mode " followed by the mode. Pause must
        // print no such line, and resume must print the continuous one.
        Assert.DoesNotContain( "focus mode", Said( "pause" ) );
        Assert.Contains( "focus mode FOCUS_MODE_CONTINUOUSAUTO", Said( "resume" ) );
    }

    /// <summary>
    /// Binding to port 0 lets the system pick a free loopback port. The listener is then stopped so
    /// that FormServer can bind to that port.
    /// </summary>
    internal static int FreePort()
    {
        TcpListener listener = new TcpListener( IPAddress.Loopback, 0 );
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
