/*
 * Runs one price analysis report in two modes, chosen by the cMode page parameter. With "P", the
 * first grid column shows customers and the query uses the product analysis condition; otherwise
 * it shows products and uses the customer analysis condition. mode is stored at load and read
 * again when the query condition is built.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Report;
using CommonClient.Bills;
using IndustryTradeClient;
namespace IndustryTradeClient.SaleManage.Report
{
    public class PTypePriceAnalyseAction : BaseReportAction<PTypePriceAnalyseForm, IndustryTradeServer.SaleManage.Report.Proxy.PTypePriceAnalyseServiceProxy>
    {
        string mode = string.Empty;
        /// <summary>
        /// Rebinds the first grid column, which must be an XWBaseInfoColumn, to the bctype or ptype
        /// base-info type, with the matching id field and code/full-name display fields.
        /// </summary>
        internal void Form_OnLoading(object sender, EventArgs e)
        {
            mode = PageParams.GetValue<string>("cMode");
            var temp = (XWBaseInfoColumn)Form.grid.Columns[0];
            temp.TypeName = mode == "P" ? "bctype" : "ptype";

            temp.DataField = mode == "P" ? "bctypeid" : "ptypeid";
            temp.DisplayFields = mode == "P" ? "bcbusercode,bcbfullname" : "pusercode,pfullname";
        }
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp((PageParams.GetValue<string>("cMode") == "P" ? "业务查询/存货价格分析" : "业务查询/客户价格分析"), false);
        }
        public override void Initialize()
        {
            base.Initialize();
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
        } 
        public PTypePriceAnalyseAction(PTypePriceAnalyseForm form) : base(form) {}
        public PTypePriceAnalyseAction() {}
        protected override PTypePriceAnalyseForm CreateForm() { return GamlReader.LoadForm<PTypePriceAnalyseForm>("SaleManage/Report/PTypePriceAnalyse.gaml"); }
        /// <summary>
        /// Uses the mode stored at load time. If Form_OnLoading has not run, mode is empty and the
        /// customer analysis condition is used.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return mode == "P" ? queryCondition.SellPTypeAnalyseCondition() : queryCondition.SellBTypeAnalyseCondition();
        }
    }
}
