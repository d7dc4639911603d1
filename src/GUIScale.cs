using System;

public static class GUIScale
{
	const int DESIGN_WIDTH = 960;

	const int DESIGN_HEIGHT = 640;

	static float _scale = 1;

	public static void UpdateScale(int width, int height)
	{
		_scale = Math.Min((float)width / DESIGN_WIDTH, (float)height / DESIGN_HEIGHT);
	}

	public static int Scale(int value)
	{
		return (int)(value * _scale);
	}
}
