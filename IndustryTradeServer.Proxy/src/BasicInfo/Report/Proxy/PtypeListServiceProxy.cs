/*
 * Client proxy for the product list report service. Each method packs its arguments into a
 * HashObject of parameter names and values, then calls Invoke with a remote method name on the
 * endpoint given to the base constructor. Most calls come in pairs: one hands the result to an
 * onSuccess handler and one returns it directly. CheckBarcodePrint, CheckBarcodePrintSet,
 * GetPtype, SetCostMode and DeletePtypeOtherCode have only the handler form. The class adds no
 * fields, so nothing is carried from one call to the next.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	/// <summary>
	/// 商品档案查询 的摘要说明
	/// </summary>
	public class PtypeListServiceProxy : BaseListServiceProxy
	{
		/// <summary>
		/// Every call below goes to this path, so renaming the service means changing this string.
		/// </summary>
		public PtypeListServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.PtypeListService.ajax")
		{ }

		#region CheckBarcodePrint 是否打印商品条码检查

		public void CheckBarcodePrint(string typeid, WebServiceSucceedEventHandler onSuccess)
		{
			// The name array and the value array pair up by position, so "typeid" names the single
			// argument sent.
			Invoke("CheckBarcodePrint", new HashObject(new string[] { "typeid" }, new object[] { typeid }), onSuccess);
		}

		#endregion

		#region CheckBarcodePrintSet 检查商品条码设置


		public void CheckBarcodePrintSet(string typeid, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("CheckBarcodePrintSet", new HashObject(new string[] { "typeid" }, new object[] { typeid }), onSuccess);
		}
		#endregion

		#region GetPtype 获取商品信息

		public void GetPtype(string ptypeid, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke("GetPtype", new HashObject(
				new string[] { "ptypeid" },
				new object[] { ptypeid })
					, onSuccess);
		}

		#endregion

		#region GetPtypePrice 通过商品编号取成本等关键信息

		/// <summary>
		/// nUnit is sent as an int alongside ptypeid, and the result reaches onSuccess as an
		/// IHashObject of named fields.
		/// </summary>
		public void GetPtypePrice(string ptypeid, int nUnit, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("GetPtypePrice", new HashObject(
				new string[] { "ptypeid","nUnit" },
				new object[] { ptypeid,nUnit })
					, onSuccess);
		}

		/// <summary>
		/// Sends the same request as the handler form above but returns the IHashObject to the
		/// caller.
		/// </summary>
		public IHashObject GetPtypePrice(string ptypeid, int nUnit)
		{
			return Invoke("GetPtypePrice", new HashObject(
				new string[] { "ptypeid", "nUnit" },
				new object[] { ptypeid, nUnit }));
		}

		#endregion

		#region SetCostMode 设置成本计价方式

		/// <summary>
		/// The handler receives an int whose meaning is set by the remote SetCostMode.
		/// </summary>
		public void SetCostMode(int costmode, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke("SetCostMode", new HashObject(
				new string[] { "costmode" },
				new object[] { costmode })
					, onSuccess);
		}

		#endregion

		#region 辅助数量

		#region GetPtypePriceColumn 获取Ptypeprice表的列名
		/// <summary>
		/// 获取Ptypeprice表的列名
		/// </summary>
		public void GetPtypePriceColumn(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// An empty HashObject sends the call with no arguments, and the column names come back
			// as an IList.
			Invoke<IList>("GetPtypePriceColumn", new HashObject(), onSuccess);
		}

		public IList GetPtypePriceColumn()
		{
			return Invoke<IList>("GetPtypePriceColumn", new HashObject());
		}
		#endregion

		#endregion

		#region GetPtypeOtherCodeFullName

		/// <summary>
		/// 获取Ptype_OtherCode 的列名
		/// </summary>
		public void GetPtypeOtherCodeFullName(string ptypeid, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke("GetPtypeOtherCodeFullName",
				new HashObject(
					new string[] { "ptypeid" },
					new object[] { ptypeid }),
					onSuccess);
		}

		/// <summary>
		/// Returns the string directly, using the same method name and single ptypeid argument as
		/// the handler overload.
		/// </summary>
		public string GetPtypeOtherCodeFullName(string ptypeid)
		{
			return Invoke<string>("GetPtypeOtherCodeFullName",
				new HashObject(
					new string[] { "ptypeid" },
					new object[] { ptypeid }));
		}
		#endregion

		#region DeletePtypeOtherCode 删除商品辅助编码的数据

		/// <summary>
		/// 删除商品辅助编码的数据
		/// </summary>
		public void DeletePtypeOtherCode(string ptypeid, WebServiceSucceedEventHandler onSuccess)
		{
			// No returning overload exists for this call, so completion is reported only through
			// onSuccess.
			Invoke("DeletePtypeOtherCode",
				new HashObject(
					new string[] { "ptypeid" },
					new object[] { ptypeid}),
					onSuccess);
		}

		#endregion


		/// <summary>
		/// Takes no arguments; the list comes back through onSuccess here and directly from the
		/// overload below.
		/// </summary>
		public void GetCustomVisible(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetCustomVisible", new HashObject(), onSuccess);
		}

		public IList GetCustomVisible()
		{
			return Invoke<IList>("GetCustomVisible", new HashObject());
		}

	}
}
