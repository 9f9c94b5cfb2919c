/*
 * Drives a bill-picking window that has a master grid of bills (ndxGrid) and an optional detail
 * grid of their lines (detailGrid). Both grids share gridData, whose rows carry a "selectd" flag;
 * check changes in either grid are written back to it through TableFilter lookups keyed by vchcode
 * and vchtype, plus dlyorder for line rows. Initialize must run first, because it binds the
 * controls, the handlers and basicParams. A query goes from BtnQueryConditonClick through a modal
 * condition form to AfterQueryConditonClick and RefreshNdxGridData, which reloads the master grid,
 * rebuilds gridData and then loads the detail grid. Confirming runs AddSelectRecords, closes the
 * form with OnSelected(retRecords).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
using System.ComponentModel;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// Subclasses must override GetQueryCondition, whose base version throws. When SettleType is
    /// not 0 they also fill gridData in LoadDetailGridDataSource.
    /// </summary>
    public abstract class WLGetBillByVchTypeParent<TForm, TService>
        : PageAction<TForm, TService>
        where TForm : Form
        where TService : WLGetBillByVchTypeParentServiceProxy
    {
        #region 插件设计器中定义的控件
        protected Label lblCondition;

        /// <summary>
        /// Master grid with one row per bill; its rows are matched to gridData by vchtype and
        /// vchcode.
        /// </summary>
        protected CMXWGrid ndxGrid;
        /// <summary>
        /// Detail grid of bill lines; each row is matched to exactly one gridData row by vchcode,
        /// vchtype and dlyorder.
        /// </summary>
        protected CMXWGrid detailGrid;

        // 显示附加结算金额CheckBox
        protected CheckBox FAdditional;
        /// <summary>
        /// 主页面数据
        /// </summary>
        protected IList gridData;

        #endregion

        /// <summary>
        /// Debounce timer: each wheel event restarts it, so the detail grid reloads once, 200 ms
        /// after scrolling stops, rather than on every wheel step.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0,0,200)};
        protected TBasicParams basicParams = new TBasicParams();

        //呼出页面类型
        protected int SettleType = 0; //0：简单数据选取；1：可分单选取；2：可换货数据选取
        /// <summary>
        /// 选择完毕后待出价回调方法
        /// </summary>
        public BillSelectedEventHandler OnSelected = null;
        //返回的记录集
        protected HashObject retRecords = null;
        /// <summary>
        /// When true, the next NdxCheckedChange call with the detail grid visible clears it and
        /// returns without syncing anything.
        /// </summary>
        protected bool bRowIndexChange = false;
        /// <summary>
        /// True from the first wheel event until the debounce timer fires.
        /// </summary>
        protected bool isMouseWheel = false;
        public TBills FBills = null;

        public WLGetBillByVchTypeParent(TForm form)
            : base(form)
        { }
        public WLGetBillByVchTypeParent()
        { }
        /// <summary>
        /// Order matters: SetBasicParams writes to lblCondition, so the controls must be found
        /// first. Missing controls are replaced by hidden placeholders, so later code needs no null
        /// checks.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            bRowIndexChange = false;
            retRecords = new HashObject();
            lblCondition = FindControl("lblCondition", new Label());
            ndxGrid = FindControl("ndxGrid", new CMXWGrid());
            detailGrid = FindControl("detailGrid", new CMXWGrid());
            FAdditional = FindControl("chkAdditional", new CheckBox());

            ndxGrid.PagerShowAll = true;
            detailGrid.PagerShowAll = true;

            #region 设置小表头状态及事件
            // Both grids share one pre-bind handler, which tells them apart by sender.
            ndxGrid.BeforeDataBind += new EventHandler(OnBeforeDataBind);
            detailGrid.BeforeDataBind += new EventHandler(OnBeforeDataBind);
            #endregion

            SetBasicParams();

            timer.Tick += new EventHandler(timer_Tick);
            ndxGrid.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(ndxGrid_MouseWheel);
        }

        /// <summary>
        /// Stopping first makes each tick a one-shot; the detail grid then follows whatever master
        /// row is selected once scrolling has settled.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            if (detailGrid.IsVisible)
            {
                RefreshDetailGridData(ndxGrid.SelectedRowData, () => { });
            }
            isMouseWheel = false;
        }

        private void ndxGrid_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            timer.Start();
        }

        /// <summary>
        /// Binding the detail grid while a master row is selected restores its checks from gridData
        /// and then updates the master check. Any other bind with the detail grid visible pushes
        /// every master row's flag down into gridData.
        /// </summary>
        void OnBeforeDataBind(object sender, EventArgs e)
        {
            if (!(sender is XWGrid)) return;
            if (sender == (object)detailGrid && ndxGrid.SelectedRowIndex >= 0)
            {
                LoadDetailGridChecked();
                ChangeMainGridYesNo();
            }
            else if (detailGrid.IsVisible)
            {
                for (int i = 0; i < ndxGrid.DataSource.Count; i++)
                    NdxCheckedChange(i);
            }
        }

        // 显示附加结算金额CheckBox_Click
        public void DoAdditionalClick(object sender, EventArgs e)
        {
            // The checkbox state is saved per sourcevchtype page parameter, which defaults to 0.
            Service.SaveSelectBillAdditional(PageParams.GetValue<int>("sourcevchtype", 0), FAdditional.IsChecked);
        }

        /// <summary>
        /// Reverse of LoadDetailGridChecked: copies each detail row's grid selection into its
        /// gridData row.
        /// </summary>
        protected virtual void SetDetailGridDataChecked()
        {
            TableFilter bdFile = new TableFilter();
            for (int rowIndex = 0; rowIndex < detailGrid.RecordCount; rowIndex++)
            {
                IHashObject curRow = detailGrid.GetRowData(rowIndex);
                // Example: a detail row with vchcode 12, vchtype 11 and dlyorder 3 builds the
                // filter "vchcode = 12 and vchtype = 11 and dlyorder = 3". Only the first match is
                // updated, and rows with no match are ignored.
                IHashObjectList list = bdFile.Select(gridData, string.Format("vchcode = {0} and vchtype = {1} and dlyorder = {2}", curRow.GetValue<int>("vchcode"), curRow.GetValue<int>("vchtype"), curRow.GetValue<int>("dlyorder")));
                if (list.Count > 0)
                {
                    list[0]["selectd"] = detailGrid.GetRowSelected(rowIndex);
                }
            }
        }

        /// <summary>
        /// 如果detailGrid中一个选中项都没有，将ndxGrid中相应的选中取消
        /// </summary>
        protected void ChangeMainGridYesNo()
        {
            bool selected = false;
            for (int i = 0; i < detailGrid.RecordCount; i++)
            {
                if (detailGrid.GetRowData(i).GetValue<bool>("selectd"))
                    selected = true;
            }
            if (ndxGrid.SelectedRowIndex >= 0)
                ndxGrid.SetRowSelected(ndxGrid.SelectedRowIndex, selected);
        }

        /// <summary>
        /// 从表单中查找控件，如果不存在就返回一个假控件并隐藏它
        /// </summary>
        public T FindControl<T>(string name,T defControl) where T:IControl
        {
            T control = (T)(object)Form.FindControl(name);
            if (control != null)
                return control;
            else
            {
                defControl.IsVisible = false;
                return defControl;
            }            
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        // 数据查询前，调用此虚拟方法以初始化查询条件如果返回值为true，则显示查询条件，为false则表示不用查询或需要先做其它处理。
        protected virtual bool BeforeQueryConditonClick()
        {
            return true;
        }

        protected virtual Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            throw new Exception("请重载GetQueryCondition方法来设置Condition。");
        }

        /// <summary>
        /// Posted through the dispatcher, so it runs later on the UI thread. After the pager
        /// reloads, it rebuilds gridData, clears the master checks and, if the detail grid is
        /// visible, clears every flag before loading the details.
        /// </summary>
        protected virtual void RefreshNdxGridData(IHashObject param)
        {
            ndxGrid.Dispatcher.BeginInvoke(new Action(() =>
            {
                ndxGrid.Pager.Refresh(param, () =>
                {
                    SetGridData();
                    ndxGrid.DeselectAll();
                    if (detailGrid.IsVisible)
                    {
                        foreach (IHashObject row in gridData)
                        {
                            row["selectd"] = false;
                        }
                        if (ndxGrid.DataSource != null && ndxGrid.DataSource.Count > 0)
                        {
                            // Loads the details for the first master row, because the selection
                            // was just cleared.
                            RefreshDetailGridData(ndxGrid.DataSource[0] as IHashObject, () =>
                            {
                            });
                        }
                        else
                        {
                            // With no master rows, the detail grid is refreshed with the query
                            // parameters themselves.
                            RefreshDetailGridData(param);
                        }
                    }
                    else
                        gridData = ndxGrid.DataSource;
                });
            }));
        }

        /// <summary>
        /// 刷新选择器中明细数据表格数据
        /// </summary>
        /// <param name="param">参数集</param>
        /// <param name="onSuccess">数据表格数据刷新成功后的回调</param>
        protected virtual void RefreshDetailGridData(IHashObject param, GridRefreshAction onSuccess)
        {
            if (detailGrid.IsVisible)
            {
                try
                {
                    detailGrid.Pager.Refresh(param, () =>
                    {
                        if (onSuccess != null)
                            onSuccess();
                    });
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 刷新选择器中数据表格数据
        /// </summary>
        /// <param name="param">参数集</param>
        protected virtual void RefreshDetailGridData(IHashObject param)
        {
            if (detailGrid.IsVisible)
            {
                try
                {
                    if (ndxGrid.SelectedRowData == null || !ndxGrid.SelectedRowData.ContainsKey("vchtype") || !ndxGrid.SelectedRowData.ContainsKey("vchtype"))
                        param["filter"] = "";
                    else
                        param["filter"] = string.Format("vchtype = {0} and vchcode = {1}", param.GetValue<int>("vchtype"), param.GetValue<int>("vchcode"));
                    detailGrid.Pager.Refresh(param, () =>
                    {
                        // Runs after the detail refresh and marks the page's initial load as
                        // finished.
                        Form.PageParams["InitData"] = false;
                    });
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Reloads basicParams from the page parameters; the condition label is shown only when
        /// QueryParamStr is non-empty.
        /// </summary>
        protected virtual void SetBasicParams()
        {
            basicParams.FromHash(Form.PageParams);
            lblCondition.IsVisible = basicParams.QueryParamStr != string.Empty;
            lblCondition.Text = basicParams.QueryParamStr;
        }

        // 数据查询_Click
        public void BtnQueryConditonClick(object sender, EventArgs e)
        {
            if (!BeforeQueryConditonClick()) return;
            Condition condition = GetQueryCondition(new ReportQueryCondition(this.basicParams));
            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            // On Ok, every key of the query form's parameters overwrites the same key on this
            // page. The basic parameters are then reapplied and the query runs.
            queryForm.Form.Ok += new EventHandler<CancelEventArgs>((sender1, e1) =>
            {
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    PageParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();

                AfterQueryConditonClick();
            });
        }

        /// <summary>
        /// SettleType 0 uses the master rows directly. Any other value relies on
        /// LoadDetailGridDataSource to assign gridData, then clears every flag.
        /// </summary>
        protected virtual void SetGridData()
        {
            if (SettleType == 0)
            {//简单数据选择
                gridData = ndxGrid.DataSource;
            }
            else
            {
                LoadDetailGridDataSource();
                //给dataset和各表格添加是否选中的标志
                foreach (IHashObject data in gridData)
                {
                    data["selectd"] = false;
                }
            }
        }

        /// <summary>
        /// Empty hook; subclasses with a nonzero SettleType set gridData here.
        /// </summary>
        protected virtual void LoadDetailGridDataSource()
        {
        }

        /// <summary>
        /// By default, reruns the master query with the updated page parameters.
        /// </summary>
        protected virtual void AfterQueryConditonClick()
        {
            RefreshNdxGridData(PageParams);
        }

        /// <summary>
        /// 给主表格添加选中标志
        /// </summary>
        protected void LoadNdxGridChecked()
        {
            TableFilter bdFile = new TableFilter();
            for (int rowIndex = 0; rowIndex < ndxGrid.DataSource.Count; rowIndex++)
            {
                IHashObject curRow = ndxGrid.GetRowData(rowIndex);
                IHashObjectList list = bdFile.Select(gridData, string.Format("vchcode = {0} and vchtype = {1}", curRow.GetValue<int>("vchcode"), curRow.GetValue<int>("vchtype")));
                if (list.Count > 0)
                {
                    bool isChecked = false;
                    foreach(HashObject item in list)
                    {
                        if(item.GetValue<bool>("selectd", true))
                        {
                            isChecked = true;
                            break;
                        }
                    }

                    ndxGrid.SetRowSelected(rowIndex, isChecked);
                }
            }
        }

        /// <summary>
        /// Restores the detail grid checks from the first matching gridData row; a row without the
        /// key shows as checked.
        /// </summary>
        protected void LoadDetailGridChecked()
        {
            if (detailGrid.IsVisible)
            {
                TableFilter bdFile = new TableFilter();
                for (int rowIndex = 0; rowIndex < detailGrid.RecordCount; rowIndex++)
                {
                    IHashObject curRow = detailGrid.GetRowData(rowIndex);
                    IHashObjectList list = bdFile.Select(gridData, string.Format("vchcode = {0} and vchtype = {1} and dlyorder = {2}", curRow.GetValue<int>("vchcode"), curRow.GetValue<int>("vchtype"), curRow.GetValue<int>("dlyorder")));
                    if (list.Count > 0)
                    {
                        detailGrid.SetRowSelected(rowIndex, list[0].GetValue<bool>("selectd", true));
                    }
                }
            }
        }

        /// <summary>
        /// Clears every flag, then gives each line the check state of its master bill. Lines of
        /// bills not listed in ndxGrid.DataSource stay false.
        /// </summary>
        protected void SetGridDataAllChecked()
        {
            foreach (object row in gridData)
            {
                IHashObject filedText = (IHashObject)row;
                filedText["selectd"] = false;
            }
            TableFilter bdFile = new TableFilter();
            for (int rowIndex = 0; rowIndex < ndxGrid.DataSource.Count; rowIndex++)
            {
                bool isChecked = ndxGrid.GetRowSelected(rowIndex);
                IHashObject curRow = ndxGrid.GetRowData(rowIndex);
                IHashObjectList list = bdFile.Select(gridData, string.Format("vchtype = {0} and vchcode = {1}", curRow.GetValue<int>("vchtype"), curRow.GetValue<int>("vchcode")));
                foreach (IHashObject rowData in list)
                {
                    IHashObject filedText = rowData;
                    filedText["selectd"] = isChecked;
                }
            }
        }

        /// <summary>
        /// ndxGrid CheckedChange事件
        /// </summary>
        internal void DoNdxCheckedChange(object sender, ColumnChangeEventArgs e)
        {
            // Reset so that this explicit check change is always propagated. A null e means a call
            // from code, which uses the selected row.
            bRowIndexChange = false;
            int rowIndex = e != null? e.RowIndex : ndxGrid.SelectedRowIndex;
            NdxCheckedChange(rowIndex);
        }

        /// <summary>
        /// Reads the new state from the row data. If it is the selected master row, the select-all
        /// or deselect-all on the detail grid is posted to run after the current event. Every
        /// gridData line of that bill then receives the same flag.
        /// </summary>
        private void NdxCheckedChange(int rowIndex)
        {
            var row = ndxGrid.GetRowData(rowIndex);
            if (row == null) return;
            bool isChecked = row.GetValue<bool>("selectd");
            if (detailGrid.IsVisible)
            {
                if (bRowIndexChange == true)
                {
                    bRowIndexChange = false;
                    return;
                }

                if (rowIndex == ndxGrid.SelectedRowIndex)
                {
                    Form.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        if (isChecked)
                            detailGrid.SelectAll();
                        else
                            detailGrid.DeselectAll();
                    }));
                }
            }
            TableFilter bdFile = new TableFilter();
            IHashObjectList list = bdFile.Select(gridData, string.Format("vchtype = {0} and vchcode = {1}", row.GetValue<int>("vchtype"), row.GetValue<int>("vchcode")));
            for (int rowIndex1 = 0; rowIndex1 < list.Count; rowIndex1++)
            {
                list[rowIndex1]["selectd"] = isChecked;
            }
        }
        /// <summary>
        /// detailGrid CheckedChange事件
        /// </summary>
        internal void DoDetailCheckedChange(object sender, ColumnChangeEventArgs e)
        {
            // Ignores invalid events and, below, rows that do not belong to the currently selected
            // master bill.
            if (e.RowIndex < 0 || e.RowData == null || ndxGrid.SelectedRowData == null)
                return;
            HashObject curRow = e.RowData as HashObject;
            if (ndxGrid.SelectedRowData.GetValue<int>("vchcode") != curRow.GetValue<int>("vchcode") || ndxGrid.SelectedRowData.GetValue<int>("vchtype") != curRow.GetValue<int>("vchtype"))
                return;
            bool isChecked = curRow.GetValue<bool>("selectd");
            TableFilter bdFile = new TableFilter();
            IHashObjectList list = bdFile.Select(gridData, string.Format("vchcode = {0} and vchtype = {1} and dlyorder = {2}", curRow.GetValue<int>("vchcode"), curRow.GetValue<int>("vchtype"), curRow.GetValue<int>("dlyorder")));
            if (list.Count > 0)
            {
                // Only the first matching line is updated; the master check is then recomputed
                // from the detail rows.
                list[0]["selectd"] = isChecked;
            }
            ChangeMainGridYesNo();
        }

        /// <summary>
        /// 返回选中记录
        /// </summary>
        internal void DoBtnSeleceClassClick(object sender, EventArgs e)
        {
            // Records are returned only when AddSelectRecords allows it.
            if (AddSelectRecords())
                ReturnSelectedRecords();
        }
        /// <summary>
        /// Passes the source and target vchtype (both defaulting to 0), the master grid and the
        /// page parameters to HookObject. It always returns true; overrides can return false to
        /// cancel the return.
        /// </summary>
        protected virtual bool AddSelectRecords()
        {
            HookObject.HookSelectBillCheckBeforeReturn(PageParams.GetValue<int>("sourcevchtype", 0), PageParams.GetValue<int>("vchtype", 0), ndxGrid, PageParams);
            return true;
        }

        /// <summary>
        /// The form is confirmed before the callback runs. The callback receives retRecords as it
        /// stands; Initialize creates it empty.
        /// </summary>
        protected void ReturnSelectedRecords()
        {
            Form.DoOk();
            if (OnSelected != null)
            {
                OnSelected(retRecords);
            }
        }

    }
}
