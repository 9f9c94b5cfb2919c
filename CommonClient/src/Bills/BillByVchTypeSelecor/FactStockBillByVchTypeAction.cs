/*
 * Lets the user pick source bills and their detail lines for a new bill. The master grid lists
 * bills, and the detail grid shows the lines of the current bill. selectedList maps each bill's
 * vchcode to the detail rows chosen for it. It is rebuilt from service queries in IniReturnList,
 * cleared whenever the master grid reloads, and read by AddSelectRecords. That method joins the
 * chosen bill codes and line lists into the VchCodeList and OrderList return values. Mouse-wheel
 * scrolling is debounced by a 200 ms timer that holds back detail refreshes until scrolling
 * pauses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using System.Windows.Threading;


namespace CommonClient.Bills.BillByVchTypeSelecor
{
    public class FactStockBillByVchTypeAction : BaseBillSelectorAction<FactStockBillByVchTypeForm, CommonServer.Bills.BillByVchTypeSelecor.Proxy.FactStockBillByVchTypeServiceProxy>
    {
        #region 变量
        /// <summary>
        /// Comma-joined codes of the confirmed bills. It is reset in Initialize and after each new
        /// query, and rebuilt from scratch in AddSelectRecords.
        /// </summary>
        string vchCodeList;
        /// <summary>
        /// Acts as a one-shot delay: timer_Tick stops it, so it fires once for each pause in
        /// scrolling.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 200) };  //间隔时间设为200ms，即0.2s，每隔0.2s触发一次timer的事件
        #endregion

        public FactStockBillByVchTypeAction(FactStockBillByVchTypeForm form)
            : base(form)
        {
        }

        public FactStockBillByVchTypeAction()
        {
        }

        protected override FactStockBillByVchTypeForm CreateForm()
        {
            return GamlReader.LoadForm<FactStockBillByVchTypeForm>("Bills/BillByVchTypeSelecor/FactStockBillByVchType.gaml");
        }

        #region UI控件事件
        /// <summary>
        /// UI加载后执行的初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            vchCodeList = "";

            // Tick and wheel handlers are attached here only, so each Initialize call adds one
            // more subscription.
            this.timer.Tick += new EventHandler(timer_Tick);

            this.ndxGrid.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(ndxGrid_MouseWheel);
            IniReturnList(false);
            //列表默认显示列
            CommonFunc.SetGridDefaultColumns(Form.detailGrid, "单据编号,行摘要,数量,已选数量,未选数量", "ptypeid", false);
        }

        /// <summary>
        /// Stops first so the tick does not repeat. Removing DoSelectionChanged before adding it
        /// leaves exactly one subscription, whether or not the wheel handler had already removed
        /// it. The detail grid is then refreshed once for the row the scrolling ended on.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            this.ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            this.ndxGrid.SelectionChanged += new EventHandler(DoSelectionChanged);
            this.RefreshDetailByDic();
            isMouseWheel = false;
        }
        /// <summary>
        /// True from the first wheel event until the timer ticks; while it is set,
        /// DoSelectionChanged returns early.
        /// </summary>
        public bool isMouseWheel = false;
        /// <summary>
        /// Each wheel event restarts the delay. For example, notches 100 ms apart keep pushing the
        /// tick back, so one refresh happens 200 ms after the last notch.
        /// </summary>
        void ndxGrid_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            isMouseWheel = true;
            if (timer.IsEnabled)
            {
                timer.Stop();
                this.ndxGrid.SelectionChanged -= new EventHandler(DoSelectionChanged);
            }
            timer.Start();
        }
        /// <summary>
        /// 初始化选中单据状态
        /// </summary>
        /// <param name="isSelectAll">是否为全选</param>
        protected override void IniReturnList(bool isSelectAll)
        {
            // A normal rebuild starts from an empty map; a select-all run keeps the existing
            // entries and overwrites those it queries.
            if (!isSelectAll) 
                selectedList.Clear();
            IList selRows = new ArrayList();
            int vchCode = 0;
            IList rowsList = Form.ndxGrid.DataSource;
            // With no data source nothing is queried, and after a normal call the map stays empty.
            if (rowsList == null) return;
            //遍历grid的datasource数据源
            for (int i = 0; i <rowsList.Count; ++i)
            {
                if (!ndxGrid.GetRowSelected(i))
                    continue;
                //子表Detail
                IHashObject drv = rowsList[i] as HashObject;
                // The query parameters are written onto the grid's row object itself, so those
                // keys remain on the row afterwards.
                vchCode = drv.GetValue<int>("vchcode");
                //子表查询使用
                drv["isChecked"] = Form.showQty.IsChecked;
                drv["vchcodelist"] = drv.GetValue<string>("vchcode");
                drv["vchtype"] = PageParams.GetValue<int>("VchType", 0);
                drv["sourcevchtype"] = PageParams.GetValue<int>("sourcevchtype", 0);
                // Select-all passes an empty PTypeId, so the page's PTypeId filter is not applied
                // to that query.
                drv["PTypeId"] = isSelectAll ? "" : PageParams.GetValue<string>("PTypeId", "");
                drv["isSelectAll"] = isSelectAll;
                // Queries the service once for each selected row, inside the loop.
                IList tl = Service.GetDetail(drv);
                // Both branches leave tl stored under vchCode, so a repeated code replaces the
                // earlier list; the value read into selRows is not used.
                if (!selectedList.TryGetValue(vchCode, out selRows)) //使用 selectedList 存储选择项记录。 
                    selectedList.Add(vchCode, tl); //如果查询不到，这说明没有选择过。
                else
                    selectedList[vchCode] = tl;
                // A selected bill whose query returned no detail lines is unselected.
                ndxGrid.SetRowSelected(i, (tl.Count > 0));

            }
        }

        #region IListSelect<FactStockBillByVchTypeForm> 成员
        /// <summary>
        /// 留作扩展使用
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // A sourcevchtype of 46 uses the fact-stock condition; any other value, including 0
            // when the parameter is absent, uses the out-library condition.
            if (PageParams.GetValue<int>("sourcevchtype", 0) == 46)
                return queryCondition.FactStockBillCondition();
            else
                return queryCondition.CondBillFactOutLib();
        }


        /// <summary>
        /// 查询条件处理之后,重新刷新title
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            // The title carries the bill name for the page's VchType, and the chosen code list is
            // cleared because the new query gives a new bill set.
            SetTitle("单据选择：" + GlobalStaticParams.GetBillName(PageParams.GetValue<int>("VchType", 0)));
            vchCodeList = "";
            base.AfterQueryConditonClick();
        }
        private void SetTitle(string title)
        {
            this.Form.Title = title;
            Form.lTitle.Text = title;
        }
        /// <summary>
        /// 主表点击时的单据参数,用于查询明细
        /// </summary>
        /// <param name="param"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        protected override IHashObject GetParam(IHashObject param, int rowIndex)        
        {
            //主表查询使用
            param["isChecked"] = this.Form.showQty.IsChecked;
            //子表查询使用
            param["vchcodelist"] = param.GetValue<string>("vchcode");
            // Copies the same VchType, sourcevchtype and PTypeId that IniReturnList uses, except
            // that PTypeId here is always taken from the page parameters.
            param["vchtype"] = PageParams.GetValue<int>("VchType", 0);
            param["sourcevchtype"] = PageParams.GetValue<int>("sourcevchtype", 0);
            param["PTypeId"] = PageParams.GetValue<string>("PTypeId", "");
            return param;
        }
        #endregion

        #region UI事件处理

        internal void DoSelectionChanged(object sender, EventArgs e)
        {
            // Skipped while scrolling; the timer tick does the refresh once the wheel stops.
            if (Form.ndxGrid.SelectedRowData == null) return;
            if (isMouseWheel) return;
            RefreshDetailByDic();
        }


        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            // A null event argument falls back to the grid's current row, so the method can also
            // be called without a column event.
            int rowNum;
            if (e != null)
                rowNum = e.RowIndex;
            else rowNum = ndxGrid.SelectedRowIndex;
            //根据型号选择情况  刷新表体数据
            RefreshDetailByPtype(rowNum);

        }
        protected override bool AddSelectRecords()
        {
            // Reports the message when no master row is selected.
            UIUtils.CheckError(this.Form.ndxGrid.SelectedItems.Count == 0, "请至少选择一行有效数据。");
            IList grdSelRows = Form.ndxGrid.SelectedItems;
            IList selRows;
            string ordreList = "";
            vchCodeList = "";
            for (int ir = 0; ir < grdSelRows.Count; ir++)
            {
                IHashObject drv = grdSelRows[ir] as HashObject;
                int vchCode = drv.GetValue<int>("vchcode");
                // Rows without a positive vchcode are skipped.
                if (vchCode <= 0) continue;
                // Only bills with a non-empty entry in selectedList are returned; selected rows
                // whose detail list is missing or empty are left out.
                if (selectedList.TryGetValue(vchCode, out selRows))
                {
                    if (selRows.Count > 0)
                    {
                        // vchCodeList is rebuilt on each confirm from the current selection.
                        vchCodeList += "," +drv.GetValue<string>("vchcode");
                        ordreList += "," + GetList(selRows);
                    }
                }
            }
            // Each code is appended with a leading comma, which is stripped here. For example,
            // bills 12 and 15 give ",12,15", and the stored value is "12,15". With no qualifying
            // row both values are empty strings.
            retRecords["VchCodeList"] = vchCodeList.Length > 0 ? vchCodeList.Remove(0, 1) : "";
            retRecords["OrderList"] = ordreList.Length > 0 ? ordreList.Remove(0, 1) : "";
            return true;

        }
        #endregion
        internal void DoCheckBoxClcik(object sender, EventArgs e)
        {
            // With master rows selected, the click is undone by flipping the box back. The message
            // is then reported through CheckError, whose condition is always true inside this
            // block.
            if (Form.ndxGrid.SelectedItems.Count > 0)
            {
                Form.showQty.IsChecked = !Form.showQty.IsChecked;
                UIUtils.CheckError(Form.ndxGrid.SelectedItems.Count > 0, "全部取消选中之后才能改变该选项。");
            }
            IHashObject drvPam = new HashObject();
            drvPam["isChecked"] = Form.showQty.IsChecked;
            // Reloads the master grid with the new isChecked flag and drops every stored selection
            // in the callback.
            Form.ndxGrid.Pager.Refresh(drvPam, () =>
            {
                this.selectedList.Clear();   //先清除已选择的行数。
                // When the reload brings back no rows, the detail grid is refreshed with a vchcode
                // of 0 instead of a real bill.
                if (Form.ndxGrid.SelectedRowData == null && Form.ndxGrid.RecordCount <= 0)
                {
                    HashObject hobj = new HashObject();
                    hobj["vchcode"] = 0;
                    this.RefreshDetailGridData(hobj);
                }
                else
                    this.RefreshDetailByDic();

            });
        }
        internal void DoLoading(object sender, EventArgs e)
        {
            int typeId = PageParams.GetValue<int>("VchType", 0);
            // Grid layout ids are derived from VchType: type 11 gives 116 for the master grid and
            // 117 for the detail grid, and a missing VchType gives 6 and 7.
            Form.ndxGrid.ConfigID = 10 * typeId + 6;
            Form.detailGrid.ConfigID = 10 * typeId + 7;
        }
        #region Grid表体数据变化事件 财务状态:应收、应付  银行查询条件修改事件
        internal void OnDetailGridChanged(object sender, ColumnChangeEventArgs e)
        {
            // After a detail edit, the chosen lines are updated for the current master row only.
            if (Form.ndxGrid.SelectedRowData == null) return;
            RefreshSelDlyOrder(Form.ndxGrid.SelectedRowData);
        }
        #endregion
        #region Grid多选 刷新选中行事件
        public override void DetailSortDataBind(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, EventArgs e)
        {
            // Reapplies the detail-line checks after the detail grid is sorted.
            SetDetailCheck();
        }
        protected override void RefreshNdxGridData(IHashObject param)
        {
            // In the reload callback, the map is cleared and all rows are deselected before
            // IniReturnList rebuilds the map from whatever rows are still selected.
            this.Form.ndxGrid.Pager.Refresh(param, () =>
            {
                this.selectedList.Clear();   //先清除已选择的行数。
                this.ndxGrid.DeselectAll();  //清空选中
                this.IniReturnList(false);   //重新构造selRowList
                if (this.Form.ndxGrid.SelectedRowData == null && Form.ndxGrid.RecordCount <= 0)
                {
                    HashObject hobj = new HashObject();
                    hobj["vchcode"] = 0;
                    this.RefreshDetailGridData(hobj);
                }
                else
                    this.RefreshDetailByDic();
             });
        }
        /// <summary>
        /// Sorting reorders rows, so selection is restored by vchcode: each row whose code has a
        /// non-empty list in selectedList is selected again.
        /// </summary>
        public override void SortDataBind(object sender, EventArgs e)
        {
            if (Form.ndxGrid.SelectedRowData == null) return;
            int vchCode = 0;
            IList tl = new ArrayList();
            for (int i = 0; i < Form.ndxGrid.RecordCount; ++i)
            {
                vchCode = Form.ndxGrid.GetRowData(i).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchCode, out tl))
                    if (tl.Count > 0)
                        Form.ndxGrid.SetRowSelected(i, true);
            }
        }
        #endregion
        #region Grid求和行数量 转换
        internal void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Only the expr1 column is reformatted; "***" is left as shown.
            if (e.Column.DataField == "expr1")
            {
                if (e.Text.Trim() == "")
                    e.Text = "";
                if (e.Text.Trim() == "***")
                {
                    return;
                }
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"(\-?\d+\.?\d*)");
                if (r.IsMatch(e.Text))
                {
                    // Matching text is rounded to 4 decimals and shown as a double. For example,
                    // "2.50000" becomes 2.5000 and is shown as "2.5". Zero and negative values,
                    // such as "-3", are shown blank.
                    decimal num = decimal.Round(decimal.Parse(e.Text), 4);
                    e.Text = num > 0 ? AppUtils.ToDouble(num).ToString() : "";
                }
            }
        }
        #endregion
        #endregion
    }
}
