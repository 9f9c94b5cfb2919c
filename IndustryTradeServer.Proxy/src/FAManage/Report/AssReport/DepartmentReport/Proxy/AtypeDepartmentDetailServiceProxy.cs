/*
 * Adds a GetDataSource call, in callback and direct-return forms, to an
 * AssReportParentServiceProxy bound to the department detail service. The caller's param object is
 * nested under a single param key.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
    public class AtypeDepartmentDetailServiceProxy : AssReportParentServiceProxy
    {
        public AtypeDepartmentDetailServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.AtypeDepartmentDetailService.ajax" )
        {}

        public void GetDataSource( Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // param is forwarded with no check here, so a null param goes into the value array as
            // is. The list reaches the caller only through onSuccess.
            this.Invoke<System.Collections.IList>( "GetDataSource", new Carpa.Collections.HashObject( new string[]{
        	"param"}, new object []{
        	param}), onSuccess, null );
        }

        public System.Collections.IList GetDataSource( Carpa.Collections.IHashObject param )
        {
            // Direct-return form: it returns the IList from Invoke without inspecting it.
            return this.Invoke<System.Collections.IList>( "GetDataSource", new Carpa.Collections.HashObject( new string[]{
        	"param"}, new object []{
        	param}));
        }
    }
}
