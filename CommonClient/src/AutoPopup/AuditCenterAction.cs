/*
 * Runs the bill audit center window. A tree on the left picks which list is shown, a main grid
 * lists the bills, and a detail grid shows the audit records of the selected bill. The shared
 * queryParams dictionary is filled by the tree selection and by the query dialog, and every
 * main-grid refresh is passed it. Auditing first checks rights and audit eligibility on the
 * server. It then audits a single bill directly, or walks a multi-bill selection one asynchronous
 * callback at a time, counting successes and reporting the totals at the end. Bill types in
 * NoSelectVchtype cannot stay ticked and are never opened from this view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using CommonClient.Bills;
using CommonClient.CommonBox;
using CommonClient.Common;
using CommonClient.Report;
using CommonServer.AutoPopup.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.AutoPopup
{
    /// <summary>
    /// 单据审核中心 的摘要说明。
    /// </summary>
    public class AuditCenterAction : DetailReportParentAction<AuditCenterForm, AuditCenterServiceProxy>, NeedReSizeForm
    {
        /// <summary>
        /// Holds the tail of the condition text, from "制 单 人" to the end, that is cut off the label
        /// on the maker-side tree node. It is reset to empty whenever no project filter is active.
        /// </summary>
        private string queryEtypeStr;

        //需要在此列表下单据 不需要审核
        private int[] NoSelectVchtype = new int[] { 117, 127, 170,171,172,173,174,175,176,177,178,180,181, 182, 183, 184, 185, 186, 187,190,191,192, 211, 212, 213, 214};

        /// <summary>
        /// 审核中心 init 
        /// </summary>
        public AuditCenterAction(AuditCenterForm form)
            : base(form)
        {

        }
        public AuditCenterAction()
        {

        }
        /// <summary>
        /// Builds the window from its gaml layout resource instead of constructing the controls in
        /// code.
        /// </summary>
        protected override AuditCenterForm CreateForm()
        {
            return GamlReader.LoadForm<AuditCenterForm>("AutoPopup/AuditCenter.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // A VchType of "0" means all bill types, so the "all bills" phrase is stripped and the
            // label keeps only the other conditions.
            if (PageParams.GetValue<string>("VchType", "0") == "0")
                Form.lblCondition.Text = PageParams.GetValue<string>("QueryParamStr", "").Replace("  单据类型：全部单据", "");

            // The detail grid takes its export and distributed-report permissions from the main
            // grid.
            Form.DetailGrid.AllowExport = Form.grid.AllowExport;
            Form.DetailGrid.AllowDistributingReport = Form.grid.AllowDistributingReport;
            // Until a tree node is chosen, the query defaults to bills awaiting the current user's
            // audit that are not yet audited (IsAudited 0).
            queryParams["IsMyAudit"] = true;
            queryParams["IsAudited"] = 0;

        }

        /// <summary>
        /// Clears the detail grid when no row is selected. Otherwise it asks the server for the
        /// audit records of the selected bill, keyed by its vchcode and vchtype, and binds the
        /// result inside the asynchronous callback.
        /// </summary>
        internal void OnGridSelectionChanged(object sender, EventArgs e)
        {
            IHashObject HObj = Form.grid.SelectedRowData;
            if (HObj == null)
            {
                Form.DetailGrid.DataSource = null;
                return;
            }
            Service.GetAuditList(AppUtils.ToInt32(HObj["vchcode"].ToString()), AppUtils.ToInt32(HObj["vchtype"].ToString()), delegate(IList result)
            {
                Form.DetailGrid.DataSource = result;
            });

        }

        /// <summary>
        /// Returns null when no tree node is selected. Otherwise it uses the node's IsMyAudit flag
        /// to choose between the auditor-side search and the maker-side search.
        /// </summary>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            if (Form.tvList.SelectedNode == null) return null;

            HashObject CurrentData = Form.tvList.SelectedNode.Data as HashObject;
            bool IsMyAudit = CurrentData.GetValue<bool>("IsMyAudit");

            if (IsMyAudit)
                return queryCondition.AuditCenterAuditBillSearch();
            else
                return queryCondition.AuditCenterMakeBillSearch();

        }

        /// <summary>
        /// Opens the query dialog on a copy of queryParams, so the live parameters change only when
        /// the dialog is settled. The module name gets an "-A" or "-S" suffix to match the selected
        /// tree node.
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();// 谨记要克隆才行，否则会修改源信息
            //防止弹出页面报错
            Form.tvList.Dispatcher.BeginInvoke(delegate
            {
                queryForm.Form.PageParams["GroupId"] = -1;

                HashObject CurrentData = Form.tvList.SelectedNode.Data as HashObject;
                bool IsMyAudit = CurrentData.GetValue<bool>("IsMyAudit");

                if (IsMyAudit)
                    queryForm.Form.PageParams["ModuleName"] = "单据审核中心-A";
                else
                    queryForm.Form.PageParams["ModuleName"] = "单据审核中心-S";

                //非第一次查询 m_QueryParams 不为空
                queryForm.Form.PageParams["FirstQuery"] = false;
                queryForm.Form.ShowModal();
                // On settle, every key from the dialog overwrites queryParams. GroupId is then
                // forced back to -1 before the basic parameters are rebuilt and the follow-up
                // query step runs.
                queryForm.OnSettled += delegate
                {
                    BeforeQueryFormOk();
                    //将查询条件组合在一起
                    foreach (string key in queryForm.Form.PageParams.Keys)
                    {
                        queryParams[key] = queryForm.Form.PageParams[key];
                    }
                    queryParams["GroupId"] = -1;

                    SetBasicParams();
                    AfterQueryConditonClick();
                };
            });
        }

        /// <summary>
        /// Builds the condition label. It hides the all-types phrase, and for the maker-side node
        /// it moves the maker condition out of the label. For the auditor-side node it appends the
        /// maker id, and it appends the project name when a project filter is set.
        /// </summary>
        protected override void ShowQueryParamStr(string queryParamStr)
        {
            HashObject obj = Form.queryParams.Value as HashObject;

            // 单据类型为全部时，条件上只显示所选日期
            if (obj.GetValue<string>("VchType", "0") == "0")
                Form.lblCondition.Text = obj.GetValue<string>("QueryParamStr", "").Replace("  单据类型：全部单据", "");
            else
                Form.lblCondition.Text = queryParamStr;

            // This only applies when a maker (OperiteId) filter is present. IsMyAudit defaults to
            // true when the key is absent.
            if (queryParams.GetValue<string>("OperiteId", "") != "")
            {
                if (!queryParams.GetValue<bool>("IsMyAudit", true))
                {
                    //第二个tree node
                    int fromInt = queryParamStr.IndexOf("制 单 人");
                    // When the maker text is missing, the method returns here, so the project step
                    // below is skipped too.
                    if (fromInt == -1)
                        return;
                    // Example: for "日期：X 制 单 人：Y", queryEtypeStr becomes "制 单 人：Y" and the label
                    // becomes "日期：X". The label is rebuilt from queryParamStr here, not from the
                    // text set above.
                    queryEtypeStr = queryParamStr.Substring(fromInt, queryParamStr.Length - fromInt);
                    Form.lblCondition.Text = queryParamStr.Replace(" " + queryEtypeStr, "");
                }
                else
                {
                    //第一个tree node 隐藏制单人查询信息
                    if (!Form.lblCondition.Text.Contains("制 单 人"))
                    {
                        if (queryParams.GetValue<string>("OperiteId") != "")
                        {
                            Form.lblCondition.Text = Form.lblCondition.Text + "  制 单 人：" + queryParams.GetValue<string>("OperiteId");
                        }
                    }
                }
            }
            // "00000" and the empty string both mean no project filter. The project's full name is
            // looked up in the local basic-info cache and is only appended if the label does not
            // already show a project.
            if (queryParams.GetValue<string>("MTypeId", "00000") != "00000" && queryParams.GetValue<string>("MTypeId") != "")
            {
                if (!Form.lblCondition.Text.Contains("项    目"))
                {
                    Form.lblCondition.Text = Form.lblCondition.Text + " 项    目：" + LocalBaseInfo.GetBasicLocalValueByString("mtype", "mfullname", queryParams.GetValue<string>("MTypeId"));
                }
            }
            else
                queryEtypeStr = "";
        }

        /// <summary>
        /// UIUtils.CheckError stops the click when the grid is empty or nothing is selected. Rights
        /// are checked against the whole data source, not only the selection.
        /// </summary>
        internal void btnAuditClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(Form.grid.DataSource.Count <= 0, "请选择要审核的单据。");
            IList rowDataList = Form.grid.SelectedItems;
            UIUtils.CheckError(rowDataList.Count <= 0, "请选择要审核的单据。");

            Service.CheckBillRight((IList)Form.grid.DataSource);
            MessageBox.ConfirmOk("请确认将审核所有选中的单据。", delegate
                                    {
                                        Service.CheckBillAudit(rowDataList, delegate(bool result)
                                                        {
                                                            // The audit goes ahead only when the server reports
                                                            // that the selected bills may be audited.
                                                            if (!result) return;
                                                            // A single bill is audited with the Single batch
                                                            // type. Only a Succeed result produces the "1 of 1"
                                                            // message and a refresh, and any other result shows
                                                            // nothing here.
                                                            if (rowDataList.Count == 1)
                                                            {
                                                                HashObject rowData = rowDataList[0] as HashObject;
                                                                if (rowData == null) return;
                                                                #region 自动审核
                                                                FunParams funParams = new FunParams();
                                                                funParams.vchtype = rowData.GetValue<int>("vchtype");
                                                                funParams.vchcode = rowData.GetValue<int>("vchcode");
                                                                //审核单据
                                                                funParams.batchType = TBillBatch.Single;
                                                                BillInterFace billInterFace = new BillInterFace();
                                                                billInterFace.AllAuditingBill(funParams, delegate(TBillSettleState auditResult)
                                                                {
                                                                    if (auditResult == TBillSettleState.Succeed)
                                                                    {
                                                                        MessageBox.Show(String.Format("共选中1张单据，成功审核1张。"), delegate()
                                                                                {
                                                                                    Form.grid.Pager.Refresh(queryParams);
                                                                                }
                                                                                );
                                                                    }
                                                                }
                                                                );
                                                                #endregion
                                                            }
                                                            else
                                                                AuditdBill(rowDataList, rowDataList.Count, 0);
                                                        }
                                                        );
                                    });
        }

        /// <summary>
        /// Audits rowDataList from the front, recursing from inside each asynchronous callback so
        /// that only one bill is in flight at a time. Processed entries are removed from the list
        /// itself, which is the grid's SelectedItems list. When the list is empty, it shows the
        /// selected/succeeded totals and refreshes the grid.
        /// </summary>
        private void AuditdBill(IList rowDataList, int selectCount, int successCount)
        {
            if (rowDataList.Count <= 0)
            {
                string msg = string.Format("共选中{0}张单据，成功审核{1}张。", selectCount, successCount);
                MessageBox.Show(msg, delegate
                {
                    Form.grid.Pager.Refresh(queryParams);
                });
                return;
            }
            HashObject rowData = rowDataList[0] as HashObject;
            if (rowData == null)
            {
                rowDataList.Remove(rowData);
                AuditdBill(rowDataList, selectCount, ++successCount);
                return;
            }

            FunParams param = new FunParams();
            param.vchtype = rowData.GetValue<int>("vchtype");
            param.vchcode = rowData.GetValue<int>("vchcode");
            //审核单据
            param.batchType = TBillBatch.MoreBill;
            BillInterFace billInterFace = new BillInterFace();

            billInterFace.AllAuditingBill(param,
                                 delegate(TBillSettleState result)
                                 {
                                     // On failure the user picks between the two buttons. Index 0
                                     // ("确认") drops the bill without counting it and moves on to
                                     // the next one. Any other choice stops the batch, opens the
                                     // failed bill unless its type is excluded, and reports the
                                     // totals so far.
                                     if (result == TBillSettleState.Failed)
                                     {
                                         string msg = string.Format("{0}：{1}没有审核成功，按确认将继续，按取消退出。", rowData.GetValue<string>("vchtypename"), rowData.GetValue<string>("number"));
                                         MessageBox.Ask(msg, new string[] { "确认","取消"}, delegate(int askResult)
                                                                                                                 {
                                                                                                                     if (askResult == 0)
                                                                                                                     {
                                                                                                                         rowDataList.Remove(rowData);
                                                                                                                         AuditdBill(rowDataList, selectCount, successCount); 
                                                                                                                     }
                                                                                                                     else
                                                                                                                     {
                                                                                                                         if (!param.vchtype.In(NoSelectVchtype))
                                                                                                                             billInterFace.AllLoadBill(param);
                                                                                                                         // Example: with 4 selected, if the first succeeds
                                                                                                                         // and the second fails and the user cancels, the
                                                                                                                         // message reads 4 selected, 1 audited, and the last
                                                                                                                         // two bills are left unaudited.
                                                                                                                         string summary = string.Format("共选中{0}张单据，成功审核{1}张。", selectCount, successCount);
                                                                                                                         MessageBox.Show(summary, delegate
                                                                                                                                                             {
                                                                                                                                                                 Form.grid.Pager.Refresh(queryParams);
                                                                                                                                                             });
                                                                                                                         return;
                                                                                                                     }
                                                                                                                 });
                                     }
                                     else
                                     {
                                         // Any result other than Failed counts as a success.
                                         // Example: 3 selected, the second fails, the user
                                         // continues, and the third succeeds, giving
                                         // "共选中3张单据，成功审核2张。".
                                         rowDataList.Remove(rowData);
                                         AuditdBill(rowDataList, selectCount, ++successCount);
                                     }
                                 }
            );
        }

        /// <summary>
        /// Opens the selected bill only when the row carries both vchcode and vchtype.
        /// </summary>
        internal void btnViewClick(object sender, EventArgs e)
        {
            IHashObject rowData = Form.grid.SelectedRowData;
            if (rowData == null || !rowData.ContainsKey("vchcode") || !rowData.ContainsKey("vchtype")) return;

            FunParams param = new FunParams();
            param.vchcode = rowData.GetValue<int>("vchcode");
            param.vchtype = rowData.GetValue<int>("vchtype");
            //审核点击单据查看：损益、期初、商品档案、参考客户档案、参考供应商档案、条码录入、员工档案不支持审核。
            if (param.vchtype.In(NoSelectVchtype)) return;
            BillInterFace billInterFace = new BillInterFace();
            billInterFace.AllLoadBill(param);
        }

        internal void btnRefreshClick(object sender, EventArgs e)
        {
            Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// Maps the auto-popup checkbox to 1 or 0. The value is stored in the local system setting
        /// 113 and also sent to the server, and the server reply is ignored.
        /// </summary>
        internal void DoAutoChange(object sender, EventArgs e)
        {
            int bl = -1;
            if (Form.ckbAuto.IsChecked) bl = 1;
            else bl = 0;
            GlobalStaticParams.SetOneSysCon(113, bl);
            Service.SetAutoShowPage(bl, delegate { });
        }
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("单据处理/单据多级审核中心", false);
        }

        /// <summary>
        /// Whenever a column changes on a row whose bill type is excluded, the row's select flag is
        /// forced back to false and written into the grid, so such rows cannot stay ticked.
        /// </summary>
        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            if (e.RowData != null)
            {
                HashObject hoBody = e.RowData as HashObject;
                if (hoBody.GetValue<int>("vchtype").In(NoSelectVchtype))
                {
                    hoBody["select"] = false;
                    Form.grid.ModifyRowData(e.RowIndex, hoBody, true);
                }
            }
        }

        /// <summary>
        /// Selection of the first child of the first root node is deferred through the dispatcher,
        /// so it runs after loading has finished.
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            //将界面定位到第二行
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.tvList.SelectedNode = Form.tvList.ChildNodes[0].ChildNodes[0];
            });
        }

        /// <summary>
        /// Every rendered node is expanded, and the first child of the first root is selected
        /// again.
        /// </summary>
        internal void OnUserTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            e.Node.IsExpanded = true;
            Form.tvList.SelectedNode = Form.tvList.ChildNodes[0].ChildNodes[0];
        }

        /// <summary>
        /// Copies the selected node's IsGroup, IsMyAudit and IsAudited flags into queryParams. The
        /// select column and the audit button appear only for a non-group, auditor-side node whose
        /// IsAudited is not 1.
        /// </summary>
        internal void OnTvLeftChanged(object sender, EventArgs e)
        {
            if (Form.tvList.SelectedNode == null) return;

            HashObject CurrentData = Form.tvList.SelectedNode.Data as HashObject;
            bool IsGroup = CurrentData.GetValue<bool>("IsGroup");
            bool IsMyAudit = CurrentData.GetValue<bool>("IsMyAudit");
            int Audited = CurrentData.GetValue<int>("IsAudited");

            queryParams["ShowAll"] = IsGroup;
            queryParams["IsMyAudit"] = IsMyAudit;
            queryParams["IsAudited"] = Audited;

            //审核控制复选框是否显示(本地)
            MultiSelectColumn column = Form.grid.FindColumn("select", false) as MultiSelectColumn;
            if (column != null)
                column.DesignVisible = column.ReportVisible = column.IsVisible = !IsGroup && IsMyAudit == true && !(Audited == 1);
            Form.btnAudit.IsEnabled = !IsGroup && IsMyAudit == true && !(Audited == 1);
            // The condition label is rebuilt only after the refresh completes, from the basic
            // parameters' query string.
            Form.grid.Pager.Refresh(queryParams, () => ShowQueryParamStr(basicParams.QueryParamStr));

        }

        /// <summary>
        /// Filtering is ignored while the detail grid has focus. Otherwise the shared grid
        /// operation is pointed at the main grid before the base handler runs.
        /// </summary>
        internal override void DoFilterClick(object sender, EventArgs e)
        {
            if (Form.FocusedControl == Form.DetailGrid) return;
            mGridOperation.SetActiveGrid(Form.grid);
            base.DoFilterClick(sender, e);
        }

        /// <summary>
        /// Locating follows the same rule as filtering: it does nothing while the detail grid has
        /// focus and otherwise targets the main grid.
        /// </summary>
        internal override void DoLocateClick(object sender, EventArgs e)
        {
            if (Form.FocusedControl == Form.DetailGrid) return;
            mGridOperation.SetActiveGrid(Form.grid);
            base.DoLocateClick(sender, e);
        }

        /// <summary>
        /// Refresh always targets the main grid, wherever the focus is.
        /// </summary>
        internal override void DoGridRefresh(object sender, EventArgs e)
        {
            mGridOperation.SetActiveGrid(Form.grid);
            base.DoGridRefresh(sender, e);
        }

        /// <summary>
        /// Satisfies NeedReSizeForm. No resizing is done.
        /// </summary>
        public void ResetSize()
        {
        }

        /// <summary>
        /// After the base master data is loaded, the begin and end dates from PageParams are added
        /// for printing. Each one is registered both as a master field and as a data entry under
        /// the same name, and it is empty when the parameter is absent.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            //打印时需要增加开始日期和结束日期
            base.LoadPrintMasterData(ref e);
            MasterFieldData REPORTDATE = new MasterFieldData();
            REPORTDATE.name = "开始日期";
            REPORTDATE.dataField = REPORTDATE.name;
            REPORTDATE.value = PageParams.GetValue<string>("BeginDate", "");
            e.MasterFields.Add(REPORTDATE);
            e.MasterData.Add(REPORTDATE.name, REPORTDATE.value);
            REPORTDATE = new MasterFieldData();
            REPORTDATE.name = "结束日期";
            REPORTDATE.dataField = REPORTDATE.name;
            REPORTDATE.value = PageParams.GetValue<string>("EndDate", "");
            e.MasterFields.Add(REPORTDATE);
            e.MasterData.Add(REPORTDATE.name, REPORTDATE.value);
        }
    }
}
