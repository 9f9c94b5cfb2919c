/*
 * Fills the rows of a purchase-in bill grid from a list of selected or scanned products.
 * SetPtypeColumn walks the list. A serial-numbered product, or a scanned product that already has
 * a matching row, goes back to that row: its quantity rises by one and the quantity calculations
 * run again, but a serial number already in the row changes nothing. Any other product clears a
 * target row and gets product, warehouse and management fields copied into it, then goes to
 * SetPtypeInfo. SetPtypeInfo sets the default quantity and price, fills extra columns through
 * GetGridFreeDomValue and, unless the row is marked for continuous input, asks GetBillPtypePrice
 * for discount and price. Focus flags inherited from the base selector then decide whether the
 * cursor moves to the next empty row or the next editable column.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.BuyManage.Bills.BillSelector
{
    /// <summary>
    /// 进货开单行选择器
    /// </summary>
    public class BillInstockGridSelector : GridColumnSelector
    {
        /// <summary>
        /// 单据窗体
        /// </summary>
        private BillInstockForm form = new BillInstockForm();
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="fbills"></param>
        /// <param name="form"></param>
        public BillInstockGridSelector(CMXWGrid grid, TBills fbills, BillInstockForm form)
            : base(grid, fbills)
        {
            // The passed form supplies the warehouse, bill date and business-unit editors read
            // later, and its Action is cast to BillForm to recalculate grid formulas after each
            // quantity change.
            this.form = form;
        }
        /// <summary>
        /// 更新商品信息
        /// </summary>
        /// <param name="records">商品列表</param>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            //设置用户是否期望获取焦点的默认值，用于录入条码，单据效率设置参数，实现效果：扫描条码一次，光标跳到下一行相同列上
            needFocusNextRow = false;

            //当前操作行
            IHashObject curData = grid.SelectedRowData;

            // Reassigned for every product that gets its own row, so each row may end up with a
            // different warehouse.
            string ktypeId = "";
            //循环商品列表
            for (int i = 0; i < records.Count; i++)
            {
                // Every record is cast to Ptype, so the list must hold only product records or the
                // cast throws.
                Ptype ptypeInfo = (Ptype)records[i];
                //录入序列号
                if (ptypeInfo.IsFitlerSN)
                {
                    //假如商品有配置过序列号，检查序列号是否已录入，假如已录入终结循环
                    int row;
                    // A non-negative result is the index of an existing row for this product. In
                    // that case the product is merged into that row and no new row is created.
                    if ((row = FindSerialNoSame("ptypeid", ptypeInfo, false)) >= 0)
                    {
                        // curData now points at the matched row, not the selected one, so the
                        // later new-row code never reuses it for this product.
                        curData = grid.FindRowData(row);
                        // The row's serial-number column is checked for this serial. If it is
                        // already listed, the scan is ignored and the quantity is not raised a
                        // second time.
                        if (!FindSameSerialNo(grid, curData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.Column119].szDataBaseName)
                            , ptypeInfo.FitlerSN))
                        {
                            //保存原数据
                            IHashObject applyRowData = curData.Clone();
                            //修改数量
                            curData[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName]
                                = curData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName) + 1;
                            //修改表格
                            grid.ModifyRowData(row, curData, true);
                            //计算表格列
                            Column changeCol = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName);
                            // The row has already been modified, so this reads the incremented
                            // quantity. For example, a row holding 2 now holds 3, giving oldValue
                            // 3 and newValue 2. These go to GridQtyColumnChange together with the
                            // pre-increment clone.
                            double oldValue = curData.GetValue<double>(changeCol.DataField);
                            double newValue = oldValue - 1;
                            ColumnChangeEventArgs args = new ColumnChangeEventArgs(curData, row, changeCol, oldValue, newValue);
                            BillCalc.GridQtyColumnChange(changeCol, args, row, true, applyRowData);
                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, row, false);
                            //添加序列号
                            AddOneSerialNo(curData, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
                        }

                        //序列号保存后焦点不需要跳到下一个表格
                        needFocusNextColumn = false;
                        // Skips all new-row handling, because the product was absorbed into an
                        // existing row.
                        continue;
                    }
                }

                //计算是需要增加新行
                bool needAddNewRow = false;
                // Only scanned products, other than those with cost mode 3, are merged by product
                // and unit. Every other product always gets its own row.
                if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
                {
                    //假如相同商品存在行，就追加数量
                    int row;
                    // The match uses the product's default unit. The same product in a different
                    // unit therefore gets a separate row.
                    if ((row = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId)) >= 0)
                    {
                        // Same increment-and-recalculate sequence as the serial branch, but keyed
                        // on product and unit instead of serial number.
                        curData = grid.FindRowData(row);
                        //保存原数据
                        IHashObject applyRowData = curData.Clone();
                        //修改数量
                        curData[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName]
                            = curData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName) + 1;
                        //修改表格
                        grid.ModifyRowData(row, curData, true);
                        //计算表格列
                        Column changeCol = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                        double oldValue = curData.GetValue<double>(changeCol.DataField);
                        double newValue = oldValue - 1;
                        ColumnChangeEventArgs args = new ColumnChangeEventArgs(curData, row, changeCol, oldValue, newValue);
                        BillCalc.GridQtyColumnChange(changeCol, args, row, true, applyRowData);
                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, row, false);
                        //扫描条码焦点不能向后面字段移动
                        needFocusNextColumn = false;
                        // A repeated scan only raises quantity by one, so the cursor stays where
                        // it is.
                        continue;
                    }
                    //假如当前行已录入商品，则在新行中录入

                    else if (grid.SelectedRowData != null
                        && grid.SelectedRowData.ContainsKey("ptypeid")
                         && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                    {
                        // The selected row already holds a product, so a scanned product that has
                        // no matching row must not overwrite it.
                        needAddNewRow = true;
                    }
                }
                //行号
                int newRow = 0;
                // The first product goes into the selected row unless that row is occupied. Later
                // products, or an occupied selection, go into the next row whose ptypeid is empty,
                // searching from the selected index.
                if (i > 0 || needAddNewRow)
                {
                    // newRow stays 0 when the selected row is used. The later code relies on that
                    // 0 to fall back to SelectedRowIndex.
                    newRow = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    curData = grid.CMGetRowData(newRow);
                }
                // A row index with no data yields null, so an empty row object is created for it.
                if (curData == null) curData = new HashObject();
                //仓库优先采用单据设置，假如单据中没有，再采用商品默认仓库
                ktypeId = GetAutoDefaultKtype(curData.GetValue<string>("ktypeid"), ptypeInfo.TypeId, form.edtKType.Value.ToString(), ptypeInfo.KtypeId);
                // An empty choice falls back to the product's own default warehouse.
                if (ktypeId.Equals(string.Empty)) ktypeId = ptypeInfo.KtypeId;
                // detailsign is read before the row is cleared so that it survives the Clear
                // below. It is then written back and passed to SetPtypeInfo, which uses it to skip
                // the price lookup.
                int _detailSign = curData.GetValue<int>("detailsign", 0);
                //清空行数据，防止残留数据
                curData.Clear();
                // The row is rebuilt from scratch, so leftovers from a previously entered product
                // cannot mix with the new one.
                curData["ktypeid"] = ktypeId;
                // Warehouse code and full name are looked up locally by id for display.
                curData["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
                curData["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
                curData["detailsign"] = _detailSign;
                curData["ptypeid"] = ptypeInfo.TypeId;
                curData["pfullname"] = ptypeInfo.FullName;
                curData["pusercode"] = ptypeInfo.UserCode;
                curData["type"] = ptypeInfo.Type;
                curData["standard"] = ptypeInfo.Standard;
                curData["barcode"] = ptypeInfo.Barcode;
                curData["area"] = ptypeInfo.Area;
                curData["unit1"] = ptypeInfo.Unit;
                curData["unitrate1"] = ptypeInfo.UnitRate1;
                curData["unitrate2"] = ptypeInfo.UnitRate2;
                curData["pname"] = ptypeInfo.Name;
                curData["pnamepy"] = ptypeInfo.NamePy;
                curData["comment1"] = ptypeInfo.Comment1;
                curData["comment2"] = ptypeInfo.Comment2;
                curData["comment3"] = ptypeInfo.Comment3;
                curData["comment4"] = ptypeInfo.Comment4;
                curData["comment5"] = ptypeInfo.Comment5;
                curData["comment6"] = ptypeInfo.Comment6;
                curData["comment7"] = ptypeInfo.Comment7;
                curData["comment8"] = ptypeInfo.Comment8;
                curData["pcostmode"] = ptypeInfo.pCostModeName;
                curData["parea"] = ptypeInfo.Area;
                curData["psafedaycount"] = ptypeInfo.Safedaycount;
                curData["pcomment"] = ptypeInfo.Comment;
                curData["punitother"] = ptypeInfo.UnitOther;
                curData["billunit"] = ptypeInfo.DefaultUnit;
                curData["unitfz"] = ptypeInfo.UnitFz;
                curData["baseunit"] = ptypeInfo.Unit;
                curData["billunitfz"] = ptypeInfo.Unit2;
                curData["billunitfz2"] = ptypeInfo.Unit3;
                curData["pbrandtypename"] = ptypeInfo.BrandName;
                curData["unit"] = ptypeInfo.DefaultUnitId;
                // Every new row starts with discount 1. SetPtypeInfo may overwrite it with the
                // looked-up discount.
                curData["discount"] = 1;
                // Each filled row gets a fresh GUID, even when an existing row is being refilled.
                curData["serialguid"] = Guid.NewGuid().ToString();
                curData["btypeothercode"] = ptypeInfo.BtypeOtherCode;
                curData["manageblockno"] = ptypeInfo.ManageBlockNo;
                curData["managecustom1"] = ptypeInfo.ManageCustom1;
                curData["managecustom2"] = ptypeInfo.ManageCustom2;
                curData["managecustom3"] = ptypeInfo.ManageCustom3;
                curData["managecustom4"] = ptypeInfo.ManageCustom4;
                curData["manageserialno"] = ptypeInfo.ManageSerialNo;

                //假如管理批次号，默认带批次号信息
                if (ptypeInfo.ManageBlockNo == 1)
                {
                    // Batch number and production date are copied only for batch-managed products.
                    // Otherwise the keys stay absent and SetPtypeInfo reads them as empty strings.
                    curData["blockno"] = ptypeInfo.BlockNo;
                    curData["prodate"] = ptypeInfo.ProDate;
                }
                //假如管理自定义项目1
                if (ptypeInfo.ManageCustom1 == 1)
                {
                    // Custom item ids are copied only when the product manages that item. They
                    // feed the extra-column and price queries in SetPtypeInfo.
                    curData["ftypeid"] = ptypeInfo.ftypeid;
                    curData["ct1fullname"] = ptypeInfo.CustomName1;
                }
                //假如管理自定义项目2
                if (ptypeInfo.ManageCustom2 == 1)
                {
                    curData["stypeid"] = ptypeInfo.stypeid;
                    curData["ct2fullname"] = ptypeInfo.CustomName2;
                }
                //假如管理自定义项目3
                if (ptypeInfo.ManageCustom3 == 1)
                    curData["c3typeid"] = ptypeInfo.CustomName3;
                //假如管理自定义项目4
                if (ptypeInfo.ManageCustom4 == 1)
                    curData["c4typeid"] = ptypeInfo.CustomName4;

                //查询商品信息，设置相关字段
                SetPtypeInfo(curData, ktypeId, ptypeInfo, _detailSign);
                // The formatted copy replaces curData, so the following writes and clone use the
                // formatted values.
                curData = FormatRowData(grid, curData);
                // Both paths append a row after writing, so a blank row is always available for
                // the next entry.
                if (i == 0 && !needAddNewRow) grid.ModifySelRowDataAndAppendRow(curData); else grid.ModifyRowDataAndAppendRow(newRow, curData);

                // Snapshot of the row just written, passed to the quantity calculation alongside
                // the change arguments.
                IHashObject applyData = curData.Clone();
                Column changeColumn = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                // newRow is 0 when the selected row was filled, so the selected index is used. A
                // new row found at index 0 takes the same route.
                int changeRow = newRow;
                if (changeRow == 0) changeRow = grid.SelectedRowIndex;
                // The quantity change is described as going from the entered quantity to 0. For
                // example, a scanned product written with quantity 1 produces values 1 and 0, so
                // dependent columns are computed for the full quantity.
                ColumnChangeEventArgs argsNew = new ColumnChangeEventArgs(curData, changeRow, changeColumn, curData.GetValue<double>(changeColumn.DataField), 0);
                BillCalc.GridQtyColumnChange(changeColumn, argsNew, changeRow, true, applyData);
                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, changeRow, false);
                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, changeRow, true);

                //条码录入默认移到下一行
                if (ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)
                        || ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129))
                {
                    // Either option sends the cursor to the next row instead of the next column,
                    // so consecutive scans each land in a fresh row.
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
            }
            // Runs once after the loop, so the cursor lands on the first empty row after all
            // products are placed.
            if (needFocusNextRow) grid.SelectedRowIndex = grid.GetNextEmptyRow();
            // Always refreshed, because serial numbers may have been added in either the merge
            // branch or SetPtypeInfo.
            RefreshSerialNoGrid(grid);
            if (needFocusNextColumn)
            {
                // Searches forward from the currently focused column. If no editable column
                // follows, focus stays put.
                Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null) column.Focus();
            }
        }
        /// <summary>
        /// 设置商品信息
        /// </summary>
        /// <param name="data">行数据</param>
        /// <param name="ktypeId">仓库</param>
        /// <param name="ptypeInfo">商品信息</param>
        /// <param name="nTag">明细标记</param>
        private void SetPtypeInfo(IHashObject data, string ktypeId, Ptype ptypeInfo, int nTag)
        {
            //设置税率
            if (FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName != "")
                data[FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName] = ptypeInfo.TaxRate;
            else data[FBills.BillMainFields[TBillColumnNumField.TaxRate].szDataBaseName] = 0;
            //是否序列号自动录入数量
            double inputQty = 0;
            //假如配置了序列号
            if (ptypeInfo.IsFitlerSN)
            {
                // A serial-numbered product always counts as one unit, and its serial is recorded
                // on the row immediately.
                inputQty = 1;
                //添加序列号信息
                this.AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);

            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
            {
                // A scanned product, other than cost mode 3, also enters as one unit. Every other
                // product uses its configured input quantity.
                inputQty = 1;
            }
            else inputQty = ptypeInfo.InputQty;
            //默认数量
            data[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = inputQty;
            //默认单价4 作为单价加载
            data[grid.CMVchNumbers[TBillColumnNumField.Price].szDataBaseName] = ptypeInfo.PrePrice4;

            // The bill header and the row's dimensions are combined into one request, and
            // GetGridFreeDomValue writes its results into the row.
            TBillFreeDomParam billFreeDomParam = new TBillFreeDomParam();
            billFreeDomParam.VchType = FBills.vchtype;
            billFreeDomParam.ProcNames = FBills.BillFreeDomProcNames;
            billFreeDomParam.BillDate = form.edtBillDate.Text;
            billFreeDomParam.BtypeId = form.edtBType.Value.ToString();
            billFreeDomParam.KtypeId = data.GetValue<string>("ktypeid","");
            billFreeDomParam.PtypeId = ptypeInfo.TypeId;
            billFreeDomParam.Custom1 = data.GetValue<string>("ftypeid", "");
            billFreeDomParam.Custom2 = data.GetValue<string>("stypeid", "");
            billFreeDomParam.Custom3 = data.GetValue<string>("c3typeid", "");
            billFreeDomParam.Custom4 = data.GetValue<string>("c4typeid", "");
            billFreeDomParam.BlockNo = data.GetValue<string>("blockno", "");
            billFreeDomParam.ProDate = data.GetValue<string>("prodate", "");
            billFreeDomParam.BillUnit = data.GetValue<int>("unit", 1);
            GetGridFreeDomValue(grid, data, billFreeDomParam);

            //假如选择类型为连续输入，则扫描与序列号不进行扣率计算，节省系统资源。
            if (nTag == 1) return;

            TBillPtypePriceParam billPtypePriceParam = new TBillPtypePriceParam();
            billPtypePriceParam.VchType = FBills.vchtype;
            billPtypePriceParam.ProcName = FBills.BillPtypePriceProcName;
            billPtypePriceParam.BillDate = form.edtBillDate.Text;
            billPtypePriceParam.BtypeId = form.edtBType.Value.ToString();
            billPtypePriceParam.KtypeId = data.GetValue<string>("ktypeid","");
            billPtypePriceParam.PtypeId = ptypeInfo.TypeId;
            billPtypePriceParam.Custom1 = data.GetValue<string>("ftypeid", "");
            billPtypePriceParam.Custom2 = data.GetValue<string>("stypeid", "");
            billPtypePriceParam.Custom3 = data.GetValue<string>("c3typeid", "");
            billPtypePriceParam.Custom4 = data.GetValue<string>("c4typeid", "");
            billPtypePriceParam.BlockNo = data.GetValue<string>("blockno", "");
            billPtypePriceParam.ProDate = data.GetValue<string>("prodate", "");
            billPtypePriceParam.Discount = 1;
            // Tax rate comes from the row's tax key and defaults to 0 when absent.
            billPtypePriceParam.TaxRate = data.GetValue<double>("tax", 0);
            // The lookup gets the same quantity that was just written to the row, so
            // quantity-based pricing matches what is shown.
            billPtypePriceParam.Qty = inputQty;
            billPtypePriceParam.BillUnit = data.GetValue<int>("unit", 1);

            // The result overwrites the discount and the Column96 price on the row. The Price
            // column set from PrePrice4 above is left unchanged.
            TBillPtypePriceInfo priceInfo = GetBillPtypePrice(FBills, billPtypePriceParam);
            data[grid.CMVchNumbers[TBillColumnNumField.Discount].szDataBaseName] = priceInfo.Discount;
            data[grid.CMVchNumbers[TBillColumnNumField.Column96].szDataBaseName] = priceInfo.Price;
        }
    }
}
