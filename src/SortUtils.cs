/*
 * Sorts a list in place by insertion; elements shift only while the comparison is strictly
 * greater, so equal items keep their order.
 */
using System;
using System.Collections.Generic;

public static class SortUtils 
{
	// 插入排序
	public static void InsertionSort<T>( IList<T> list, Comparison<T> comparison )
	{	
		if( list == null )
			throw new ArgumentNullException("list");
		if( comparison == null )
			throw new ArgumentNullException("comparison");

		for( int i=1; i<list.Count; i++ )
		{
			T value = list[i];
			int j = i-1;
			for( ; j>=0 && comparison( list[j], value )>0; j-- )
			{
				list[j+1] = list[j];
			}

			list[j+1] = value;
		}
	}
}
