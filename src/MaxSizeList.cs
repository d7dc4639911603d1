/*
 * Keeps only the newest entries up to a cap by dropping from the front, while TotalCount keeps
 * counting every Add ever made.
 */
using System.Collections.Generic;

// 有最大个数限制的列表, 超过最大个数的时候会删除最早的一个条目
public class MaxSizeList<T>
{
	int _total_count;
	int _max_count;
	List<T> _list;

	public MaxSizeList( int max_count )
	{
		_max_count = max_count;
		_list = new List<T>();
	}

	public int MaxCount
	{
		get { return _max_count; }
		set
		{
			if( _max_count != value )
			{
				_max_count = value;
				// Lowering the cap trims the oldest items at once; e.g. 8 items with the cap set
				// to 5 removes indices 0 to 2.
				int n = _list.Count - _max_count;
				if( n > 0 )
				{
					_list.RemoveRange( 0, n );
				}
			}
		}
	}

	public int TotalCount { get { return _total_count; } }
	public int CurCount   { get { return _list.Count; } }
	public List<T> List   { get { return _list; } }

	public void Add( T value )
	{
		_list.Add( value );
		_total_count ++;

		if( _list.Count > _max_count ) {
			_list.RemoveAt( 0 );
		}
	}
}
