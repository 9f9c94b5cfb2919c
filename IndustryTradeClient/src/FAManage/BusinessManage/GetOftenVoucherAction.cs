/*
 * Drives a dialog that lists voucher templates in a paged grid, shows the selected template's
 * lines in a detail grid, and hands the chosen template's id back to the caller. Query results
 * flow through RefreshNdxGridData, which reloads the main grid, optionally reselects a row by id,
 * and then reloads the detail grid. Mouse-wheel scrolling is debounced by a timer so the detail
 * grid is reloaded once, after scrolling stops, rather than on every selection change. Choosing a
 * template runs a chain of checks (a subject hint, inventory-subject rules, account rights) before
 * the form closes and OnSelected receives retRecords. New, modify and delete first check a
 * permission, then refresh the grid when they finish.
 */
using System;
using Galbenia.Windows.Controls;
using Carpa.Collections;

using Galbenia.Windows.Common;

using IndustryTradeClient.FAManage.Common;
using ClientCommonLibrary.Common;
using CommonClient.Report;
using CommonClient.Common;
using CommonClient.Message;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Input;
using System.Collections;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class GetOftenVoucherAction : BaseReportAction<GetOftenVoucherForm, GetOftenVoucherServiceProxy>
    {
        /// <summary>
        /// Debounce timer for wheel scrolling: each wheel event restarts it, so Tick fires only
        /// once 200 ms pass with no further wheel movement.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };
        /// <summary>
        /// True from the first wheel event until the timer ticks; while set, DoSelectionChanged
        /// skips its detail refresh.
        /// </summary>
        public bool isMouseWheel = false;
        /// <summary>
        /// Main-grid record count saved by SetOldRecordCount just before a query, selection or
        /// edit.
        /// </summary>
        private int OldGridRecordCount = 0;
        /// <summary>
        /// Set by SetOldRecordCount; true when the grid is about to be reloaded after a delete,
        /// insert or edit.
        /// </summary>
        private bool FRefreshAfter = false;
        /// <summary>
        /// Result passed to OnSelected; its "id" entry is the chosen template's id, written just
        /// before the form closes.
        /// </summary>
        public HashObject retRecords;
        public GetOftenVoucherAction(GetOftenVoucherForm form) : base(form) { }

        public GetOftenVoucherAction() : base(){ }

        protected override GetOftenVoucherForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<GetOftenVoucherForm>("FAManage/BusinessManage/GetOftenVoucher.gaml");
        }
        /// <summary>
        /// 事件委托
        /// </summary>
        public BillSelectedEventHandler OnSelected;

        public override void Initialize()
        {
            // The base class runs first, before the handlers below are attached to grid.
            base.Initialize();
            retRecords = new HashObject();
            timer.Tick += new EventHandler(timer_Tick);
            grid.MouseWheel += new MouseWheelEventHandler(ndxGrid_MouseWheel);

            IniReturnList(false);
            //初始化查询条件
            lblCondition.Text = "  凭证类型：" + Service.GetVoucherType(PageParams.GetValue<int>("SelectIndex", 0));
        }
        /// <summary>
        /// 窗体载入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Queued on the dispatcher so the selection handler runs after the load event finishes
            // rather than inside it.
            Form.Dispatcher.BeginInvoke(() => DoSelectionChanged(sender, e));
        }
        /// <summary>
        /// 根据名字查找对象，如果找不到，则返回后面默认参数的对象，并隐藏它
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">查找控件的名字</param>
        /// <param name="defControl">默认返回的控件</param>
        /// <returns></returns>
        public T FindControl<T>(string name, T defControl) where T : IControl
        {
            // Casting through object lets the IControl result become T; a found control of another
            // type makes the cast throw.
            T control = (T)(object)Form.FindControl(name);
            if (control != null) return control;
            else
            {
                // The fallback is hidden so callers can use it without it showing on the form.
                defControl.IsVisible = false;
                return defControl;
            }
        }

        protected override void AfterQueryConditonClick()
        {
            // Passing -1 skips reselecting by id, so whatever row the pager leaves selected drives
            // the detail grid.
            RefreshNdxGridData((IHashObject)Form.FindControl<HiddenField>("queryParams").Value, -1);
        }


        /// <summary>
        /// 刷新_ndxGrid表数据
        /// </summary>
        private void RefreshNdxGridData(int Id)
        {
            RefreshNdxGridData((IHashObject)Form.FindControl<HiddenField>("queryParams").Value, Id);
        }
        /// <summary>
        /// 刷新基本信息数据
        /// </summary>
        /// <param name="param">参数字典</param>
        private void RefreshNdxGridData(IHashObject param, int Id)
        {
            // The callback runs after the pager has reloaded, so the row lookup and detail refresh
            // see the new rows.
            grid.Pager.Refresh(param, () =>
            {
                if (Id != -1)
                {
                    // CMFindSame returns a negative index when no row has this id, and the
                    // selection is then left as it is.
                    int index = Form.grid.CMFindSame("id", Id.ToString());
                    if (index >= 0)
                        grid.SelectedRowIndex = index;
                }
                if (grid.SelectedRowData != null)
                {
                    RefreshDetailGridData(grid.SelectedRowData);
                }
                else
                {
                    // With no selected row, the detail grid is still refreshed with id 0 so it
                    // does not keep showing lines from the previous selection.
                    IHashObject oft = new HashObject();
                    //查找不到记录时，参数设为0
                    oft["id"] = 0;
                    RefreshDetailGridData(oft);
                }
            });

        }
        /// <summary>
        ///  刷新详细信息数据
        /// </summary>
        /// <param name="param">基本信息中选中的记录</param>
        private void RefreshDetailGridData(IHashObject param)
        {
            // A hidden detail grid is not refreshed; errors from the refresh are caught and
            // ignored.
            if (Form.detailGrid.IsVisible)
            {
                try
                {
                    Form.detailGrid.Pager.Refresh(param);
                }
                catch (Exception)
                { }
            }
        }
        void timer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes this a single shot; the next wheel event starts the timer
            // again.
            timer.Stop();
            // Removing before adding keeps repeated ticks from stacking copies of the handler, and
            // re-hooks it after the wheel handler unhooked it.
            grid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            grid.SelectionChanged += new EventHandler(DoSelectionChanged);
            // Refreshes directly, because the selection changes made while scrolling were ignored.
            RefreshDetailByDic();
            isMouseWheel = false;
        }
        private void RefreshDetailByDic()
        {
            try
            {
                Form.detailGrid.Pager.Refresh(grid.SelectedRowData, () =>
                {
                    // Focus returns to the main grid after the detail reload so keyboard
                    // navigation stays there.
                    Form.grid.Focus();
                });
            }
            catch (Exception)
            { }

        }

        void ndxGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            isMouseWheel = true;

            // A wheel event while the timer is running restarts the wait; the handler is unhooked
            // so intermediate selections during scrolling trigger nothing.
            if (timer.IsEnabled)
            {
                timer.Stop();
                ///解决绑定问题
                grid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            }
            timer.Start();
        }
        /// <summary>
        /// 初始化返回记录数据集合
        /// </summary>
        private void IniReturnList(bool isSelectAll)
        {

            IHashObject retRecord = new HashObject();
            retRecord["id"] = 0;
        }

        /// <summary>
        /// 根据查询设置条件设置查询参数
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Saves the record count before the new query runs.
            SetOldRecordCount(false);
            return queryCondition.GetOftenVoucherCondition(Service.InitVoucherType());
        }


        protected override void SetBasicParams()
        {
            base.SetBasicParams();
            string QueryParamStr = "";
            // The "all types" text is left out of the label; any specific type is shown.
            if (basicParams.QueryParamStr != "凭证类型：全部") QueryParamStr = basicParams.QueryParamStr;

            // Example: Summary "A01", empty Comment and all types gives "  模板编号:A01  ".
            lblCondition.Text = GetQueryStr("模板编号", "Summary") + "  " + QueryParamStr + GetQueryStr("模板说明", "Comment");

        }

        /// <summary>
        /// 结合设置条件值
        /// </summary>
        /// <param name="showName"></param>
        /// <param name="dataField"></param>
        /// <returns></returns>
        private string GetQueryStr(string showName, string dataField)
        {
            // Read fresh on each call, so the label reflects the parameters of the latest query.
            IHashObject params0 = (IHashObject)Form.FindControl<HiddenField>("queryParams").Value;
            // A missing or empty field adds nothing to the label.
            if (params0.GetValue<string>(dataField, "") != "")
                return "  " + showName + ":" + params0.GetValue<string>(dataField);
            return "";
        }

        /// <summary>
        /// 选择一条凭证，确认后返回选择记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnSeleceClassClick(object sender, EventArgs e)
        {
            SetOldRecordCount(false);
            // ReturnSelectedRecords runs only if every check in AddSelectRecords passes.
            AddSelectRecords(() =>
            {
                ReturnSelectedRecords();
            });
        }

        /// <summary>
        /// 返回选中数据
        /// </summary>
        private void ReturnSelectedRecords()
        {
            // The form is closed first, and the callback then receives the same retRecords object.
            Form.DoOk();
            /// 执行回调委托
            if (OnSelected != null) OnSelected(retRecords);
        }


        /// <summary>
        /// 记住选中的记录
        /// </summary>
        /// <param name="OnAdded"></param>
        private void AddSelectRecords(Action OnAdded)
        {
            UIUtils.CheckError(grid.RecordCount == 0, "请至少选择一条有效数据。");
            // A row without an id gives 0 and is still passed to the hint check.
            int id = grid.SelectedRowData.GetValue<int>("id", 0);
            RARPSubjectHint(id,
                () =>
                {
                    //处理已经存在值
                    retRecords["id"] = grid.SelectedRowData.GetValue<int>("id", 0);

                    // SaveJudge returning false ends this path; when its inventory-subject hint is
                    // confirmed, that hint closes the form itself.
                    if (!SaveJudge())
                        return;
                    //是否有存货科目否有权限
                    UIUtils.CheckError(!Service.CheckOftenVoucherRights(grid.SelectedRowData.GetValue<int>("id", 0)), "部分会计科目没有权限，不能选择凭证模板。");
                    OnAdded();
                });

        }

        private void RARPSubjectHint(int Id, Action OnChecked)
        {
            // When the service asks for the hint, OnChecked runs only from the hint form's Ok
            // handler, so the rest of the selection waits for that confirmation.
            if (Service.ShowRARPSubjectHint(Id))
            {
                RARPSubjectHintAction action = new RARPSubjectHintAction();
                action.Form.Ok += new EventHandler<System.ComponentModel.CancelEventArgs>((sender, e) =>
                {
                    OnChecked();

                });
                action.Form.ShowModal();
            }
            else
                OnChecked();
        }
        //判断简单的存货状态
        private bool SaveJudge()
        {
            MessageComm MsgBox = new MessageComm();
            //检查存货配置
            IList idList = new List<HashObject>();
            bool useControl = GlobalStaticParams.CheckSysCon(106);
            // Each returned entry is an inventory subject of the template, and its fullname is
            // used in the message.
            idList = Service.GetPtypeID(grid.SelectedRowData.GetValue<int>("id", 0));
            if (idList.Count > 0)
            {
                // System setting 106 decides between refusing the template with one error line per
                // subject and offering a hint the user can confirm.
                if (useControl)
                {
                    for (int i = 0; i < idList.Count; i++)
                    {
                        string name = string.Format("根据您的配置，存货科目【{0}】不能在此使用。", (idList[i] as HashObject).GetValue<string>("fullname"));
                        MsgBox.AddMsg(name);
                    }
                    if (MsgBox.HasMsg()) MsgBox.ShowErrorMsg();
                }
                else
                {
                    // The onSucceed argument is not used; confirming the hint records the id,
                    // checks account rights as AddSelectRecords does, and closes the picker directly.
                    Action<OnSucceed> CheckPlus = (onSucceed) =>
                    {
                        retRecords["id"] = grid.SelectedRowData.GetValue<int>("id", 0);
                        UIUtils.CheckError(!Service.CheckOftenVoucherRights(grid.SelectedRowData.GetValue<int>("id", 0)), "部分会计科目没有权限，不能选择凭证模板。");
                        ReturnSelectedRecords();
                    };
                    RARPSubjectHintAction.ShowPtypeSubjectHint(new OnSucceed(() => CheckPlus(null)), null);

                }
            }
            // True only when the template uses no such subjects; in both branches above the caller
            // stops, and completion, if any, comes from the hint.
            return idList.Count == 0;

        }


        /// <summary>
        /// 判断当前记录
        /// </summary>
        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // Nothing is refreshed without a selected row, or while wheel scrolling, which the
            // timer tick handles instead.
            if (grid.SelectedRowData == null) return;
            if (isMouseWheel) return;
            /// 刷新详细信息数据
            RefreshDetailByDic();
        }

        /// <summary>
        /// 没有设置常用凭证权限
        /// </summary>
        private void NoLimit()
        {
            // Shared permission check run first by new, modify and delete.
            UIUtils.CheckError(!Service.GetLimit(2138), "没有使用常用凭证的权限。");
        }

        private void SetOldRecordCount(bool refreshAfter)
        {
            FRefreshAfter = refreshAfter;
            OldGridRecordCount = grid.RecordCount;
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnDeleteClick(object sender, EventArgs e)
        {
            NoLimit();
            // An empty grid ends the delete without a prompt.
            if (grid.RecordCount == 0)
                return;
            string message = string.Format("确定删除编号为{0}的数据吗？", grid.SelectedRowData.GetValue<string>("number"));
            MessageBox.Confirm(message, (Ok) =>
            {
                if (Ok)
                {
                    Service.Delete(grid.SelectedRowData.GetValue<int>("id"));
                    // The snapshot is taken after deletion and before the grid reloads from the
                    // current query parameters.
                    SetOldRecordCount(true);
                    AfterQueryConditonClick();
                }
            });
        }
        /// <summary>
        /// 新建
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnNewClick(object sender, EventArgs e)
        {
            NoLimit();
            OftenVoucherEditAction bankAccountEdit = new OftenVoucherEditAction();
            // Blank values, id 0 and edit true set up the editor for a new template.
            PageParams["number"] = "";
            PageParams["qty"] = 0;
            PageParams["explain"] = "";
            PageParams["notClose"] = "0";
            PageParams["id"] = 0;
            PageParams["edit"] = true;
            PageParams["OftenVoucherIn"] = true;
            bankAccountEdit.PageParams = PageParams;
            bankAccountEdit.Form.ShowModal();
            // The editor passes back the saved template's id, which is used to select that row
            // after the grid reloads.
            bankAccountEdit.OnSelected += new OftenVoucherEditAction.SelectedEventHandler((ret) =>
            {
                SetOldRecordCount(true);
                RefreshNdxGridData(ret);
            });
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DobtnModifyClick(object sender, EventArgs e)
        {
            NoLimit();
            if (Form.grid.RecordCount < 1)
                return;
            OftenVoucherEditAction bankAccountEdit = new OftenVoucherEditAction();
            PageParams["number"] = grid.SelectedRowData.GetValue<string>("number");
            PageParams["qty"] = grid.SelectedRowData.GetValue<int>("accessoryqty");
            PageParams["explain"] = grid.SelectedRowData.GetValue<string>("explain");
            PageParams["notClose"] = "0";
            // The id is captured before the dialog opens, so the row is reselected by it after the
            // save.
            int Id = grid.SelectedRowData.GetValue<int>("id");
            PageParams["id"] = Id;
            // Edit false with the selected row's id and values sets up the editor to change an
            // existing template.
            PageParams["edit"] = false;
            PageParams["OftenVoucherIn"] = true;
            bankAccountEdit.PageParams = PageParams;
            bankAccountEdit.Form.ShowModal();
            bankAccountEdit.OnSelected += new OftenVoucherEditAction.SelectedEventHandler((ret) =>
            {
                SetOldRecordCount(true);
                RefreshNdxGridData(Id);
            });
        }


        /// <summary>
        /// 回车换行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoRowEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling stops the grid's default action when Enter is pressed on a row.
            e.Cancel = true;
        
        }
    }
}
