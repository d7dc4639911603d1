using UnityEngine;

public static class FrameTime
{
	public static float frame_start;

	public static float frame_budget;

	public static void StartFrame(int targetFrameRate)
	{
		frame_start = Time.realtimeSinceStartup;
		frame_budget = targetFrameRate > 0 ? 1f / targetFrameRate : 0;
	}
}
