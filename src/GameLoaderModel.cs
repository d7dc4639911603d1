/*
 * Holds the platform entry that GameLoaderControl selects during startup.
 */
using UnityEngine;

public class GameLoaderModel
{
	public PlatformInfo platform;
}
