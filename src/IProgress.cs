/*
 * Progress of a load: the amount done so far out of the total.
 */
public interface IProgress
{
	float GetLoaded();
	float GetTotal();
}
