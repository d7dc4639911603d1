/// <summary>
/// Holds a name and two URL strings and has no behaviour.
/// </summary>
public class PlatformSimpleInfo
{
	public string name;
	public string url;
	public string url2;
}
