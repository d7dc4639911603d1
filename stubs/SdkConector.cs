// A stand-in for the channel SDK's connector (a sign-in SDK that is not here): no SDK is supported,
// and the platform's name (the object's) and list URLs are public fields that the scene sets.
using UnityEngine;

public class SdkConector : MonoBehaviour, ISdk
{
	public string url;

	public string url2;

	public bool IsSupported
	{
		get { return false; }
	}

	public void NdLogin()
	{
		Log.LogInfo("SdkConector: no SDK is present, NdLogin does nothing");
	}

	public PlatformSimpleInfo GetPlatformInfo()
	{
		PlatformSimpleInfo info = new PlatformSimpleInfo();
		info.name = name;
		info.url = url;
		info.url2 = url2;
		return info;
	}
}
