/*
 * Client-side proxies that each tie a fixed service path to a base proxy class and expose that
 * service's remote methods as typed C# calls. A call packs its arguments into a new Carpa
 * HashObject, whose keys are string literals naming the parameters, and passes the method name and
 * that object to the inherited Invoke. Most method names come in pairs. One overload takes a
 * success handler, passes null as Invoke's last argument and returns nothing. The other omits the
 * handler and, where a result type is given, returns Invoke's value. The classes declare no
 * fields, so any state lives in their base classes.
 */
namespace IndustryTradeServer.SaleManage.Report.Proxy
{

/// <summary>
/// Adds only a configuration setter on top of the gather-report base. Both SetConfig overloads use
/// the non-generic Invoke, so neither gives the caller a typed result.
/// </summary>
public class EmployeeHarvestServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
{
	/// <summary>
	/// Every concrete proxy here builds its path the same way: "IndustryTradeServer/", then the
	/// proxy's namespace without ".Proxy", then the class name without "Proxy", then ".ajax". Here
	/// IndustryTradeServer.SaleManage.Report.Proxy and EmployeeHarvestServiceProxy give
	/// IndustryTradeServer.SaleManage.Report.EmployeeHarvestService. Renaming the class or
	/// namespace leaves this literal untouched, so it has to be edited by hand.
	/// </summary>
	public EmployeeHarvestServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.EmployeeHarvestService.ajax")
	{
	}
	/// <summary>
	/// The key array and the values after it are written in matching order, "AConfigItem" then
	/// "AConfigValue". Adding or reordering a parameter means changing both lists together.
	/// </summary>
	public void SetConfig(string AConfigItem, string AConfigValue, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
	{ 
		base.Invoke("SetConfig", new Carpa.Collections.HashObject(new string[]{"AConfigItem","AConfigValue"}, AConfigItem, AConfigValue), onSuccess, null);
	}	
	/// <summary>
	/// Sends the same request as the handler form, but passes neither a handler nor null and
	/// returns nothing.
	/// </summary>
	public void SetConfig(string AConfigItem, string AConfigValue)
	{ 
		base.Invoke("SetConfig", new Carpa.Collections.HashObject(new string[]{"AConfigItem","AConfigValue"}, AConfigItem, AConfigValue));
	}	
}

/*-------------------------------
			EmployeeHarvestServiceProxy 
---------------------------------*/


public class BillSaleQueryServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
{
	/// <summary>
	/// Apart from CheckBillDetailLimit, every method on this proxy calls Invoke with a type
	/// argument, so both the handler and the return value are typed.
	/// </summary>
	public BillSaleQueryServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.SaleManage.Report.BillSaleQueryService.ajax")
	{
	}
	/// <summary>
	/// Sends the voucher type, detail number and button caption together. Invoke is non-generic, so
	/// the handler gets no typed value and the overload without a handler returns nothing.
	/// </summary>
	public void CheckBillDetailLimit(int vchtype, int detailNo, string btnCaption, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
	{ 
		base.Invoke("CheckBillDetailLimit", new Carpa.Collections.HashObject(new string[]{"vchtype","detailNo","btnCaption"}, vchtype, detailNo, btnCaption), onSuccess, null);
	}	
	public void CheckBillDetailLimit(int vchtype, int detailNo, string btnCaption)
	{ 
		base.Invoke("CheckBillDetailLimit", new Carpa.Collections.HashObject(new string[]{"vchtype","detailNo","btnCaption"}, vchtype, detailNo, btnCaption));
	}	
	/// <summary>
	/// The type argument bool fixes both the handler's type here and the return type of the next
	/// overload. Changing the result type means editing both overloads of the pair.
	/// </summary>
	public void CheckVchtypeCanDelete(int vchtype, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
	{ 
		base.Invoke<bool>("CheckVchtypeCanDelete", new Carpa.Collections.HashObject(new string[]{"vchtype"}, vchtype), onSuccess, null);
	}	
	public bool CheckVchtypeCanDelete(int vchtype)
	{ 
		return base.Invoke<bool>("CheckVchtypeCanDelete", new Carpa.Collections.HashObject(new string[]{"vchtype"}, vchtype));
	}	
	/// <summary>
	/// xmlString goes as a plain string and aMode as a bool. The proxy neither parses nor checks
	/// either value before handing it to Invoke, and the result comes back as an IHashObject.
	/// </summary>
	public void StopOrRestoreOrder(string xmlString, bool aMode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
	{ 
		base.Invoke<Carpa.Collections.IHashObject>("StopOrRestoreOrder", new Carpa.Collections.HashObject(new string[]{"xmlString","aMode"}, xmlString, aMode), onSuccess, null);
	}	
	public Carpa.Collections.IHashObject StopOrRestoreOrder(string xmlString, bool aMode)
	{ 
		return base.Invoke<Carpa.Collections.IHashObject>("StopOrRestoreOrder", new Carpa.Collections.HashObject(new string[]{"xmlString","aMode"}, xmlString, aMode));
	}	
	/// <summary>
	/// Only the function number is sent. The bool answer goes to the handler in this form and is
	/// the return value in the next.
	/// </summary>
	public void GetLimit(int functionNo, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
	{ 
		base.Invoke<bool>("GetLimit", new Carpa.Collections.HashObject(new string[]{"functionNo"}, functionNo), onSuccess, null);
	}	
	public bool GetLimit(int functionNo)
	{ 
		return base.Invoke<bool>("GetLimit", new Carpa.Collections.HashObject(new string[]{"functionNo"}, functionNo));
	}	
	/// <summary>
	/// The key is the literal "i". Renaming the C# parameter leaves that string unchanged, so the
	/// two drift apart unless they are edited together.
	/// </summary>
	public void DetailFunction(int i, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
	{ 
		base.Invoke<bool>("DetailFunction", new Carpa.Collections.HashObject(new string[]{"i"}, i), onSuccess, null);
	}	
	public bool DetailFunction(int i)
	{ 
		return base.Invoke<bool>("DetailFunction", new Carpa.Collections.HashObject(new string[]{"i"}, i));
	}	
}

/*-------------------------------
			BillSaleQueryServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.ReportManage.Report.Proxy
{

/// <summary>
/// Its one call, GetVchTypes, takes no arguments, so it sends a freshly built empty HashObject
/// instead of null.
/// </summary>
public class WaterAccountServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
{
	public WaterAccountServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.WaterAccountService.ajax")
	{
	}
	/// <summary>
	/// The result is a non-generic IList, so callers cast each element themselves.
	/// </summary>
	public void GetVchTypes(Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetVchTypes", new Carpa.Collections.HashObject(), onSuccess, null);
	}	
	/// <summary>
	/// Each call builds its own empty HashObject, so no argument object is shared between calls.
	/// </summary>
	public System.Collections.IList GetVchTypes()
	{ 
		return base.Invoke<System.Collections.IList>("GetVchTypes", new Carpa.Collections.HashObject());
	}	
}

/*-------------------------------
			WaterAccountServiceProxy 
---------------------------------*/


public class ETypeWaterAcountServiceProxy : WaterAcountBaseServiceProxy
{
	/// <summary>
	/// Declares no methods of its own, so every call made on it is inherited from
	/// WaterAcountBaseServiceProxy. The class only supplies the service path.
	/// </summary>
	public ETypeWaterAcountServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.ETypeWaterAcountService.ajax")
	{
	}
}

/*-------------------------------
			ETypeWaterAcountServiceProxy 
---------------------------------*/


public class CopyActionConfigServiceProxy : Carpa.Net.PageServiceProxy
{
	/// <summary>
	/// Derives directly from Carpa.Net.PageServiceProxy and declares no methods, so callers can
	/// reach only what PageServiceProxy offers, aimed at this service path.
	/// </summary>
	public CopyActionConfigServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.CopyActionConfigService.ajax")
	{
	}
}

/*-------------------------------
			CopyActionConfigServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.GeneralManage.Report.Proxy
{

/// <summary>
/// Both methods here exist only in the handler form, so neither result can be returned directly to
/// a caller.
/// </summary>
public class VchCodeSelectServiceProxy : RPBaseReportServiceProxy
{
	public VchCodeSelectServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.VchCodeSelectService.ajax")
	{
	}
	/// <summary>
	/// The caller's whole vchParams collection is stored as one entry under the "vchParams" key
	/// rather than being merged in. The outer HashObject therefore has a single key, and the result
	/// is typed as string.
	/// </summary>
	public void GetOtherATypeID(Carpa.Collections.IHashObject vchParams, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
	{ 
		base.Invoke<string>("GetOtherATypeID", new Carpa.Collections.HashObject(new string[]{"vchParams"}, vchParams), onSuccess, null);
	}	
	/// <summary>
	/// Takes no arguments and uses the non-generic Invoke, so the handler gets no typed value and
	/// there is no overload without a handler.
	/// </summary>
	public void CheckVoucherRight(Carpa.Net.WebServiceSucceedEventHandler onSuccess)
	{ 
		base.Invoke("CheckVoucherRight", new Carpa.Collections.HashObject(), onSuccess, null);
	}	
}

/*-------------------------------
			VchCodeSelectServiceProxy 
---------------------------------*/


public class BankDuiZhangBillServiceProxy : RPBaseReportServiceProxy
{
	/// <summary>
	/// None of this proxy's methods has an overload without a handler, so none returns a value
	/// directly to the caller.
	/// </summary>
	public BankDuiZhangBillServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BankDuiZhangBillService.ajax")
	{
	}
	/// <summary>
	/// UpdateCheck, DeleteCheck and DeleteRowData all send the row under the same "rowData" key.
	/// Only UpdateCheck uses Invoke&lt;IHashObject&gt; and so receives a typed result.
	/// </summary>
	public void UpdateCheck(Carpa.Collections.IHashObject rowData, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
	{ 
		base.Invoke<Carpa.Collections.IHashObject>("UpdateCheck", new Carpa.Collections.HashObject(new string[]{"rowData"}, rowData), onSuccess, null);
	}	
	public void DeleteCheck(Carpa.Collections.IHashObject rowData, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
	{ 
		base.Invoke("DeleteCheck", new Carpa.Collections.HashObject(new string[]{"rowData"}, rowData), onSuccess, null);
	}	
	/// <summary>
	/// Differs from DeleteCheck only in the method name passed to Invoke; the arguments are packed
	/// the same way.
	/// </summary>
	public void DeleteRowData(Carpa.Collections.IHashObject rowData, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
	{ 
		base.Invoke("DeleteRowData", new Carpa.Collections.HashObject(new string[]{"rowData"}, rowData), onSuccess, null);
	}	
	/// <summary>
	/// The balance is typed as double, so it is binary floating point. Summing values such as 0.1
	/// and 0.2 gives 0.30000000000000004, which callers that add balances need to allow for.
	/// </summary>
	public void GetRPBalance(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<double> onSuccess)
	{ 
		base.Invoke<double>("GetRPBalance", new Carpa.Collections.HashObject(new string[]{"param"}, param), onSuccess, null);
	}	
	/// <summary>
	/// Sends an empty argument object and types the handler's result as string.
	/// </summary>
	public void MonthCheck(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
	{ 
		base.Invoke<string>("MonthCheck", new Carpa.Collections.HashObject(), onSuccess, null);
	}	
}

/*-------------------------------
			BankDuiZhangBillServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{

/// <summary>
/// Derives straight from PageServiceProxy, with no report base in between.
/// </summary>
public class UnlockRPServiceProxy : Carpa.Net.PageServiceProxy
{
	public UnlockRPServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.UnlockRPService.ajax")
	{
	}
	/// <summary>
	/// Exists only in the handler form and uses the non-generic Invoke, so no typed value comes
	/// back.
	/// </summary>
	public void UnlockRP(Carpa.Net.WebServiceSucceedEventHandler onSuccess)
	{ 
		base.Invoke("UnlockRP", new Carpa.Collections.HashObject(), onSuccess, null);
	}	
	/// <summary>
	/// Both overloads send no arguments and type the result as IHashObject.
	/// </summary>
	public void CheckRPIniperiod(Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
	{ 
		base.Invoke<Carpa.Collections.IHashObject>("CheckRPIniperiod", new Carpa.Collections.HashObject(), onSuccess, null);
	}	
	public Carpa.Collections.IHashObject CheckRPIniperiod()
	{ 
		return base.Invoke<Carpa.Collections.IHashObject>("CheckRPIniperiod", new Carpa.Collections.HashObject());
	}	
}

/*-------------------------------
			UnlockRPServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
{

/// <summary>
/// Abstract with a protected constructor, so it is used only through subclasses that pass their own
/// service path. MtypeDepartmentAnalysisServiceProxy is one, and it inherits GetMtype and
/// GetAtypePath.
/// </summary>
public abstract class MtypeAnalysisReportParentServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
{
	/// <summary>
	/// Passes the subclass's path to the base unchanged.
	/// </summary>
	protected MtypeAnalysisReportParentServiceProxy(string servicePath)
		:base(servicePath)
	{
	}
	/// <summary>
	/// Sends the int level and the string mtypeId together under their own keys, and types the
	/// result as an IList.
	/// </summary>
	public void GetMtype(int level, string mtypeId, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetMtype", new Carpa.Collections.HashObject(new string[]{"level","mtypeId"}, level, mtypeId), onSuccess, null);
	}	
	public System.Collections.IList GetMtype(int level, string mtypeId)
	{ 
		return base.Invoke<System.Collections.IList>("GetMtype", new Carpa.Collections.HashObject(new string[]{"level","mtypeId"}, level, mtypeId));
	}	
	/// <summary>
	/// Only the handler form exists, so a subclass caller must supply onSuccess to call it.
	/// </summary>
	public void GetAtypePath(string atypeId, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetAtypePath", new Carpa.Collections.HashObject(new string[]{"atypeId"}, atypeId), onSuccess, null);
	}	
}

/*-------------------------------
			MtypeAnalysisReportParentServiceProxy 
---------------------------------*/


public class MtypeDepartmentAnalysisServiceProxy : MtypeAnalysisReportParentServiceProxy
{
	/// <summary>
	/// Adds the service path plus GetMtypeAnalysisData to the methods inherited from the abstract
	/// parent.
	/// </summary>
	public MtypeDepartmentAnalysisServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.MtypeDepartmentAnalysisService.ajax")
	{
	}
	/// <summary>
	/// Nests the caller's queryParams as one entry, in the handler form only.
	/// </summary>
	public void GetMtypeAnalysisData(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetMtypeAnalysisData", new Carpa.Collections.HashObject(new string[]{"queryParams"}, queryParams), onSuccess, null);
	}	
}

/*-------------------------------
			MtypeDepartmentAnalysisServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.FAManage.Report.Proxy
{

/// <summary>
/// Derives directly from PageServiceProxy, and both of its calls come in handler and no-handler
/// pairs.
/// </summary>
public class DlaSonColAtypeServiceProxy : Carpa.Net.PageServiceProxy
{
	public DlaSonColAtypeServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DlaSonColAtypeService.ajax")
	{
	}
	/// <summary>
	/// Nests the caller's param collection under one "param" key and types the result as
	/// IHashObject.
	/// </summary>
	public void GetSonColAtype(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
	{ 
		base.Invoke<Carpa.Collections.IHashObject>("GetSonColAtype", new Carpa.Collections.HashObject(new string[]{"param"}, param), onSuccess, null);
	}	
	public Carpa.Collections.IHashObject GetSonColAtype(Carpa.Collections.IHashObject param)
	{ 
		return base.Invoke<Carpa.Collections.IHashObject>("GetSonColAtype", new Carpa.Collections.HashObject(new string[]{"param"}, param));
	}	
	/// <summary>
	/// typeid and cmode are both passed through as strings without any check, and the answer is
	/// typed bool.
	/// </summary>
	public void CheckBasicIsGroup(string typeid, string cmode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
	{ 
		base.Invoke<bool>("CheckBasicIsGroup", new Carpa.Collections.HashObject(new string[]{"typeid","cmode"}, typeid, cmode), onSuccess, null);
	}	
	public bool CheckBasicIsGroup(string typeid, string cmode)
	{ 
		return base.Invoke<bool>("CheckBasicIsGroup", new Carpa.Collections.HashObject(new string[]{"typeid","cmode"}, typeid, cmode));
	}	
}

/*-------------------------------
			DlaSonColAtypeServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport.Proxy
{

/// <summary>
/// The same GetDataSource pair is also declared in MtypeAtypeBalanceServiceProxy,
/// CustomerAtypeBalanceServiceProxy and AtypeCustomerBalanceServiceProxy. Each copy sends the call
/// to its own class's path, so a change to one has to be repeated in the others for them to stay
/// alike.
/// </summary>
public class AtypeVendorDetailServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
{
	public AtypeVendorDetailServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.VendorReport.AtypeVendorDetailService.ajax")
	{
	}
	/// <summary>
	/// Nests param under one key and types the rows as a non-generic IList.
	/// </summary>
	public void GetDataSource(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, param), onSuccess, null);
	}	
	public System.Collections.IList GetDataSource(Carpa.Collections.IHashObject param)
	{ 
		return base.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, param));
	}	
}

/*-------------------------------
			AtypeVendorDetailServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{

/// <summary>
/// Abstract with a protected constructor. MtypeEmployeeAccountQueryServiceProxy inherits every
/// method below and adds only its path.
/// </summary>
public abstract class MtypeAccountQueryParentServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.AccountQueryBaseServiceProxy
{
	protected MtypeAccountQueryParentServiceProxy(string servicePath)
		:base(servicePath)
	{
	}
	/// <summary>
	/// Nests queryParams as one entry and types the result as an IList.
	/// </summary>
	public void GetMtypeBasicInfo(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetMtypeBasicInfo", new Carpa.Collections.HashObject(new string[]{"queryParams"}, queryParams), onSuccess, null);
	}	
	public System.Collections.IList GetMtypeBasicInfo(Carpa.Collections.IHashObject queryParams)
	{ 
		return base.Invoke<System.Collections.IList>("GetMtypeBasicInfo", new Carpa.Collections.HashObject(new string[]{"queryParams"}, queryParams));
	}	
	/// <summary>
	/// Sends strMode and strAtypeId as two separate string keys, in that order in both arrays, and
	/// types the result as IHashObject.
	/// </summary>
	public void GetMtypeAssAtypeAccountData(string strMode, string strAtypeId, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
	{ 
		base.Invoke<Carpa.Collections.IHashObject>("GetMtypeAssAtypeAccountData", new Carpa.Collections.HashObject(new string[]{"strMode","strAtypeId"}, strMode, strAtypeId), onSuccess, null);
	}	
	public Carpa.Collections.IHashObject GetMtypeAssAtypeAccountData(string strMode, string strAtypeId)
	{ 
		return base.Invoke<Carpa.Collections.IHashObject>("GetMtypeAssAtypeAccountData", new Carpa.Collections.HashObject(new string[]{"strMode","strAtypeId"}, strMode, strAtypeId));
	}	
	/// <summary>
	/// GetMtypeInfoById and GetMtypeDetailInfoById send the same "strMtypeMainId" key and differ
	/// only in the method name passed to Invoke.
	/// </summary>
	public void GetMtypeInfoById(string strMtypeMainId, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetMtypeInfoById", new Carpa.Collections.HashObject(new string[]{"strMtypeMainId"}, strMtypeMainId), onSuccess, null);
	}	
	public System.Collections.IList GetMtypeInfoById(string strMtypeMainId)
	{ 
		return base.Invoke<System.Collections.IList>("GetMtypeInfoById", new Carpa.Collections.HashObject(new string[]{"strMtypeMainId"}, strMtypeMainId));
	}	
	public void GetMtypeDetailInfoById(string strMtypeMainId, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetMtypeDetailInfoById", new Carpa.Collections.HashObject(new string[]{"strMtypeMainId"}, strMtypeMainId), onSuccess, null);
	}	
	public System.Collections.IList GetMtypeDetailInfoById(string strMtypeMainId)
	{ 
		return base.Invoke<System.Collections.IList>("GetMtypeDetailInfoById", new Carpa.Collections.HashObject(new string[]{"strMtypeMainId"}, strMtypeMainId));
	}	
	/// <summary>
	/// CheckBTypeRight and CheckDepartmentRights share the "strTypeID" key and the bool result.
	/// Only the method name string tells them apart.
	/// </summary>
	public void CheckBTypeRight(string strTypeID, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
	{ 
		base.Invoke<bool>("CheckBTypeRight", new Carpa.Collections.HashObject(new string[]{"strTypeID"}, strTypeID), onSuccess, null);
	}	
	public bool CheckBTypeRight(string strTypeID)
	{ 
		return base.Invoke<bool>("CheckBTypeRight", new Carpa.Collections.HashObject(new string[]{"strTypeID"}, strTypeID));
	}	
	public void CheckDepartmentRights(string strTypeID, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
	{ 
		base.Invoke<bool>("CheckDepartmentRights", new Carpa.Collections.HashObject(new string[]{"strTypeID"}, strTypeID), onSuccess, null);
	}	
	public bool CheckDepartmentRights(string strTypeID)
	{ 
		return base.Invoke<bool>("CheckDepartmentRights", new Carpa.Collections.HashObject(new string[]{"strTypeID"}, strTypeID));
	}	
}

/*-------------------------------
			MtypeAccountQueryParentServiceProxy 
---------------------------------*/


public class MtypeEmployeeAccountQueryServiceProxy : MtypeAccountQueryParentServiceProxy
{
	/// <summary>
	/// Declares nothing besides its path, so all calls on it come from
	/// MtypeAccountQueryParentServiceProxy.
	/// </summary>
	public MtypeEmployeeAccountQueryServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeEmployeeAccountQueryService.ajax")
	{
	}
}

/*-------------------------------
			MtypeEmployeeAccountQueryServiceProxy 
---------------------------------*/


public class MtypeAtypeBalanceServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
{
	/// <summary>
	/// Declares one of the four identical GetDataSource pairs, bound to this class's own path.
	/// </summary>
	public MtypeAtypeBalanceServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeAtypeBalanceService.ajax")
	{
	}
	/// <summary>
	/// Nests param under one key and types the rows as an IList.
	/// </summary>
	public void GetDataSource(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, param), onSuccess, null);
	}	
	public System.Collections.IList GetDataSource(Carpa.Collections.IHashObject param)
	{ 
		return base.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, param));
	}	
}

/*-------------------------------
			MtypeAtypeBalanceServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{

/// <summary>
/// Derives from AssReportQueryParentServiceProxy, not AssReportParentServiceProxy like its sibling
/// report proxies, and declares no methods of its own.
/// </summary>
public class EmployeeMutilColBalanceQueryServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportQueryParentServiceProxy
{
	public EmployeeMutilColBalanceQueryServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeMutilColBalanceQueryService.ajax")
	{
	}
}

/*-------------------------------
			EmployeeMutilColBalanceQueryServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy
{

/// <summary>
/// Declares one of the four identical GetDataSource pairs, differing from the others only by path.
/// </summary>
public class CustomerAtypeBalanceServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
{
	public CustomerAtypeBalanceServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.CustomerAtypeBalanceService.ajax")
	{
	}
	/// <summary>
	/// Nests param under one key and types the rows as an IList.
	/// </summary>
	public void GetDataSource(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, param), onSuccess, null);
	}	
	public System.Collections.IList GetDataSource(Carpa.Collections.IHashObject param)
	{ 
		return base.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, param));
	}	
}

/*-------------------------------
			CustomerAtypeBalanceServiceProxy 
---------------------------------*/


public class AtypeCustomerBalanceServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
{
	/// <summary>
	/// Declares one of the four identical GetDataSource pairs, differing from the others only by
	/// path.
	/// </summary>
	public AtypeCustomerBalanceServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.AtypeCustomerBalanceService.ajax")
	{
	}
	/// <summary>
	/// Nests param under one key and types the rows as an IList.
	/// </summary>
	public void GetDataSource(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
	{ 
		base.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, param), onSuccess, null);
	}	
	public System.Collections.IList GetDataSource(Carpa.Collections.IHashObject param)
	{ 
		return base.Invoke<System.Collections.IList>("GetDataSource", new Carpa.Collections.HashObject(new string[]{"param"}, param));
	}	
}

/*-------------------------------
			AtypeCustomerBalanceServiceProxy 
---------------------------------*/

}
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{

/// <summary>
/// Shares the FAManageServiceProxy base with MtypeAnalysisReportParentServiceProxy. Its two calls
/// take the same argument shape.
/// </summary>
public class VoucherLoadBillListServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
{
	public VoucherLoadBillListServiceProxy()
		:base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.VoucherLoadBillListService.ajax")
	{
	}
	/// <summary>
	/// The method name string, including its P_CW_ prefix, is sent exactly as written. param is
	/// nested under one key, and the result is typed IHashObject.
	/// </summary>
	public void P_CW_VoucherGetBill(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
	{ 
		base.Invoke<Carpa.Collections.IHashObject>("P_CW_VoucherGetBill", new Carpa.Collections.HashObject(new string[]{"param"}, param), onSuccess, null);
	}	
	public Carpa.Collections.IHashObject P_CW_VoucherGetBill(Carpa.Collections.IHashObject param)
	{ 
		return base.Invoke<Carpa.Collections.IHashObject>("P_CW_VoucherGetBill", new Carpa.Collections.HashObject(new string[]{"param"}, param));
	}	
	/// <summary>
	/// Packs its arguments exactly like P_CW_VoucherGetBill; only the method name string differs.
	/// </summary>
	public void P_CW_VoucherGetBillForData(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
	{ 
		base.Invoke<Carpa.Collections.IHashObject>("P_CW_VoucherGetBillForData", new Carpa.Collections.HashObject(new string[]{"param"}, param), onSuccess, null);
	}	
	public Carpa.Collections.IHashObject P_CW_VoucherGetBillForData(Carpa.Collections.IHashObject param)
	{ 
		return base.Invoke<Carpa.Collections.IHashObject>("P_CW_VoucherGetBillForData", new Carpa.Collections.HashObject(new string[]{"param"}, param));
	}	
}

/*-------------------------------
			VoucherLoadBillListServiceProxy 
---------------------------------*/

}
