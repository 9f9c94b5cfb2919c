/*
 * Client proxy for the CustomerAgreeMentPriceEditorService endpoint: each method names one remote
 * operation, packs its arguments into a HashObject keyed by parameter name, and passes it to the
 * inherited Invoke. Most operations come in pairs, one overload taking an onSuccess handler and
 * returning nothing, and one without a handler that returns the typed result straight from Invoke.
 * GetGridData and SaveAgreeMentPrice exist only in handler form. The class declares no fields;
 * each call builds a fresh argument map.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;

namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
	public class CustomerAgreeMentPriceEditorServiceProxy : PageServiceProxy
	{
		public CustomerAgreeMentPriceEditorServiceProxy() :
			base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.CustomerAgreeMentPriceEditorService.ajax")
		{
		}
		
		/// <summary>
		/// Sends btypeId under the key "btypeId" and delivers the rows to onSuccess as an untyped
		/// IList.
		/// </summary>
		public void GetGridData(string btypeId ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("GetGridData",new HashObject(new string[]{"btypeId"},new object[]{btypeId}),onSuccess,null);
		}
		/// <summary>
		/// Handler form of the formula lookup; the IHashObject goes to onSuccess rather than being
		/// returned.
		/// </summary>
		public void GetPriceFormulaData(string btypeId ,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			 Invoke<Carpa.Collections.IHashObject>("GetPriceFormulaData",new HashObject(new string[]{"btypeId"},new object[]{btypeId}),onSuccess,null);
		}
		/// <summary>
		/// Same request as the overload above, but the IHashObject comes back as the return value
		/// of Invoke.
		/// </summary>
		public Carpa.Collections.IHashObject GetPriceFormulaData(string btypeId)
		{
			return Invoke<Carpa.Collections.IHashObject>("GetPriceFormulaData",new HashObject(new string[]{"btypeId"},new object[]{btypeId}));
		}
		/// <summary>
		/// detailXml is forwarded as one string; this proxy neither builds nor inspects the XML.
		/// </summary>
		public void GetAgreeMentMakePrice(string detailXml ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("GetAgreeMentMakePrice",new HashObject(new string[]{"detailXml"},new object[]{detailXml}),onSuccess,null);
		}
		public System.Collections.IList GetAgreeMentMakePrice(string detailXml)
		{
			return Invoke<System.Collections.IList>("GetAgreeMentMakePrice",new HashObject(new string[]{"detailXml"},new object[]{detailXml}));
		}
		/// <summary>
		/// Nothing is returned, so completion is reported through the non-generic handler.
		/// </summary>
		public void DeletePriceFormula(string btypeId ,Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			 Invoke("DeletePriceFormula",new HashObject(new string[]{"btypeId"},new object[]{btypeId}),onSuccess,null);
		}
		public void DeletePriceFormula(string btypeId)
		{
			 Invoke("DeletePriceFormula",new HashObject(new string[]{"btypeId"},new object[]{btypeId}));
		}
		/// <summary>
		/// formula travels as a nested IHashObject under "formula" beside btypeId, so the service
		/// gets both in one map.
		/// </summary>
		public void SavePriceFormula(string btypeId ,Carpa.Collections.IHashObject formula ,Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			 Invoke("SavePriceFormula",new HashObject(new string[]{"btypeId","formula"},new object[]{btypeId,formula}),onSuccess,null);
		}
		public void SavePriceFormula(string btypeId ,Carpa.Collections.IHashObject formula)
		{
			 Invoke("SavePriceFormula",new HashObject(new string[]{"btypeId","formula"},new object[]{btypeId,formula}));
		}
		/// <summary>
		/// The count comes back as an int, passed to onSuccess in this form.
		/// </summary>
		public void GetPtypeUnitCount(string ptypeId ,Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess)
		{
			 Invoke<int>("GetPtypeUnitCount",new HashObject(new string[]{"ptypeId"},new object[]{ptypeId}),onSuccess,null);
		}
		public int GetPtypeUnitCount(string ptypeId)
		{
			return Invoke<int>("GetPtypeUnitCount",new HashObject(new string[]{"ptypeId"},new object[]{ptypeId}));
		}
		/// <summary>
		/// unitType is boxed into the argument map as an int next to ptypeId.
		/// </summary>
		public void GetUnitPrice(string ptypeId ,int unitType ,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			 Invoke<Carpa.Collections.IHashObject>("GetUnitPrice",new HashObject(new string[]{"ptypeId","unitType"},new object[]{ptypeId,unitType}),onSuccess,null);
		}
		public Carpa.Collections.IHashObject GetUnitPrice(string ptypeId, int unitType)
		{
			return Invoke<Carpa.Collections.IHashObject>("GetUnitPrice",new HashObject(new string[]{"ptypeId","unitType"},new object[]{ptypeId,unitType}));
		}
		/// <summary>
		/// Uses the same two keys as GetUnitPrice but names a different remote operation, so only
		/// the operation name decides which routine runs.
		/// </summary>
		public void GetPtypePrice(string ptypeId ,int unitType ,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			 Invoke<Carpa.Collections.IHashObject>("GetPtypePrice",new HashObject(new string[]{"ptypeId","unitType"},new object[]{ptypeId,unitType}),onSuccess,null);
		}
		public Carpa.Collections.IHashObject GetPtypePrice(string ptypeId, int unitType)
		{
			return Invoke<Carpa.Collections.IHashObject>("GetPtypePrice",new HashObject(new string[]{"ptypeId","unitType"},new object[]{ptypeId,unitType}));
		}
		public void ExistsAgreeMentPriceInfo(string btypeId ,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			 Invoke<bool>("ExistsAgreeMentPriceInfo",new HashObject(new string[]{"btypeId"},new object[]{btypeId}),onSuccess,null);
		}
		public bool ExistsAgreeMentPriceInfo(string btypeId)
		{
			return Invoke<bool>("ExistsAgreeMentPriceInfo",new HashObject(new string[]{"btypeId"},new object[]{btypeId}));
		}
		/// <summary>
		/// ptypeXml is sent as a single string and the answer arrives as an IList.
		/// </summary>
		public void GetPtypeDefaultUnitType(string ptypeXml ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("GetPtypeDefaultUnitType",new HashObject(new string[]{"ptypeXml"},new object[]{ptypeXml}),onSuccess,null);
		}
		public System.Collections.IList GetPtypeDefaultUnitType(string ptypeXml)
		{
			return Invoke<System.Collections.IList>("GetPtypeDefaultUnitType",new HashObject(new string[]{"ptypeXml"},new object[]{ptypeXml}));
		}
		/// <summary>
		/// No returning overload exists, so callers needing the IList must continue inside
		/// onSuccess.
		/// </summary>
		public void SaveAgreeMentPrice(string btypeId ,string detailXml ,string operatorName ,Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			 Invoke<System.Collections.IList>("SaveAgreeMentPrice",new HashObject(new string[]{"btypeId","detailXml","operatorName"},new object[]{btypeId,detailXml,operatorName}),onSuccess,null);
		}
		/// <summary>
		/// With no arguments, an empty HashObject is sent and the bool goes to onSuccess.
		/// </summary>
		public void CheckBillDetailLimit(Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			 Invoke<bool>("CheckBillDetailLimit",new HashObject(),onSuccess,null);
		}
		public bool CheckBillDetailLimit()
		{
			return Invoke<bool>("CheckBillDetailLimit",new HashObject());
		}
	}
}
