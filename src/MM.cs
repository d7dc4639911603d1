/// <summary>
/// Holds the single shared GameLoaderControl that Main.Start uses to start the game.
/// </summary>
public class MM
{
	public static GameLoaderControl game_loader = new GameLoaderControl();
}
