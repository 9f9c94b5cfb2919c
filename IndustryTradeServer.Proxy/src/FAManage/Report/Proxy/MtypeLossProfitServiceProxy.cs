/*
 * Offers one callback-only call for an account's loss and profit data. It calls _AddClassMessage
 * with a fixed path, then Invoke with a two-key HashObject.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class MtypeLossProfitServiceProxy : FAManageServiceProxy
    {
        public MtypeLossProfitServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.MtypeLossProfitService.ajax" )
        {}


        public void GetMtypeLossData( string atypeId, Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            _AddClassMessage("FAManage/Report/MtypeDataBill/MtypeLossProfitService.cs");
            // The two values pair by index with atypeId and param, and param is nested whole as
            // the second value.
            this.Invoke<System.Collections.IList>( "GetMtypeLossData", new Carpa.Collections.HashObject( new string[]{
        	"atypeId",
        	"param"}, new object []{
        	atypeId,
        	param}), onSuccess, null );
        }

    }
}
