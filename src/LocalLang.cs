/// <summary>
/// Supplies localized UI strings, chosen from BuilderConfig.lang_id each time a property is read:
/// Simplified Chinese text for cn and Traditional Chinese text for tw. Any other language id
/// returns null, and txt_health_game only has cn text, so tw gets null there too. Callers must cope
/// with null: App.DrawSystemUI appends the health notice to the loading message, and AppLoader
/// measures err_network and btn_reconect for its dialog. err_version_imcompare holds {0} and {1}
/// placeholders for the local and remote versions.
/// </summary>
static class LocalLang
{
	public static string txt_health_game
    {
        get
        {
            if (BuilderConfig.lang_id == "cn")
            {
                return "抵制不良游戏，拒绝盗版游戏。注意自我保护，谨防受骗上当。\n适度游戏益脑，沉迷游戏伤身。合理安排时间，享受健康生活。";
            }

            return null;
        }
    }

	public static string stat_get_platform_info
    {
        get
        {
            if (BuilderConfig.lang_id == "cn")
            {
                return "获取平台信息";
            }
            else if (BuilderConfig.lang_id == "tw")
            {
                return "獲取平臺資訊";
            }

            return null;
        }
    }

	public static string stat_get_platform_info_failed
    {
        get
        {
            if (BuilderConfig.lang_id == "cn")
            {
                return "获取平台信息错误，请检查网络连接";
            }
            else if (BuilderConfig.lang_id == "tw")
            {
                return "獲取平臺資訊錯誤，請檢查網路連接";
            }

            return null;
        }
    }

	public static string stat_select_platform
	{
		get
		{
			if (BuilderConfig.lang_id == "cn")
			{
				return "选择平台";
			}
			else if (BuilderConfig.lang_id == "tw")
			{
				return "選擇平臺";
			}

			return null;
		}
	}

	public static string stat_load_gamebase
    {
        get
        {
            if (BuilderConfig.lang_id == "cn")
	        {
	            return "加载游戏模块";
	        }
			else if (BuilderConfig.lang_id == "tw")
			{
				return "下載遊戲模塊";
			}

            return null;
        }
    }
	
	public static string stat_run_gamebase
	{
		get
		{
			if (BuilderConfig.lang_id == "cn")
			{
				return "运行游戏模块";
			}
			else if (BuilderConfig.lang_id == "tw")
			{
				return "使用遊戲模塊";
			}

			return null;
		}
	}

	public static string btn_reconect
    {
        get
        {
            if (BuilderConfig.lang_id == "cn")
	        {
	            return "重新连接";
	        }
			else if (BuilderConfig.lang_id == "tw")
			{
				return "重新連接";
			}

            return null;
        }
    }
	
	public static string err_version_imcompare
    {
        get
        {
            if (BuilderConfig.lang_id == "cn")
	        {
	            return "版本不兼容, 本地:{0}, 远程:{1}";
	        }
			else if (BuilderConfig.lang_id == "tw")
			{
				return "版本不兼容, 本地:{0}, 遠程:{1}";
			}

            return null;
        }
    }
	
	public static string err_network
    {
        get
        {
            if (BuilderConfig.lang_id == "cn")
	        {
	            return "你的网络似乎出了点问题，请确保网络畅通后点击重试";
	        }
			else if (BuilderConfig.lang_id == "tw")
			{
				return "你的網路似乎出了點問題，請確保網路暢通後點擊重試";
			}

            return null;
        }
    }
}
