/*
 * The kinds of easing curve; each value is its row in EaseUtils' table.
 */
namespace easing {

public enum EaseType {
	Linear, Back, Bounce, Circ, Cubic, Expo, Quad, Quart, Quint, Sine, Strong
}

}
