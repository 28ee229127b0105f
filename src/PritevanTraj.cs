/*
 * Gives a position and rotation along a path through the points transforms, from a segment index
 * and a 0–1 ratio within that segment. Segment seg runs from points[seg] to points[seg + 1], so
 * valid segments are 0 to points.Length - 2. Positions use either straight interpolation or a
 * Catmull-Rom curve.
 */
using UnityEngine;

public class PritevanTraj : MonoBehaviour {

    public Transform[] points;

    public Vector3 PositionOnRaill( int seg, float ratio, PlayMode mode)
    {
        switch( mode)
        {
            // Any mode other than Catmull falls back to linear.
            default:
            case PlayMode.Linear:
                return LinearPosition( seg, ratio );
            case PlayMode.Catmull:
                return CatMullPosition( seg, ratio );
        }
    }

    public Vector3 LinearPosition( int seg, float ratio )
    {
        Vector3 p0 = points[seg].position;
        Vector3 p1 = points[seg + 1].position;
        return Vector3.Lerp( p0, p1, ratio );
    }

    public Vector3 CatMullPosition( int seg, float ratio )
    {
        Vector3 p0, p1, p2, p3;

        // At either end the missing neighbour is replaced by repeating the end point, and the
        // first segment needs at least three points.
        if( seg == 0 )
        {
            p0 = points[seg].position;
            p1 = p0;
            p2 = points[seg + 1].position;
            p3 = points[seg + 2].position;
        }
        else if( seg == points.Length - 2 )
        {
            p0 = points[seg - 1].position;
            p1 = points[seg].position;
            p2 = points[seg + 1].position;
            p3 = p2;
        }
        else
        {
            p0 = points[seg - 1].position;
            p1 = points[seg].position;
            p2 = points[seg + 1].position;
            p3 = points[seg + 2].position;
        }

        float a = ratio * ratio;
        float b = a * ratio;

        // At ratio 1 the p0, p1 and p3 terms cancel and the bracket sums to 2 * p2, so x equals
        // p2.x; at ratio 0 it equals p1.x.
        float x = 0.5f * ((2f * p1.x) + (-p0.x + p2.x) * ratio + ( 2f * p0.x - 5f * p1.x + 4f * p2.x - p3.x ) * a + ( -p0.x + 3f * p1.x - 3f * p2.x + p3.x ) * b );
        float y = 0.5f * ( ( 2f * p1.y ) + ( -p0.y + p2.y ) * ratio + ( 2f * p0.y - 5f * p1.y + 4f * p2.y - p3.y ) * a + ( -p0.y + 3f * p1.y - 3f * p2.y + p3.y ) * b );
        float z = 0.5f * ( ( 2f * p1.z ) + ( -p0.z + p2.z ) * ratio + ( 2f * p0.z - 5f * p1.z + 4f * p2.z - p3.z ) * a + ( -p0.z + 3f * p1.z - 3f * p2.z + p3.z ) * b );

        return new Vector3( x, y, z );
    }

    public Quaternion Orientation( int seg, float ratio)
    {
        Quaternion q1 = points[seg].rotation;
        Quaternion q2 = points[seg + 1].rotation;
        return Quaternion.Lerp( q1, q2, ratio );
    }
}
