/*
 * Client-side proxy that turns local method calls into remote calls on one product-type service
 * endpoint, fixed once in the constructor. Every method builds a HashObject of named arguments and
 * hands it, with an operation name string, to the inherited Invoke. The first region returns the
 * result directly to the caller. The second region hands the result to a success callback instead
 * and passes null as the last argument in every call. No state is kept between calls beyond what
 * the base class holds, so the methods can be called in any order.
 */
namespace CommonServer.BaseTypeInfo.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Every public method is a thin wrapper: it adds no validation, caching or conversion. Ids are
    /// passed as given, including null or empty strings, and the result is whatever Invoke yields
    /// for the stated type argument.
    /// </summary>
    public class PtypeInfoServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// The service address is fixed here and handed to the base class. Every operation name
        /// string below is sent against this one address, so every method targets the same service.
        /// </summary>
        public PtypeInfoServiceProxy(): base("CommonServer/CommonServer.BaseTypeInfo.PtypeInfoService.ajax") 
        {
            
        }

        #region "立即获取结果集合"

        /// <summary>
        /// Synchronous pattern: the names array and the value arguments after it line up by
        /// position, one key per value. Here the single key "ptypeId" carries the ptypeId argument,
        /// and the type argument bool is what the caller gets back from Invoke.
        /// </summary>
        public bool HasSerialNumber(string ptypeId)
        {
            return Invoke<bool>("HasSerialNumber", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		/// <summary>
		/// Operations with no parameters still pass an empty HashObject rather than null, so the
		/// argument object is never missing.
		/// </summary>
		public IList GetPtypePriceColumn()
        {
            return Invoke<IList>("GetPtypePriceColumn", new HashObject());
        }

		/// <summary>
		/// Non-string arguments such as this int go into the HashObject unchanged; the key
		/// "unitType" is paired with the value unitType.
		/// </summary>
		public int GetCommonUnitCount(int unitType)
        {
            return Invoke<int>("GetCommonUnitCount", new HashObject(new[] { "unitType" }, unitType));
        }

		public IList GetCustomVisible()
        {
            return Invoke<IList>("GetCustomVisible", new HashObject());
        }

		/// <summary>
		/// The operation name string must stay exactly as written, including its casing, because it
		/// is the only thing that selects the remote operation; the C# method name itself is never
		/// sent.
		/// </summary>
		public bool IsUsedInXunJia(string ptypeId)
        {
            return Invoke<bool>("IsUsedInXunJia", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		public bool IsUsedInBaoJia(string ptypeId)
        {
            return Invoke<bool>("IsUsedInBaoJia", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		public bool IsUsedInBatchRole(string ptypeId)
        {
            return Invoke<bool>("IsUsedInBatchRole", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		public bool IsUsedInStockBills(string ptypeId)
        {
            return Invoke<bool>("IsUsedInStockBills", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		public bool CostModifyJudge(string ptypeId)
        {
            return Invoke<bool>("CostModifyJudge", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		/// <summary>
		/// Two-key example: names { "typeId", "unitId" } with values (typeId, unitId) give the
		/// pairs typeId→typeId and unitId→unitId. Reordering either the names or the values without
		/// the other would swap which value goes under which key.
		/// </summary>
		public bool PTypeUnitIsUsed(string typeId, int unitId)
        {
            return Invoke<bool>("PTypeUnitIsUsed", new HashObject(new[] { "typeId", "unitId" }, typeId, unitId));
        }

		/// <summary>
		/// Same key layout as PTypeUnitIsUsed but a different operation name, so the two calls stay
		/// distinct.
		/// </summary>
		public bool PTypeUnitIsAgreeMentPriceUsed(string typeId, int unitId)
        {
            return Invoke<bool>("PTypeUnitIsAgreeMentPriceUsed", new HashObject(new[] { "typeId", "unitId" }, typeId, unitId));
        }

		public bool IsUsedInIni(string ptypeId)
        {
            return Invoke<bool>("IsUsedInIni", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		public bool IsUsedInBillOrder(string ptypeId)
        {
            return Invoke<bool>("IsUsedInBillOrder", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		/// <summary>
		/// The result type is long here, not int; the async overload uses a long callback to match.
		/// </summary>
		public long GetPtypeImageMaxSize()
        {
            return Invoke<long>("GetPtypeImageMaxSize", new HashObject());
        }

		public bool IsUsedInSC(string ptypeId)
        {
            return Invoke<bool>("IsUsedInSC", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		/// <summary>
		/// The key here is spelled "ptypeid" in lower case, while GetPtypeInFormation below uses
		/// "ptypeId". Each method keeps its own spelling, so a key must be copied exactly when
		/// adding or changing a wrapper.
		/// </summary>
		public IHashObject GetPtypeInfo(string ptypeid)
        {
            return Invoke<IHashObject>("GetPtypeInfo", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		/// <summary>
		/// Separate operation from GetPtypeInfo despite the similar name; both return an
		/// IHashObject but under different operation names and key spellings.
		/// </summary>
		public IHashObject GetPtypeInFormation(string ptypeId)
        {
            return Invoke<IHashObject>("GetPtypeInFormation", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		public IHashObject GetDBImageName(string ptypeid)
        {
            return Invoke<IHashObject>("GetDBImageName", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		public bool CheckCanStop(string ptypeid)
        {
            return Invoke<bool>("CheckCanStop", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		public bool CheckGoodsStocks(string ptypeid)
        {
            return Invoke<bool>("CheckGoodsStocks", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		/// <summary>
		/// CheckIsUsedXunJia and IsUsedInXunJia are two distinct operation names with different key
		/// casing; neither wrapper calls the other.
		/// </summary>
		public bool CheckIsUsedXunJia(string ptypeid)
        {
            return Invoke<bool>("CheckIsUsedXunJia", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		public bool HasOutStockQty(string ptypeid)
        {
            return Invoke<bool>("HasOutStockQty", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		public bool HasInStockQty(string ptypeid)
        {
            return Invoke<bool>("HasInStockQty", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		/// <summary>
		/// Returns an IList, unlike the neighbouring checks that return bool.
		/// </summary>
		public IList CheckPtypeManSerialNo(string ptypeid)
        {
            return Invoke<IList>("CheckPtypeManSerialNo", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		public string GetBasicFullName(string typeId)
        {
            return Invoke<string>("GetBasicFullName", new HashObject(new[] { "typeId" }, typeId));
        }

		public IList GetCommonUnit()
        {
            return Invoke<IList>("GetCommonUnit", new HashObject());
        }

		public IList GetCommonTaxRate()
        {
            return Invoke<IList>("GetCommonTaxRate", new HashObject());
        }

		public bool ManageBaseInfoRight()
        {
            return Invoke<bool>("ManageBaseInfoRight", new HashObject());
        }

		/// <summary>
		/// GetLimit sends the key "functionno" and expects a bool. The async-only HasLimit further
		/// down sends "functionNo" and expects an IHashObject, so the two are not interchangeable.
		/// </summary>
		public bool GetLimit(int functionno)
        {
            return Invoke<bool>("GetLimit", new HashObject(new[] { "functionno" }, functionno));
        }

		public bool ManageSerialNo(string ptypeId)
        {
            return Invoke<bool>("ManageSerialNo", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		/// <summary>
		/// The second key is spelled "CheckSerial" with a capital C, matching the parameter name;
		/// the bool is sent as a value alongside the id.
		/// </summary>
		public bool UsedInSerialBills(string ptypeid, bool CheckSerial)
        {
            return Invoke<bool>("UsedInSerialBills", new HashObject(new[] { "ptypeid", "CheckSerial" }, ptypeid, CheckSerial));
        }

		public string GetPtypeOtherCodeFullName(string ptypeid)
        {
            return Invoke<string>("GetPtypeOtherCodeFullName", new HashObject(new[] { "ptypeid" }, ptypeid));
        }

		public IList LoadUnitInfo(string ptypeId)
        {
            return Invoke<IList>("LoadUnitInfo", new HashObject(new[] { "ptypeId" }, ptypeId));
        }

		/// <summary>
		/// Uses the non-generic Invoke, so no result is returned to the caller. The unitInfo object
		/// is placed as a value in the outer HashObject, giving one argument object nested inside
		/// another.
		/// </summary>
		public void SaveUnitInfo(string ptypeId, IHashObject unitInfo)
        {
            Invoke("SaveUnitInfo", new HashObject(new[] { "ptypeId", "unitInfo" }, ptypeId, unitInfo));
        }

		public bool PTypeIsExists(string typeId)
        {
            return Invoke<bool>("PTypeIsExists", new HashObject(new[] { "typeId" }, typeId));
        }

		/// <summary>
		/// Result type double; the async overload uses a double callback to match.
		/// </summary>
		public double GetSysTaxRate()
        {
            return Invoke<double>("GetSysTaxRate", new HashObject());
        }

		public string GetServerUniqueCode()
        {
            return Invoke<string>("GetServerUniqueCode", new HashObject());
        }

		/// <summary>
		/// Two int arguments under the keys "nFunctionNo" and "detailNo", paired by position.
		/// </summary>
		public bool CheckDetailLimit(int nFunctionNo, int detailNo)
        {
            return Invoke<bool>("CheckDetailLimit", new HashObject(new[] { "nFunctionNo", "detailNo" }, nFunctionNo, detailNo));
        }

        #endregion

        #region "异步获取结果"

		/// <summary>
		/// Async pattern: an overload with the same name as the synchronous method plus a trailing
		/// callback, so the compiler picks by argument count. Invoke receives the same name and
		/// HashObject as the synchronous version, then onSuccess and null. The callback's type
		/// argument matches the synchronous return type for the same operation.
		/// </summary>
		public void HasSerialNumber(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("HasSerialNumber", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		/// <summary>
		/// With no parameters the callback is the only argument; the empty HashObject is still
		/// built as in the synchronous version.
		/// </summary>
		public void GetPtypePriceColumn(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetPtypePriceColumn", new HashObject(), onSuccess, null);
        }

		public void GetCommonUnitCount(int unitType, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("GetCommonUnitCount", new HashObject(new[] { "unitType" }, unitType), onSuccess, null);
        }

		public void GetCustomVisible(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetCustomVisible", new HashObject(), onSuccess, null);
        }

		public void IsUsedInXunJia(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsUsedInXunJia", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void IsUsedInBaoJia(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsUsedInBaoJia", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void IsUsedInBatchRole(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsUsedInBatchRole", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void IsUsedInStockBills(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsUsedInStockBills", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void CostModifyJudge(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CostModifyJudge", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void PTypeUnitIsUsed(string typeId, int unitId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("PTypeUnitIsUsed", new HashObject(new[] { "typeId", "unitId" }, typeId, unitId), onSuccess, null);
        }

		public void PTypeUnitIsAgreeMentPriceUsed(string typeId, int unitId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("PTypeUnitIsAgreeMentPriceUsed", new HashObject(new[] { "typeId", "unitId" }, typeId, unitId), onSuccess, null);
        }

		public void IsUsedInIni(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsUsedInIni", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void IsUsedInBillOrder(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsUsedInBillOrder", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void GetPtypeImageMaxSize(WebServiceSucceedEventHandler<long> onSuccess)
        {
            Invoke<long>("GetPtypeImageMaxSize", new HashObject(), onSuccess, null);
        }

		public void IsUsedInSC(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("IsUsedInSC", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void GetPtypeInfo(string ptypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("GetPtypeInfo", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		/// <summary>
		/// From here on, several operations exist only in async form, including GetNextUserCode,
		/// GetAddPtypeInfoResult, GetUpdatePtypeInfoResult, GetPTypeIsUsed, GetUploadImageName,
		/// DelImageOperate, GetImageBtype, HasLimit, GetBaseInfo and DeletePtypeOtherCode; the
		/// synchronous region has no counterpart for them.
		/// </summary>
		public void GetNextUserCode(string parTypeId, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetNextUserCode", new HashObject(new[] { "parTypeId" }, parTypeId), onSuccess, null);
        }

		public void GetPtypeInFormation(string ptypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("GetPtypeInFormation", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		/// <summary>
		/// The whole param object goes under the single key "param" instead of being spread into
		/// separate keys.
		/// </summary>
		public void GetAddPtypeInfoResult(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("GetAddPtypeInfoResult", new HashObject(new[] { "param" }, param), onSuccess, null);
        }

		/// <summary>
		/// Same single-key layout as GetAddPtypeInfoResult, but the callback receives an int
		/// instead of an IHashObject.
		/// </summary>
		public void GetUpdatePtypeInfoResult(IHashObject param, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("GetUpdatePtypeInfoResult", new HashObject(new[] { "param" }, param), onSuccess, null);
        }

		/// <summary>
		/// GetPTypeIsUsed is a different operation name from PTypeIsExists and the various IsUsedIn
		/// checks.
		/// </summary>
		public void GetPTypeIsUsed(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("GetPTypeIsUsed", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void GetUploadImageName(string oldImageName, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetUploadImageName", new HashObject(new[] { "oldImageName" }, oldImageName), onSuccess, null);
        }

		/// <summary>
		/// Non-generic Invoke with a non-generic WebServiceSucceedEventHandler, so the callback
		/// gets no typed result. The list of names is sent as one value under "imageNames".
		/// </summary>
		public void DelImageOperate(IList imageNames, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("DelImageOperate", new HashObject(new[] { "imageNames" }, imageNames), onSuccess, null);
        }

		public void GetDBImageName(string ptypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("GetDBImageName", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		/// <summary>
		/// Takes an image name rather than a product id and returns an IHashObject.
		/// </summary>
		public void GetImageBtype(string imageName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("GetImageBtype", new HashObject(new[] { "imageName" }, imageName), onSuccess, null);
        }

		public void CheckCanStop(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckCanStop", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		public void CheckGoodsStocks(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckGoodsStocks", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		public void CheckIsUsedXunJia(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckIsUsedXunJia", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		public void HasOutStockQty(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("HasOutStockQty", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		public void HasInStockQty(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("HasInStockQty", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		public void CheckPtypeManSerialNo(string ptypeid, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("CheckPtypeManSerialNo", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		/// <summary>
		/// Async-only; see GetLimit for the difference in key casing and result type.
		/// </summary>
		public void HasLimit(int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("HasLimit", new HashObject(new[] { "functionNo" }, functionNo), onSuccess, null);
        }

		public void GetBasicFullName(string typeId, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetBasicFullName", new HashObject(new[] { "typeId" }, typeId), onSuccess, null);
        }

		/// <summary>
		/// GetBaseInfo is sent under the key "typeId", as GetBasicFullName is.
		/// </summary>
		public void GetBaseInfo(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("GetBaseInfo", new HashObject(new[] { "typeId" }, typeId), onSuccess, null);
        }

		public void GetCommonUnit(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetCommonUnit", new HashObject(), onSuccess, null);
        }

		public void GetCommonTaxRate(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetCommonTaxRate", new HashObject(), onSuccess, null);
        }

		public void ManageBaseInfoRight(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("ManageBaseInfoRight", new HashObject(), onSuccess, null);
        }

		public void GetLimit(int functionno, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("GetLimit", new HashObject(new[] { "functionno" }, functionno), onSuccess, null);
        }

		public void ManageSerialNo(string ptypeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("ManageSerialNo", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		public void UsedInSerialBills(string ptypeid, bool CheckSerial, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("UsedInSerialBills", new HashObject(new[] { "ptypeid", "CheckSerial" }, ptypeid, CheckSerial), onSuccess, null);
        }

		public void GetPtypeOtherCodeFullName(string ptypeid, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetPtypeOtherCodeFullName", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		/// <summary>
		/// Async-only and untyped like DelImageOperate: the callback receives no result value.
		/// </summary>
		public void DeletePtypeOtherCode(string ptypeid, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("DeletePtypeOtherCode", new HashObject(new[] { "ptypeid" }, ptypeid), onSuccess, null);
        }

		public void LoadUnitInfo(string ptypeId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("LoadUnitInfo", new HashObject(new[] { "ptypeId" }, ptypeId), onSuccess, null);
        }

		/// <summary>
		/// Async form of SaveUnitInfo; it uses the non-generic handler because the synchronous form
		/// returns nothing either.
		/// </summary>
		public void SaveUnitInfo(string ptypeId, IHashObject unitInfo, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("SaveUnitInfo", new HashObject(new[] { "ptypeId", "unitInfo" }, ptypeId, unitInfo), onSuccess, null);
        }

		public void PTypeIsExists(string typeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("PTypeIsExists", new HashObject(new[] { "typeId" }, typeId), onSuccess, null);
        }

		public void GetSysTaxRate(WebServiceSucceedEventHandler<double> onSuccess)
        {
            Invoke<double>("GetSysTaxRate", new HashObject(), onSuccess, null);
        }

		public void GetServerUniqueCode(WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetServerUniqueCode", new HashObject(), onSuccess, null);
        }

		/// <summary>
		/// Last wrapper; it mirrors the synchronous CheckDetailLimit, with the same two keys in the
		/// same order.
		/// </summary>
		public void CheckDetailLimit(int nFunctionNo, int detailNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CheckDetailLimit", new HashObject(new[] { "nFunctionNo", "detailNo" }, nFunctionNo, detailNo), onSuccess, null);
        }

        #endregion

    }
}
