/*
 * Builds the whole scene in code: root objects are made inactive, children are hung under them,
 * components are added and their fields are wired together. Only at the end are the roots switched
 * on, in list order. A component added under an inactive root gets no Awake until that activation,
 * so every script sees its fields already set when it wakes. Each Load clears the player loop and
 * the root list first, so a second load starts from nothing. Host walks roots to find and print
 * objects.
 */
using System.Collections.Generic;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuforia;

/// <summary>
/// Builds the scene as the Unity scene holds it: objects built inactive, fields set, then all
/// activated at once as a scene load. ScanCanvas and FioCanvas start inactive.
/// </summary>
public static class Scene
{
    /// <summary>Every root object, in scene order.</summary>
    public static readonly List<GameObject> roots = new List<GameObject>();

    public static void Load()
    {
        // Drops every object, timer and shared state from any earlier load, so objects from a
        // previous build no longer get frames.
        PlayerLoop.Clear();
        roots.Clear();

        // Markers lie at height 0, so the camera sits one unit above them.
        GameObject arCamera = Add( "ARCamera", null, new Vector3( 0, 1, 0 ) );
        arCamera.transform.localRotation = Quaternion.Euler( 90, 0, 0 );
        Camera camera = arCamera.AddComponent<Camera>();
        SmoothTransform smooth = arCamera.AddComponent<SmoothTransform>();
        // Disabled: on activation it gets Awake but no OnEnable, Start or Update until something
        // enables it.
        smooth.enabled = false;
        smooth.camera = arCamera.transform;

        MainCanvasScript main = Add( "MainCanvas", null ).AddComponent<MainCanvasScript>();
        IpBeh ipBeh = Add( "IpBeh", null ).AddComponent<IpBeh>();
        VuforiaTrack track = Add( "VuforiaTrack", null ).AddComponent<VuforiaTrack>();

        // The intro: a slider of four pages with Next and Back buttons.
        GameObject start = CanvasRoot( "StartCanvas" );
        // LastMember sits on the StartCanvas root and is the listener wired to the slider below.
        LastMember last = start.AddComponent<LastMember>();
        GameObject sliderObject = Ui( "Slider", start );
        ((RectTransform)sliderObject.transform).rect = ((RectTransform)start.transform).rect;
        CustomSlider slider = sliderObject.AddComponent<CustomSlider>();
        sliderObject.AddComponent<CanvasGroup>();
        // The slider's rectangle was copied from the canvas, so hits are tested over the whole
        // screen.
        slider.hitTestObject = (RectTransform)sliderObject.transform;
        // These arrays replace the empty ones that AddComponent put in; pages and dots share
        // indices 0 to 3.
        slider.pages = new RectTransform[4];
        slider.dots = new Toggle[4];
        for( int i = 0; i < 4; i++ ) slider.pages[i] = (RectTransform)Ui( "Page" + i, sliderObject ).transform;
        for( int i = 0; i < 4; i++ ) slider.dots[i] = Ui( "Dot" + i, sliderObject ).AddComponent<Toggle>();
        // Listeners run in the order added: CheckIndex first, then ButtonFade for 1, 2 and 3.
        slider.OnUpdate.AddListener( last.CheckIndex );
        slider.OnUpdate.AddListener( () => last.ButtonFade( 1 ) );
        slider.OnUpdate.AddListener( () => last.ButtonFade( 2 ) );
        slider.OnUpdate.AddListener( () => last.ButtonFade( 3 ) );
        // When the slider finishes hiding, MainCanvasScript opens the first scan.
        slider.OnEndHide.AddListener( main.FirstScanOpen );
        Image girl = Ui( "Girl", start ).AddComponent<Image>();
        // The Girl image starts at alpha 0.2, which show prints as "alpha 0.2".
        girl.color = new Color( 1, 1, 1, 0.2f );
        GameObject hint = Ui( "Hint", start );
        hint.AddComponent<CanvasGroup>();
        hint.AddComponent<SliderWatcher>().slider = slider;
        GameObject buttons = Ui( "Buttons", start );
        CanvasGroup buttonsGroup = buttons.AddComponent<CanvasGroup>();
        buttons.AddComponent<SmartBlockTuches>();
        GameObject next = Ui( "NextButton", buttons );
        Label( next, "Далее" );
        // BackButton gets no listener here and only exists to be found by name.
        Ui( "BackButton", buttons ).AddComponent<Button>();
        last.nextBt = next.AddComponent<Button>();
        last.cstSLD = slider;
        last.buttontGroup = buttonsGroup;
        last.girl = girl;

        // Scanning: the indicator, the hint at the bottom and two buttons.
        GameObject scan = CanvasRoot( "ScanCanvas" );
        GameObject circles = Ui( "Circles", scan );
        CameraScanningIndicatorController indicator = circles.AddComponent<CameraScanningIndicatorController>();
        // The indicator drives exactly two circle animators.
        indicator.animators = new[] { Ui( "Circle0", circles ).AddComponent<Animator>(), Ui( "Circle1", circles ).AddComponent<Animator>() };
        GameObject bottomRamp = Ui( "BottomRamp", scan );
        Label( bottomRamp, "Наведите камеру на метку" );
        // SecretButton has no listener wired here.
        Ui( "SecretButton", scan ).AddComponent<Button>();
        GameObject store = Ui( "StoreButton", scan );
        store.AddComponent<Button>();
        store.AddComponent<StoreMarkButt>();

        // The staff screen.
        GameObject fioCanvas = CanvasRoot( "FioCanvas" );
        FioCanvasScripts fioScripts = fioCanvas.AddComponent<FioCanvasScripts>();
        GameObject fioPanel = Ui( "FioPanel", fioCanvas );
        GameObject fio = Ui( "Fio", fioPanel );
        fioScripts.fio = fio.AddComponent<InputField>();
        // The placeholder Text ("ФИО") is handed to EditFieldPref as its placeH.
        fio.AddComponent<EditFieldPref>().placeH = Label( Ui( "Placeholder", fio ), "ФИО" );
        fioScripts.email = Ui( "Email", fioPanel ).AddComponent<InputField>();
        GameObject ipPanel = Ui( "IpPanel", fioCanvas );
        // Deactivating a child while its root is still inactive changes nothing in the hierarchy,
        // so no messages are sent. When FioCanvas later turns on, activation skips children whose
        // activeSelf is false, so this panel stays off.
        ipPanel.SetActive( false );
        fioScripts.ipField = Ui( "IpField", ipPanel ).AddComponent<InputField>();
        GameObject sendPanel = Ui( "SendPanel", fioCanvas );
        sendPanel.SetActive( false );
        fioScripts.sendResult = Label( Ui( "SendResult", sendPanel ), "Sending" );
        GameObject backButt = Ui( "BackButt", sendPanel );
        backButt.AddComponent<Button>();
        // BackButt stays off even after SendPanel is shown, because it is itself inactive.
        backButt.SetActive( false );
        fioScripts.fioPanel = fioPanel;
        fioScripts.ipPanel = ipPanel;
        fioScripts.sendPanel = sendPanel;
        fioScripts.backButt = backButt;

        // The markers and what each shows.
        GameObject content = Add( "VuforiaContent", null );
        GameObject roboHand = Marker( "RoboHand", content, 0 );
        GameObject robot = Model( "Robot", roboHand, Vector3.zero );
        robot.AddComponent<Animator>();
        RoboAmitaion robo = robot.AddComponent<RoboAmitaion>();
        GameObject hand = Add( "Hand", roboHand, new Vector3( 0, 0.1f, 0 ) );
        RoboHandIK handIK = hand.AddComponent<RoboHandIK>();
        FABRIK fabrik = hand.AddComponent<FABRIK>();
        // Shar, InMarker and OutMarker sit at the hand's height of 0.1, at x 0.15, 0.3 and 0.05.
        handIK.mShar = Add( "Shar", roboHand, new Vector3( 0.15f, 0.1f, 0 ) );
        handIK.inMarker = Add( "InMarker", roboHand, new Vector3( 0.3f, 0.1f, 0 ) );
        handIK.outMarker = Add( "OutMarker", roboHand, new Vector3( 0.05f, 0.1f, 0 ) );
        handIK.RobotMarker = roboHand;
        fabrik.solver.target = handIK.mShar.transform;
        // A weight of 0 means the IK starts with no pull towards Shar; show prints it as "IK
        // weight 0".
        fabrik.solver.IKPositionWeight = 0;
        robo.handIK = handIK;
        robo.arCamera = camera;
        GameObject handLight = Add( "HandLight", roboHand );
        // HandLight starts inactive; VuforiaTrack gets it below as handLight.
        handLight.SetActive( false );

        VideoPlayer urgant = Video( "UrgantVideo", Marker( "EnterUrgant", content, 1 ) );

        GameObject draveza = Marker( "BigDataDraveza", content, 2 );
        VideoPlayer dravezaVideo = Video( "DravezaVideo", draveza );
        // Sound plays from the same object as the Draveza video.
        dravezaVideo.gameObject.AddComponent<AudioSource>();
        NewKokorBall kokor = dravezaVideo.gameObject.AddComponent<NewKokorBall>();
        kokor.dravezaFade = Model( "DravezaFade", draveza, Vector3.zero ).AddComponent<Animator>();
        kokor.mover = Model( "Ball", draveza, Vector3.zero ).AddComponent<DravezaMover>();
        GameObject path = Add( "Path", draveza );
        PritevanTraj traj = path.AddComponent<PritevanTraj>();
        // The ball's path runs through four points, ending 0.5 up, the same height as TargetPos.
        traj.points = new[] { Point( "Point0", path, 0, 0, 0 ), Point( "Point1", path, 0.2f, 0.2f, 0 ), Point( "Point2", path, 0.1f, 0.4f, 0.1f ), Point( "Point3", path, 0, 0.5f, 0 ) };
        kokor.mover.path = traj;
        kokor.mover.mode = PlayMode.Catmull;
        kokor.mover.startBall = Add( "StartBall", draveza ).transform;
        // TargetPos is 0.5 above the marker, and OutPos is also one unit off to the side.
        kokor.targetPos = Add( "TargetPos", draveza, new Vector3( 0, 0.5f, 0 ) ).transform;
        kokor.outPos = Add( "OutPos", draveza, new Vector3( 1, 0.5f, 0 ) ).transform;
        GameObject ballCanvas = Ui( "BallCanvas", draveza );
        ballCanvas.AddComponent<Canvas>();
        ballCanvas.AddComponent<Animator>();
        ballCanvas.AddComponent<AudioSource>();
        // BallCanvas carries a Canvas, an Animator, a sound and the info script that NewKokorBall
        // drives.
        kokor.ballCanvas = ballCanvas.AddComponent<BallCanvasInfo>();

        GameObject laba = Model( "LabaModel", Marker( "Laba", content, 3 ), Vector3.zero );
        laba.AddComponent<Animator>();
        laba.AddComponent<LabaAnimation>();
        GameObject ufo = Model( "Ufo", Marker( "AlienBlock", content, 4 ), Vector3.zero );
        ufo.AddComponent<Animator>();
        ufo.AddComponent<AudioSource>();
        ufo.AddComponent<UFOAnimScript>();
        GameObject kovsh = Marker( "Kovsh", content, 5 );
        GameObject kovshModel = Model( "KovshModel", kovsh, Vector3.zero );
        kovshModel.AddComponent<Animator>();
        kovshModel.AddComponent<KovshAnima>();
        VideoPlayer kovshVideo = Video( "KovshVideo", kovsh );

        // The kick video: the ball flies to a point just below the camera, held there 3 s.
        GameObject kick = Add( "KickVideo", null, new Vector3( 0, 0, 2 ) );
        kick.AddComponent<VideoPlayer>();
        kick.AddComponent<AudioSource>();
        PritevanKickAnim kickAnim = kick.AddComponent<PritevanKickAnim>();
        kickAnim.ball = Model( "KickBall", kick, Vector3.zero );
        kickAnim.target = Add( "KickTarget", kick, new Vector3( 0, 0.8f, -1.8f ) );
        kickAnim.startPos = Add( "KickStart", kick );
        // KickOut lands at world (0, 0.5, 5), behind the kick video's position.
        kickAnim.outPosition = Add( "KickOut", kick, new Vector3( 0, 0.5f, 3 ) );
        // SmoothTransform follows KickTarget's transform.
        smooth.target = kickAnim.target.transform;

        // Each canvas root got its Canvas from CanvasRoot, so these lookups find it.
        main.startCanvas = start.GetComponent<Canvas>();
        main.scanCanvas = scan.GetComponent<Canvas>();
        main.fioCanvas = fioCanvas.GetComponent<Canvas>();
        ipBeh.fioCanvas = main.fioCanvas;
        last.vufConten = content;
        track.circles = circles;
        track.handLight = handLight;
        track.botomRamp = bottomRamp;
        // The order is Urgant, Draveza, then Kovsh.
        track.Videos = new[] { urgant, dravezaVideo, kovshVideo };

        // Activation goes in root order, so ARCamera's scripts wake first. Every field is already
        // set by this point, and ScanCanvas and FioCanvas stay inactive.
        foreach( GameObject root in roots )
            if( root != scan && root != fioCanvas ) root.SetActive( true );
    }

    static GameObject Add( string name, GameObject parent, Vector3 at = default( Vector3 ), bool ui = false )
    {
        // UI objects are made with a RectTransform as their transform, which the casts above rely
        // on.
        GameObject go = ui ? new GameObject( name, typeof( RectTransform ) ) : new GameObject( name );
        // A root is made inactive at once, so components added to it or to its children send no
        // Awake before the final activation.
        if( parent == null )
        {
            go.SetActive( false );
            roots.Add( go );
        }
        else go.transform.SetParent( parent.transform, false );
        // Set after parenting, so "at" is relative to the parent.
        go.transform.localPosition = at;
        return go;
    }

    static GameObject Ui( string name, GameObject parent ) { return Add( name, parent, Vector3.zero, true ); }

    /// <summary>A screen-space canvas: screen pixels are its world units.</summary>
    static GameObject CanvasRoot( string name )
    {
        // Centred on the screen, with a rectangle from minus half to plus half the size: on a 1080
        // by 1920 screen the root sits at (540, 960) and the rectangle is (-540, -960, 1080,
        // 1920).
        GameObject go = Add( name, null, new Vector3( Screen.width / 2f, Screen.height / 2f, 0 ), true );
        ((RectTransform)go.transform).rect = new Rect( -Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height );
        go.AddComponent<Canvas>();
        return go;
    }

    static Text Label( GameObject go, string text )
    {
        Text label = go.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Marker( string name, GameObject content, float x )
    {
        GameObject marker = Add( name, content, new Vector3( x, 0, 0 ) );
        // The trackable's name equals the object name, so "track RoboHand" finds both.
        marker.AddComponent<TrackableBehaviour>().TrackableName = name;
        marker.AddComponent<DefaultTrackableEventHandler>();
        return marker;
    }

    static GameObject Model( string name, GameObject parent, Vector3 at )
    {
        GameObject go = Add( name, parent, at );
        // The Renderer is what makes show print "visible" while it is enabled.
        go.AddComponent<Renderer>();
        return go;
    }

    static VideoPlayer Video( string name, GameObject marker )
    {
        GameObject go = Model( name, marker, Vector3.zero );
        // Each video object is also a model with an Animator, so show prints "visible" and the
        // video time.
        go.AddComponent<Animator>();
        return go.AddComponent<VideoPlayer>();
    }

    static Transform Point( string name, GameObject path, float x, float y, float z )
    {
        return Add( name, path, new Vector3( x, y, z ) ).transform;
    }
}
