/*
 * Static vector helpers. They build a vector from a rotation, find a bounding-box center, turn a
 * transform toward a direction with per-axis masking, pick random points on a circle or sphere,
 * get a box collider's world corners, and parse a separated string into a Vector3.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace com.lordazo.DRAROLOR.Utils.Vectors
{
    public class VectorUtils
    {

        static public Vector3 GetVectorWithMagnitude( float magnitude, Quaternion quaternion )
        {
            // Rotates the forward axis, so the result has length magnitude and points where the
            // quaternion faces.
            return quaternion * Vector3.forward * magnitude;
        }

        /// <summary>
        /// Returns the center of the axis-aligned bounding box, not the average of the vertices.
        /// For x values {1, 2, 5} it gives 5 - 4*0.5 = 3. Expects at least one vertex.
        /// </summary>
        static public Vector3 GetVerticesCenterPoint( Vector3[] vertices )
        {
            float xMin = Single.MaxValue;
            float xMax = Single.MinValue;
            float yMin = Single.MaxValue;
            float yMax = Single.MinValue;
            float zMin = Single.MaxValue;
            float zMax = Single.MinValue;

            for ( int i = 0 ; i < vertices.Length ; i++ )
            {
                if ( xMin > vertices[i].x )
                    xMin = vertices[i].x;

                if ( yMin > vertices[i].y )
                    yMin = vertices[i].y;

                if ( zMin > vertices[i].z )
                    zMin = vertices[i].z;

                if ( xMax < vertices[i].x )
                    xMax = vertices[i].x;

                if ( yMax < vertices[i].y )
                    yMax = vertices[i].y;

                if ( zMax < vertices[i].z )
                    zMax = vertices[i].z;
            }

            return new Vector3(xMax - ((xMax - xMin) * 0.5f), yMax - ((yMax - yMin) * 0.5f), zMax - ((zMax - zMin) * 0.5f));
        }

        static public void RotateTowards( Vector3 dir, Transform tr, Vector3 euler, float turningSpeed = 1.0f )
        {
            // A zero direction has no look rotation, so the transform is left unchanged.
            if ( dir == Vector3.zero ) return;

            Quaternion rot = tr.rotation;

            Quaternion toTarget = Quaternion.LookRotation(dir);

            // Eases toward the target by turningSpeed*deltaTime each call. A speed of 0 snaps
            // straight to it.
            if ( turningSpeed != 0 )
            {
                rot = Quaternion.Slerp(rot, toTarget, turningSpeed * Time.deltaTime);
            }
            else
            {
                rot = toTarget;
            }

            Vector3 eulerAngles = rot.eulerAngles;
            // euler works as a per-axis multiplier on the result's Euler angles. For example,
            // (0,1,0) keeps only the yaw and zeroes pitch and roll.
            eulerAngles.x *= euler.x;
            eulerAngles.y *= euler.y;
            eulerAngles.z *= euler.z;

            rot = Quaternion.Euler(eulerAngles);

            tr.rotation = rot;
        }
        
        
        // Get a random 2D vector with the given magnitude
        static public Vector2 RandomOnUnitCircle2(float radius)
        {
            Vector2 v2 = UnityEngine.Random.insideUnitCircle;
            v2.Normalize(); // ignore center
            // The length is radius, except when the sampled point is zero: Normalize then leaves
            // it zero.
            v2 *= radius;
            return v2;
        }
        
        // Get a random vector with the given magnitude in space
        static public Vector3 RandomOnUnitSphere(float radius)
        {
            Vector3 v3 = UnityEngine.Random.insideUnitSphere;
            v3.Normalize(); // ignore center
            v3 *= radius;
            return v3;
        }

        /// <summary>
        /// Scaling value relative to zero point for each axis.
        /// </summary>
        static public Vector3[] GetColliderVertexPositions( GameObject go, float scaleX = 1f, float scaleY = 1f, float scaleZ = 1f )
        {
            // Returns eight world-space corners. If the first Collider is missing or is not a
            // BoxCollider, the result is eight zero vectors.
            Vector3[] verts = new Vector3[8];
            BoxCollider boxCollider = go.GetComponent<Collider>() as BoxCollider;
            if (null == boxCollider) return verts;

            Vector3 center = boxCollider.center;
            // Half-size per axis, multiplied by the given scales. Scaling is about the collider's
            // local center.
            Vector3 extents = new Vector3(boxCollider.size.x * 0.5f * scaleX, boxCollider.size.y * 0.5f * scaleY, boxCollider.size.z * 0.5f * scaleZ);

            for(int i = 0; i < 8; i++)
            {
                Vector3 v = extents;
                // Bits 0, 1 and 2 of i pick the sign on x, y and z. For example, i=0 gives
                // (+,+,+), i=1 gives (-,+,+) and i=6 gives (+,-,-), so each corner appears once.
                v.Scale(new Vector3((i & 1) == 0 ? 1 : -1, (i & 2) == 0 ? 1 : -1, (i & 4) == 0 ? 1 : -1));
                Vector3 p = center + v;
                // TransformPoint also applies the transform's position, rotation and scale.
                verts[i] = go.GetComponent <Collider>().transform.TransformPoint(p);
            }
            return verts;
        }

		/// <summary>
		/// "1.5;2;3" gives (1.5, 2, 3). With fewer than three parts the result is a zero vector.
		/// Parts after the third are ignored. Invariant culture means '.' is the decimal mark, and
		/// a non-numeric part makes float.Parse throw.
		/// </summary>
		static public Vector3 ParseStrToVec3( string str, char separator = ';' )
		{
			var splittedVec = str.Split(separator);
			if (splittedVec.Length < 3)
				return new Vector3();

			return new Vector3(float.Parse(splittedVec[0], CultureInfo.InvariantCulture), float.Parse(splittedVec[1], CultureInfo.InvariantCulture), float.Parse(splittedVec[2], CultureInfo.InvariantCulture));
		}
	}
}
