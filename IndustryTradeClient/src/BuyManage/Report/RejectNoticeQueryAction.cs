/*
 * Drives the reject notice report grid. Initialize shows or hides the edit and delete buttons from
 * the user's permissions. Cell clicks, the edit button and row double-clicks open a reject notice
 * in its editor, or open a linked bill through ViewBill. Delete asks for confirmation, calls the
 * service, and then refreshes the pager with the current queryParams. The edit button's visibility
 * is the shared gate: both the cell-click path and the edit path return early when it is hidden.
 */
using System;
using ClientCommonLibrary.Common;

using Galbenia.Windows.Controls;
using Carpa.Collections;
using CommonClient.Report;
using CommonClient.Common;
using Galbenia.Windows.Common;
using Carpa.Net;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    public class RejectNoticeQueryAction
        : DetailReportParentAction<RejectNoticeQueryForm, RejectNoticeQueryServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            // Edit visibility follows the add permission. Because DoCellClick and BtnEditClick
            // both return when btnEdit is hidden, this one flag also blocks opening any bill from
            // the grid.
            Form.btnEdit.IsVisible = powerDetail.Detail[FuncDetailPowers.新增];
            Form.btnDel.IsVisible = powerDetail.Detail[FuncDetailPowers.删除];
        }
        /// <summary>返回查询条件。</summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The base report class asks for the condition through this override, and it comes
            // from CondRejectNotice on the supplied query condition.
            return queryCondition.CondRejectNotice();
        }

        internal void DobtnQueryClick(object sender, EventArgs e)
        {
            BtnQueryConditonClick(sender, e);
        }

        internal void DClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("单据处理/拒收通知", false);
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void DoCellClick(object sender, DataGridCellClickEventArgs e)
        {
            // Only left clicks act, and users without the edit button cannot open a notice or any
            // linked bill by clicking.
            if (!e.IsLeftClick) return;
            if (!Form.btnEdit.IsVisible) return;

            int iVchcode = 0;
            int iVchtype = 0;
            string sColumnName = "";

            // Row data comes from the grid's selected row, not from the clicked cell, so the click
            // is expected to have selected the row already.
            IHashObject data = grid.SelectedRowData;
            if (data == null) return;

            // The column name chooses the target. rejectnumber opens the notice editor directly
            // and leaves iVchtype at 0. The two linked-bill columns set a code and a type for
            // ViewBill.
            sColumnName = e.Column.ColumnName;

            //拒收通知单编号
            if (sColumnName.Equals("rejectnumber"))
            {
                // For example, a row with vchcode 12 opens the editor with VchCode 12 and IsEdit
                // true.
                iVchcode = AppUtils.ToInt32(data.GetValue<Int32>("vchcode"));

                BuyRejectNoticeAction baction = new BuyRejectNoticeAction();
                baction.CheckBillHasRights(iVchcode);
                baction.PageParams["IsEdit"] = true;
                baction.PageParams["VchCode"] = iVchcode;
                baction.ExecuteMDI();
            }
            //采购入库单号
            else if (sColumnName.Equals("buysendnumber"))
            {
                // If the row has no checkcode key, the method returns quietly, and no bill is
                // viewed.
                if (!data.ContainsKey("checkcode")) return;

                iVchcode = AppUtils.ToInt32(data.GetValue<Int32>("checkcode"));
                iVchtype = 146;
            }
            //质检编号
            else if (sColumnName.Equals("qmchecknumber"))
            {
                if (!data.ContainsKey("sourcevchcode")) return;

                iVchcode = AppUtils.ToInt32(data.GetValue<Int32>("sourcevchcode"));
                iVchtype = 147;
            }

            // After a rejectnumber click iVchtype is still 0, so the method stops here and does
            // not call ViewBill as well. A zero or negative code from a linked column also stops
            // here.
            if (iVchcode <= 0 || iVchtype <= 0) return;

            ViewBill(iVchcode, iVchtype);
        }

        /// <summary>
        /// Only the rejectnumber column is painted blue with a hand cursor, which marks it as the
        /// clickable column.
        /// </summary>
        internal void DoCellRendering(object sender, EventArgs e)
        {
            (sender as CMXWGrid).SetColumnTextColorAndCursor(grid.FindColumn("rejectnumber"), "Blue", System.Windows.Input.Cursors.Hand);
        }

        internal void BtnDelClick(object sender, EventArgs e)
        {
            // CheckError raises when its condition is true, so deletion is refused in an account
            // that is not a formal one.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            IHashObject row = grid.SelectedRowData;
            if (row == null) return;

            // A vchcode of 0 means the row has no notice to delete.
            int vchcode = row.GetValue<Int32>("vchcode");
            if (vchcode == 0)
                return;

            // The service call runs only after the user confirms. The grid is refreshed inside the
            // service callback, so it reloads after the delete returns.
            MessageBox.ConfirmOk("是否删除选中的拒收通知单？", () =>
            {
                Service.DelRejectNotice(
                    vchcode,
                    () =>
                    {
                        // Refreshing with the stored queryParams keeps the user's current query
                        // conditions.
                        Form.grid.Pager.Refresh(queryParams);
                    });
            });
        }

        internal void DobtnFreshClick(object sender, EventArgs e)
        {
            Form.grid.Pager.Refresh(queryParams);
        }

        internal void BtnEditClick(object sender, EventArgs e)
        {
            // This repeats the permission guard because row double-clicks also arrive here.
            if (!Form.btnEdit.IsVisible) return;
            if (Form.grid.SelectedRowData == null) return;

            int vchcode = Form.grid.SelectedRowData.GetValue<Int32>("vchcode");
            if (vchcode > 0)
            {
                BuyRejectNoticeAction baction = new BuyRejectNoticeAction();
                baction.CheckBillHasRights(vchcode);
                baction.PageParams["IsEdit"] = true;
                baction.PageParams["VchCode"] = vchcode;
                baction.ExecuteMDI();
                // When the opened editor reports a data change, this grid is refreshed through the
                // same path as the refresh button.
                baction.OnRejectDataChange = ()=>DobtnFreshClick(sender, e);
            }
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // A double-click reuses the edit path, with all of its guards.
            BtnEditClick(sender, e);
        }

        public RejectNoticeQueryAction(RejectNoticeQueryForm form)
            : base(form)
        {
        }

        public RejectNoticeQueryAction()
        {
        }

        protected override RejectNoticeQueryForm CreateForm()
        {
            // The base class calls this to build the form from its GAML layout.
            return GamlReader.LoadForm<RejectNoticeQueryForm>("BuyManage/Report/RejectNoticeQuery.gaml");
        }
    }
}
