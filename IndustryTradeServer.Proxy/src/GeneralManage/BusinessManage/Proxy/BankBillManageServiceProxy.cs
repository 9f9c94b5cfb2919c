/*
 * Wraps bank bill operations: completing a bill, reading a partner's full name, and checking
 * whether a bill is finished or exists. Each method passes the same path literal to
 * _AddClassMessage before calling the inherited Invoke. All but BillOver have both a callback
 * overload and a direct-return overload. Bill ids are sent as ints, while the partner id is a
 * string.
 */
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.GeneralManage.Report.Proxy;

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
    /// <summary>
    /// Builds on RPBaseReportServiceProxy from GeneralManage.Report, adding bank-bill calls to
    /// whatever that base provides.
    /// </summary>
    public class BankBillManageServiceProxy : RPBaseReportServiceProxy
    {
        public BankBillManageServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.BankBillManageService.ajax" )
        {}
        
        /// <summary>
        /// 单据完结
        /// </summary>
        public void BillOver( Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler onSuccess )
        {
            _AddClassMessage("GeneralManage/BusinessManage/BankBillManageService.cs");
            // Non-generic Invoke, so onSuccess receives no result; the caller learns the call
            // finished only when the handler runs.
            this.Invoke( "BillOver", new Carpa.Collections.HashObject( new string[]{
        	"param"}, new object []{
        	param}), onSuccess, null );
        }

        /// <summary>
        /// 根据往来单位ID获取往来单位全称
        /// </summary>
        /// <param name="typeId">要查找的往来单位ID</param>
        public void GetBtypeFullName( string typeId, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess )
        {
            _AddClassMessage("GeneralManage/BusinessManage/BankBillManageService.cs");
            // The typeId key carries the string id, and the full name comes back as a string.
            this.Invoke<string>( "GetBtypeFullName", new Carpa.Collections.HashObject( new string[]{
        	"typeId"}, new object []{
        	typeId}), onSuccess, null );
        }

        /// <summary>
        /// 根据往来单位ID获取往来单位全称
        /// </summary>
        /// <param name="typeId">要查找的往来单位ID</param>
        public string GetBtypeFullName( string typeId )
        {
            _AddClassMessage("GeneralManage/BusinessManage/BankBillManageService.cs");
            // Direct-return form; it returns the full name string after the same message call.
            return this.Invoke<string>( "GetBtypeFullName", new Carpa.Collections.HashObject( new string[]{
        	"typeId"}, new object []{
        	typeId}));
        }

        /// <summary>
        /// 单据是否已完结
        /// </summary>
        /// <param name="billId">银行单据Id</param>
        public void BillIsFinished( int billId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess )
        {
            _AddClassMessage("GeneralManage/BusinessManage/BankBillManageService.cs");
            // billId goes into the object array as an int. For example, BillIsFinished(42,
            // handler) sends {billId: 42}.
            this.Invoke<bool>( "BillIsFinished", new Carpa.Collections.HashObject( new string[]{
        	"billId"}, new object []{
        	billId}), onSuccess, null );
        }

        /// <summary>
        /// 单据是否已完结
        /// </summary>
        /// <param name="billId">银行单据Id</param>
        public bool BillIsFinished( int billId )
        {
            _AddClassMessage("GeneralManage/BusinessManage/BankBillManageService.cs");
            // Returns the service's bool directly; the message call still comes first.
            return this.Invoke<bool>( "BillIsFinished", new Carpa.Collections.HashObject( new string[]{
        	"billId"}, new object []{
        	billId}));
        }

        /// <summary>
        /// 单据是否存在
        /// </summary>
        /// <param name="billId">银行单据Id</param>
        public void BillIsExists( int billId, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess )
        {
            _AddClassMessage("GeneralManage/BusinessManage/BankBillManageService.cs");
            // Same shape as BillIsFinished; only the operation name string tells the two calls
            // apart.
            this.Invoke<bool>( "BillIsExists", new Carpa.Collections.HashObject( new string[]{
        	"billId"}, new object []{
        	billId}), onSuccess, null );
        }

        /// <summary>
        /// 单据是否存在
        /// </summary>
        /// <param name="billId">银行单据Id</param>
        public bool BillIsExists( int billId )
        {
            _AddClassMessage("GeneralManage/BusinessManage/BankBillManageService.cs");
            // Direct-return form of the existence check, returning the bool from Invoke.
            return this.Invoke<bool>( "BillIsExists", new Carpa.Collections.HashObject( new string[]{
        	"billId"}, new object []{
        	billId}));
        }



    }
}
