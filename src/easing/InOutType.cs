/*
 * The directions of an easing curve; each value is its column in EaseUtils' table.
 */
namespace easing {

public enum InOutType {
	In, Out, InOut
}

}
