// Stand-in for Unity's math types (UnityEngine): Vector2, Vector3, Quaternion, Mathf, Color, Rect,
// with Unity's meaning (left-handed space, degrees, Euler angles applied Z, then X, then Y).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Only these overloads exist in this stub; Unity's Mathf also has a float Min and params
    /// versions of Min and Max.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2( float x, float y ) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
        public float magnitude { get { return (float)Math.Sqrt( x * x + y * y ); } }
        public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
        public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
        public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
        public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
        public static Vector3 right { get { return new Vector3( 1, 0, 0 ); } }
        public static Vector3 up { get { return new Vector3( 0, 1, 0 ); } }
        public static Vector3 forward { get { return new Vector3( 0, 0, 1 ); } }
        public float magnitude { get { return (float)Math.Sqrt( Dot( this, this ) ); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
        public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
        public static Vector3 operator -( Vector3 a ) { return new Vector3( -a.x, -a.y, -a.z ); }
        public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
        public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
        public static Vector3 operator /( Vector3 a, float d ) { return new Vector3( a.x / d, a.y / d, a.z / d ); }

        public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }
        public static Vector3 Scale( Vector3 a, Vector3 b ) { return new Vector3( a.x * b.x, a.y * b.y, a.z * b.z ); }
        public static float Distance( Vector3 a, Vector3 b ) { return (a - b).magnitude; }
        public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { return a + (b - a) * Mathf.Clamp01( t ); }

        /// <summary>
        /// A zero-length vector normalizes to zero in this stub, so the dot product is 0 and the
        /// angle comes out as 90 degrees. Unity's Vector3.Angle returns 0 when either vector is
        /// near zero length.
        /// </summary>
        public static float Angle( Vector3 from, Vector3 to )
        {
            float d = Mathf.Clamp( Dot( from.normalized, to.normalized ), -1f, 1f );
            return (float)(Math.Acos( d ) * 180.0 / Math.PI);
        }

        public override string ToString()
        {
            return string.Format( CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z );
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion( 0, 0, 0, 1 ); } }

        public static Quaternion operator *( Quaternion a, Quaternion b )
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z );
        }

        public static Vector3 operator *( Quaternion q, Vector3 v )
        {
            Vector3 u = new Vector3( q.x, q.y, q.z );
            Vector3 t = 2f * Vector3.Cross( u, v );
            return v + q.w * t + Vector3.Cross( u, t );
        }

        public static Quaternion Inverse( Quaternion q ) { return new Quaternion( -q.x, -q.y, -q.z, q.w ); }
        public static float Dot( Quaternion a, Quaternion b ) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static Quaternion AngleAxis( float angle, Vector3 axis )
        {
            double half = angle * Math.PI / 360.0;
            Vector3 n = axis.normalized * (float)Math.Sin( half );
            return new Quaternion( n.x, n.y, n.z, (float)Math.Cos( half ) );
        }

        public static Quaternion Euler( float x, float y, float z )
        {
            return AngleAxis( y, Vector3.up ) * AngleAxis( x, Vector3.right ) * AngleAxis( z, Vector3.forward );
        }

        public static Quaternion Lerp( Quaternion a, Quaternion b, float t )
        {
            t = Mathf.Clamp01( t );
            float s = Dot( a, b ) < 0 ? -1f : 1f;
            return Normalize( new Quaternion( a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t ) );
        }

        public static Quaternion Slerp( Quaternion a, Quaternion b, float t )
        {
            t = Mathf.Clamp01( t );
            float d = Dot( a, b );
            if( d < 0 )
            {
                b = new Quaternion( -b.x, -b.y, -b.z, -b.w );
                d = -d;
            }
            if( d > 0.9995f ) return Lerp( a, b, t );
            double angle = Math.Acos( d );
            float wa = (float)(Math.Sin( (1 - t) * angle ) / Math.Sin( angle ));
            float wb = (float)(Math.Sin( t * angle ) / Math.Sin( angle ));
            return Normalize( new Quaternion( wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w ) );
        }

        static Quaternion Normalize( Quaternion q )
        {
            float m = (float)Math.Sqrt( Dot( q, q ) );
            return m < 1e-6f ? identity : new Quaternion( q.x / m, q.y / m, q.z / m, q.w / m );
        }
    }

    public static class Mathf
    {
        public static float Abs( float f ) { return Math.Abs( f ); }
        public static float Max( float a, float b ) { return Math.Max( a, b ); }
        public static int Max( int a, int b ) { return Math.Max( a, b ); }
        public static int Min( int a, int b ) { return Math.Min( a, b ); }
        public static float Clamp( float value, float min, float max ) { return value < min ? min : value > max ? max : value; }
        public static int Clamp( int value, int min, int max ) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01( float value ) { return Clamp( value, 0f, 1f ); }
        public static float Lerp( float a, float b, float t ) { return a + (b - a) * Clamp01( t ); }
        public static float Floor( float f ) { return (float)Math.Floor( f ); }
        /// <summary>Halves round to the even neighbour, as in Unity.</summary>
        public static float Round( float f ) { return (float)Math.Round( f ); }
        public static int RoundToInt( float f ) { return (int)Math.Round( f ); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color( 1, 1, 1, 1 ); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains( Vector2 p ) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
    }
}
