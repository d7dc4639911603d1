/// <summary>
/// Holds an account string and a token string and has no behaviour.
/// </summary>
public class SdkLoginInfo
{
	public string account;
	public string token;
}
