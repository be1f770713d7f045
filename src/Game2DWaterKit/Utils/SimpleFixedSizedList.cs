/*
 * Wraps an array of fixed capacity with a count. Clear only resets the count, and Add never grows
 * the array, so adding past the constructor size throws from the array index.
 */
using UnityEngine;

namespace Game2DWaterKit.Utils
{
	internal class SimpleFixedSizedList<T>
	{
		private T[] _elements;

		private int _count;

		internal int Count
		{
			get { return _count; }
		}

		internal T this[int index]
		{
			get { return _elements[index]; }
		}

		internal SimpleFixedSizedList(int size)
		{
			_elements = new T[size];
			_count = 0;
		}

		internal void Add(T point)
		{
			_elements[_count] = point;
			_count++;
		}

		internal void Clear()
		{
			_count = 0;
		}

		internal void CopyFrom(SimpleFixedSizedList<T> points)
		{
			_count = points._count;
			for(int i=0; i<_count; i++)
				_elements[i] = points[i];
		}
	}
}
