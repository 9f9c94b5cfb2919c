namespace CommonServer.Selector.Proxy {
	using Carpa.Collections;
	using Carpa.Net;
	
	/// <summary>
	/// 自定义项3参照
	/// </summary>
	public class Custom3SelectorServiceProxy : BaseSelectorServiceProxy {
	
		/// <summary>
		/// 构造函数
		/// </summary>
		public Custom3SelectorServiceProxy() : base("CommonServer/CommonServer.Selector.Custom3SelectorService.ajax") { }
	}
}
