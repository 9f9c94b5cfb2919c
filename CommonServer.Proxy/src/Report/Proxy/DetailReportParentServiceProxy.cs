//----------------------------------------------------------------------------------
// 生成类 CommonServer.Report.Proxy.DetailReportParentServiceProxy.cs 。                                      
// 模板 PageServiceProxy.Silverlight.cs.
// 生成时间 2015-03-12 15:44:15.
// 如果此文件已经存在，默认不会覆盖。
//----------------------------------------------------------------------------------


using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Report.Proxy
{
	/// <summary>
	/// 综合统计表 与 明细统计表的父代理类。
	/// </summary>
	public abstract class DetailReportParentServiceProxy : BaseReportServiceProxy  // DetailReportParentServicePath
	{
		/// <summary>
		/// 使用继承服务页面的服务路径实例化 DetailReportParentServiceProxy。
		/// </summary>
		protected DetailReportParentServiceProxy( string servicePath ) : base( servicePath )
		{
		
		}
	}
}
