/*
 * Drives a report that lists bill rows with their quantities, amounts and invoiced quantities and
 * amounts, and opens the underlying bill for a chosen row. Three entry points lead to
 * DoViewBillClick: the view button, a double-click on any column except "number", and a left click
 * on the "number" column, which DoCellRendering shows in blue with a hand cursor. DoAfterDataBind
 * rewrites the exp1 cell after each bind, depending on the grid state. LoadPrintMasterData adds
 * the bill number, bill type name and full query text from queryParams to the base print header.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Bills;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.ReportManage.Report
{
    /// <summary>
    /// 往来单位票流报表
    /// </summary>
    public class BillStockDetailAction : BaseReportAction<BillStockDetailForm, IndustryTradeServer.ReportManage.Report.Proxy.BillStockDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Clears any earlier replacement captions, so only the etypeid replacement added next
            // applies to this grid.
            Form.grid.ClearReplaceBaseInfoCaption();
            // In this report the etypeid base-info column is captioned "开票人" in place of "职员".
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "开票人");
        }

        /// <summary>
        /// 获取查询的条件
        /// </summary>
        /// <param name="queryCondition"></param>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Condition building is delegated to the query-condition object, and "R" is passed to
            // it as it stands.
            return queryCondition.BillCircsQueryCondition("R");
        }

        /// <summary>
        /// 初始化显示列信息
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // These captions name the grid columns shown by default. The two base-info columns
            // after them are listed by field name instead, in a separate list.
            defaultShowCaptions.Add("开票方式");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("发票号");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("开票数量");
            defaultShowCaptions.Add("开票金额");
            defaultShowCaptions.Add("开票单价");
            defaultShowBaseInfoFields.Add("etypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        /// <summary>
        /// 查看单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnViewBillClick(object sender, EventArgs e)
        {
            DoViewBillClick();
        }

        /// <summary>
        /// 双击单据行弹出显示单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            // The name is lower-cased before comparing, so "Number" and "NUMBER" also match.
            // Double-clicks on the number column are ignored here because a left click there
            // already opens the bill through OnCellClick, and the bill would otherwise open twice.
            string index = grid.FocusedColumn.ColumnName;
            if (!index.ToLower().Equals("number"))
            {
                DoViewBillClick();
            }
        }

        /// <summary>
        /// 显示选中行的单据
        /// </summary>
        private void DoViewBillClick()
        {
            // Nothing opens when no row is selected, or when the row's vchcode reads as "-1".
            if (Form.grid.SelectedRowData == null) return;
            if (Form.grid.SelectedRowData.GetValue<string>("vchcode") == "-1") return;

            FunParams funParams = new FunParams();
            funParams.vchcode = Form.grid.SelectedRowData.GetValue<int>("vchcode");
            funParams.vchtype = Form.grid.SelectedRowData.GetValue<int>("vchtype");
            // The mode is 1 only when invoicetype is exactly "按存货". Any other value, including a
            // missing one, gives 0.
            funParams.billTypeMode = Form.grid.SelectedRowData.GetValue<string>("invoicetype") == "按存货" ? 1 : 0;

            // The bill's code, type and mode go to BillInterFace.AllLoadBill, which loads the
            // bill.
            BillInterFace bi = new BillInterFace();
            bi.AllLoadBill(funParams);
        }

        /// <summary>
        /// 隔行换色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            // In browse state, exp1 is blanked on every row. In query state, it is blanked only on
            // rows whose sortno is even: sortno 4 loses its exp1 and sortno 3 keeps it. The result
            // is the alternating rows named in the summary.
            if (Form.grid.XWGridState == XWGridState.XW_BROWSE)
            {
                for (int i = 0; i < Form.grid.DataSource.Count; i++)
                {
                    HashObject r = Form.grid.DataSource[i] as HashObject;
                    r["exp1"] = "";
                    // Pushes the changed HashObject back into the grid so the emptied exp1 is
                    // displayed.
                    Form.grid.ModifyRowData(i, r, true);
                }
            }
            else if (Form.grid.XWGridState == XWGridState.XW_QUERY)
            {
                // Also empties the summary text under exp1, so no total appears for that column in
                // query state.
                Form.grid.FindColumn("exp1").SummaryText = "";
                for (int i = 0; i < Form.grid.RecordCount; i++)
                {
                    HashObject obj = (HashObject)Form.grid.DataSource[i];
                    int j = obj.GetValue<int>("sortno");
                    // Every row is written back below, but exp1 changes only for even sortno
                    // values.
                    if (j % 2 == 0)
                    {
                        obj["exp1"] = "";
                    }

                    Form.grid.ModifyRowData(i, obj, true);
                }
            }
        }

        /// <summary>
        /// Lets the etypeid base-info column be expanded once the form is loading.
        /// </summary>
        internal void OnLoading(object sender, EventArgs e)
        {
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        /// <summary>
        /// 加载打印基础数据
        /// </summary>
        /// <param name="e"></param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The base entries come first. Each entry below goes into MasterFields as a field
            // definition and into MasterData as a name-to-value pair. Because dataField equals
            // name, the printout finds the value under the same name. A missing query parameter
            // prints as an empty string.
            base.LoadPrintMasterData(ref e);

            MasterFieldData mfd = new MasterFieldData();
            mfd.name = "单据编号";
            mfd.dataField = mfd.name;
            mfd.value = queryParams.GetValue<string>("Number", "");
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);

            mfd = new MasterFieldData();
            mfd.name = "单据类型";
            mfd.dataField = mfd.name;
            mfd.value = queryParams.GetValue<string>("vchname", "");
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);

            mfd = new MasterFieldData();
            mfd.name = "全部查询条件";
            mfd.dataField = mfd.name;
            mfd.value = queryParams.GetValue<string>("QueryParamStr", "");
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);
        }

        /// <summary>
        /// Marks the number column as clickable, which matches the left-click handling in
        /// OnCellClick.
        /// </summary>
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(Form.grid.FindColumn("number"), "Blue", Cursors.Hand);
        }

        internal void OnCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Only a left click opens the bill, and only on the number column, compared without
            // regard to case.
            if (!e.IsLeftClick) return;
            string index = e.Column.ColumnName;
            if (index.ToLower().Equals("number"))
            {
                DoViewBillClick();
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BillStockDetailAction(BillStockDetailForm form) : base(form) { }

        #region 固定代码

        public BillStockDetailAction() { } //固定代码，请勿修改

        /// <summary>
        /// Builds the form from its gaml layout file at this relative path.
        /// </summary>
        protected override BillStockDetailForm CreateForm()
        {
            return GamlReader.LoadForm<BillStockDetailForm>("ReportManage/Report/BillStockDetail.gaml");
        }

        #endregion
    }
}
