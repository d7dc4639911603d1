public interface ISdk
{
	bool IsSupported { get; }

	void NdLogin();

	PlatformSimpleInfo GetPlatformInfo();
}
