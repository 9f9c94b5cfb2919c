/*
 * Controls the single-item analysis report. The form is loaded from a gaml file, and the query
 * condition comes from ReportQueryCondition.OneGoodsAssayShow. When printing, two header fields
 * are added after the common print master data: the item's full name, looked up locally from the
 * PTypeId query parameter, and the SelectIndex parameter as the year.
 */
using System;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls;
using IndustryTradeServer.SaleManage.Report.Proxy;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SaleManage.Report
{
    public class OneGoodsAssayShowAction : BaseReportAction<OneGoodsAssayShowForm, OneGoodsAssayShowServiceProxy>, IPrintReportInterceptor
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.OneGoodsAssayShow();
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Common master fields are loaded first, so the two fields below are appended after
            // them.
            PrintCommon.LoadPrintMasterData(ref e);
            MasterFieldData one = new MasterFieldData();
            one.name = "存    货";
            // The padded display name also serves as the data field and the MasterData key, which
            // keeps label and value paired.
            one.dataField = one.name;
            // Full name is looked up in the local ptype data by the PTypeId query parameter.
            one.value = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", queryParams.GetValue<string>("PTypeId"));
            e.MasterFields.Add(one);
            e.MasterData[one.name] = one.value;
            one = new MasterFieldData();
            one.name = "年    度";
            one.dataField = one.name;
            // The year shown is the SelectIndex query parameter, read as a string.
            one.value = queryParams.GetValue<string>("SelectIndex");
            e.MasterFields.Add(one);
            e.MasterData[one.name] = one.value;
        }

        #region 单品分析控制器
        /// <summary>
        /// 单品分析控制器建构函数
        /// </summary>
        public OneGoodsAssayShowAction(OneGoodsAssayShowForm form)
            :base(form)
        {
        }

        /// <summary>
        /// 单品分析控制器无参数建构函数
        /// </summary>
        public OneGoodsAssayShowAction():
            base()
        {
        }

        /// <summary>
        /// 创建业务列表窗口
        /// </summary>
        protected override OneGoodsAssayShowForm CreateForm()
        {
            return GamlReader.LoadForm<OneGoodsAssayShowForm>("SaleManage/Report/OneGoodsAssayShow.gaml");
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            // Opens the help topic for this report.
            AppUtils.ExecHelp("业务查询/单品分析", false);
  
        }

        #endregion
    }
}
