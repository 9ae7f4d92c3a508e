/*
 * Configures a laser's target layers, render type and start delay, and supplies two ILaserRender
 * implementations that place the laser's two endpoints. The line render writes them to
 * LineRenderer positions 0 and 1, and the arc render writes them to the first two arc shape
 * points. Each does nothing until its renderer is assigned.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using System.Linq;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
	public struct LaserComponent : IDefaultValueComponent
	{
		public const string RENDER_LINE = "line";
		public const string RENDER_ARC = "arc";
		
		#region properties
		public float StartTimer{ get; set; }

		public ILaserRender LaserRender{ get; set; }
		#endregion

		#region configurable properties
		public string targetLayer;
		public string renderType;

		// can have 1 or more target layers
		public string[] targetLayers;
		public float startTimer;
		#endregion
		
		#region IDefaultValueComponent implementation
		public void ApplyDefault( int entityIndex )
		{
			StartTimer = startTimer;

			// A semicolon-separated targetLayer fills targetLayers, so "a;b" gives ["a","b"];
			// without a semicolon, targetLayers keeps its configured value.
			if( targetLayer.Contains( ";" ) )
			{
				var targets = targetLayer.Split( ';' );
				targetLayers = targets.ToArray();
			}
		}
		#endregion
	}
	
	public class LaserLineRender: ILaserRender
	{
		public LaserLineRender() {}
		public LineRenderer LineRenderer{ get; set; }

		public void SetPosition( Vector3   source, Vector3 target )
		{
			if( null == LineRenderer )
				return;

			LineRenderer.SetPosition( 0, source );
			LineRenderer.SetPosition( 1, target );
		}
	}

	public class LaserArcRender: ILaserRender
	{
		public LaserArcRender() { }
		public ArcReactor_Arc ArcRenderer{ get; set; }

		public void SetPosition( Vector3   source, Vector3 target )
		{
			if ( null == ArcRenderer )
				return;

			// Indices 0 and 1 must exist, so an arc with fewer than two shape points ignores the
			// call.
			if ( ArcRenderer.shapePoints == null || ArcRenderer.shapePoints.Length < 2 )
				return;

			ArcRenderer.shapePoints[ 0 ] = source;
			ArcRenderer.shapePoints[ 1 ] = target;
		}

	}
}
