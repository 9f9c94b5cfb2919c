/*
 * Wraps customer lookups and customer (and vendor) transaction data for the analysis report. Every
 * method first passes the same path literal to _AddClassMessage, then calls the inherited Invoke
 * with a one-key HashObject. GetCustomer has callback and direct-return forms;
 * GetMtypeAnalysisData has only a callback form.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.MtypeAnalysis.Proxy
{
    public class CustomerMtypeAnalysisServiceProxy : MtypeAnalysisReportParentServiceProxy
    {
        public CustomerMtypeAnalysisServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeAnalysis.CustomerMtypeAnalysisService.ajax" )
        {}

        /// <summary>
        /// 获取客户
        /// </summary>
        /// <param name="level">1非末级，2末级，0全部</param>
        public void GetCustomer( int level, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            _AddClassMessage("FAManage/Report/MtypeAnalysis/CustomerMtypeAnalysisService.cs");
            // level is sent as an int with no range check here. For example, GetCustomer(2,
            // handler) sends {level: 2}.
            this.Invoke<System.Collections.IList>( "GetCustomer", new Carpa.Collections.HashObject( new string[]{
        	"level"}, new object []{
        	level}), onSuccess, null );
        }

        /// <summary>
        /// 获取客户
        /// </summary>
        /// <param name="level">1非末级，2末级，0全部</param>
        public System.Collections.IList GetCustomer( int level )
        {
            // Direct-return form; it returns the customer IList after the same message call.
            _AddClassMessage("FAManage/Report/MtypeAnalysis/CustomerMtypeAnalysisService.cs");
            return this.Invoke<System.Collections.IList>( "GetCustomer", new Carpa.Collections.HashObject( new string[]{
        	"level"}, new object []{
        	level}));
        }

        /// <summary>
        /// 获取客户(及供应商)往来数据
        /// </summary>
        public void GetMtypeAnalysisData( Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // queryParams is nested whole under one key, and the list reaches the caller only
            // through onSuccess.
            _AddClassMessage("FAManage/Report/MtypeAnalysis/CustomerMtypeAnalysisService.cs");
            this.Invoke<System.Collections.IList>( "GetMtypeAnalysisData", new Carpa.Collections.HashObject( new string[]{
        	"queryParams"}, new object []{
        	queryParams}), onSuccess, null );
        }

	}
}
