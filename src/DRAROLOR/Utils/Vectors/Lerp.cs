/*
 * Straight-line interpolator between st and en. Interp uses Vector3.Lerp, which clamps t to [0,1].
 */
using UnityEngine;

namespace com.lordazo.DRAROLOR.Utils.Vectors
{
	[System.Serializable]
	public class Lerp : IInterpolator
	{
		public Vector3 st;
		public Vector3 en;

		public Lerp( Vector3 st, Vector3 en )
		{
			this.st = st;
			this.en = en;
		}

		public Vector3 Start
		{
			get
			{
				return st;
			}

			set
			{
				st = value;
			}
		}

		public Vector3 End
		{
			get
			{
				return en;
			}

			set
			{
				en = value;
			}
		}

		public Vector3 Interp( float t ) {
			return Vector3.Lerp( st, en, t );
		}
		
		/// <summary>
		/// Constant for every t: the derivative of the line over the full [0,1] range.
		/// </summary>
		public Vector3 Velocity( float t ) {
			return en - st;
		}
		
		public void GizmoDraw( float t ) 
		{
			Gizmos.color = Color.red;
			Gizmos.DrawLine( st, en );
		}
	}
}
