/*
 * Proxy that saves a piece-work template by sending one IList under the key "param" to
 * AUPieceWorkTemplate. The int result comes back through a handler or as a return value.
 */
using System;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
	/// <summary>
	/// 计件工资模板设置添加修改 的摘要说明
	/// </summary>
	public class GZPieceWorkTemplateAddServiceProxy : PageServiceProxy
	{
		public GZPieceWorkTemplateAddServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZPieceWorkTemplateAddService.ajax")
		{ }
		#region AUPieceWorkTemplate添加或修改工作组
		/// <summary>
		/// 添加或修改工作组
		/// </summary>
		public void AUPieceWorkTemplate(IList param,
			WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("AUPieceWorkTemplate",
				new HashObject
				(
					new String[] { "param" },
					new Object[] { param }
				),
				onSuccess);
		}

		/// <summary>
		/// The whole list goes as a single argument, so its row layout must match what the remote
		/// method reads.
		/// </summary>
		public int AUPieceWorkTemplate(IList param)
		{
			return Invoke<int>("AUPieceWorkTemplate",
				new HashObject
				(
					new String[] { "param" },
					new Object[] { param }
				));
		}
		#endregion
	}

}
