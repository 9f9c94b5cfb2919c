/*
 * Runs a stock quantity detail report page. It loads its form layout from a gaml resource and
 * builds the query from the report's stock distributing detail condition. After each
 * query-condition step it sets the title, choosing one of two texts according to the boolean
 * "Checked" query parameter.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using IndustryTradeServer.StockManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using System.Windows;

namespace IndustryTradeClient.StockManage.Report
{
    //库存数量明细表
    public class StockNumberDetailAction : DetailReportParentAction<StockNumberDetailForm, StockNumberDetailServiceProxy>
    {
        //constructor
        public StockNumberDetailAction(StockNumberDetailForm form)
            : base(form)
        {
        }

        //constructor
        public StockNumberDetailAction()
        {
        }

        //创建窗体
        protected override StockNumberDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<StockNumberDetailForm>("StockManage/Report/StockNumberDetail.gaml");
        }

        //绑定事件
        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize, so this list is the one in place once initialization
            // returns.
            this.needRedCol = new List<string> { "inqty", "outqty" };
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // This report uses the stock distributing detail condition, not one of its own.
            return queryCondition.StockDistributingDetailCondition();
        }

        protected override void AfterQueryConditonClick()
        {
            base.AfterQueryConditonClick();
            // When true, the title gets the parenthesised suffix for unaudited documents.
            // Otherwise the plain title is written back, so switching the option off also restores
            // the title.
            if (queryParams.GetValue<bool>("Checked"))
            {
                Form.lblTitle.Text = "库存数量明细表(包括未审核单据)";
            }
            else
            {
                Form.lblTitle.Text = "库存数量明细表";
            }
        }

        //退出
        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
    }
}
