/*
 * Action for the invoice query report page. It loads the form, renames the etypeid column caption,
 * sets the default visible columns and supplies the bill query condition. Its filter dialog edits
 * a clone of queryParams, and the settled result is merged back before the grid refreshes. A left
 * click on the number cell, or a double-click on any other cell, opens the bill from its vchcode
 * and vchtype.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Report;
using ClientCommonLibrary.Common;
namespace IndustryTradeClient.ReportManage.Report
{
	public class BillQueryAction : DetailReportParentAction<BillQueryForm, IndustryTradeServer.ReportManage.Report.Proxy.BillQueryServiceProxy>
	{
        public BillQueryAction() { }
        public BillQueryAction(BillQueryForm form) : base(form) { }

        protected override BillQueryForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BillQueryForm>("ReportManage/Report/BillQuery.gaml");
        }

        #region Overrides of ReportAction<BillQueryForm,IndustryTradeServer.ReportManage.Report.Proxy.BillQueryServiceProxy>

        public override void Initialize()
        {
            base.Initialize();
            // Existing caption replacements are cleared first so this one does not stack on
            // earlier ones.
            Form.grid.ClearReplaceBaseInfoCaption();
            // Shows the etypeid column as "开票人" instead of "职员".
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "开票人");
            (Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        #endregion

        #region Override for Report

        /// <summary>
        /// 初始化默认显示断列
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // Captions of the columns shown by default, plus btypeid as a default base-info field.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("开票方式");
            defaultShowCaptions.Add("发票号");
            defaultShowCaptions.Add("开票金额");
            defaultShowBaseInfoFields.Add("btypeid");
        }

        /// <summary>
        /// 获取统计明细单据的查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Replaces the base version, which throws.
            return queryCondition.BillQueryCondition();
        }
        #endregion

		internal override void BtnQueryConditonClick(object sender, EventArgs e)
		{
			//打开筛选条件窗口
			QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
			// The dialog edits a clone, so queryParams changes only when OnSettled merges the
			// result back.
			queryForm.Form.PageParams = queryParams.Clone();
			queryForm.Form.PageParams["FirstQuery"] = false;  // 为了运单明细查询必须加入该代码。
			queryForm.Form.ShowModal();
			// Unlike the base flow, BeforeQueryFormOk runs before the merge and the query label is
			// not redrawn.
			queryForm.OnSettled += () =>
			{
				BeforeQueryFormOk();
				foreach (string key in queryForm.Form.PageParams.Keys)
				{
					queryParams[key] = queryForm.Form.PageParams[key];
				}
				SetBasicParams();
				AfterQueryConditonClick();

			};
		}


		internal virtual void DoRowDblClick(object sender, EventArgs e)
		{
			string sColumnName = grid.FocusedColumn.ColumnName;
			// Number cells already open the bill through DoCellClick, so double-clicks there are
			// skipped.
			if (!sColumnName.ToLower().Equals("number"))
			{
				//双击查看单据
				BtnViewBillClick(sender, e);
			}
		}
		internal void BtnViewBillClick(object sender, EventArgs e)
		{
			IHashObject hashRow = grid.SelectedRowData;
			if (hashRow == null)
			{
				return;
			}
			#region 加载单据
			// Example: custom1 "按存货" gives billTypeMode 1; any other value gives 0.
			int billTypeMode = Form.grid.SelectedRowData.GetValue<string>("custom1") == "按存货" ? 1 : 0;
			if (hashRow.ContainsKey("vchcode") && hashRow.ContainsKey("vchtype"))
			{
				int vchcode = AppUtils.ToInt32(hashRow.GetValue<int>("vchcode"));
				int vchtype = AppUtils.ToInt32(hashRow.GetValue<int>("vchtype"));
				// Rows without both keys, or with a non-positive code or type, open nothing.
				if (vchcode > 0 && vchtype > 0)
				{
					FunParams funParams = new FunParams();
					funParams.vchcode = vchcode;
					funParams.vchtype = vchtype;
					funParams.billTypeMode = billTypeMode;
					CommonClient.Bills.BillInterFace bill = new CommonClient.Bills.BillInterFace();
					bill.AllLoadBill(funParams);
				}
			}
			#endregion
		}

		/// <summary>
		/// Sets column expansion again while the grid loads, as Initialize did.
		/// </summary>
		internal void DoLoading(object sender, EventArgs e)
		{
			(Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
		}

		internal void HClick(object sender, EventArgs e)
		{
			AppUtils.ExecHelp("业务查询/开票查询", false);
		}
		internal void BtnRefreshData(object sender, EventArgs e)
		{
			// Reloads with the current filter without reopening the dialog.
			Form.grid.Pager.Refresh(queryParams);
		}
		internal void OnFormLoaded(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Number cells are drawn blue with a hand cursor to mark them as clickable.
		/// </summary>
		internal void DoCellRendering(object sender, EventArgs e)
		{
			(sender as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("number"), "Blue", Cursors.Hand);
		}
		internal void DoCellClick(object sender, DataGridCellClickEventArgs e)
		{
			// Right clicks are ignored; only a left click on the number column opens the bill.
			if (!e.IsLeftClick) return;
			string cellname = e.Column.ColumnName;
			if (cellname.ToLower().Equals("number"))
			{
				BtnViewBillClick(sender, e);
			}
		}
    }
}
