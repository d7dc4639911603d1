/*
 * Back easing curves in (t, b, c, d) form: elapsed time, start value, change and duration. They
 * overshoot, so easeIn dips below the start before rising and easeOut passes the end and then
 * settles; s sets how far.
 */
namespace easing {

using UnityEngine;

public class Back 
{
	private const float s = 1.70158f;

	public Back () {}
	
	public static float easeIn( float t, float b, float c, float d ) {
		t /= d;
		return c * t * t * ((s + 1) * t - s) + b;
	}

	public static float easeOut( float t, float b, float c, float d ) {
		t = t / d - 1f;
		return c * (t * t * ((s + 1) * t + s) + 1) + b;
	}

	public static float easeInOut( float t, float b, float c, float d ) {
		float a = s;

		if ((t /= d * 0.5f) < 1) {
			// The in-out curve scales the overshoot by 1.525 for each half.
			a = a * 1.525f;
			return c * 0.5f * (t * t * ((a + 1) * t - a)) + b;
		}

		a = a * 1.525f;
		t -= 2;
		return c * 0.5f * (t * t * ((a + 1) * t +  a) + 2) + b;
	}
}
}
