/// <summary>
/// Plain data record for one platform's URLs and version settings; tab_serv_num defaults to 50.
/// </summary>
public class PlatformInfo
{
    public string name;

    public string res_url;
	
	public string servlist_url;

    public string account_login_url;

    public string report_url;

    public string plist_url;

    public string appstore_url;

    public string homepage;

    public string oldest_version;

	public string default_version;
	
	public int tab_serv_num = 50;
}
