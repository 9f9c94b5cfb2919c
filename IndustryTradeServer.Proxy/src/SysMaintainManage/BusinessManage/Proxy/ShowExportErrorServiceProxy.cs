using Carpa.Net;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy {
	/// <summary>
	/// 显示导入错误提示服务端代理类
	/// </summary>
	public class ShowExportErrorServiceProxy : PageServiceProxy {
		/// <summary>
		/// 显示导入错误提示
		/// </summary>
		public ShowExportErrorServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ShowExportErrorService.ajax") {}
	}
}
