/*
 * Drives the order query report, which lists either purchase or sales orders: a `cMode` page
 * parameter of "I" selects the purchase side (bill type 150, grid config 1090, purchase help
 * topic), and any other value selects the sales side (151, 1154). Initialize records the mode,
 * relabels columns, hides cost columns and shows toolbar buttons according to the user's powers.
 * Deleting walks the selected rows one at a time through chained asynchronous callbacks, then
 * reports a count and refreshes the pager. Stopping and resuming send the selected rows to the
 * service as one XML batch. Both paths reuse `queryParams`, and the query dialog overwrites it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Carpa.Net;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using CommonClient.Bills;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Message;
using CommonClient.CommonBox;


namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 订单查询表的Action
    /// </summary>
    public class VchOrderQueryAction : DetailReportParentAction<VchOrderQueryForm, IndustryTradeServer.SaleManage.Report.Proxy.VchOrderQueryServiceProxy>
    {
        /// <summary>
        /// 单据操作权限
        /// </summary>
        private bool deleteLimit = true;

        /// <summary>
        /// 单据调用模式
        /// </summary>
        private string cmode;
        /// <summary>
        /// 方案名
        /// </summary>
        private string comment;

        /// <summary>
        /// 单据类型
        /// </summary>
        private int vchType = 151;

        /// <summary>
        /// Hands an existing form to the base action instead of creating one through CreateForm.
        /// </summary>
        public VchOrderQueryAction(VchOrderQueryForm form) : base(form) { }

        public VchOrderQueryAction() { }

        protected override VchOrderQueryForm CreateForm()
        {
            // The form layout is read from the gaml file at this relative path.
            return GamlReader.LoadForm<VchOrderQueryForm>(@"SaleManage/Report/VchOrderQuery.gaml");
        }
        /// <summary>
        /// 打开单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal override void BtnViewBillClick(object sender, EventArgs e)
        {
            // Opens the focused row's bill; if no row is focused, nothing happens.
            IHashObject rowData = this.grid.SelectedRowData;

            if (rowData == null) return;
            // CheckError raises its message when the condition is true, so a grid whose rows lack
            // `vchcode` cannot open a bill.
            UIUtils.CheckError(!rowData.ContainsKey("vchcode"), "表格中没有vchcode字段。");
            FunParams funParams = new FunParams();
            funParams.vchcode = rowData.GetValue<int>("vchcode");
            // A missing `cMode` falls back to "", which is not "I", so the sales bill type 151 is
            // used.
            funParams.vchtype = this.PageParams.GetValue<string>("cMode", "") == "I" ? 150 : 151;
            BillInterFace bill = new BillInterFace();
            bill.AllLoadBill(funParams);
        }

        /// <summary>
        /// 加载后初始化标题列名称和csc文件
        /// </summary>
        public override void Initialize()
        {
            // Fills `cmode` and `comment` first, so both are already set when base.Initialize
            // runs.
            this.SetModeValue();
            base.Initialize();
            // Clearing first keeps repeated initialization from stacking caption replacements; the
            // two calls below relabel the `etypeid` and `bctypeid` base-info captions with the
            // texts given.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            this.Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
            int FunNo = queryParams.GetValue<int>("FunNo");
            ClientCommonLibrary.Common.DynamicColumn defaultColumn = new ClientCommonLibrary.Common.DynamicColumn(this.Form.grid, false);
            // 需要判断当前是否具有查看成本的功能，没有则删除不显示成本和单价
            if (!Convert.ToBoolean(this.ServerContext["CheckViewCost"]))
            {
                defaultColumn.AddFieldLimit(@"total,tax_total"); // 价税合计 
            }

            // Each button is visible only when the matching detail power is granted, so hidden
            // buttons also stop their click handlers from being reached.
            this.Form.btnAdd.IsVisible = this.powerDetail.Detail[FuncDetailPowers.Add];
            this.Form.btnDelete.IsVisible = this.powerDetail.Detail[FuncDetailPowers.Delete];
            this.Form.btnPause.IsVisible = this.powerDetail.Detail[FuncDetailPowers.StopOrder];
            this.Form.btnResume.IsVisible = this.powerDetail.Detail[FuncDetailPowers.StartOrder];
        }
        #region 查询方案
        /// <summary>
        /// 打开查询条件窗体
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The dialog edits a clone, so `queryParams` changes only when the dialog settles, not
            // when it is cancelled.
            QueryConditionBoxAction queryForm = new QueryConditionBoxAction();
            queryForm.Form.PageParams = queryParams.Clone();
            queryForm.Form.PageParams["FirstQuery"] = false;
            queryForm.Form.ShowModal();

            // The handler is attached after ShowModal but still runs later, because ShowModal here
            // does not block until the dialog closes.
            queryForm.OnSettled += delegate
            {
                //查询
                //设置过滤条件
                BeforeQueryFormOk();

                //将查询窗体的参数传入到queryParam中
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    // Each key returned by the dialog overwrites the same key in `queryParams`;
                    // keys the dialog lacks keep their old values.
                    queryParams[key] = queryForm.Form.PageParams[key];
                }

                // Basic parameters are recomputed from the merged `queryParams` before the
                // follow-up query step runs.
                SetBasicParams();
                AfterQueryConditonClick();

            };

        }

        /// <summary>
        /// 初始化时的csc文件
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // These captions are the columns shown when no saved column layout exists; `bctypeid`
            // is added as a default base-info field.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("订单编号");
            defaultShowCaptions.Add("折后金额");
            defaultShowCaptions.Add("价税合计");
            defaultShowCaptions.Add("制单人");
            defaultShowCaptions.Add("是否完成");
            defaultShowCaptions.Add("中止执行");
            defaultShowCaptions.Add("单据摘要");
            defaultShowBaseInfoFields.Add("bctypeid");
        }

        /// <summary>
        /// 设置gaml的全局变量
        /// </summary>
        private void SetModeValue()
        {
            //模式
            cmode = this.PageParams.GetValue<string>("cMode");
            // "0" gives 所有订单, "1" gives 已完成订单, and any other value, including a missing one, gives
            // 未完成订单.
            comment = this.PageParams.GetValue<string>("Comment") == "0" ? "所有订单" :
                      this.PageParams.GetValue<string>("Comment") == "1" ? "已完成订单" : "未完成订单";
        }
        #endregion

        /// <summary>
        /// 打开帮助
        /// </summary>
        internal void HOnClick(object sender, EventArgs e)
        {
            // The second argument is passed as false to ExecHelp; the topic follows the same "I"
            // test as the bill type.
            AppUtils.ExecHelp(this.PageParams.GetValue<string>("cMode") == "I" ? "业务查询/采购订单查询" : "业务查询/销售订单查询", false);
        }

        /// <summary>
        /// 修改查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The condition depends on `cmode`, which SetModeValue must have set during
            // Initialize.
            return queryCondition.VchOrderQueryCondition(this.cmode);
        }

        internal void btnAddClick(object sender, EventArgs e)
        {
            // Editing actions are refused when the account set is not a formal one.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            int vchtype = this.PageParams.GetValue<string>("cMode", "") == "I" ? 150 : 151;

            // The limit check receives the bill type, 0 and the button's caption, and opens a new
            // bill only through its callback when the check passes.
            Service.CheckBillDetailLimit(vchtype, 0, (sender as Grasp.IndustryTrade.Controls.CMControls.CMToolButton).Text, delegate
            {
                BillInterFace bill = new BillInterFace();
                bill.AllNewBill(vchtype);
            });
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="list"></param>
        /// <param name="nSelect"></param>
        /// <param name="nDelete"></param>
        private void DeleteBill(IList list, int nSelect, int nDelete, MessageComm FMessageComm)
        {
            // Works on the list from its end, one bill per call, and recurses from each completion
            // callback until the list is empty. `nSelect` stays the original count and `nDelete`
            // counts successes. Example: with 3 rows where one belongs to another operator without
            // permission, one returns retCode -1 and one succeeds, the final message reports 3
            // selected and 1 deleted.
            string msg = null;

            if (list.Count <= 0)
            {
                msg = string.Format("本次共选择【{0}】条单据，成功删除【{1}】条单据。", nSelect, nDelete);
                FMessageComm.AddMsg(msg);
                FMessageComm.ShowMsg();
                // 有删除成功的单据才刷新grid
                if (nDelete > 0)
                {
                    // The grid refreshes only after the user closes the message, and only if at
                    // least one bill was deleted.
                    FMessageComm.OnSettled += delegate { this.Form.grid.Pager.Refresh(queryParams); };
                }
                return;
            }

            IHashObject hoData = list[list.Count - 1] as HashObject;
            int vchcode = hoData.GetValue<int>("vchcode", 0);

            // A row saved by another operator is skipped with a message when `deleteLimit` is
            // false; the row is still removed so the recursion moves on.
            if (hoData.GetValue<string>("replacefullname", "") != GlobalStaticParams.CurrOperatorName && !deleteLimit)
            {
                FMessageComm.AddMsg(string.Format("单据【{0}】是{1}保存的，你没有删除其他操作员录入的单据的权限。", hoData.GetValue<string>("number", ""), hoData.GetValue<string>("replacefullname", "")));
                list.RemoveAt(list.Count - 1);
                DeleteBill(list, nSelect, nDelete, FMessageComm);
                return;
            }

            // Deletion uses the `vchType` field together with a confirm-delete process; the
            // callback runs when processing ends.
            CommonClient.Bills.BillsManage.BillManage bm = new CommonClient.Bills.BillsManage.BillManage(vchType, vchcode, TBillProcessType.bpConfirmDelete);
            bm.Process((ClientCommonLibrary.Bills.Common.TBillProcessRet result) =>
            {
                list.RemoveAt(list.Count - 1);
                // Any non-negative retCode counts as a successful delete.
                if (result.retCode >= 0) nDelete++;
                DeleteBill(list, nSelect, nDelete, FMessageComm);
            });
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void btnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // An empty grid or a lacking bill-type delete right stops the handler before anything
            // is collected.
            if (this.Form.grid.RecordCount == 0) return;

            //判断该操作员是否拥有删除此单据的权限
            if (!Service.CheckVchtypeCanDelete(vchType))
            {
                MessageBox.Show(string.Format("您没有删除销售订单的权限。"));
                return;
            }

            IList list = new ArrayList();
            if (this.Form.grid.SelectedItems.Count == 0 && this.Form.grid.SelectedRowData == null) return;
            // With no multi-selection, only the focused row is deleted; otherwise the grid's
            // selected items are used directly.
            if (this.Form.grid.SelectedItems.Count == 0) list.Add(this.Form.grid.SelectedRowData);
            else list = this.Form.grid.SelectedItems;

            MessageBox.ConfirmOk("请确认是否删除选中的单据，删除后不能恢复，是否继续？", delegate
            {
                // 检查是否有删除其他操作员单据的权限
                deleteLimit = Service.GetLimit(2226);
                MessageComm messageComm = new MessageComm();
                // Starts the recursion with the selected count and zero deletions.
                DeleteBill(list, list.Count, 0, messageComm);
            });
        }

        /// <summary>
        /// 中止
        /// </summary>
        internal void btnPauseClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (this.Form.grid.RecordCount == 0) return;

            if (this.Form.grid.SelectedItems.Count == 0 && this.Form.grid.SelectedRowData == null) return;

            // The limit check for stopping uses the `vchType` field and 72; the rows are collected
            // only inside its callback.
            Service.CheckBillDetailLimit(vchType, 72, (sender as Grasp.IndustryTrade.Controls.CMControls.CMToolButton).Text, delegate
            {
                // When nothing is multi-selected, a new list holding just the focused row is
                // built, which leaves the grid's own collection unchanged.
                var list = this.Form.grid.SelectedItems.Count == 0 ? new HashObjectList() as IList : this.Form.grid.SelectedItems;
                if (list.Count <= 0)
                {
                    list.Add(this.Form.grid.SelectedRowData);
                }

                // True asks the service to stop the orders.
                bool aMode = true;
                this.StopOrRestoreOrderBefore(list, aMode);
            });
        }

        /// <summary>
        /// 恢复
        /// </summary>
        internal void btnResumeClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (this.Form.grid.RecordCount == 0) return;

            if (this.Form.grid.SelectedItems.Count == 0 && this.Form.grid.SelectedRowData == null) return;

            Service.CheckBillDetailLimit(vchType, 72, (sender as Grasp.IndustryTrade.Controls.CMControls.CMToolButton).Text, delegate
            {
                var list = this.Form.grid.SelectedItems.Count == 0 ? new HashObjectList() as IList : this.Form.grid.SelectedItems;
                if (list.Count <= 0)
                {
                    list.Add(this.Form.grid.SelectedRowData);
                }

                // False asks the service to resume stopped orders.
                bool aMode = false;
                this.StopOrRestoreOrderBefore(list, aMode);
            });
        }

        /// <summary>
        /// 中止或恢复订单处理前端
        /// </summary>
        /// <param name="aMode">true为中止，false为恢复</param>
        private void StopOrRestoreOrderBefore(IList list, bool aMode)
        {
            // Sends all rows in one service call instead of one call per bill, then reports
            // per-row errors and the success count together.
            int nPause = 0;
            string msg = null;
            string diffStr = null;
            string errmsg = null;
            var FMessageComm = new MessageComm();

            // Builds `<Root>` holding one `<Record .../>` per row, in list order.
            StringBuilder xml = new StringBuilder();
            xml.Append(@"<Root>");
            for (int i = 0; i < list.Count; i++)
            {
                this.LoadXmlByRowIndex(i, ref xml, list);
            }
            xml.Append(@"</Root>");

            string xmlStr = xml.ToString();

            // The callback receives a `DataTable` list of error rows and an `@count` success
            // count. Example: 4 rows selected, 1 error row and `@count` 3 give one error line plus
            // "选择【4】…成功中止【3】".
            this.Service.StopOrRestoreOrder(xmlStr, aMode, delegate(IHashObject result)
            {
                var errortable = result.GetValue<IList>("DataTable");
                foreach (IHashObject item in errortable)
                {
                    errmsg = item.GetValue<string>("errmsg");
                    FMessageComm.AddMsg(errmsg);
                }

                nPause = result.GetValue<int>("@count");
                diffStr = aMode ? "中止" : "恢复";
                msg = string.Format("本次共选择【{0}】条单据，成功{1}【{2}】条单据。", list.Count, diffStr, nPause);
                FMessageComm.AddMsg(msg);
                FMessageComm.ShowMsg();
                // The grid refreshes only after the message closes, and only when at least one
                // order changed.
                if (nPause > 0) FMessageComm.OnSettled += delegate(ClientCommonLibrary.Common.TMessageResult errorResult)
                {
                    this.Form.grid.Pager.Refresh(queryParams);
                };
            });
        }

        /// <summary>
        /// 窗体载入
        /// </summary>
        internal void Form_Loading(object sender, EventArgs e)
        {
            // The grid config follows the purchase or sales mode, chosen the same way as the bill
            // type.
            this.Form.grid.ConfigID = PageParams.GetValue<string>("cMode") == "I" ? 1090 : 1154;
            //表格
            (this.Form.grid.FindColumn("etypeid") as XWBaseInfoColumn).AllowExpand = true;
        }

        #region 打印

        /// <summary>
        /// LoadPrintMasterData
        /// </summary>
        /// <param name="e"></param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // After the base master data, adds begin and end date fields taken from page
            // parameters, with "" when missing; each is stored both as a field and as a name/value
            // entry.
            base.LoadPrintMasterData(ref e);
            MasterFieldData lowData = new MasterFieldData { name = "开始日期", dataField = "开始日期", value = this.PageParams.GetValue<string>("BeginDate", "") };
            e.MasterFields.Add(lowData);
            e.MasterData.Add(lowData.name, lowData.value);
            lowData = new MasterFieldData { name = "结束日期", dataField = "结束日期", value = this.PageParams.GetValue<string>("EndDate", "") };
            e.MasterFields.Add(lowData);
            e.MasterData.Add(lowData.name, lowData.value);
        }
        #endregion

        #region 加载XMl
        /// <summary>
        /// 加载xml
        /// </summary>
        /// <param name="i">界面数据索引</param>
        /// <param name="xml">StringBuilder引用</param>
        /// <param name="list">界面数据列表</param>
        private void LoadXmlByRowIndex(int i, ref StringBuilder xml, IList list)
        {
            IHashObject hoData = list[i] as HashObject;
            xml.Append("<Record ");
            // RowNo is 1-based, so row index 0 is written as RowNo="1".
            xml.Append(this.ReplaceSpecialChar("RowNo=\"{0}\"{1}", i + 1, " "));
            xml.Append(this.ReplaceSpecialChar("Vchcode=\"{0}\"{1}", hoData.GetValue<int>("vchcode", 0), " "));
            // Example: vchcode 25 and number "A&B" produce `RowNo="1" Vchcode="25"
            // Number="A&amp;B" `.
            xml.Append(this.ReplaceSpecialChar("Number=\"{0}\"{1}", hoData.GetValue<string>("number"), " "));
            xml.Append("/> ");
        }

        /// <summary>
        /// 替换特殊字符
        /// </summary>
        /// <param name="AText"></param>
        /// <returns></returns>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // Formats the attribute first and then escapes the whole fragment; the templates
            // contain no `&` or `<`, so only characters from the value are changed.
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }
        #endregion
    }
}
