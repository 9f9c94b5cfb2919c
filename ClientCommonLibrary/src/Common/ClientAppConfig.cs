namespace ClientCommonLibrary.Common
{
	/// <summary>
	/// 客户端的配置
	/// </summary>
	public static class ClientAppConfig
	{
		/// <summary>
		/// ClientCommonLibrary 的图片（皮肤）所在的根，如 "{0}Images/Warning.png"
		/// </summary>
		public const string ClientCommonLibrarySkinPath = "/ClientCommonLibrary;component/";
	}
}
