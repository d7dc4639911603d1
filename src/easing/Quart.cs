/*
 * Quartic easing in (t, b, c, d) form: easeIn is c·(t/d)⁴ + b, easeOut mirrors it, and easeInOut
 * joins two half-height quartics at the midpoint.
 */
namespace easing {

using UnityEngine;

public class Quart {

	public Quart(){}

	public static float easeIn (float t,float b , float c, float d) {
		t /= d;
		return c * t * t * t * t + b;
	}

	public static float easeOut (float t,float b , float c, float d) {
		t = t / d - 1;
		return -c * (t * t * t * t - 1) + b;
	}

	public static float easeInOut (float t,float b , float c, float d) {
		if ((t /= d * 0.5f) < 1){
			return c * 0.5f * t * t * t * t + b;
		}
		t -= 2;
		return -c * 0.5f * (t * t * t * t - 2) + b;
	}
}
}
