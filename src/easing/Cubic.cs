/*
 * Cubic easing in (t, b, c, d) form: easeIn is c·(t/d)³ + b, easeOut mirrors it, and easeInOut
 * joins two half-height cubics at the midpoint; e.g. easeIn at half time gives an eighth of the
 * change.
 */
namespace easing {

using UnityEngine;

public class Cubic {

	public Cubic(){}
	
	public static float easeIn (float t,float b , float c, float d) {
		t /= d;
		return c * t * t * t + b;
	}

	public static float easeOut (float t,float b , float c, float d) {
		t = t / d - 1;
		return c * (t * t * t + 1) + b;
	}

	public static float easeInOut (float t,float b , float c, float d) {
		if ((t /= d * 0.5f) < 1){
			return c * 0.5f * t * t * t + b;
		}
		return c * 0.5f * ((t -= 2) * t * t + 2) + b;
	}
}
}
