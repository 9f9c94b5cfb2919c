/*
 * Client logic for the stock-count record list: it loads the list form, shows toolbar buttons
 * according to detail permissions, and handles add, edit, delete, draft preview and help. Add and
 * edit open modal child actions and refresh the grid pager with the stored query parameters when
 * those children report Ok or close. Edit first asks the service asynchronously whether another
 * operator has already deleted the record. After initialisation, deletion and each grid refresh,
 * an empty grid is switched to modify-only mode.
 */
using System;
using System.Linq;
using System.Text;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Galbenia.Windows;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    public class CheckGoodsListAction : BaseReportAction<CheckGoodsListForm, CheckGoodsListServiceProxy>
    {

        public CheckGoodsListAction(CheckGoodsListForm form)
            : base(form)
        {
        }

        public CheckGoodsListAction()
        {
        }

        protected override CheckGoodsListForm CreateForm()
        {
            return GamlReader.LoadForm<CheckGoodsListForm>("StockManage/Report/CheckGoodsList.gaml");
        }

        #region public override void Initialize()
        public override void Initialize()
        {
            base.Initialize();
            // SaveData is read twice. A null or empty result puts the grid in modify-only mode.
            // The same check is repeated after delete and in AfterRefreshGridData, so keep all
            // three the same.
            if (Form.grid.SaveData() == null || Form.grid.SaveData().Count == 0)
                Form.grid.IsModifyOnly = true;
        }
        #endregion


        #region protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.CheckStockListCondition();
        }
        #endregion


        #region public override void SetRight()
        public override void SetRight()
        {
            PowerDetailRelations t = new PowerDetailRelations();
            // The page's "powerdetail" parameter is parsed into per-action flags, and this result
            // replaces the object built on the line above.
            t = CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));
            // A single excel flag controls the print button, grid export and distributed reports
            // together.
            var excelDetail = t.Detail[FuncDetailPowers.excel];
            Form.FindControl<CMToolPrintButton>("btnPrint").IsVisible = excelDetail;
            grid.AllowExport = excelDetail;
            grid.AllowDistributingReport = excelDetail;
            Form.btnAdd.IsVisible = t.Detail[FuncDetailPowers.addSure];
            Form.btnDelete.IsVisible = t.Detail[FuncDetailPowers.deleteSure];
            Form.btnUpdate.IsVisible = t.Detail[FuncDetailPowers.updateSure];
            // Without update permission, the double-click handler is detached, so rows cannot open
            // the editor that way either.
            if (!t.Detail[FuncDetailPowers.updateSure])
                Form.grid.RowDoubleClick -= new EventHandler(OnRowDoubleClick);
        }
        #endregion

        protected override void SetReportTitle(CMReportAction action)
        {
            base.SetReportTitle(action);
            action.CMReportName = "库存盘点查询";
        }




        internal void BtnAddClick(object sender, EventArgs e)
        {
            // Both guards stop the add: one when the account is a query-only account, the other
            // when the service reports that no warehouse exists.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            UIUtils.CheckError(!Service.CheckHasStock(), "没有创建仓库基本信息，不能新增库存盘点。");

            ReportQueryCondition reportCondition = new ReportQueryCondition();
            CommonClient.CommonBox.BaseQueryFormAction openAction = new CommonClient.CommonBox.BaseQueryFormAction(reportCondition.CheckStockListAddCondition());
            openAction.Form.ShowModal();
            // The query form's PageParams, flagged with IsAdd true, become the new-count action's
            // parameters, so the conditions chosen on the query form flow into it.
            IHashObject obj = openAction.Form.PageParams;
            obj["IsAdd"] = true;
            openAction.Form.Ok += (sender1, e1) =>
            {
                CheckGoodsQtyNewAction newAction = new CheckGoodsQtyNewAction();

                newAction.PageParams = obj;
                newAction.ExecuteModal();
                // The refresh is registered on the child's Ok, so a count saved from the editor
                // shows up in the list.
                newAction.Form.Ok += (sender2, e2) =>
                {
                    Form.grid.Pager.Refresh(queryParams);
                };
            };
            // Closing the query form also refreshes the list with the current queryParams.
            openAction.Form.Closed += (sender1, e1) =>
                {
                    Form.grid.Pager.Refresh(queryParams);
                };
        }

        internal void BtnUpdateClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            if (Form.grid.SelectedRowData == null)
                return;

            var obj = Form.grid.SelectedRowData;

            // The callback receives true when the record identified by "rec" has been deleted by
            // someone else. In that case the user is told, and the list refreshes after the
            // message. Otherwise the editor opens.
            Service.CheckIsDeleteByOthers(obj.GetValue<int>("rec"), ok =>
            {
                if (ok)
                {
                    MessageBox.Show("该条库存盘点记录已被其他操作员删除。", () =>
                    {
                        Form.grid.Pager.Refresh(queryParams);
                    });
                }
                else
                {
                    // The clone is read only for KTypeId, so the editor gets the warehouse filter
                    // without sharing the live queryParams object.
                    var temp = queryParams.Clone();
                    // The selected index is captured before the editor opens so it can be restored
                    // after the refresh.
                    var selectIndex = Form.grid.SelectedRowIndex;
                    CheckGoodsQtyNewAction newAction = new CheckGoodsQtyNewAction();

                    // The editor receives the whole row plus its warehouse name, rec, cut-off date
                    // and IsAdd false, which marks this as an edit of an existing count.
                    newAction.PageParams["Data"] = obj;
                    newAction.PageParams["kfullname"] = obj.GetValue<string>("kfullname");
                    newAction.PageParams["KTypeId"] = temp.GetValue<string>("KTypeId");
                    newAction.PageParams["rec"] = obj.GetValue<int>("rec");
                    newAction.PageParams["IsAdd"] = false;
                    newAction.PageParams["Date"] = obj.GetValue<string>("jiezhidate");
                    newAction.ExecuteModal();
                    newAction.Form.Ok += (sender3, e3) =>
                    {
                        Form.grid.Pager.Refresh(queryParams, () =>
                        {
                            // The old index is reselected if it still exists, otherwise the last
                            // row is chosen. For example, index 5 with 4 records selects index 3.
                            if (selectIndex <= Form.grid.RecordCount - 1)
                                Form.grid.SelectedRowIndex = selectIndex;
                            else
                                Form.grid.SelectedRowIndex = Form.grid.RecordCount - 1;
                        });
                    };
                    // Closing the editor without Ok refreshes and restores the selection in the
                    // same way.
                    newAction.Form.Closed += (sender3, e3) =>
                    {
                        Form.grid.Pager.Refresh(queryParams, () =>
                        {
                            if (selectIndex <= Form.grid.RecordCount - 1)
                                Form.grid.SelectedRowIndex = selectIndex;
                            else
                                Form.grid.SelectedRowIndex = Form.grid.RecordCount - 1;
                        });
                    };
                }
            });
        }

        internal void BtnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            if (Form.grid.SelectedRowData == null)
                return;

            MessageBox.Confirm("确定删除所选盘点记录？", (DoOk) =>
            {
                if (DoOk)
                {
                        bool hasdelete = false;
                        // Every row whose "checked" column is 1 and whose rec is positive is
                        // deleted with its own service call.
                        for (int i = 0; i < Form.grid.RecordCount; i++)
                        {
                            if (Form.grid.CMGetRowData(i).GetValue<int>("checked") == 1)
                            {
                                var rec=Form.grid.CMGetRowData(i).GetValue<int>("rec");
                                if (rec > 0)
                                {
                                    Service.DeleteCheckRecord(rec);
                                    hasdelete = true;
                                }
                            }
                        }
                        // When no checked row was deleted, only the currently selected row's rec
                        // is deleted.
                        if (!hasdelete)
                            Service.DeleteCheckRecord(Form.grid.SelectedRowData.GetValue<int>("rec"));
                        Form.grid.Pager.Refresh();
                        if (Form.grid.SaveData() == null || Form.grid.SaveData().Count == 0)
                            Form.grid.IsModifyOnly = true;
                }
            });

        }

        /// <summary>
        /// Double-click reuses the edit path, including its deleted-by-others check.
        /// </summary>
        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            BtnUpdateClick(sender, e);
        }


        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("单据处理/库存盘点", false);
        }


        /// <summary>
        /// Builds an XML list of the chosen record ids and opens the draft preview with it. For
        /// example, selected recs 12 and 15 give &lt;Root&gt;&lt;Record Rec="12"/&gt;&lt;Record
        /// Rec="15"/&gt;&lt;/Root&gt;.
        /// </summary>
        internal void BtnDraftClick(object sender, EventArgs e)
        {
            int RecordCount = 0;
            
            StringBuilder strReports = new StringBuilder();
            
            strReports.Append("<Root>");

            // Multi-selected items are all included. Otherwise only the current row is used, and
            // it is skipped when it is an empty row or its rec is 0.
            if (Form.grid.SelectedItems.Count > 0)
            {
                foreach (object detail in Form.grid.SelectedItems)
                {
                    IHashObject record = (IHashObject)detail;
                    RecordCount++;
                    strReports.Append(string.Format(@"<Record Rec=""{0}""/>",
                        record.GetValue<int>("rec", 0)));
                }
            }
            else
            {
                if (Form.grid.IsEmptyRow(Form.grid.SelectedRowIndex))
                    return;
                var record = Form.grid.SelectedRowData;
                if (record.GetValue<int>("rec", 0) == 0)
                    return;

                RecordCount++;
                strReports.Append(string.Format(@"<Record Rec=""{0}""/>",
                        record.GetValue<int>("rec", 0)));
            }

            strReports.Append("</Root>");
            if (RecordCount == 0)
                return;

            CheckGoodsMakeDraftPreviewAction checkGoodsMakeDraftPreviewAction = new CheckGoodsMakeDraftPreviewAction();
            var param = new HashObject();
            // The preview action reads the ids from the "SelectedXml" page parameter.
            param["SelectedXml"] = strReports.ToString();
            checkGoodsMakeDraftPreviewAction.Form.PageParams = param;
            checkGoodsMakeDraftPreviewAction.Form.ShowModal();
        }
        /// <summary>
        /// Runs after each grid data refresh and applies the same empty-grid rule as Initialize.
        /// </summary>
        protected override void AfterRefreshGridData()
        {
            if (Form.grid.SaveData() == null || Form.grid.SaveData().Count == 0)
                Form.grid.IsModifyOnly = true;
        }

    }
}
