/*
 * Runs a price analysis report that serves two views, chosen by the cMode page parameter.
 * Form_OnLoading reads the mode into a field and rebinds the grid's first column.
 * GetQueryCondition then uses that field to pick the query condition. The help handler picks its
 * topic from the same parameter, read again from PageParams.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using IndustryTradeServer.SaleManage.Report.Proxy;
using CommonClient.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;


namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 业务查询->客户/存货价格分析
    /// </summary>
    public class BTypePriceAnalyseAction : BaseReportAction<BTypePriceAnalyseForm, BTypePriceAnalyseServiceProxy>
    {

        public override void Initialize()
        {           
            base.Initialize();          
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Only "P" selects the P-type condition; any other value, including the empty default
            // before Form_OnLoading runs, selects the B-type condition.
            return mode == "P" ? queryCondition.SellPTypeAnalyseCondition() : queryCondition.SellBTypeAnalyseCondition();
        }

        internal void Form_OnLoading(object sender, EventArgs e)
        {
            mode = PageParams.GetValue<string>("cMode");
            // The first column must be an XWBaseInfoColumn or the cast throws
            // InvalidCastException. With mode "P" it is bound to bctype and shows bcbusercode and
            // bcbfullname; otherwise it is bound to ptype and shows pusercode and pfullname.
            XWBaseInfoColumn column = (XWBaseInfoColumn)this.Form.grid.Columns[0];
            column.TypeName = mode == "P" ? "bctype" : "ptype";
            column.DataField = mode == "P" ? "bctypeid" : "ptypeid";
            column.DisplayFields = mode == "P" ? "bcbusercode,bcbfullname" : "pusercode,pfullname";
        }

        /// <summary>
        /// Empty until Form_OnLoading sets it from cMode.
        /// </summary>
        private string mode = string.Empty;

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp(PageParams.GetValue<string>("cMode") == "P" ? "业务查询/存货价格分析" : "业务查询/客户价格分析", false);
        }

        public BTypePriceAnalyseAction(BTypePriceAnalyseForm form)
            : base(form)
        {
        }

        public BTypePriceAnalyseAction()
        {
        }

        protected override BTypePriceAnalyseForm CreateForm()
        {
            return GamlReader.LoadForm<BTypePriceAnalyseForm>("SaleManage/Report/BTypePriceAnalyse.gaml");
        }
    }
}
