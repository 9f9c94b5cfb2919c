/*
 * Backs a bill form's header buttons, its recent price imports and helpers for formula
 * recalculation and barcode print data. Each header button takes an id from the title selector
 * that has focus, falls back to a fixed title field, and opens that record through
 * BaseIntf.ViewBaseInfo. The price imports collect the distinct quoted product ids of rows with a
 * nonzero quantity in the active grid and fetch prices from the service or a hook. They write the
 * prices back row by row, running the BillCalc change handlers and then CalcGridFormula so that
 * dependent columns follow. GetBarCodeData builds its rows from clones, turns serial numbers into
 * one-quantity rows, merges the other rows by product attributes and rounds the quantities up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using CommonClient.Common;
using CommonClient.CommonBox;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Formula;
using CommonServer.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.BaseTypeInfo;
using CommonClient.Bills.BillSelector;
using CommonServer.Bills.Proxy;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, BillForm, IPrintReportInterceptor, IPrintReportCheckRight, ISelectorParentForm, IBillCheckColumnCanModify, IPrintGetPtypeImage, ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        #region --事件处理--

        #region 表头基本档案点击事件

        /// <summary>
        /// Opens the partner record. The id comes from the btypeid selector if it has focus, else
        /// from the btypename selector if it has focus, else from the tabid selector if that
        /// control exists. The selector's TypeName picks the basic type: bstype and bctype map
        /// directly, and btype asks the service whether the id is a client. Any other name opens
        /// nothing.
        /// </summary>
        private void DoBtnBtypeClick(object sender, EventArgs e)
        {
            string TypeID = "";
            string TypeName = "";

            // Controls can be null when a bill layout lacks the field, so each branch checks for
            // null before comparing it with the focused control.
            if ((FBills.BillTitles[TBillTitleProperty.btypeid].Controls != null && Form.FocusedControl == FBills.BillTitles[TBillTitleProperty.btypeid].Controls))
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.btypeid].Controls as XWSelectorEdit).Value as string;
                TypeName = (FBills.BillTitles[TBillTitleProperty.btypeid].Controls as XWSelectorEdit).TypeName;
            }
            else if ((FBills.BillTitles[TBillTitleProperty.btypename].Controls != null && Form.FocusedControl == FBills.BillTitles[TBillTitleProperty.btypename].Controls))
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.btypename].Controls as XWSelectorEdit).Value as string;
                TypeName = (FBills.BillTitles[TBillTitleProperty.btypename].Controls as XWSelectorEdit).TypeName;
            }
            else if (FBills.BillTitles[TBillTitleProperty.tabid].Controls != null)
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.tabid].Controls as XWSelectorEdit).Value as string;
                TypeName = (FBills.BillTitles[TBillTitleProperty.tabid].Controls as XWSelectorEdit).TypeName;
            }

            // Both values are needed, because the type name decides which record kind to open and
            // an empty id has nothing to show.
            if (string.IsNullOrEmpty(TypeID) || string.IsNullOrEmpty(TypeName)) return;

            BasicType tempbasictype;
            if (TypeName == "bstype")
                tempbasictype = BasicType.bstype;
            else if (TypeName == "bctype")
                tempbasictype = BasicType.bctype;
            else if (TypeName == "btype")
            {
                // A GetIsClient result of 0 opens the record as bstype, and any other value, for
                // example 1, opens it as bctype.
                if (Service.GetIsClient(TypeID) == 0)
                    tempbasictype = BasicType.bstype;
                else
                    tempbasictype = BasicType.bctype;
            }
            else
                return;

            BaseIntf base_info = new BaseIntf();
            base_info.ViewBaseInfo(tempbasictype, TypeID, 0);
        }

        /// <summary>
        /// Opens the employee record, taking the id from the focused etypeid or etypename selector,
        /// else from the clerkid selector if that control exists. If no id results, nothing opens.
        /// </summary>
        private void DoBtnEtypeClick(object sender, EventArgs e)
        {
            string TypeID = "";

            if ((FBills.BillTitles[TBillTitleProperty.etypeid].Controls != null && Form.FocusedControl == FBills.BillTitles[TBillTitleProperty.etypeid].Controls))
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.etypeid].Controls as XWSelectorEdit).Value as string;
            }
            else if ((FBills.BillTitles[TBillTitleProperty.etypename].Controls != null && Form.FocusedControl == FBills.BillTitles[TBillTitleProperty.etypename].Controls))
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.etypename].Controls as XWSelectorEdit).Value as string;
            }
            else if (FBills.BillTitles[TBillTitleProperty.clerkid].Controls != null)
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.clerkid].Controls as XWSelectorEdit).Value as string;
            }

            if (string.IsNullOrEmpty(TypeID)) return;

            BaseIntf base_info = new BaseIntf();
            base_info.ViewBaseInfo(BasicType.emp, TypeID, 0);
        }

        /// <summary>
        /// Opens the department record from the ndeptid selector when it has focus, otherwise from
        /// the deptid selector when that control exists.
        /// </summary>
        private void DoBtnDtypeClick(object sender, EventArgs e)
        {
            string TypeID = "";

            if ((FBills.BillTitles[TBillTitleProperty.ndeptid].Controls != null && Form.FocusedControl == FBills.BillTitles[TBillTitleProperty.ndeptid].Controls))
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.ndeptid].Controls as XWSelectorEdit).Value as string;
            }
            else if (FBills.BillTitles[TBillTitleProperty.deptid].Controls != null)
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.deptid].Controls as XWSelectorEdit).Value as string;
            }

            if (string.IsNullOrEmpty(TypeID)) return;

            BaseIntf base_info = new BaseIntf();
            base_info.ViewBaseInfo(BasicType.dept, TypeID, 0);
        }

        /// <summary>
        /// ProcDataModified decides first what happens to unsaved changes, and the query form is
        /// only built and shown when the callback reports TBillProcessState.OK.
        /// </summary>
        private void DoBtnBillQueryClick(object sender, EventArgs e)
        {
            this.ProcDataModified((TBillProcessState temp) =>
            {
                if (temp == TBillProcessState.OK)
                {
                    TBasicParams nowbillcondParams = new TBasicParams();

                    ReportQueryCondition pageparams = new ReportQueryCondition(nowbillcondParams);

                    BaseQueryFormAction queryform = new BaseQueryFormAction(pageparams.CondBillQueryBill());

                    queryform.Form.ShowModal();

                    var param = queryform.Form.PageParams;

                    queryform.Form.Ok += (s, es) =>
                    {
                        return;
                    };
                }
            });
        }

        /// <summary>
        /// Opens the stock record. A focused ktypeid selector wins. For voucher types listed in
        /// CanUseMultiStockVchTypes whose main grid has a stock column, the selected row's ktypeid
        /// is used and the header value is the fallback when the row has none. All other bills use
        /// the header ktypeid.
        /// </summary>
        private void DoBtnKtypeClick(object sender, EventArgs e)
        {
            string TypeID = "";

            if (FBills.BillTitles[TBillTitleProperty.ktypeid].Controls != null && Form.FocusedControl == FBills.BillTitles[TBillTitleProperty.ktypeid].Controls)
            {
                TypeID = (FBills.BillTitles[TBillTitleProperty.ktypeid].Controls as XWSelectorEdit).Value as string;
            }
            else if (BillBasicConfig.CanUseMultiStockVchTypes.Contains(FBills.vchtype) && BillFunction.CheckKtypeColExists(billMainGrid))
            {
                // No selected row yields an empty id here, which sends the lookup on to the header
                // selector.
                TypeID = billMainGrid.SelectedRowData == null ? "" : billMainGrid.SelectedRowData.GetValue<string>("ktypeid", "");

                if (string.IsNullOrEmpty(TypeID))
                {
                    TypeID = (FBills.BillTitles[TBillTitleProperty.ktypeid].Controls as XWSelectorEdit).Value as string;
                }
            }
            else
                TypeID = (FBills.BillTitles[TBillTitleProperty.ktypeid].Controls as XWSelectorEdit).Value as string;

            if (string.IsNullOrEmpty(TypeID)) return;

            BaseIntf base_info = new BaseIntf();
            base_info.ViewBaseInfo(BasicType.ktype, TypeID, 0);
        }

        /// <summary>
        /// Fills the selector column's page parameters from the currently selected row before the
        /// selector opens, so the lookup is limited to that row's product, stock and batch. If no
        /// row is selected, the parameters are left as they were.
        /// </summary>
        private void DoCustomSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            CMXWGrid CurrentGrid = (sender as SelectorColumn).OwningGrid as CMXWGrid;

            IHashObject row_data = CurrentGrid.SelectedRowData;
            if (row_data == null)
            {
                return;
            }

            IHashObject selector_params = (sender as SelectorColumn).SelectorPageParams;

            // The SelectOption list is created on first use and VchBill is added only if it is
            // missing, so repeated opens never add duplicates.
            if (!selector_params.ContainsKey("SelectOption"))
            {
                selector_params["SelectOption"] = new List<BaseSelectOption>();
            }

            if (!(selector_params["SelectOption"] as List<BaseSelectOption>).Contains(BaseSelectOption.VchBill))
            {
                (selector_params["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.VchBill);
            }

            selector_params["ptypeid"] = row_data.GetValue<string>("ptypeid", "");
            // For realvchtype 26, 30, 50 or 203 the ktypeid parameter carries the header partner
            // id from GetBtype instead of a stock id. For example, realvchtype 30 sends the
            // btypeid selector's value, and realvchtype 16 sends GetKtype's result.
            selector_params["ktypeid"] = FBills.realvchtype.In(new int[] { 26, 30, 50, 203 }) ? GetBtype() : GetKtype(CurrentGrid, row_data);
            // The position is sent only for realvchtype 46, 47, 48 or 202. Every other bill sends
            // an empty string.
            selector_params["positionid"] = FBills.realvchtype.In(new int[] { 46, 47, 48, 202 }) ? row_data.GetValue<string>(CurrentGrid.CMVchNumbers[TBillColumnNumField.fposition].szDataBaseName, "") : string.Empty;
            selector_params["blockno"] = row_data.GetValue<string>(CurrentGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, "");
            selector_params["prodate"] = row_data.GetValue<string>(CurrentGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");
            // For any realvchtype outside this set the parameter is 0. For example, 203 is passed
            // through unchanged and 16 becomes 0.
            selector_params["realvchtype"] = FBills.realvchtype.In(new int[] { 26, 30, 50, 46, 47, 48, 202, 203 }) ? FBills.realvchtype : 0; //可以根据需要控制批次或者物料查询权限
        }

        /// <summary>
        /// Prefers the row's own ktypeid when the grid has a stock column. When that is empty,
        /// bills whose vchtype is 16, 21 or 48 use the inktypeid header for the main grid and the
        /// ktypeid header for the other grid. The remaining bills use the ktypeid header only if
        /// that control exists, and otherwise return an empty string.
        /// </summary>
        private string GetKtype(CMXWGrid grid, IHashObject rowdata)
        {
            string ktypeid = "";
            if (BillFunction.CheckKtypeColExists(grid)) ktypeid = rowdata.GetValue<string>("ktypeid");
            if (string.IsNullOrEmpty(ktypeid))
            {
                if (FBills.vchtype.In(new int[] { 16, 21, 48 }))
                {
                    if (grid == billMainGrid)
                        ktypeid = (FBills.BillTitles[TBillTitleProperty.inktypeid].Controls as XWSelectorEdit).Value.ToString();
                    else
                        ktypeid = (FBills.BillTitles[TBillTitleProperty.ktypeid].Controls as XWSelectorEdit).Value.ToString();
                }
                else if (FBills.BillTitles[TBillTitleProperty.ktypeid].Controls != null)
                    ktypeid = (FBills.BillTitles[TBillTitleProperty.ktypeid].Controls as XWSelectorEdit).Value.ToString();
            }
            return ktypeid;
        }

        /// <summary>
        /// Returns the header partner id only for realvchtype 26, 30, 50 or 203. For any other bill
        /// it returns an empty string.
        /// </summary>
        private string GetBtype()
        {
            string btypeid = "";
            if (FBills.realvchtype.In(new int[] { 26, 30, 50, 203 }))
            {
                btypeid = (FBills.BillTitles[TBillTitleProperty.btypeid].Controls as XWSelectorEdit).Value.ToString();
            }
            return btypeid;
        }

        #endregion

        //导入最近采购价
        protected void DoImportRefPrice(object sender, EventArgs e)
        {
            // The target grid is the one that contains the active control, so the import applies
            // to whichever grid the user is working in.
            CMXWGrid tempgrid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
            string ptypeids = GetPtypeidsFromGrid(tempgrid);

            // If no row has both a product and a nonzero quantity, the list is empty and the
            // service is not called.
            if (string.IsNullOrEmpty(ptypeids))
            {
                return;
            }

            //取到数据之后，再一一处理输入框的数值，现在默认已经加载了第一个通用物料单位
            Service.LoadPtypeRefPrice(ptypeids, list =>
            {
                // A null result from the service leaves the grid unchanged.
                if (list != null)
                    SetPriceFromList(tempgrid, list);
            });
        }

        //导入最近销售价
        protected void DoImportRecPrice(object sender, EventArgs e)
        {
            // Fetches prices synchronously, unlike the purchase price import, which receives its
            // list through a callback.
            CMXWGrid tempgrid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
            string ptypeids = GetPtypeidsFromGrid(tempgrid);

            IList datalist = null;

            if (string.IsNullOrEmpty(ptypeids))
            {
                return;
            }

            // The hook can supply the data itself. Only when it returns false is the service
            // queried.
            if (!HookObject.HookBillImportRecPriceGetData(FBills, tempgrid, ptypeids, ref  datalist))
            {
                datalist = Service.LoadPtypeRecPrice(ptypeids);
            }

            SetPriceFromListByUnit(tempgrid, datalist);
        }

        // 从grid里获取有数量的商品ID列表
        private string GetPtypeidsFromGrid(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid)
        {
            // Builds a comma-separated list of single-quoted product ids from rows that have a
            // product and a nonzero base quantity. Rows with ids A, B and A yield 'A','B'. If no
            // row qualifies, the result is an empty string.
            string ptypeids = "";
            List<string> tempids = new List<string>();

            for (int i = 0; i <= grid.RecordCount - 1; i++)
            {
                IHashObject rowdata = grid.GetRowData(i);
                if (rowdata == null)
                {
                    continue;
                }

                if (rowdata.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty_b].szDataBaseName, 0) == 0)
                {
                    continue;
                }

                string ptypeid = rowdata.GetValue<string>("ptypeid", "");
                if (string.IsNullOrEmpty(ptypeid))
                {
                    continue;
                }

                // tempids tracks the ids already added, so a product that appears on several rows
                // is listed once.
                if (tempids.IndexOf(ptypeid) >= 0) continue;
                tempids.Add(ptypeid);
                // Embedded single quotes are doubled, so an id O'K becomes 'O''K' inside the list.
                string quotedid = ptypeid.Replace("'", "''");
                if (ptypeids == "")
                {
                    ptypeids = "'" + quotedid + "'";
                }
                else
                {
                    ptypeids = ptypeids + ",'" + quotedid + "'";
                }
            }

            return ptypeids;
        }

        // 设置价格
        private void SetPriceFromList(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, IList list)
        {
            // For each row with a product and a nonzero quantity, finds the first list entry whose
            // typeid matches the row's product. The entry's costprice is rounded with ToPrice and
            // passed through HookBillPrice before it is applied.
            for (int i = 0; i <= grid.RecordCount - 1; i++)
            {
                IHashObject rowdata = grid.GetRowData(i);
                if (rowdata == null)
                {
                    continue;
                }

                string ptypeid = rowdata.GetValue<string>("ptypeid", "");
                if (string.IsNullOrEmpty(ptypeid))
                {
                    continue;
                }

                if (rowdata.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty_b].szDataBaseName, 0) == 0)
                {
                    continue;
                }

                // The unit decides whether the fetched price is written as the unit price or
                // turned into a line total.
                int lUnit = rowdata.GetValue<int>("unit");

                foreach (IHashObject irow in list)
                {
                    if (irow.GetValue<string>("typeid", "") == ptypeid)
                    {
                        double value = HookObject.HookBillPrice(FBills, grid, irow.GetValue<double>("costprice").ToPrice());
                        // The clone keeps the values from before the change, so the change event
                        // can report both old and new price or total.
                        IHashObject tempoldrow = rowdata.Clone();

                        // For unit 1 the price is written directly. For any other unit the total
                        // is set to the price times baseqty: a price of 2.5 with baseqty 12 gives
                        // a total of 30, which GridTotalColumnChange then spreads to the dependent
                        // columns.
                        if (lUnit == 1)
                        {
                            rowdata["price"] = value;
                            grid.ModifyRowData(i, rowdata);

                            Column col_price_b = grid.FindColumn("price");

                            ColumnChangeEventArgs e_price = new ColumnChangeEventArgs(rowdata, i, col_price_b,
                                rowdata.GetValue<double>("price"), tempoldrow.GetValue<double>("price"));

                            try
                            {
                                BillCalc.GridPriceColumnChange(col_price_b, e_price, i, true, tempoldrow);
                            }
                            catch (AbortException aex)
                            {
                                // An AbortException from the change handler is shown as a message
                                // and the loop goes on with the next row.
                                UIUtils.ShowMessage(aex.Message);
                            }
                        }
                        else
                        {
                            rowdata["total"] = (value * rowdata.GetValue<double>("baseqty")).ToTotal();
                            grid.ModifyRowData(i, rowdata);

                            Column col_total_b = grid.FindColumn("total");

                            ColumnChangeEventArgs e_total = new ColumnChangeEventArgs(rowdata, i, col_total_b, rowdata.GetValue<double>("total"),
                                tempoldrow.GetValue<double>("total"));

                            try
                            {
                                BillCalc.GridTotalColumnChange(col_total_b, e_total, i, true, tempoldrow);
                            }
                            catch (AbortException aex)
                            {
                                UIUtils.ShowMessage(aex.Message);
                            }
                        }

                        // Recalculates the user-defined formula columns for this row after the
                        // price or total has changed.
                        CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.bclass].szDataBaseName, i, false);
                        // Only the first matching entry is applied to each row.
                        break;
                    }
                }
            }
        }

        //这个是设置最近销售价的。主要就是不同的单位显示的价格不同
        private void SetPriceFromListByUnit(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, IList list)
        {
            // Sets the recent sales price by the row's unit attribute: a value of 1, 2 or 3 takes
            // costprice1, costprice2 or costprice3. Any other value leaves the price as it is, but
            // the price change handler and the formulas still run for that row.
            for (int i = 0; i <= grid.RecordCount - 1; i++)
            {
                IHashObject rowdata = grid.GetRowData(i);
                if (rowdata == null)
                {
                    continue;
                }

                string ptypeid = rowdata.GetValue<string>("ptypeid", "");
                if (string.IsNullOrEmpty(ptypeid))
                {
                    continue;
                }

                if (rowdata.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty_b].szDataBaseName, 0) == 0)
                {
                    continue;
                }

                foreach (IHashObject irow in list)
                {
                    if (irow.GetValue<string>("typeid", "") == ptypeid)
                    {
                        IHashObject tempoldrow = rowdata.Clone();

                        // The unit attribute is read through the grid's mapped column name, not
                        // through the unit field that SetPriceFromList uses.
                        int temp = rowdata.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.unitattr].szDataBaseName); //这个才是真正的取值
                        if (temp == 1) rowdata["price"] = irow["costprice1"];
                        else if (temp == 2) rowdata["price"] = irow["costprice2"];
                        else if (temp == 3) rowdata["price"] = irow["costprice3"];

                        // This call has no AbortException handling, so an abort raised here ends
                        // the remaining rows.
                        BillCalc.GridPriceColumnChange(grid.FindColumn("price"), null, i, true, tempoldrow);
                        CalcGridFormula(grid, grid.CMVchNumbers[TBillColumnNumField.bclass].szDataBaseName, i, false);

                        break;
                    }
                }
            }
        }
        #endregion

        #region --公用函数--
        //重新计算自定义公式列里的空公式列的值
        protected void ResetBillFreedomField()
        {
            //自定义公式
            if (billMainGrid != null) CalcEmptyFreeDom(billMainGrid);
            if (billOtherGrid != null) CalcEmptyFreeDom(billOtherGrid);

            // The hook runs after both grids have had their empty formula columns recalculated, so
            // it sees the recalculated values.
            HookObject.HookBillAfterLoadOrBuildBill(FBills);
        }

        /// <summary>
        /// Works only when a formula object is registered under the grid's name and is not null. It
        /// gathers the user-defined title data once, then recalculates every row that has data,
        /// passing an empty column name.
        /// </summary>
        private void CalcEmptyFreeDom(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid AGrid)
        {
            GridFormulaClass Gridform;
            if (FGridFormulaClassDic.TryGetValue(AGrid.Name, out Gridform) && (Gridform != null))
            {
                TOtherData OtherData = new TOtherData();
                this.SaveUserDefinedTitleData(ref OtherData);

                for (int j = 0; j <= AGrid.RecordCount - 1; j++)
                {
                    IHashObject row = AGrid.GetRowData(j);
                    if ((row == null) || (row.Count == 0)) continue;

                    Gridform.CalcGridColumn("", j, OtherData, true, true);
                }
            }
        }

        //获取明细条码数据
        private IHashObjectList GetBarCodeData(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, bool isSetting)
        {
            //为了可以支持明细序列号和批号
            IHashObjectList list = new HashObjectList();

            // Covers every grid row. Rows without a product are skipped, and the others are cloned
            // before any barcode or quantity values are written.
            for (int i = 0; i < grid.RecordCount; i++)
            {
                IHashObject rowdata = grid.GetRowData(i);
                if (rowdata == null)
                {
                    continue;
                }

                string ptypeid = rowdata.GetValue<string>("ptypeid");
                if (string.IsNullOrEmpty(ptypeid))
                {
                    continue;
                }

                rowdata = rowdata.Clone();

                // A row without a barcode key gets the product's barcode from the local base info
                // cache.
                if (!rowdata.ContainsKey("barcode")) rowdata["barcode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "barcode", ptypeid);

                // In settings mode the list returns as soon as it holds the first row with a
                // product, and that row's quantity is not rounded up.
                if (isSetting)
                {
                    list.Add(rowdata);
                    return list;
                }
                else
                {
                    // Rows with a zero quantity produce no labels.
                    if (rowdata["qty"].ToQty() == 0)
                    {
                        continue;
                    }

                    bool plated = false;

                    // If the row's serial block has entries in FBillSerialNo, each serial number
                    // becomes its own row with quantity 1. For example, three serial numbers give
                    // three rows.
                    string serialnoBlockId = rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.serialnoblockid].szDataBaseName, "");
                    if (!string.IsNullOrEmpty(serialnoBlockId))
                    {
                        List<TBillSerialNo> tbillSerialNos;
                        if (FBillSerialNo.TryGetValue(serialnoBlockId, out tbillSerialNos))
                        {
                            foreach (TBillSerialNo billSerialNo in tbillSerialNos)
                            {
                                plated = true;
                                IHashObject editData = rowdata.Clone();
                                editData["qty"] = 1;
                                editData["serialno"] = billSerialNo.SerialNo;
                                list.Add(editData);
                            }
                        }
                    }

                    // Rows already expanded into serial-number rows are not added again as a
                    // merged row.
                    if (plated)
                    {
                        continue;
                    }

                    //按网店的提供的需求针对批发零售不存在条码和批号也打印两张面签的问题进行处理
                    if (string.IsNullOrEmpty(rowdata.GetValue<string>("barcode")) && string.IsNullOrEmpty(rowdata.GetValue<string>("blockno")))
                    {
                        // Rows that have neither a barcode nor a batch number are left out, so
                        // they print no label.
                        continue;
                    }

                    // Rows that match an existing entry on product, unit, batch and the four
                    // custom fields are merged by adding their quantities. For example, 2 and 3.5
                    // become 5.5.
                    IHashObject oldRow = FindRowDataByPtypeAndUnitAndBlockNoAndCustom(ptypeid, rowdata.GetValue<int>("unit"), rowdata.GetValue<string>("blockno"), rowdata.GetValue<string>("ct1fullname"), rowdata.GetValue<string>("ct2fullname"), rowdata.GetValue<string>("c3typeid"), rowdata.GetValue<string>("c4typeid"), list);
                    if (oldRow == null)
                        list.Add(rowdata.Clone());
                    else
                        oldRow["qty"] = (oldRow["qty"].ToQty() + rowdata["qty"].ToQty()).ToQty();
                }
            }

            //对数量向上取整
            foreach (IHashObject irow in list)
            {
                // Every quantity is rounded up to a whole label count. For example, 5.5 becomes 6
                // and 0.2 becomes 1.
                irow["qty"] = Math.Ceiling(irow.GetValue<double>("qty"));
            }
            return list;
        }
        #endregion

    }
}
