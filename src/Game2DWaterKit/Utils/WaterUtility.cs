/*
 * Clips a polygon in place against one axis-aligned line, as one Sutherland–Hodgman step, building
 * the result in a shared eight-slot scratch list and copying it back.
 */
using UnityEngine;

namespace Game2DWaterKit.Utils
{
	internal static class WaterUtility
	{
		private static SimpleFixedSizedList<Vector2> _outputPoints = new SimpleFixedSizedList<Vector2>(8);

		internal static bool ClipPointsAgainstEdge(SimpleFixedSizedList<Vector2> points, bool isHorizontalEdge, bool keepInside, float edgeValue)
		{
			int count = points.Count;

			if(count < 1)
				return false;
			
			_outputPoints.Clear();
			int axisIndex = isHorizontalEdge ? 1 : 0;
			
			Vector2 lastPoint = points[count-1];
			// A point is inside only when it is strictly beyond edgeValue on the kept side, so
			// points lying exactly on the edge count as outside.
			bool lastPointIsInside = keepInside ? (lastPoint[axisIndex] > edgeValue) : (lastPoint[axisIndex] < edgeValue);
			bool keepAll = lastPointIsInside;

			for(int i=0; i<count; i++)
			{
				Vector2 iPoint = points[i];

				bool iPointIsInside = keepInside ? (iPoint[axisIndex] > edgeValue) : (iPoint[axisIndex] < edgeValue);
				
				if(iPointIsInside != lastPointIsInside)
				{
					Vector2 delta = iPoint - lastPoint;
					// Interpolates the crossing point. For example, with last (0,0), current (2,4)
					// and a horizontal edge at 2, newX = 0 + 2/4·2 = 1.
					float newX = isHorizontalEdge ? lastPoint.x + delta.x / delta.y * (edgeValue - lastPoint.y) : edgeValue;
					float newY = isHorizontalEdge ? edgeValue : lastPoint.y + delta.y / delta.x * (edgeValue - lastPoint.x);
					_outputPoints.Add(new Vector2(newX, newY));
					keepAll = false;
				}
				if(iPointIsInside)
					_outputPoints.Add(iPoint);
				
				lastPoint = iPoint;
				lastPointIsInside = iPointIsInside;
			}
			
			points.CopyFrom(_outputPoints);
			// True only when every point was already inside and nothing was cut.
			return keepAll;
		}
	}
}
