/*
 * Drives a draft-bill query screen. It loads the grid form, shows columns and buttons according to
 * the user's detail powers, and reruns the paged query whenever the conditions change or a draft
 * is copied, deleted or settled. Commands read the grid's selected rows, or the current row when
 * nothing is multi-selected, and pass vchtype/vchcode to the bill interface or the report service
 * proxy. Every dialog and server step is asynchronous, so each follow-up step sits in a callback.
 * Batch settling chains one bill after another by recursion and collects the settled rows in a
 * shared list that a later delete offer consumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Browser;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Common;
using CommonClient.Bills;
using CommonClient.CommonBox;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer.ReportManage.Report.Proxy;
using Galbenia.Windows.Controls.Extensions;

namespace IndustryTradeClient.ReportManage.Report
{
	/// <summary>
	/// 草稿查询Action
	/// </summary>
    public class DraftQueryAction : DetailReportParentAction<DraftQueryForm, DraftQueryServiceProxy>, NeedRefreshDataForm
    {
        #region 构造方法
        public DraftQueryAction(DraftQueryForm form)
            : base(form)
        {

        }
        public DraftQueryAction()
            : base()
        { 
            
        }
        #endregion

        /// <summary>
        /// Supplies the form from the gaml layout at this path when the action has to build its own
        /// form.
        /// </summary>
        protected override DraftQueryForm CreateForm()
        {
            return GamlReader.LoadForm<DraftQueryForm>("ReportManage/Report/DraftQuery.gaml");
        }

        #region Initialize 初始化
        public override void Initialize()
        {
            base.Initialize();

            // Without the amount power, a field limit is added to dtotal through DynamicColumn on
            // the grid.
            if (!powerDetail.Detail[FuncDetailPowers.AuditDraftQuery_Amt])
            {
                new DynamicColumn((XWGrid)Form.grid, true).AddFieldLimit("dtotal");
            }

            // Delete follows the delete power. The settle button and the update-date checkbox
            // share one power, so they show or hide together.
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.DraftQuery_DeleteDraft];
            Form.chkUpdateDate.IsVisible = Form.btnSettle.IsVisible = powerDetail.Detail[FuncDetailPowers.DraftQuery_SettleDraft];

            Form.grid.CMAllowMerge = true;

            // Subscribed here so that the checkbox state is written out when the form closes.
            Form.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(Form_Closing);
        }

        private void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stores the checkbox as "1" or "0" under DraftAuditChangeDate in the Report section.
            // The cancel flag in the event args is not checked.
            Service.SetClientConfig("DraftAuditChangeDate", Form.chkUpdateDate.IsChecked ? "1" : "0", "Report");
        }
        #endregion

        protected override void InitDefaultShowCaptions()
        {
            // These captions make up the default visible column set: date, bill type, bill number,
            // amount and summary.
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("摘要");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The draft query builds its own condition from the shared report condition.
            return queryCondition.DraftQueryCondition();
        }

        /// <summary>
        /// 查看草稿单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoBtnViewBillClick(object sender, EventArgs e)
        {
            // Needs a current row. With none, the view button or double-click does nothing.
            var selectedData = grid.SelectedRowData;
            if (selectedData == null) return;
            FunParams param = new FunParams();
            // lbDraft flags the request as a draft before vchcode and vchtype identify the bill to
            // load.
            param.lbDraft = true;
            param.vchcode = AppUtils.ToInt32(selectedData.GetValue<int>("vchcode"));
            param.vchtype = AppUtils.ToInt32(selectedData.GetValue<int>("vchtype"));
            BillInterFace inf = new BillInterFace();
            inf.AllLoadBill(param);
        }


        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnQueryClick(object sender, EventArgs e)
        {
            // A false result from the base check cancels the query before any dialog opens.
            if (!BeforeQueryConditonClick()) return;
            CommonClient.CommonBox.QueryConditionBoxAction queryForm = new CommonClient.CommonBox.QueryConditionBoxAction();
            // The dialog edits a clone, so queryParams keeps its old values if the dialog is
            // dismissed without settling. Only when OnSettled fires are the dialog's keys copied
            // back one by one.
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;     //第二次查询
            queryForm.Form.ShowModal();
            queryForm.OnSettled += new QueryConditionSelectedHandler(delegate()
            {
                queryForm.Form.Close();
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }

                // An empty VchType becomes "0", so the draft check and the pager always receive a
                // type value.
                if (string.IsNullOrEmpty(queryParams.GetValue<string>("VchType"))) queryParams["VchType"] = "0";
                HashObject newHash = new HashObject();
                // basicParams is reset from a hash holding only VchType "00000" before the new
                // conditions are applied.
                newHash["VchType"] = "00000";
                basicParams.FromHash(newHash);
                try
                {
                    // AfterQuery asks OperationFunc.BillHasDraft about the chosen conditions. The
                    // grid is refreshed and the condition text shown only when it returns true.
                    if( AfterQuery() )
                    {
                        SetBasicParams();
                        Form.grid.Pager.Refresh(queryParams);
                        ShowQueryParamStr(basicParams.QueryParamStr);
                    }
                }
                catch (Exception ex)
                {
                    // On any exception the message is shown first. After it closes, VchType is
                    // forced back to "0" and the grid refreshed, so the screen still lists drafts
                    // after a condition that failed.
                    MessageBox.Show(ex.Message, delegate()
                    {
                        queryParams["VchType"] = "0";
                        SetBasicParams();
                        Form.grid.Pager.Refresh(queryParams);
                        ShowQueryParamStr(basicParams.QueryParamStr);
                    });
                }
            });
        }

        /// <summary>
        /// 复制单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnCopyClick(object sender, EventArgs e)
        {
            // Copying is refused on a query-only account set, the same check that delete and
            // settle make.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            SucessCount = 0;
            IHashObject dataRow = new HashObject();
            // There is nothing to copy when the grid is empty or has no current row.
            if (Form.grid.RecordCount == 0 || Form.grid.SelectedRowData == null) return;
            dataRow = Form.grid.SelectedRowData;
            int vchType = dataRow.GetValue<int>("vchtype");
            // The type checks run in order, and a true condition reports its message. Example:
            // vchtype 175 falls in the 171–179 range, 180 or 185 falls in the range from 180 up,
            // and 170 passes both range checks.
            if (CommonFunc.IsGM()) UIUtils.CheckError(  vchType == 21, "调拨单草稿不能复制。");                            //国贸调拨单不支持复制。
            // The type's text is looked up in the comma list, so exactly these five codes share
            // one message.
            UIUtils.CheckError(AppUtils.CheckExists(vchType.ToString(), "4,93,36,66,77"), "钱流单不能复制成草稿。");       //钱货/委托销售发货/应收单不能复制
            UIUtils.CheckError(vchType == 37, "应付费用单草稿不能被复制。");
            UIUtils.CheckError(vchType > 170 && vchType < 180, "生产类单据的草稿不能复制。");
            UIUtils.CheckError(vchType >= 180, "委外类单据的草稿不能复制。");
            UIUtils.CheckError(vchType == 144, "借款单草稿不能复制。");
            UIUtils.CheckError(vchType == 145, "费用报销单草稿不能复制。");


            // The target type is chosen in a dialog. The copy runs only when the dialog's Ok event
            // fires, and it reads SelectVchType from the dialog's FormParams.
            CopyActionConfigAction action = new CopyActionConfigAction();
            action.Form.ShowModal();
            action.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>(delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                int SelectVchType = action.Form.FormParams.GetValue<int>("SelectVchType");
               Service.CopyToDraft(dataRow, SelectVchType, (result =>
                {
                    // -1 means the server found no such record, and the message attributes this to
                    // deletion by another user. Any other value counts as success, and the grid is
                    // refreshed after the message closes.
                    if( result == -1)
                        MessageBox.Show("没有找到该条记录，可能已被其他用户删除。");
                    else
                         MessageBox.Show(string.Format("【{0}】【{1}】成功复制成草稿。", dataRow.GetValue<string>("cdjtype"), dataRow.GetValue<string>("number")), delegate()
                         {
                             Form.grid.Pager.Refresh(queryParams);
                         });
                }));
            });
        }

        public string VchCodes;
        /// <summary>
        /// Reset to zero by the copy command.
        /// </summary>
        public int SucessCount;



        /// <summary>
        /// 删除草稿
        /// </summary>
        internal void BtnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // An empty grid leaves nothing to delete.
            if (Form.grid.RecordCount == 0) return;
            IHashObject selectData;
            // Each entry is a hash holding only vchtype and vchcode, which is the pair sent to
            // DeleteItems.
            ArrayList Codes = new ArrayList();

            HashObject info = new HashObject();
            // With no multi-selection only the current row is deleted. With no current row
            // nothing happens.
            if (Form.grid.SelectedItems.Count == 0)
            {
                selectData = Form.grid.SelectedRowData;
                if (selectData == null) return;
                info = new HashObject();
                info["vchtype"] = selectData.GetValue<int>("vchtype");
                info["vchcode"] = selectData.GetValue<int>("vchcode");
                Codes.Add(info);
            }
            else
            {
                // With a multi-selection, every selected row is taken and the current row is
                // ignored.
                for (int i = 0; i < Form.grid.SelectedItems.Count; i++)
                {
                    selectData = (IHashObject)Form.grid.SelectedItems[i];
                    info = new HashObject();
                    info["vchtype"] = selectData.GetValue<int>("vchtype");
                    info["vchcode"] = selectData.GetValue<int>("vchcode");
                    Codes.Add(info);
                }
            }

            
            // Nothing is sent to the service until the user confirms.
            MessageBox.Confirm("是否确认删除选中的草稿。", delegate(bool isOk)
            {
                if (!isOk) return;
                Service.DeleteItems(Codes, (result) =>
                {
                    // Only a result of 0 shows the summary and refreshes. Any other result leaves
                    // the grid as it is.
                    if (result == 0) MessageBox.Show(string.Format("共选中{0}张草稿,成功删除{1}张。", Codes.Count, Codes.Count), delegate()
                    {
                        Form.grid.Pager.Refresh(queryParams);
                    });
                });
            });
        }



        /// <summary>
        /// 过账
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnSettleClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // The checkbox decides whether settling may change the bill date.
            DoSettleBill(Form.chkUpdateDate.IsChecked);
        }

        /// <summary>
        /// 过账执行方法
        /// </summary>
        /// <param name="autoUpdateDate">是否自动变更日期</param>
        private void DoSettleBill(bool autoUpdateDate)
        {
            if (Form.grid.RecordCount == 0) return;
            int vchCode = 0;
            string vchType = string.Empty;
            ArrayList vchCodes = new ArrayList();
            IHashObject rowData = new HashObject();
            HashObject newObject = new HashObject();

            // The first selected row, or the current row, is read here only to make sure something
            // is chosen before asking. The confirm callback reads the selection again.
            if (Form.grid.SelectedItems.Count == 0)
                rowData = Form.grid.SelectedRowData;
            else
                rowData = (IHashObject)Form.grid.SelectedItems[0];
            if (rowData == null) return;

            vchCode = rowData.GetValue<int>("vchcode");
            vchType = rowData.GetValue<string>("vchtype");
            vchCodes.Add(vchCode);
            // Clears rows left from an earlier batch, so the delete offer after settling sees only
            // this run's successes.
            SetteldBills.Clear();
            MessageBox.Confirm("请确认将选中的草稿过账。", delegate(bool isOk)
            {
                if (!isOk) return;
                IList rowDataList = Form.grid.SelectedItems;
                int selectIndex = Form.grid.SelectedRowIndex;
                // One selected row is settled alone with batch type Single. Several rows go to the
                // recursive batch. With none selected, the current row is used.
                if (rowDataList.Count > 0)
                {
                    if (rowDataList.Count == 1)
                    {
                        rowData = rowDataList[0] as IHashObject;
                        if (rowData == null) return;
                        FunParams param = new FunParams();
                        param.vchtype = rowData.GetValue<int>("vchtype");
                        param.vchcode = rowData.GetValue<int>("vchcode");
                        param.lbDraft = true;
                        param.batchType = TBillBatch.Single;
                        new BillInterFace().AllSettleBill(param, autoUpdateDate, delegate(TBillSettleState result)
                        {
                            // After settling, the form is reactivated and the grid refreshed. Then
                            // the old row position is restored within the new row count.
                            PageManager.ActivateMDIForm(Form);
                            Form.grid.Pager.Refresh(delegate()
                            {
                                SetGridSelectIndex(selectIndex);
                            });
                        }
                        );
                    }
                    else
                        SetteldBill(rowDataList, rowDataList.Count, 0, selectIndex, autoUpdateDate);
                }
                else
                {
                    rowData = Form.grid.SelectedRowData;
                    if (rowData == null) return;
                    FunParams param = new FunParams();
                    param.vchtype = rowData.GetValue<int>("vchtype");
                    param.vchcode = rowData.GetValue<int>("vchcode");
                    param.lbDraft = true;
                    param.batchType = TBillBatch.Single;
                    new BillInterFace().AllSettleBill(param, autoUpdateDate, delegate(TBillSettleState result)
                        {
                            PageManager.ActivateMDIForm(Form);
                            Form.grid.Pager.Refresh(delegate()
                            {
                                SetGridSelectIndex(selectIndex);
                            });
                        }
                        );
                }
            });
        }


        /// <summary>
        ///  设置GRID选中项
        /// </summary>
        /// <param name="selectIndex"></param>
        private void SetGridSelectIndex(int selectIndex)
        {
            // Clamps to the last row when the list has shrunk. Example: index 5 with 3 records
            // after the refresh selects row 2. With 0 records it sets -1.
            if (selectIndex > Form.grid.RecordCount - 1)
                Form.grid.SelectedRowIndex = Form.grid.RecordCount - 1;
            else
                Form.grid.SelectedRowIndex = selectIndex;
        }


        /// <summary>
        /// 过账(batch)
        /// </summary>
        /// <param name="rowDataList">选中的草稿</param>
        /// <param name="selectCount">选中的张数</param>
        /// <param name="successCount">成功的张数</param>
        /// <param name="selectIndex">索引</param>
        /// <param name="autoUpdateDate">是否自动变更日期</param>
        private void SetteldBill(IList rowDataList, int selectCount, int successCount, int selectIndex, bool autoUpdateDate)
        {
            // Works on the head of the list and removes it before recursing, so the list shrinks
            // by one per bill until it is empty. Each next call starts from inside the settle
            // callback, so bills settle strictly one after another.
            if (rowDataList.Count > 0)
            {
                IHashObject rowData = rowDataList[0] as IHashObject;
                if (rowData == null)
                {
                    rowDataList.Remove(rowData);
                    SetteldBill(rowDataList, selectCount, ++successCount, selectIndex, autoUpdateDate);
                }
                else
                {
                    FunParams param = new FunParams();
                    param.vchtype = rowData.GetValue<int>("vchtype");
                    param.vchcode = rowData.GetValue<int>("vchcode");
                    param.lbDraft = true;
                    // Batch type Batch is set for every bill in the chain, unlike the Single type
                    // used when one bill is settled alone.
                    param.batchType = TBillBatch.Batch;
                    BillInterFace billInterFace = new BillInterFace();
                    billInterFace.AllSettleBill(param, autoUpdateDate, (result) =>
                    {
                        PageManager.ActivateMDIForm(Form);
                        // On failure the user chooses. Button 0 drops the row and continues
                        // without counting it. Any other answer opens the failed bill through
                        // AllLoadBill and ends the run without a summary.
                        if (result == TBillSettleState.Fail)
                        {
                            string shortType = "";
                            string number = rowData.GetValue<string>("number");
                            // shortType stays empty when the row has no number, which leaves the
                            // brackets in the message blank.
                            if (!string.IsNullOrEmpty(number))
                                shortType = number;

                            MessageBox.Ask(string.Format("{0}：【{1}】没有过账成功，按确认将继续，按取消退出。",
                                 rowData.GetValue<string>("cdjtype"), shortType), new string[] { "确认", "取消" }, (askResult) =>
                                 {
                                     if (askResult == 0)
                                     {
                                         rowDataList.Remove(rowData);
                                         SetteldBill(rowDataList, selectCount, successCount, selectIndex, autoUpdateDate);
                                     }
                                     else
                                     {
                                         param.batchType = TBillBatch.None;
                                         billInterFace.AllLoadBill(param);
                                     }
                                 });
                        }
                        else
                        {
                            // Successful rows are kept in SetteldBills for the optional delete at
                            // the end.
                            SetteldBills.Add(rowData);
                            rowDataList.Remove(rowData);
                            SetteldBill(rowDataList, selectCount, ++successCount, selectIndex, autoUpdateDate);
                        }
                    });
                }
            }
            else
            {
                // An empty list means the run is over, and a summary follows. Example: with 3
                // selected, the 2nd fails and the user continues, so successCount ends at 2.
                PageManager.ActivateMDIForm(Form);
                if ( successCount == 0)
                {
                    MessageBox.Show(string.Format("本次选中{0}张草稿，成功过账0张。", selectCount));
                }
                else
                {
                    // The delete offer needs both a visible delete button, which follows the
                    // delete power, and the DraftSettleofConfirmDelete system setting. Otherwise
                    // only the counts are shown.
                    if (Form.btnDelete.IsVisible && GlobalStaticParams.CheckSysCon(SysConsID.DraftSettleofConfirmDelete))
                    {
                        MessageBox.Ask(string.Format("{0}张草稿中有{1}张过账成功，是否删除已成功过账草稿？", selectCount, successCount)
                            , new string[] { "     是     ", "     否     " }, delegate(int yes)
                        {
                            if (yes == 0)
                            {
                                // Deletes only the settled rows collected in this run. It then
                                // clears the list and refreshes the grid with the old position
                                // restored.
                                Service.DeleteItems(SetteldBills, (result) =>
                                {
                                    SetteldBills.Clear();
                                    Form.grid.Pager.Refresh(delegate()
                                    {
                                        SetGridSelectIndex(selectIndex);
                                    });
                                });
                            }
                        });
                    }
                    else
                        MessageBox.Show(string.Format("本次选中{0}张草稿，成功过账{1}张。",selectCount, successCount));
                }

            }
        }

        /// <summary>
        /// Shared between DoSettleBill and SetteldBill. It is cleared before each settle, filled
        /// with each success, and consumed by the delete offer.
        /// </summary>
        ArrayList SetteldBills = new ArrayList();

        protected bool AfterQuery()
        {
            // A true result lets the new conditions be applied to the grid. A false result leaves
            // the grid as it was.
            return OperationFunc.BillHasDraft(queryParams);
        }

        #region   事件
        internal void DblClick(object sender, EventArgs e)
        {
            // A double-click opens the current draft the same way the view button does.
            DoBtnViewBillClick(sender, e);
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/草稿查询", false);
        }

        internal void BtnRefreshData(object sender, EventArgs e)
        {
            // Reruns the query with the current parameters unchanged.
            Form.grid.Pager.Refresh(queryParams);
        }

        #endregion

        public void RefreshData(BillMode billMode)
        {
            // Reruns the current query whatever bill mode is passed.
            Form.grid.Pager.Refresh(queryParams);
        }


    }
}
