public interface IGamePlugin
{
	void Start();
}
