/*
 * Wraps four account-analysis service operations, each offered only in callback form. Each method
 * packs its argument into a one-key HashObject and passes it, with the operation name and
 * onSuccess, to the inherited Invoke, with null as the last argument. No state is kept between
 * calls.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Browser;
using Carpa.Net;


namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public class AcountAnalysisQueryServiceProxy : PageServiceProxy
    {
        public AcountAnalysisQueryServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.CAManage.Report.AcountAnalysisQueryService.ajax" )
        {}

        /// <summary>
        /// 获取往来单位列表
        /// </summary>
        public void GetBtypeList( Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // queryParams is itself an IHashObject. It is nested as the value under the
            // queryParams key, not merged into the outer object.
            this.Invoke<System.Collections.IList>( "GetBtypeList", new Carpa.Collections.HashObject( new string[]{
        	"queryParams"}, new object []{
        	queryParams}), onSuccess, null );
        }

        /// <summary>
        /// 根据往来单位类别查询往来单位列表
        /// </summary>
        /// <param name="areatypeid">往来单位类别ID</param>
        public void GetBType( string areatypeid, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // The result list is delivered only through onSuccess, because this class has no
            // direct-return overloads.
            this.Invoke<System.Collections.IList>( "GetBType", new Carpa.Collections.HashObject( new string[]{
        	"areatypeid"}, new object []{
        	areatypeid}), onSuccess, null );
        }

        /// <summary>
        /// 查询日期Combox内容
        /// </summary>
        /// <param name="IsAR">区分应收和应付(1应收2应付)</param>
        public void GetDateList( int IsAR, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // IsAR is sent as a plain int; this proxy does not check that it is 1 or 2.
            this.Invoke<System.Collections.IList>( "GetDateList", new Carpa.Collections.HashObject( new string[]{
        	"IsAR"}, new object []{
        	IsAR}), onSuccess, null );
        }

        /// <summary>
        /// 保存账期
        /// </summary>
        /// <param name="list">要保存的账期</param>
        public void SaveDateConfig( Carpa.Collections.IHashObject list, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess )
        {
            // The caller's list object is nested whole under the list key, and onSuccess gets the
            // bool the service returns for the save.
            this.Invoke<bool>( "SaveDateConfig", new Carpa.Collections.HashObject( new string[]{
        	"list"}, new object []{
        	list}), onSuccess, null );
        }

	}
}
