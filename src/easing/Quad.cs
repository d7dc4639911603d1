/*
 * Quadratic easing in (t, b, c, d) form: easeIn is c·(t/d)² + b, easeOut mirrors it, and easeInOut
 * joins two half-height quadratics at the midpoint.
 */
namespace easing {

using UnityEngine;

public class Quad {

	public Quad(){}

	public static float easeIn (float t,float b , float c, float d) {
		t /= d;
		return c * t * t + b;
	}

	public static float easeOut (float t,float b , float c, float d) {
		t /= d;
		return -c * t * (t - 2) + b;
	}

	public static float easeInOut (float t,float b , float c, float d) {
		if ((t /= d * 0.5f) < 1){
			return c * 0.5f * t * t + b;
		}
		t -= 1;
		return -c * 0.5f * (t * (t - 2) - 1) + b;
	}
}
}
