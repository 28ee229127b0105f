// Stand-in for Unity's VideoPlayer (UnityEngine.Video): no picture; time advances by deltaTime
// while playing, Stop sets it to 0, and each call prints a line naming the object.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public double time;
        public bool isPlaying { get; private set; }

        public void Play() { Tell( "Play", true ); }
        public void Pause() { Tell( "Pause", false ); }

        public void Stop()
        {
            Tell( "Stop", false );
            time = 0;
        }

        void Tell( string what, bool playing )
        {
            isPlaying = playing;
            Debug.Log( gameObject.name + ": VideoPlayer " + what );
        }

        void Update()
        {
            if( isPlaying ) time += Time.deltaTime;
        }
    }
}
