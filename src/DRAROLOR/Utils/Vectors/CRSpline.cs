/*
 * Catmull-Rom spline over a copied point array, with a normalized t in [0,1] split evenly across
 * pts.Length-3 sections of four consecutive points each. Interp gives the position on that cubic,
 * Velocity gives its derivative, and GizmoDraw draws both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace com.lordazo.DRAROLOR.Utils.Vectors
{
	[System.Serializable]
	public class CRSpline : IInterpolator
	{
		public Vector3[] pts;
		
		/// <summary>
		/// Copies the points, so later changes to the caller's array do not move the spline.
		/// </summary>
		public CRSpline( params Vector3[] pts )
		{
			this.pts = new Vector3[pts.Length];
			System.Array.Copy( pts, this.pts,pts.Length );
		}

		public CRSpline( IList<Vector3> ptsList )
		{
			pts = new Vector3[ptsList.Count];
			for (int i = 0; i < ptsList.Count ; i++)
			{
				pts[i] = ptsList[i];
			}
		}
		
		/// <summary>
		/// The curve runs from pts[1] to pts[Length-2]. Start and End set the outer control points,
		/// which shape the ends but do not lie on the curve.
		/// </summary>
		public Vector3 Start
		{
			get { return pts[0]; }
			set { pts[0] = value; }
		}
		
		public Vector3 End
		{
			get { return pts[pts.Length-1]; }
			set { pts[pts.Length-1] = value; }
		}

		public Vector3 Interp( float t ) {
			// Needs at least four points. With 6 points there are 3 sections: t=0.5 gives curPt 1
			// and u 0.5, using pts[1..4]. t=1 is clamped to curPt 2 with u 1.
			int numSections = pts.Length-3;
			int curPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections-1);
			float u = t * (float)numSections - (float)curPt;

			Vector3 a = pts[curPt];
			Vector3 b = pts[curPt+1];
			Vector3 c = pts[curPt+2];
			Vector3 d = pts[curPt+3];
			
			return 0.5f * ( 
				   ( -a + 3f * b - 3f * c + d ) * (u * u * u) 
				   + (2f * a - 5f * b + 4f * c - d ) * (u * u)
				   + ( -a + c ) * u
				   + 2f * b
			   );
		}

		/// <summary>
		/// Derivative with respect to the section parameter u, not t, so it is not multiplied by
		/// the section count.
		/// </summary>
		public Vector3 Velocity( float t ) {
			
			int numSections = pts.Length-3;
			int curPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections-1);
			float u = t * (float)numSections - (float)curPt;

			Vector3 a = pts[curPt];
			Vector3 b = pts[curPt+1];
			Vector3 c = pts[curPt+2];
			Vector3 d = pts[curPt+3];
			
			return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u) 
			       + (2f * a - 5f * b + 4f * c - d) * u 
			       + .5f * c - .5f * a;

		}

		public void GizmoDraw( float t ) 
		{
			Gizmos.color = Color.white;
			Vector3 from = Interp( 0f );
			// Approximates the whole curve with 20 straight segments.
			for( int i = 1; i <= 20; i++ ) {
				float pct = (float)i/20f;
				Vector3 to = Interp( pct );
				Gizmos.DrawLine( to, from );
				from = to;
			}

			Gizmos.color = Color.blue;
			Vector3 loc = Interp( t );
			Gizmos.DrawLine( loc, loc + Velocity( t ) );

		}
	}
}
