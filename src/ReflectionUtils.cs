/*
 * Copies and compares objects through their public fields using reflection. SimpleCopy,
 * IsSimpleEqual and FromHashtable only touch primitive and string fields and skip all others.
 * GetSortedFields uses SortUtils.InsertionSort to put base-class fields before subclass fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

public class ReflectionUtils
{
	public ReflectionUtils () { }

	public static void setField( object obj, Type type, string name, object val )
	{
		// Only a public field matches; an unknown name is silently ignored.
		FieldInfo field = type.GetField( name );
		if( field != null )
		{
			field.SetValue( obj, val );
		}
	}

	// 获取一个类的成员, 基类的成员在前, 并以成员定义的类型进行排序
	public static IEnumerable GetSortedFields( Type type )
	{
		Dictionary<Type,int> map = new Dictionary<Type, int>();

		int n = 0;
		Type t = type;
		// Depth from the given type: for Derived : Base this maps Derived to 0, Base to 1 and
		// object to 2.
		while( t != null )
		{
			map.Add( t, n );
			t = t.BaseType;
			++n;
		}

		List<FieldInfo> fields = new List<FieldInfo>( type.GetFields() );

		// 对数组进行插入排序, 基类的成员在前面
		SortUtils.InsertionSort( fields, (a,b) => {
			if( a.DeclaringType == b.DeclaringType )
				return 0;

			int va = map[a.DeclaringType];
			int vb = map[b.DeclaringType];
			return vb - va;
		} );

		return fields;
	}

	public static bool IsSimpleEqual( object a, object b )
	{
		if( a == b )
		{
			return true;
		}
		else if( a == null || b == null )
		{
			return false;
		}

		Type a_type = a.GetType();
		Type b_type = b.GetType();
		// Objects of different runtime types are never equal, even when one derives from the
		// other.
		if( a_type != b_type )
			return false;

		FieldInfo[] fields = a_type.GetFields();
		foreach( FieldInfo fi in fields )
		{
			Type field_type = fi.FieldType;
			// Struct, array and object fields are not compared, so two objects that differ only
			// there count as equal.
			if( field_type.IsPrimitive || field_type == typeof(string) )
			{
				object va = fi.GetValue( a );
				object vb = fi.GetValue( b );
				if( va == null && vb == null )
				{
					// true
				}
				else if( va == null || vb == null )
				{
					return false;
				}
				else if( !va.Equals( vb ) )
				{
					return false;
				}
			}
		}
		
		return true;
	}

	// 简单对象拷贝(只支持基本类型和字符串)
	public static void SimpleCopy( object src, object dst )
	{
		// Fields come from src's type, so dst must carry those same fields; SetValue throws on an
		// object of an unrelated type.
		FieldInfo[] fields = src.GetType().GetFields();
		foreach( FieldInfo fi in fields )
		{
			Type field_type = fi.FieldType;
			if( field_type.IsPrimitive || field_type == typeof(string) )
			{
				object v = fi.GetValue( src );
				fi.SetValue( dst, v );
			}
		}
	}

	// 只对基本类型进行拷贝
	public static void FromHashtable( Hashtable src, object dst )
	{
		Type type = dst.GetType();

		foreach( DictionaryEntry entry in src )
		{
			FieldInfo fi = type.GetField( entry.Key.ToString() );

			// 如果没找到该成员变量, 则忽略
			if( fi == null ) 
				continue;

			Type field_type = fi.FieldType;
			if( field_type.IsPrimitive || field_type == typeof(string) )
			{
				// Convert.ChangeType turns e.g. the string "3" into 3 for an int field; a value
				// that cannot convert throws.
				object v = System.Convert.ChangeType( entry.Value, fi.FieldType );
				fi.SetValue( dst, v );
			}
		}
	}
}
