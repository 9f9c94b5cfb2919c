/*
 * Runs a bill-picking page with a master grid of bills and a detail grid of their lines, and
 * leaves the queries, the sorting and the returned records to derived actions. Initialize reads
 * the page parameters, fills the query parameters, then finds and wires both grids. Before a grid
 * binds, a sort hook and a hook-object callback run for it when its Tag allows. A condition dialog
 * or a refresh reloads the master grid, and when that load finishes the detail grid reloads for
 * the current row. Ticked detail lines are kept per vchcode in selectedList, and each master row's
 * tick follows whether its list is non-empty; the Select button then hands retRecords to the
 * hidden field, calls DoOk and raises OnSelected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using System.Collections.Generic;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.CommonBox;

namespace CommonClient.Bills.BillByVchTypeSelecor
{
    /// <summary>
    /// Generic over the form and a service proxy derived from BaseBillSelectorServiceProxy. Derived
    /// actions override the virtual hooks, and GetQueryCondition must be overridden before the
    /// condition button is used, because the base version throws.
    /// </summary>
    public abstract class BaseBillSelectorAction<TForm,TService> : Galbenia.Windows.Controls.PageAction<TForm,TService>     
        where TService : BaseBillSelectorServiceProxy
        where TForm : Form 
    {
        #region   变量
        //按钮
        protected Button btnPitch;  //批量选择
        protected Button btnQuery;
        protected Button btnRefresh;
        protected Button btnClose;

        //区域
        protected CMXWGrid ndxGrid; //主区域
        /// <summary>
        /// When the form has no control of this name, FindControl supplies a new hidden grid, and
        /// both detail refresh methods then return at once because it isn't visible.
        /// </summary>
        protected CMXWGrid detailGrid;  //明细区域

        protected Label lblCondition;   //条件标签

        /// <summary>
        /// Read from the "vchtype" page parameter with "0" as the default; OnBeforeDataBind parses
        /// it with int.Parse, so it must hold an integer string.
        /// </summary>
        protected string billVchType;   //开单单据类型,由FVchType转换而来
        protected string sourceVchtype; //正常开单界面的单据类型

        //返回记录
        public HashObject retRecords;
        /// <summary>
        /// Found under the name "retRecords"; ReturnSelectedRecords writes retRecords into it just
        /// before DoOk.
        /// </summary>
        protected HiddenField hdField;

        //已选择的明细项（由于批量选择已取消，故改为传递一个Dic过去）
        public Dictionary<int, IList> selectedList = new Dictionary<int, IList>();

        //传入参数管理
        protected TBasicParams basicParams = new TBasicParams();

        //选择串返回处理事件
        public BillSelectedEventHandler OnSelected;

        //参考单据数据
        public TBills FBills = null;

        //汇总
        protected List<string> MainGridTotalFields = new List<string>();
        protected List<string> OtherGridTotalFields = new List<string>();

        #endregion


        //主区域数据排序
        protected virtual void ndxGrid_AfterDataBind(object sender, EventArgs e)
        {
        }

        //明细区域数据排序
        protected virtual void detailGrid_AfterDataBind(object sender, EventArgs e)
        {
        }


        //根据grid中是否存在选择列，来设置Visble属性, 必须在GridEx_BeforeDataBind之前执行
        private void SetGridIsVisibleSelect(CMXWGrid grid)
        {
            // Tag carries the bool that OnBeforeDataBind unboxes. A grid without a "selectd"
            // column gets true, so its bind hooks run; with the column, both the hooks and
            // PagerShowAll follow that column's visibility. Tag must be set before the first bind,
            // or the (bool) cast fails on a null Tag.
            Column col = grid.FindColumn("selectd");

            if (col != null)
            {
                grid.PagerShowAll = col.IsVisible;
                grid.Tag = col.IsVisible;
            }
            else grid.Tag = true;
        }


        public BaseBillSelectorAction(TForm form)
            : base(form)
        {
        }

        public BaseBillSelectorAction()
        {
        }

        /// <summary>
        /// The order matters: PageParams and the label must be ready before SetBasicParams, which
        /// writes the label, and IniGrid comes last so grid setup can rely on the parsed
        /// parameters.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            retRecords = new HashObject();
            // A missing control comes back as a new hidden one, so later code can set Text and
            // IsVisible without null checks.
            lblCondition = this.FindControl<Label>("lblCondition", new Label());
            hdField = this.FindControl<HiddenField>("retRecords", new HiddenField());

            // The "0" defaults keep int.Parse in OnBeforeDataBind from failing when the page was
            // opened without these parameters.
            billVchType = PageParams.GetValue<string>("vchtype", "0");
            sourceVchtype = PageParams.GetValue<string>("sourcevchtype", "0");

            SetBasicParams();  //设置参数

            IniGrid();
        }


        //网格的初始化
        private void IniGrid()
        {
            // Both grids must be found before their Tag is set and before handlers are attached,
            // since later steps read and write them directly.
            ndxGrid = FindControl<CMXWGrid>("ndxGrid", new CMXWGrid());
            detailGrid = FindControl<CMXWGrid>("detailGrid", new CMXWGrid());

            SetGridIsVisibleSelect(ndxGrid);
            SetGridIsVisibleSelect(detailGrid);

            // The same OnBeforeDataBind handler serves both grids and tells them apart by
            // comparing sender with the fields.
            ndxGrid.AfterDataBind += this.ndxGrid_AfterDataBind;
            ndxGrid.BeforeDataBind += OnBeforeDataBind;
            detailGrid.BeforeDataBind += OnBeforeDataBind;
            detailGrid.AfterDataBind += this.detailGrid_AfterDataBind;

            // A grid the form lacks is created hidden, so in that case the master grid also grows
            // to 300.
            if (!detailGrid.IsVisible)  //当右侧其他明细不显示时，把主区域的高度放大
                ndxGrid.Height = 300;

            ndxGrid.IsModifyOnly = true;

            ndxGrid.AllowFilter = false;
            ndxGrid.AllowExpression = false;
            detailGrid.AllowFilter = false;
            detailGrid.AllowExpression = false;

            detailGrid.IsModifyOnly = true;

            //网格的设置
            CommonFunc.SetXWGridNumber(ndxGrid);        //设置前4个字段为"种类，件数，数量，金额"，且其属性为只读属性
            CommonFunc.SetXWGridNumber(detailGrid);        //设置前4个字段为"种类，件数，数量，金额"，且其属性为只读属性

            CommonFunc.SetXWGridRightDisableFields(ndxGrid);  //根据权限来设置某些列只读
            CommonFunc.SetXWGridRightDisableFields(detailGrid);

            //隐藏选择列
            CommonFunc.HideGridSelectColumn(ndxGrid);
            CommonFunc.HideGridSelectColumn(detailGrid);
        }




        //数据源绑定之前触发的事件 
        private void OnBeforeDataBind(object sender, EventArgs e)
        {
            // sender is one of the two grids wired in IniGrid, whose Tag has already been set to a
            // bool.
            CMXWGrid grid = sender as CMXWGrid;

            // Tag is false only when the grid has a "selectd" column that is hidden; then neither
            // the sort hook nor the hook callback runs.
            if ((bool)grid.Tag)
            {
                // The data source is read before the sort hook runs, and this same list is what
                // the hook object receives.
                IList ls = grid.DataSource;
                if (ndxGrid == grid)  //如果是主表网格
                {
                    SortDataBind(grid, e);
                    // int.Parse throws FormatException when either page parameter isn't an integer
                    // string, and the exception propagates out of the bind event.
                    HookObject.HookSelectBillLoadMainGridData(int.Parse(sourceVchtype),int.Parse(billVchType),ls);
                }
                if (detailGrid == grid)  //如果是明细表网格
                {
                    DetailSortDataBind(grid, e);
                    HookObject.HookSelectBillLoadOtherGridData(int.Parse(sourceVchtype), int.Parse(billVchType), ls);
                }

            }
        }

        #region   与客户端交互的数据
        //明细表数据源绑定之前触发的事件
        public virtual void DetailSortDataBind(CMXWGrid grid, EventArgs e)
        {
        }

        //数据源绑定之前触发的事件
        public virtual void SortDataBind(object sender, EventArgs e)
        {

        }
        #endregion
        #region   界面控件的点击响应事件

        //点击退出按钮
        public void BtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        //批量选择
        protected void CounterSelect(CMXWGrid grid)
        {
            CommonFunc.CounterSelect(grid);
        }


        //退出后返回已经选择的记录
        protected virtual void IniReturnList(bool isSelectAll)
        {
        }


        //初始化参数
        protected virtual void SetBasicParams()
        {
            (basicParams as HashStructure).FromHash(Form.PageParams);
            // SetBasicParams runs again after the condition dialog, so the label always shows the
            // latest query text and hides when there is none.
            lblCondition.IsVisible = basicParams.QueryParamStr != string.Empty;
            lblCondition.Text = basicParams.QueryParamStr;
        }

        /// <summary>
        /// ReportQueryCondition is built from basicParams, so an override sees the parameters that
        /// SetBasicParams parsed most recently.
        /// </summary>
        protected virtual Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            throw new Exception("请重载GetQueryCondition方法来设置Condition。");
        }




        /// <summary>
        /// Returning false from an override cancels the condition dialog before any Condition is
        /// built.
        /// </summary>
        protected virtual bool BeforeQueryConditonClick()
        {
            return true;
        }

        public void BtnQueryConditonClick(object sender, EventArgs e)
        {
            if (!BeforeQueryConditonClick())
                return;


            // Builds the dialog's condition from the current parameters; the base
            // GetQueryCondition throws here unless it has been overridden.
            Condition cond = GetQueryCondition(new ReportQueryCondition(basicParams));

            BaseQueryFormAction queryForm = new BaseQueryFormAction(cond);

            queryForm.Form.ShowModal();
            // On OK, each key from the dialog is copied into this page's existing PageParams
            // instead of swapping the object. SetBasicParams then re-parses the form's parameters,
            // and AfterQueryConditonClick reloads the master grid.
            queryForm.Form.Ok += (sender1, e1) =>
            {
                foreach (string s in ((HashObject)queryForm.Form.PageParams).Keys)   //这样做，可以保证其引用不改变
                {
                    this.PageParams[s] = queryForm.Form.PageParams[s];      //更新条件
                }

                SetBasicParams();  //设置参数
                AfterQueryConditonClick();
            };
        }

        //刷新点击
        public virtual void BtnRefreshClick(object sender, EventArgs e)
        {
            // Reuses the same reload path as the condition dialog, with the current PageParams,
            // and doesn't reopen the dialog.
            AfterQueryConditonClick();
        }

        //重载此函数的作用是：查询条件点击后，如果此函数有重载，则不会刷新左侧主区域
        protected virtual void AfterQueryConditonClick()
        {
            // The master grid is reloaded with the whole PageParams object, so query keys such as
            // PTypeId reach the pager as they stand.
            RefreshNdxGridData(PageParams);
        }

        //刷新左侧区域
        protected virtual void RefreshNdxGridData(IHashObject param)
        {
            // The reload is queued on the grid's dispatcher. Its completion callback reloads the
            // detail grid for whichever master row is selected once the new data is in.
            ndxGrid.Dispatcher.BeginInvoke(() =>
            {
                ndxGrid.Pager.Refresh(param, () =>
                {
                    if (ndxGrid.SelectedRowData != null)
                        RefreshDetailGridData(ndxGrid.SelectedRowData);
                    else
                    {
                        // With no selected row, the detail grid reloads with vchcode 0 so that it
                        // shows no lines.
                        HashObject hs = new HashObject();
                        hs["vchcode"] = 0;
                        RefreshDetailGridData(hs);  //如果没有选择行的话，右侧主区域刷新为空

                    }
                });
            });
        }

        //刷新右侧区域
        protected virtual void RefreshDetailGridData(IHashObject param)
        {
            if (!detailGrid.IsVisible) return;  //当右侧明细表未显示时,直接返回

            try
            {
                detailGrid.Pager.Refresh(param);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Same as the one-argument overload, but onSuccess runs after the pager refresh finishes;
        /// a null onSuccess is allowed and skipped.
        /// </summary>
        protected virtual void RefreshDetailGridData(IHashObject param, GridRefreshAction onSuccess)
        {
            if (!detailGrid.IsVisible) return;  //当右侧明细表未显示时,直接返回

            try
            {
                detailGrid.Pager.Refresh(param, () =>
                {
                    if (onSuccess != null) onSuccess();
                });
            }
            catch (Exception ex) { }
        }



        //选择界面中“选择”按钮事件
        public void DoBtnSeleceClassClick(object sender, EventArgs e)
        {
            // AddSelectRecords acts as a gate: when it returns false, nothing is returned and the
            // form stays open.
            if (AddSelectRecords())
                ReturnSelectedRecords();
        }


        //添加选择记录
        protected virtual bool AddSelectRecords()
        {
            // The base version passes the source and target bill types, the master grid and the
            // page parameters to the hook, then always returns true. Overrides are expected to
            // fill retRecords before ReturnSelectedRecords hands it back.
            HookObject.HookSelectBillCheckBeforeReturn(PageParams.GetValue<int>("sourcevchtype"),PageParams.GetValue<int>("vchtype"),ndxGrid,PageParams);
            return true;
        }


        //返回选择的几项：retRecords
        protected void ReturnSelectedRecords()
        {
            // The hidden field is set before DoOk, and OnSelected then receives the same
            // retRecords object.
            hdField.Value = retRecords;
            Form.DoOk();


            //执行事件
            if (OnSelected != null)
            {
                OnSelected(retRecords);
            }
        }
        #endregion

        #region   工具函数

        //得到选择的字段列表
        protected string GetSelectList(CMXWGrid grid, string dataField)
        {
            // Example: selected items whose dataField values are 3 and 7, each with selectd true,
            // build ",3" then ",3,7", and the leading comma is removed to give "3,7". Items with
            // selectd false are skipped, and a null SelectedItems gives "".
            string list = "";

            if (grid.SelectedItems == null)
                return list;

            foreach (HashObject hs in grid.SelectedItems)
            {
                if (hs.GetValue<bool>("selectd", false))
                    list = string.Format("{0},{1}", list, hs.GetValue<string>(dataField, ""));
            }
            if (list != "")
                list = list.Remove(0, 1);  //删除很首的逗号

            return list;
        }


        //得到选择的字段列表
        protected object GetList(IList list)
        {
            // Joins every item's ToString with commas; for example [1, 2] gives ",1,2" and then
            // "1,2". An empty list gives "", and the result is returned as an object holding a
            // string.
            string result = "";
            for (int i = 0; i < list.Count; i++)
            {
                result = string.Format("{0},{1}", result, list[i].ToString());
            }
            if (result != "")
                result = result.Remove(0, 1);

            return result;

        }




        public T FindControl<T>(string name, T defControl)
            where T : IControl
        {
            // A null lookup result falls through to the default control, which is hidden before it
            // is returned. A control of the same name but another type makes the cast throw
            // InvalidCastException.
            T result = (T)Form.FindControl(name);
            if (result != null) return result;
            defControl.IsVisible = false;
            return defControl;
        }
        //点击某个网格同时，改变另外一个网格的状态
        protected virtual void SetDetailCheck()
        {
            // When the master row's vchcode has a remembered list, detail rows whose dlyorder is
            // in it are ticked; other rows are left as they are, never cleared. Otherwise the
            // detail ticks follow the master row's "selectd" flag and the query filter.
            if(ndxGrid.SelectedRowData==null)
                return;
            
            IList list;
            int vchcode = ndxGrid.SelectedRowData.GetValue<int>("vchcode");
            if (selectedList.TryGetValue(vchcode,out list))
            {
                // A null entry leaves the detail ticks untouched, while an empty list ticks
                // nothing.
                if (list == null) return;

                for (int count = 0; count < detailGrid.RecordCount; count++)
                {
                    string dlyorder = detailGrid.GetRowData(count).GetValue<string>("dlyorder");

                    for (int i = 0; i < list.Count; i++)
                    {
                        // Comparing through ToString lets int entries stored by AddToDictionary
                        // match the string dlyorder read from the row.
                        if (dlyorder == list[i].ToString())     //如果主区域中打勾了
                        {
                            detailGrid.SetRowSelected(count, true);
                            break;
                        }
                    }
                }
            }
            else
            {
                if ( ndxGrid.SelectedRowData.GetValue<bool>("selectd"))
                {
                    // Every line is ticked when PTypeId is absent, empty or "00000" and
                    // DeliveryDate is absent or empty. Otherwise each row is ticked or cleared by
                    // MatchQueryCond, which doesn't test DeliveryDate, so with DeliveryDate alone
                    // every non-null row ends up ticked.
                    if ((!PageParams.ContainsKey("PTypeId") || string.IsNullOrEmpty(PageParams["PTypeId"].ToString()) || PageParams["PTypeId"].ToString().Equals("00000")) && (!PageParams.ContainsKey("DeliveryDate") || string.IsNullOrEmpty(PageParams["DeliveryDate"].ToString())))
                        detailGrid.SelectAll();
                    else
                    {
                        for (int count = 0; count < detailGrid.RecordCount; count++)
                        {
                            IHashObject rowData = detailGrid.GetRowData(count);
                            detailGrid.SetRowSelected(count, MatchQueryCond(rowData));
                        }
                    }
                }
                else  //未选中
                    detailGrid.DeselectAll();
            }
        }


        /// <summary>
        /// Same logic as the parameterless overload, but driven by the given row data instead of
        /// the master grid's current selection.
        /// </summary>
        protected virtual void SetDetailCheck(IHashObject mainRowData)
        {
            if (mainRowData == null) return;

            IList list;
            int vchcode = mainRowData.GetValue<int>("vchcode");
            if (selectedList.TryGetValue(vchcode, out list))
            {
                if (list == null) return;

                for (int count = 0; count < detailGrid.RecordCount; count++)
                {
                    string dlyorder = detailGrid.GetRowData(count).GetValue<string>("dlyorder");

                    for (int i = 0; i < list.Count; i++)
                    {
                        if (dlyorder == list[i].ToString())     //如果主区域中打勾了
                        {
                            detailGrid.SetRowSelected(count, true);
                            break;
                        }
                    }
                }
            }
            else
            {
                if (mainRowData.GetValue<bool>("selectd"))
                {
                    if ((!PageParams.ContainsKey("PTypeId") || string.IsNullOrEmpty(PageParams["PTypeId"].ToString()) || PageParams["PTypeId"].ToString().Equals("00000")) && (!PageParams.ContainsKey("DeliveryDate") || string.IsNullOrEmpty(PageParams["DeliveryDate"].ToString())))
                        detailGrid.SelectAll();
                    else
                    {
                        for (int count = 0; count < detailGrid.RecordCount; count++)
                        {
                            IHashObject rowData = detailGrid.GetRowData(count);
                            detailGrid.SetRowSelected(count, MatchQueryCond(rowData));
                        }
                    }
                }
                else  //未选中
                    detailGrid.DeselectAll();
            }
        }


        /// <summary>
        /// Only the PTypeId filter is applied. A null row never matches, and an empty or "00000"
        /// PTypeId lets every non-null row match.
        /// </summary>
        protected virtual bool MatchQueryCond(IHashObject rowData)
        {
            if (rowData == null) return false;

            string ptypeId = PageParams.GetValue<string>("PTypeId", "");
            if (!string.IsNullOrEmpty(ptypeId) && !ptypeId.Equals("00000"))
            {
                if (!LikeQueryPtype(rowData.GetValue<string>("ptypeid", ""), ptypeId)) return false;
            }
            return true;
        }


        /// <summary>
        /// Stores the dlyorder strings of the ticked detail rows under the row's vchcode, replacing
        /// any earlier list, and ticks the selected master row only if at least one line is ticked.
        /// A missing or non-positive vchcode changes nothing.
        /// </summary>
        protected virtual void RefreshSelDlyOrder(IHashObject param)
        {
            if (param == null) return;
            int vchCode = param.GetValue<int>("vchcode", 0);
            if (vchCode <= 0) return;

            IList list = new ArrayList();
            IList dlyOrders = new ArrayList();
            foreach (IHashObject hs in detailGrid.SelectedItems)
            {
                dlyOrders.Add(hs.GetValue<string>("dlyorder"));
            }
            // Together these branches amount to an overwrite, whether or not vchcode was already a
            // key.
            if (!selectedList.TryGetValue(vchCode, out list))
                selectedList.Add(vchCode, dlyOrders);
            else selectedList[vchCode] = dlyOrders;
            ndxGrid.SetRowSelected(ndxGrid.SelectedRowIndex, (dlyOrders.Count > 0));   //组织数据源打勾顺序
        }


        /// <summary>
        /// Rebuilds the remembered lines for one master row from the given detail data. Ticked rows
        /// keep only the lines that pass MatchQueryCond; unticked rows get an empty list and the
        /// detail ticks cleared. The master row ends up ticked only when that list is non-empty, so
        /// a ticked row with no matching lines becomes unticked.
        /// </summary>
        protected virtual void RefreshSelDlyOrder(IHashObject mainRowData, int mainRowIndex, IList detailData)
        {
            if (mainRowData == null) return;
            int vchCode = mainRowData.GetValue<int>("vchcode", 0);
            if (vchCode <= 0) return;

            bool isSelect = mainRowData.GetValue<bool>("selectd", false);  //刷新选中状态

            IList dlyOrders = new ArrayList();
            if (isSelect)
            {
                foreach (IHashObject hs in detailData)
                {
                    if (MatchQueryCond(hs))
                        dlyOrders.Add(hs.GetValue<string>("dlyorder"));
                }
                IList list;
                if (!selectedList.TryGetValue(vchCode, out list))
                    selectedList.Add(vchCode, dlyOrders);
                else selectedList[vchCode] = dlyOrders;
            }
            else
            {
                // An empty list is stored instead of removing the key, so SetDetailCheck later
                // takes the remembered branch and ticks no lines for this bill.
                selectedList[vchCode] = dlyOrders;
                detailGrid.DeselectAll();
            }
            ndxGrid.SetRowSelected(mainRowIndex, (dlyOrders.Count > 0));
        }



        //清空记录选中情况
        public void ClearDictionary()
        {
            // After this, SetDetailCheck falls back to the master rows' "selectd" flags, because
            // no vchcode has a remembered list.
            selectedList.Clear();
        }


        //主区域选中状态改变时，右侧明细表的选中情况根据检索项来改变
        public virtual void SetDetailCheckByNdx()
        {
            // Unlike SetDetailCheck, this ignores selectedList and DeliveryDate and clears
            // non-matching rows explicitly.
            if (ndxGrid.SelectedRowData == null) return;

            if (ndxGrid.SelectedRowData.GetValue<bool>("selectd"))
            {
                if (PageParams.GetValue<string>("PTypeId", "") == "" || PageParams.GetValue<string>("PTypeId", "") == "00000")
                    detailGrid.SelectAll();
                else
                {
                    IHashObject rowData;
                    for (int count = 0; count < detailGrid.RecordCount; count++)
                    {
                        rowData = detailGrid.GetRowData(count);
                        if (MatchQueryCond(rowData))
                            detailGrid.SetRowSelected(count, true);
                        else
                            detailGrid.SetRowSelected(count, false);
                    }
                }
            }
            else
                detailGrid.DeselectAll();


        }


        //主区域选中状态改变时，右侧明细表的选中情况根据检索项来改变
        public virtual void SetDetailCheckByNdx(IHashObject mainRowData)
        {
            // Same as the parameterless overload, but uses the given row data instead of the
            // master grid's current selection.
            if (mainRowData == null) return;

            if (mainRowData.GetValue<bool>("selectd"))
            {
                if (PageParams.GetValue<string>("PTypeId", "") == "" || PageParams.GetValue<string>("PTypeId", "") == "00000")
                    detailGrid.SelectAll();
                else
                {
                    IHashObject rowData;
                    for (int count = 0; count < detailGrid.RecordCount; count++)
                    {
                        rowData = detailGrid.GetRowData(count);
                        if (MatchQueryCond(rowData))
                            detailGrid.SetRowSelected(count, true);
                        else
                            detailGrid.SetRowSelected(count, false);
                    }
                }
            }
            else
                detailGrid.DeselectAll();


        }

        //明细表中选中一条记录时，对应的检索网格中的记录同时选中(所对应的检索网格中的记录全部选中)
        //检索网格中的记录选中一条时，所有明细表中的记录全部选中
        public virtual void SetDetailCheckByNdxGrid()
        {
            // No filter is applied: a ticked master row ticks every detail line, and an unticked
            // one clears them all.
            if (ndxGrid.SelectedRowData == null) return;

            if (ndxGrid.SelectedRowData.GetValue<bool>("selectd"))
                detailGrid.SelectAll();
            else
                detailGrid.DeselectAll();
        }

        //当样例网格中某一行值选择时, 刷新右侧明细显示中对应的商品
        public void RefreshDetailByPtype(int rowIndex)
        {
            // For a row other than the current selection, its lines are loaded through
            // Service.LoadDetail; for the current row, the detail grid's data is used as it
            // stands. The row's selection is then recorded and the detail ticks are reapplied.
            if (ndxGrid.RecordCount == 0 ||  ndxGrid.IsEmptyRow(rowIndex)) return;
            IHashObject param = ndxGrid.GetRowData(rowIndex);
            if (param == null) return;

            try
            {
                param["LMode"] = PageParams.GetValue<bool>("LMode", false);
                IList list;
                if(rowIndex != ndxGrid.SelectedRowIndex) list = Service.LoadDetail(GetParam(param, rowIndex));
                else list = detailGrid.DataSource;
                RefreshSelDlyOrder(param, rowIndex, list);
                // SetDetailCheck works from the master grid's selected row, not rowIndex, so the
                // detail ticks shown are always those of the current selection.
                SetDetailCheck();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// 联动右侧网格刷新
        /// </summary>
        public void RefreshDetailByDic()
        {
            try
            {
                // The selected row, passed through GetParam with LMode and DlyProcName added,
                // drives the detail reload.
                IHashObject param = GetParam(ndxGrid.SelectedRowData, ndxGrid.SelectedRowIndex);
                param["LMode"] = PageParams.GetValue<bool>("LMode", false);
                param["DlyProcName"] = PageParams.GetValue<string>("DlyProcName", "");

                bool oldDataSourceOrdered = detailGrid.DataSourceOrdered;
                // DataSourceOrdered is forced to true only for this reload and is restored in the
                // completion callback, before the selection is recorded.
                detailGrid.DataSourceOrdered = true;

                detailGrid.Pager.Refresh(param, () =>
                {
                    detailGrid.DataSourceOrdered = oldDataSourceOrdered;
                    RefreshSelDlyOrder(ndxGrid.SelectedRowData, ndxGrid.SelectedRowIndex, detailGrid.DataSource);
                    SetDetailCheck();
                });
            }
            catch (Exception ex) { }
        }

        //把关键数据添加到字典中
        protected virtual IHashObject GetParam(IHashObject param, int rowIndex)
        {
            // The base version returns the row data unchanged; overrides can add the keys their
            // detail query needs.
            return param;
        }

        //模糊查询商品类别
        public bool LikeQueryPtype(string ptypeid, string queryPtypeId)
        {
            // Example: a query of "0001" against "000123" compares the first four characters and
            // matches. A query at least as long as the id must be equal to it, so "000123" doesn't
            // match "0001". A null argument throws.
            if (queryPtypeId.Length < ptypeid.Length)
                return queryPtypeId == ptypeid.Substring(0, queryPtypeId.Length);
            else return queryPtypeId == ptypeid;
        }

        //将数据放到字典中去
        public virtual void AddToDictionary(bool isSelectAll,IList list)
        {
            string ptypeId = PageParams.GetValue<string>("PTypeId", "");
            int vchId;
            int dlyorder;
            // The list parameter is reused as the out variable below, but foreach took its
            // enumerator once, so iteration still covers the list that was passed in.
            foreach (IHashObject hs in list)
            {
                vchId = hs.GetValue<int>("vchcode");
                // dlyorder is stored as an int here, while other methods store strings;
                // SetDetailCheck compares through ToString, so either form matches.
                dlyorder = hs.GetValue<int>("dlyorder");
                if (isSelectAll||MatchQueryCond(hs))
                {
                    // An existing list is appended rather than replaced, so calling this again
                    // with the same lines adds their dlyorder a second time.
                    if (selectedList.TryGetValue(vchId, out list))
                    {
                        list.Add(dlyorder);
                        selectedList[vchId] = list;
                    }
                    else
                    {
                        list = new ArrayList();
                        list.Add(dlyorder);
                        selectedList.Add(vchId, list);
                    }
                }
            }
            int count;
            // Each master row is then ticked only if its vchcode has a non-empty list; rows with
            // no entry are cleared.
            for (count = 0; count < ndxGrid.RecordCount; count++)
            {
                vchId = ndxGrid.GetRowData(count).GetValue<int>("vchcode", 0);
                if (selectedList.TryGetValue(vchId, out list))
                {
                    ndxGrid.SetRowSelected(count, (list.Count > 0));
                }
                else
                    ndxGrid.SetRowSelected(count, false);
            }
        }

        #endregion




    }
}
