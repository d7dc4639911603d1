/*
 * An easing curve in (t, b, c, d) form: elapsed time, start value, change and duration.
 */
namespace easing {

public delegate float EaseFunc( float t, float b, float c, float d );

}
