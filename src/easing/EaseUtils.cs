/*
 * Looks up an easing curve by kind and direction in a table and uses it to turn elapsed time into
 * a rate. The enum casts index the table directly, so the EaseType and InOutType values must equal
 * the row and column positions: rows in Linear-to-Strong order, columns in, out, in-out.
 */
namespace easing {

using UnityEngine;

public static class EaseUtils  
{
	static EaseFunc[,] func_arr = new EaseFunc[,] {
		{ Linear.easeIn, Linear.easeOut, Linear.easeInOut },
		{ Back.easeIn, Back.easeOut, Back.easeInOut },
		{ Bounce.easeIn, Bounce.easeOut, Bounce.easeInOut },
		{ Circ.easeIn, Circ.easeOut, Circ.easeInOut },
		{ Cubic.easeIn, Cubic.easeOut, Cubic.easeInOut },
		{ Expo.easeIn, Expo.easeOut, Expo.easeInOut },
		{ Quad.easeIn, Quad.easeOut, Quad.easeInOut },
		{ Quart.easeIn, Quart.easeOut, Quart.easeInOut },
		{ Quint.easeIn, Quint.easeOut, Quint.easeInOut },
		{ Sine.easeIn, Sine.easeOut, Sine.easeInOut },
		{ Strong.easeIn, Strong.easeOut, Strong.easeInOut }
	};

	public static EaseFunc GetEaseFunc( EaseType ease_type, InOutType in_out_type )
	{
		return func_arr[(int)ease_type,(int)in_out_type];
	}

	public static float GetRate( float time_pass, float duration, EaseFunc func ) {
		// A zero or negative duration counts as finished: the rate is 1 and no curve is applied.
		if( duration <= 0 )
			return 1;

		float rate = Mathf.Clamp01( time_pass/duration );
		if( func != null )
			rate = func( rate, 0, 1, 1 );
		return rate;
	}
}

}
