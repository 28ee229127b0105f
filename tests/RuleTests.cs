/*
 * Loads the scene afresh for each test through SceneTest, drives it with the same text commands a
 * user would type (touches, waits, calls, tracking, moves), then checks components fetched by
 * object name. Each test runs one rule end to end. Do runs the queued commands and returns once
 * the closing null is reached. Tests run one at a time because the assembly turns off parallel
 * runs, and every test gets its own PlayerPrefs file.
 */
using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, each through the scene's own objects.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void PathMeetsItsPointsAndJoinsSegmentsLinearlyAndCatmullRom()
    {
        PritevanTraj path = Get<PritevanTraj>( "Path" );
        Vector3[] p = path.points.Select( t => t.position ).ToArray();
        // In Linear mode, t = 0.25 on segment 1 lies a quarter of the way from point 1 to point 2.
        Near( Vector3.Lerp( p[1], p[2], 0.25f ), path.PositionOnRaill( 1, 0.25f, PlayMode.Linear ) );
        // Segments 0 to 2 join points 0 to 3, so every segment must start and end exactly on its
        // points.
        for( int seg = 0; seg < 3; seg++ )
        {
            Near( p[seg], path.PositionOnRaill( seg, 0, PlayMode.Catmull ) );
            Near( p[seg + 1], path.PositionOnRaill( seg, 1, PlayMode.Catmull ) );
        }
        // The midpoint of a segment weighs its neighbours; at the ends the end point stands in for the missing one.
        Near( (-1 * p[0] + 9 * p[1] + 9 * p[2] - p[3]) / 16, path.PositionOnRaill( 1, 0.5f, PlayMode.Catmull ) );
        // On segment 0 there is no point before p[0], so p[0] takes its place and the −1 and 9
        // weights fold into 8·p[0].
        Near( (8 * p[0] + 9 * p[1] - p[2]) / 16, path.PositionOnRaill( 0, 0.5f, PlayMode.Catmull ) );
        Near( (-1 * p[1] + 9 * p[2] + 8 * p[3]) / 16, path.PositionOnRaill( 2, 0.5f, PlayMode.Catmull ) );
    }

    [Fact]
    public void MoverRestartsFromTheStartAndFinishesThePathOnceCallingBack()
    {
        DravezaMover ball = Get<DravezaMover>( "Ball" );
        int calls = 0;
        // One empty frame first, so the callback and play start from a settled scene.
        Do();
        ball.comp = () => calls++;
        ball.StartPlay();
        Do( "wait 1" );
        ball.StopPlay();
        // StopPlay puts the ball back exactly on startBall, not where it stopped after a second of
        // play.
        Assert.Equal( ball.startBall.position, ball.transform.position );
        ball.StartPlay();
        Do();
        Assert.True( Vector3.Distance( ball.startBall.position, ball.transform.position ) < 0.01f );
        // Together with the 0.3 s below, this brackets the path's end between 7.3 and 7.6 s after
        // play starts.
        Do( "wait 7.3" );
        Assert.Equal( 0, calls );
        Do( "wait 0.3" );
        Assert.Equal( 1, calls );
        Vector3 end = ball.transform.position;
        Assert.True( Vector3.Distance( end, ball.path.points[3].position ) < 0.01f );
        // A further second brings no second callback and no movement, so the path finishes once
        // and the ball stays at points[3].
        Do( "wait 1" );
        Assert.Equal( 1, calls );
        Assert.Equal( end, ball.transform.position );
    }

    [Fact]
    public void SliderSpringsRoundASlowDragAndFollowAFlick()
    {
        CustomSlider slider = Get<CustomSlider>( "Slider" );
        // 31 touches step from x = 900 to 600 in 10 px steps, a 300 px drag. A pageIndex of
        // 300/1080 means one page spans 1080 px.
        Do( Enumerable.Range( 0, 31 ).Select( i => "touch " + (900 - 10 * i) + " 1000" ).ToArray() );
        Assert.Equal( 300f / 1080, slider.pageIndex, 4 );
        // A slow drag under a page springs back to page 0 on release.
        Do( "release", "wait 0.5" );
        Assert.Equal( 0f, slider.pageIndex );
        // 200 px in a single frame is still under a page, yet it counts as a flick and carries on
        // to page 1.
        Do( "touch 900 1000", "touch 700 1000", "release", "wait 0.5" );
        Assert.Equal( 1f, slider.pageIndex );
    }

    [Fact]
    public void SliderMagnetGoesToAPageWithinItsLocks()
    {
        CustomSlider slider = Get<CustomSlider>( "Slider" );
        Do( "call Slider gotoPage 2", "wait 0.5" );
        Assert.Equal( 2f, slider.pageIndex );
        // lockMaxPage 1 caps a request for page 3 at page 1.
        Do( "call Slider lockMaxPage 1", "call Slider gotoPage 3", "wait 0.5" );
        Assert.Equal( 1f, slider.pageIndex );
        // unlockAllPages clears the cap; lockMinPage 2 then lifts a request for page 0 up to page
        // 2.
        Do( "call Slider unlockAllPages", "call Slider lockMinPage 2", "call Slider gotoPage 0", "wait 0.5" );
        Assert.Equal( 2f, slider.pageIndex );
    }

    [Fact]
    public void SliderBackStepsAPageOrQuitsOnTheFirst()
    {
        Do( "call Slider gotoPageImmediately 2", "call Slider previewPageOrExit", "wait 0.5" );
        Assert.Equal( 1f, Get<CustomSlider>( "Slider" ).pageIndex );
        Assert.False( Application.quitRequested );
        // On page 0 there is no previous page, so the call asks the application to quit.
        Do( "call Slider gotoPageImmediately 0", "call Slider previewPageOrExit" );
        Assert.True( Application.quitRequested );
    }

    [Fact]
    public void DraggingPastTheLastPageFadesTheSliderOutIntoScanning()
    {
        // From the last page, the finger drags 540 px, half of a 1080 px page, past the end, and
        // the alpha reads 0.5.
        Do( "call Slider gotoPageImmediately 3", "wait 0.2", "touch 900 1000", "touch 360 1000", "touch 360 1000" );
        Assert.Equal( 0.5f, Get<CanvasGroup>( "Slider" ).alpha );
        Do( "release", "wait 1" );
        Assert.False( Active( "Slider" ) );
        Assert.True( Active( "ScanCanvas" ) );
    }

    [Fact]
    public void LerpFpsDeltaMakesUpForFramesLongerThanTheFixedStep()
    {
        // The expected values equal 0.5 − 0.5^k, with k = (1/60)/dt, for k = 1, 2 and 4. At 1/90,
        // k = 1.5, and 0.125 sits midway between the k = 1 and k = 2 values.
        Assert.Equal( 0f, CustomSlider.getLerpFPSDelta( 0.5f, 1f / 60 ) );
        Assert.Equal( 0.25f, CustomSlider.getLerpFPSDelta( 0.5f, 1f / 120 ), 4 );
        Assert.Equal( 0.125f, CustomSlider.getLerpFPSDelta( 0.5f, 1f / 90 ), 4 );
        Assert.Equal( 0.4375f, CustomSlider.getLerpFPSDelta( 0.5f, 1f / 240 ), 4 );
    }

    [Fact]
    public void HintFadesInRampsAndOutOverItsPageRange()
    {
        SliderWatcher watcher = Get<SliderWatcher>( "Hint" );
        CustomSlider slider = Get<CustomSlider>( "Slider" );
        CanvasGroup hint = Get<CanvasGroup>( "Hint" );
        watcher.minPageIndex = 0;
        watcher.centerPageIndex = 0.5f;
        watcher.centerPageIndex2 = 1.5f;
        watcher.maxPageIndex = 2;
        // The slider is off so that the page indexes set below are not overwritten.
        slider.enabled = false;
        // The alpha ramps from 0 at min to 1 at center (0.125/0.5 = 0.25), stays 1 up to center2,
        // then falls to 0 at max ((2 − 1.625)/0.5 = 0.75).
        foreach( float[] pageAndAlpha in new[] { new[] { 0.125f, 0.25f }, new[] { 1f, 1f }, new[] { 1.625f, 0.75f }, new[] { 2f, 0f } } )
        {
            slider.pageIndex = pageAndAlpha[0];
            Do();
            Assert.Equal( pageAndAlpha[1], hint.alpha, 4 );
        }
        Assert.False( hint.blocksRaycasts );
        // With min above max, the watcher raises maxPageIndex to 3 and the hint stays hidden.
        watcher.minPageIndex = 3;
        slider.pageIndex = 3;
        Do();
        Assert.Equal( 3f, watcher.maxPageIndex );
        Assert.Equal( 0f, hint.alpha );
    }

    [Fact]
    public void ButtonsLockWhileAFingerOrTheEditorMouseDragsAndUnlockAfterRelease()
    {
        CanvasGroup buttons = Get<CanvasGroup>( "Buttons" );
        foreach( bool editor in new[] { false, true } )
        {
            Application.isEditor = editor;
            // A 5 px move does not yet count as a drag; the 20 px total below does.
            Do( "touch 500 100", "touch 505 100" );
            Assert.True( buttons.interactable );
            Do( "touch 520 100" );
            Assert.False( buttons.interactable );
            // After release the lock holds for more than 0.05 s but less than 0.15 s.
            Do( "release", "wait 0.05" );
            Assert.False( buttons.interactable );
            Do( "wait 0.1" );
            Assert.True( buttons.interactable );
        }
    }

    [Fact]
    public void SecretTapsCountOnlyWithinThreeSecondsOfTheLast()
    {
        // The fifth tap comes more than 3 s after the fourth, so the count starts over and the
        // form stays closed.
        Do( "call IpBeh SecretButt", "call IpBeh SecretButt", "call IpBeh SecretButt", "call IpBeh SecretButt", "wait 3.1", "call IpBeh SecretButt" );
        Assert.False( Active( "FioCanvas" ) );
        Do( "wait 3.1" );
        // Five taps 2.5 s apart all fall within the window and open the form.
        Do( Enumerable.Repeat( new[] { "call IpBeh SecretButt", "wait 2.5" }, 5 ).SelectMany( l => l ).ToArray() );
        Assert.True( Active( "FioCanvas" ) );
    }

    [Fact]
    public void KovshCountdownRestartsWhenLostAndShowsOncePerTracking()
    {
        OpenScan();
        // Losing the target restarts the countdown: 2.9 s after re-tracking only "Lost" has fired,
        // though 4.9 s have passed in all.
        Do( "track Kovsh", "wait 2", "lose Kovsh", "track Kovsh", "wait 2.9" );
        Animator kovsh = Get<Animator>( "KovshModel" );
        Assert.Equal( new[] { "Lost" }, kovsh.triggers );
        // At 4.9 s of unbroken tracking "Show" fires, once.
        Do( "wait 2" );
        Assert.Equal( new[] { "Lost", "Show" }, kovsh.triggers );
    }

    [Fact]
    public void BallCanvasEndsOnlyOnAStartAfterItsEndAndLossClearsIt()
    {
        BallCanvasInfo info = Get<BallCanvasInfo>( "BallCanvas" );
        AudioSource sound = Get<AudioSource>( "BallCanvas" );
        Do( "call BallCanvas AnimStart" );
        Assert.True( sound.isPlaying );
        // AnimEnd alone does not set ended; only the AnimStart that follows it does.
        Do( "call BallCanvas AnimEnd" );
        Assert.False( info.ended );
        Do( "call BallCanvas AnimStart" );
        Assert.True( info.ended );
        // TrackLost clears ended and stops the sound, so the next AnimStart plays anew without
        // ending.
        Do( "call BallCanvas TrackLost" );
        Assert.False( info.ended );
        Assert.False( sound.isPlaying );
        Do( "call BallCanvas AnimStart" );
        Assert.False( info.ended );
        Assert.True( sound.isPlaying );
    }

    [Fact]
    public void SmoothTransformHoldsItsTargetHalfwayOrLagsBehindIt()
    {
        SmoothTransform smooth = Get<SmoothTransform>( "ARCamera" );
        Transform target = Host.Find( "KickTarget" ).transform;
        Vector3 anchor = target.position;
        Vector3 start = smooth.transform.position;
        smooth.enabled = true;
        // The target is held 0.1 along x from its anchor, half of the camera's 0.2.
        Do( "move ARCamera 0.2 1 0" );
        Near( anchor + new Vector3( 0.1f, 0, 0 ), target.position );
        // Disabling puts the target straight back on its anchor.
        smooth.enabled = false;
        Assert.Equal( anchor, target.position );
        smooth.camera = null;
        smooth.rotation = false;
        smooth.enabled = true;
        // Two frames leave the object three quarters of the way from start to anchor, as halving
        // the gap twice would.
        Do();
        Do();
        Near( Vector3.Lerp( start, anchor, 0.75f ), smooth.transform.position );
    }

    [Fact]
    public void HandReachesOnlyWhenTheCameraLooksDownAndTheTargetIsInItsBand()
    {
        OpenScan();
        FABRIK ik = Get<FABRIK>( "Hand" );
        Do( "track RoboHand", "wait 3.5" );
        float weight = ik.solver.IKPositionWeight;
        // Pitching the camera 60° lowers the reach weight; at 90° it looks straight down.
        Do( "move ARCamera 0 1 0 60 0 0" );
        Assert.True( ik.solver.IKPositionWeight < weight );
        Do( "move ARCamera 0 1 0 90 0 0", "wait 0.5" );
        weight = ik.solver.IKPositionWeight;
        // Shar at 0.4 lies beyond the band and at 0.02 short of it; each case lowers the weight.
        Do( "move Shar 0.4 0.1 0" );
        Assert.True( ik.solver.IKPositionWeight < weight );
        Do( "move Shar 0.02 0.1 0" );
        Assert.True( ik.solver.IKPositionWeight < weight );
    }

    [Fact]
    public void StaffFormReportsAnErrorWithNoAddressOrNoServer()
    {
        // With no address stored, sending fails at once and the back button shows.
        Do( "call IpBeh DebugSecretButt", "type Fio Ivan", "call FioCanvas StartFio" );
        Assert.Equal( "Error", Get<Text>( "SendResult" ).text );
        Assert.True( Active( "BackButt" ) );
        Do( "call FioCanvas BackPressed", "call FioCanvas IpButton", "type IpField 127.0.0.1:" + JobTests.FreePort(), "call FioCanvas IpConfirm", "call FioCanvas StartFio" );
        // WaitFor runs real-time frames for up to about 5 s (250 × 20 ms) until the reply leaves
        // "Sending".
        WaitFor( () => Get<Text>( "SendResult" ).text != "Sending" );
        Assert.Equal( "Error", Get<Text>( "SendResult" ).text );
    }

    [Fact]
    public void UnknownScreenNameOnlyLogs()
    {
        // Said returns only the console output from this call. "Fio" is not an accepted screen
        // name, so the call only logs it.
        Assert.Contains( "Неверная строка в параметре OpenScreen:Fio", Said( "call MainCanvas OpenScreen Fio" ) );
        Assert.False( Active( "FioCanvas" ) );
    }
}
