/*
 * Forwards requests to the remote InOutVoucherService. Each method packs its arguments into a
 * HashObject keyed by argument name and calls the inherited Invoke with the operation name.
 * Several operations have two overloads: one passes the result to an onSuccess callback, the other
 * returns it. Dates in AtypeConvert, AtypeConvertList and CheckVoucherDate travel as strings and
 * are neither parsed nor checked in this class.
 */
using System;
using System.Collections;
using Carpa.Collections;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class InOutVoucherServiceProxy:Carpa.Net.PageServiceProxy
    {
        public InOutVoucherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.InOutVoucherService.ajax") { }
        public void CheckData(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The whole param object is nested as a single value under the key "param" instead of
            // having its entries spread into the request.
            this.Invoke<Carpa.Collections.IHashObject>("CheckData", new Carpa.Collections.HashObject(new string[] {"param" }, new object[] {param}), onSuccess);
        }
        public Carpa.Collections.IHashObject CheckData(Carpa.Collections.IHashObject param)
        {
            return this.Invoke<Carpa.Collections.IHashObject>("CheckData", new Carpa.Collections.HashObject(new string[] {"param" }, new object[] {param}));
        }
        public void AtypeConvertList(IList il, String Mode, String FormatType, String StartDate, String ENDDate, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            // The list and the four strings are paired with keys by position. The key "ENDDate"
            // differs in case from "StartDate", and that exact text is what gets sent.
            this.Invoke("AtypeConvertList", new Carpa.Collections.HashObject(new string[] {"il", "Mode", "FormatType", "StartDate", "ENDDate" }, new object[] {il,Mode,FormatType,StartDate,ENDDate}), onSuccess);
        }
        public void AtypeConvertList(IList il, String Mode, String FormatType, String StartDate, String ENDDate)
        {
            // This overload neither returns a value nor takes a callback, so the caller gets no
            // result from it.
            this.Invoke("AtypeConvertList", new Carpa.Collections.HashObject(new string[] {"il", "Mode", "FormatType", "StartDate", "ENDDate" }, new object[] {il,Mode,FormatType,StartDate,ENDDate}));
        }
        public void SaveImportVoucherRun(IList DataSource, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            this.Invoke<Carpa.Collections.IHashObject>("SaveImportVoucherRun", new Carpa.Collections.HashObject(new string[] {"DataSource" }, new object[] {DataSource}), onSuccess);
        }
        public void GetP_CW_CreateDly(Int32 lVchCode, String errorMessage, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // errorMessage is an ordinary String argument, not ref or out, so any message the
            // operation produces can reach the caller only inside the returned IHashObject.
            this.Invoke<Carpa.Collections.IHashObject>("GetP_CW_CreateDly", new Carpa.Collections.HashObject(new string[] {"lVchCode", "errorMessage" }, new object[] {lVchCode,errorMessage}), onSuccess);
        }
        public Carpa.Collections.IHashObject GetP_CW_CreateDly(Int32 lVchCode, String errorMessage)
        {
            return this.Invoke<Carpa.Collections.IHashObject>("GetP_CW_CreateDly", new Carpa.Collections.HashObject(new string[] {"lVchCode", "errorMessage" }, new object[] {lVchCode,errorMessage}));
        }
        public void AtypeConvert(String AtypeID1, String AtypeID2, String Mode, String FormatType, String StartDate, String ENDDate, Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Six strings map to six keys in the same order. For example, AtypeID1 "A" and
            // AtypeID2 "B" go out as AtypeID1=A and AtypeID2=B; reordering only one of the arrays
            // would swap them.
            this.Invoke<IList>("AtypeConvert", new Carpa.Collections.HashObject(new string[] {"AtypeID1", "AtypeID2", "Mode", "FormatType", "StartDate", "ENDDate" }, new object[] {AtypeID1,AtypeID2,Mode,FormatType,StartDate,ENDDate}), onSuccess);
        }
        public IList AtypeConvert(String AtypeID1, String AtypeID2, String Mode, String FormatType, String StartDate, String ENDDate)
        {
            return this.Invoke<IList>("AtypeConvert", new Carpa.Collections.HashObject(new string[] {"AtypeID1", "AtypeID2", "Mode", "FormatType", "StartDate", "ENDDate" }, new object[] {AtypeID1,AtypeID2,Mode,FormatType,StartDate,ENDDate}));
        }
        public void DataSourceRefresh(Carpa.Net.WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // There are no inputs, so an empty HashObject is sent and the IList result is
            // delivered to the callback.
            this.Invoke<IList>("DataSourceRefresh", new Carpa.Collections.HashObject(), onSuccess);
        }
        public IList DataSourceRefresh()
        {
            return this.Invoke<IList>("DataSourceRefresh", new Carpa.Collections.HashObject());
        }
        public void SaveData(Carpa.Collections.IHashObject fileInfo, Carpa.Net.WebServiceSucceedEventHandler<Object> onSuccess)
        {
            // The result is typed only as Object, so the callback must cast it to whatever shape
            // it expects.
            this.Invoke<Object>("SaveData", new Carpa.Collections.HashObject(new string[] {"fileInfo" }, new object[] {fileInfo}), onSuccess);
        }
        public void CheckGridData(IList dataSource, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The grid rows go out as one list value under "dataSource", and a single IHashObject
            // comes back for the whole list.
            this.Invoke<Carpa.Collections.IHashObject>("CheckGridData", new Carpa.Collections.HashObject(new string[] {"dataSource" }, new object[] {dataSource}), onSuccess);
        }
        public void CheckVoucherDate(String billDate, Carpa.Net.WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            // billDate is sent as the caller's string, unparsed; the Boolean answer comes back
            // through the callback or, in the next overload, as the return value.
            this.Invoke<Boolean>("CheckVoucherDate", new Carpa.Collections.HashObject(new string[] {"billDate" }, new object[] {billDate}), onSuccess);
        }
        public bool CheckVoucherDate(String billDate)
        {
            return this.Invoke<Boolean>("CheckVoucherDate", new Carpa.Collections.HashObject(new string[] {"billDate" }, new object[] {billDate}));
        }
    }
}
