/*
 * Points the gather-report calls inherited from CommonServer's GatherReportParentServiceProxy at
 * GatherBillTypeListService. It adds two bool checks, CheckIsClass and CheckPreview, each in a
 * callback form and a blocking form.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    public class GatherBillTypeListServiceProxy : CommonServer.Report.Proxy.GatherReportParentServiceProxy
    {
        public GatherBillTypeListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.GatherBillTypeListService.ajax")
        { }

        public void CheckIsClass ( IHashObject obj, WebServiceSucceedEventHandler<bool> onSuccess )
        {
           this.Invoke("CheckIsClass", new HashObject(new string[]{"obj"}, obj), onSuccess );
        }

        public bool CheckIsClass ( IHashObject obj )
        {
           return this.Invoke<bool>("CheckIsClass", new HashObject(new string[]{"obj"}, obj) );
        }

        /// <summary>
        /// Both ints travel in one table keyed functionno then detailno, in the same order as the
        /// key array. The server's bool is either passed to onSuccess or returned.
        /// </summary>
        public void CheckPreview ( int functionno, int detailno, WebServiceSucceedEventHandler<bool> onSuccess )
        {
           this.Invoke("CheckPreview", new HashObject(new string[]{"functionno", "detailno"}, functionno, detailno), onSuccess );
        }

        public bool CheckPreview ( int functionno, int detailno )
        {
           return this.Invoke<bool>("CheckPreview", new HashObject(new string[]{"functionno", "detailno"}, functionno, detailno) );
        }
    }
}
