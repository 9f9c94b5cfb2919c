/*
 * Service for the employee sales detail report. All of its query and grid behaviour comes from
 * SaleDetailBaseService, and Initialize only runs the base setup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    public class ETypeSaleDetailService : SaleDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
