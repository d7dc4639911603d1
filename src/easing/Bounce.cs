/*
 * Bounce curves: easeOut is built from four parabolic pieces, split at 1/2.75, 2/2.75 and 2.5/2.75
 * of the duration. easeIn mirrors easeOut in both time and value. easeInOut runs easeIn on the
 * first half and easeOut on the second, each at double speed and half height.
 */
namespace easing {

using UnityEngine;

public class Bounce {

	public Bounce () {}

	public static float easeOut( float t, float b, float c, float d ) {
		// Each piece touches the full value at its edges and dips to 0.75, 0.9375 and then
		// 0.984375; at t=d the last piece gives 0.984375 + 0.015625 = 1.
		if ((t /= d) < (1 / 2.75f)) {
			return c * (7.5625f * t * t) + b;
		} else if (t < (2 / 2.75f)) {
			return c * (7.5625f * (t -= (1.5f / 2.75f)) * t + 0.75f) + b;
		} else if (t < (2.5f / 2.75f)) {
			return c * (7.5625f * (t -= (2.25f / 2.75f)) * t + 0.9375f) + b;
		} else {
			return c * (7.5625f * (t -= (2.625f / 2.75f)) * t + 0.984375f) + b;
		}
	}

	public static float easeIn( float t, float b, float c, float d ) {
		return c - easeOut(d - t, 0, c, d) + b;
	}

	public static float easeInOut( float t, float b, float c, float d ) {
		if( t < d * 0.5f ) {
			return easeIn( t*2, 0, c, d ) * .5f + b;
		} else {
			return easeOut( t*2-d, 0, c, d ) * .5f + c*.5f + b;
		}
	}
};

}
