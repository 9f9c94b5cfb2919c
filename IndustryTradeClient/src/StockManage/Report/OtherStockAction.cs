/*
 * Runs the "other outbound" stock summary report, with rows that are product types grouped into
 * categories. A mode string read from the page parameters chooses the query condition.
 * Double-clicking a category row drills into its children and pushes its display text onto a
 * breadcrumb list. Double-clicking a leaf row, or using the detail button, opens a detail page
 * with a copy of the current query plus the chosen product. A new query condition returns the
 * report to the root level "00000".
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;
using System;
using System.Windows;


namespace IndustryTradeClient.StockManage.Report
{
    
    
    /// <summary>
    /// 界面行动控制类。
    /// </summary>
    public partial class OtherStockAction : GatherReportParentAction<OtherStockForm,OtherStockServiceProxy>
    {
        /// <summary>
        /// Upper-cased mode from page parameter "cMode". It is read before base.Initialize and
        /// passed to OtherStockCondition.
        /// </summary>
        private string cMode;
        
        public override void Initialize()
        {
            cMode = PageParams.GetValue<string>("cMode").ToUpper();
            base.Initialize();

            parIdName = "PTypeId";
            this.typeidFieldName = "ptypeid";
            this.sonnumname = "ptypeid_psonnum";
            SetButton();
            // Message text the base class shows for a partial list on anything but a single
            // category.
            this.message = "只能对一类存货进行部分列表。";
        }

        protected override void AfterRefreshGridData()
        {
            base.AfterRefreshGridData();
        }

        internal void SetButton()
        {
        }
        
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.OtherStockCondition(cMode);
        }
        
        internal void BtnListViewClick(object sender, EventArgs e)
        {
            base.ListBase(Form.grid.Name, "");
        }
        
        /// <summary>
        /// The same reset as any new condition: root parent "00000", group mode, and "previous
        /// level" disabled.
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            isGroup = true;
            queryParams["IsGroup"] = false;
            queryParams[parIdName] = "00000";
            Form.btnListView.Text = "列表";
            Form.btnPreLevel.IsEnabled = false;

            RefreshGridData();
        }
        
        internal override void DoBtnDetailClick(object sender, EventArgs e)
        {
            if (grid.SelectedRowData == null || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid"))) return;
            if (CheckSelectRowDataIsGroupingSummaryRow(grid, grid.SelectedRowData)) return;

            // The detail page gets a clone, so its changes cannot leak back into this report's
            // parameters.
            IHashObject p = queryParams.Clone();
			IHashObject rd = Form.grid.SelectedRowData;
            // CheckSonnum true means the row has children, so only leaf rows open a detail ledger.
            if (!CheckSonnum(rd))
            {
                p["PTypeId"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
                MenuFunc.ShowPage(string.Format("{0}/StockManage/Report/OtherStockDetail.gaml", "IndustryTrade"), p, true);
            }
            else
            {
                Galbenia.Windows.Common.MessageBox.Show("不能查看一类基础资料的明细账。");
            }
        }
        
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/其他出库报表" , false);
        }
        
        /// <summary>
        /// Category rows drill down in place. Leaf rows fall through to the detail page.
        /// </summary>
        internal override void DoRowDblClick(object sender, System.EventArgs e)
        {
            // Seeds the breadcrumb list with an empty root entry, so the root level always has an
            // entry under the pushed levels.
            if (selectedTypeIdTexts.Count == 0)
                selectedTypeIdTexts.Add("");

            IHashObject rd = (sender as XWGrid).SelectedRowData;
            if (rd != null)
            {
                if (CheckSonnum(rd))
                {
                    // An empty typeidTextName pushes "". Otherwise the row's text field is pushed
                    // and becomes the current level's caption.
                    selectedTypeIdTexts.Add(string.IsNullOrEmpty(typeidTextName.Trim()) ? "" : rd[typeidTextName].ToString());
                    CurTypeIdText = selectedTypeIdTexts[selectedTypeIdTexts.Count - 1].ToString();
                    queryParams[parIdName] = rd[typeidFieldName].ToString();

                    RefreshGridData();
                    // "Previous level" is enabled unless the new parent is the root "00000".
                    SetPreLevelEnable(queryParams[parIdName].ToString() != "00000");
                }
                else
                {
                    DoBtnDetailClick(sender, e);
                }
            }
        }

        public OtherStockAction(OtherStockForm form)
            : base(form)
        {
        }

        public OtherStockAction()
        {
        }

        protected override OtherStockForm CreateForm()
        {
            return GamlReader.LoadForm<OtherStockForm>("StockManage/Report/OtherStock.gaml");
        }
    }
}
