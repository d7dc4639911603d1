/*
 * Linear easing in (t, b, c, d) form: the value moves evenly, so in, out and in-out are the same.
 */
namespace easing {

using UnityEngine;

public class Linear {

	public Linear(){}

	public static float easeIn (float t,float b , float c, float d) {
		return c * t / d + b;
	}

	public static float easeOut (float t,float b , float c, float d) {
		return c * t / d + b;
	}

	public static float easeInOut (float t,float b , float c, float d) {
		return c * t / d + b;
	}
}
}
