// A stand-in for the game module that the launcher downloads: it only says that it started.
public class BaseMain : IGamePlugin
{
	public void Start()
	{
		Log.LogInfo("GameBase: BaseMain started, platform:{0}", MM.game_loader.model.platform.name);
	}
}
