/// <summary>
/// Holds a four-part version number parsed from dotted text and answers the update questions:
/// whether major.minor rose, meaning a new package is needed, or only revision rose, meaning
/// resources alone need updating.
/// </summary>
public class VersionNum
{
	public int major;
	public int minor;
	public int revision;
	public int build;

	public VersionNum() {}

	public VersionNum( string str ) {
		Parse( str );
	}

	public override string ToString ()
	{
		return string.Format ("{0}.{1}.{2}.{3}", major, minor, revision, build );
	}

	// 版本号格式: major.minor[.revision[.build]]
	// x.x  增大都需要重新出 APK
	// x.x.X 增大表示只需要更新 resources
	// x.x.x.X 仅供参考不对客户端限制
	public void Parse( string str )
	{
		if( str != null )
		{
			string[] ss = str.Split('.');
			if( ss.Length > 0 ) {
				int.TryParse( ss[0], out major );
				if( ss.Length > 1 ) {
					int.TryParse( ss[1], out minor );
					if( ss.Length > 2 ) {
						int.TryParse( ss[2], out revision );
						if( ss.Length > 3 ) {
							int.TryParse( ss[3], out build );
						}
					}
				}
			}
		}
	}

	// 判断两个版本号的major和minor是否相同
	public bool IsMajorMinorEqual( VersionNum other ) {
		return this.major == other.major && this.minor == other.minor;
	}

	// 判断两个版本号的major和minor是否有增大(即: 是否需要更新APK)
	public bool IsMajorMinorLess( VersionNum other ) {
		return this.major<other.major || (this.major==other.major && this.minor<other.minor);
	}

	// 判断两个版本号的revision是否有增大(即: 是否需要更新 resources)
	public bool IsRevisionLess( VersionNum other ) {
		// Compares revision alone, ignoring major and minor.
		return this.revision < other.revision;
	}
}
