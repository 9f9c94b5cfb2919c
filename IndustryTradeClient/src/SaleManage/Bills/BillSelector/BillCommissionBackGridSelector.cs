/*
 * Puts chosen product records into a bill grid and keeps the quantity, price and amount columns
 * consistent. For each record, a product filtered by serial number, or a scanned product whose
 * CostMode is not 3, first looks for a matching row. When one is found, that row's quantity goes
 * up by one and the record ends there. Otherwise a fresh row is built from the product, written to
 * the grid and priced. Every quantity or price change goes through the BillCalc column-change
 * handlers and then the form action's formula recalculation. Focus flags set during the loop
 * decide, once all records are done, where the selection and focus move.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Controls;


using IndustryTradeClient;

using Grasp.IndustryTrade.Controls.CMControls;
using Grasp.IndustryTrade.Controls;
using CommonClient;
using CommonClient.Bills.BillSelector;
using CommonClient.Common;
using CommonClient.Bills;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.SaleManage.Bills.BillSelector
{
    /// <summary>
    /// 退佣单品选器在抽象基类的实现
    /// 思路：PtypeRecord添加记录时重写
    /// </summary>
    public class BillCommissionBackGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Replaced in the constructor by the caller's form. SetPtypeColumn reads that form's
        /// Action, bill date, bill-type edit and stock edit.
        /// </summary>
        private
        BillCommissionBackForm form = new BillCommissionBackForm();
        public BillCommissionBackGridSelector(CMXWGrid grid, TBills fbills, BillCommissionBackForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset for each call. It is set to true only by the system-condition check at the end
            // of a loop pass, and is then read once after the loop.
            needFocusNextRow = false;
            // Starts as the selected row. The first record, when it is not appended, reuses this
            // row and keeps only its detailsign and ktypeid before clearing it.
            IHashObject rowData = grid.SelectedRowData;
            string ktypeid = "";
            for (int n = 0; n < records.Count; n++)
            {
                Ptype ptype = (Ptype)records[n];
                int findrow;
                //启游单码则需要按单品和串号找是否已经录入了记录
                if (ptype.IsFitlerSN)
                {
                    // A result of -1 or below means no row holds this product with serial
                    // filtering, so the code falls through to the new-row path.
                    findrow = FindSerialNoSame("ptypeid", ptype, false);
                    if (findrow >= 0)
                    {
                        rowData = grid.FindRowData(findrow);
                        //串号相同表示已有记录，则跳过
                        if (FindSameSerialNo(grid, rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.SerialNo].szDataBaseName)
                            , ptype.FitlerSN) == true)
                        {
                            needFocusNextColumn = false;
                            continue;
                        }
                        // Cloned before the quantity changes so the change handler receives the
                        // row's state before the edit.
                        IHashObject oldData = rowData.Clone();
                        //修改为增加数量
                        rowData[grid.CMVchNumbers[TBillColumnNumField.BillQty].szDataBaseName] =
                            rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.BillQty].szDataBaseName) + 1;
                        grid.ModifyRowData(findrow, rowData, true);
                        
                        Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.BillQty].szDataBaseName);
                        // Quantity before and after are rebuilt from the stored value; a row at 3
                        // becomes 4, so the event carries a new value of 4 and a before value of
                        // 3.
                        double e = rowData.GetValue<double>(column.DataField);
                        double beforEdit = (e - 1.0);
                        ColumnChangeEventArgs ex = new ColumnChangeEventArgs(rowData, findrow, column,e, beforEdit);
                        BillCalc.GridQtyColumnChange(column, ex, findrow, true, oldData);
                        ((form.Action as BillCommissionBackAction)).SetPriceByQty(grid, findrow);
                        ((form.Action as BillForm)).CalcGridColumnFormula(
                            grid, grid.CMVchNumbers[TBillColumnNumField.BillQty].szDataBaseName, findrow, false);

                        // The serial is recorded only after the quantity and price recalculations,
                        // and only on this existing row.
                        AddOneSerialNo(rowData, ptype.FitlerSN, ptype.FitlerSNComment);

                        //如果已经存在该串号，就不需要跳到下一个空行，并且需要选择下一个
                        needFocusNextColumn = false;
                        // Skips the new-row code, so a matched serial product never creates a
                        // second row.
                        continue;
                    }
                }
                bool isAppendRecord = false;
                if (ptype.isScan && ptype.CostMode != 3)
                {
                    // A match needs both the product and its default unit, so the same product
                    // scanned under a different default unit gets its own row.
                    findrow = FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);
                    if (findrow >= 0)
                    {
                        rowData = grid.FindRowData(findrow);
                        // Snapshot taken before the increment so the quantity handler sees the
                        // previous values.
                        IHashObject oldData = rowData.Clone();
                        rowData[FBills.BillMainFields[TBillColumnNumField.BillQty].szDataBaseName] =
                            rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.BillQty].szDataBaseName) + 1;
                        grid.ModifyRowData(findrow, rowData, true);
                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillQty].szDataBaseName);
                        double e = rowData.GetValue<double>(column.DataField);
                        double beforEdit = (e - 1.0);
                        ColumnChangeEventArgs ex = new ColumnChangeEventArgs(rowData, findrow, column,e, beforEdit);
                        BillCalc.GridQtyColumnChange(column, ex, findrow, true, oldData);
                        //如果已经存在该串号，就不需要跳到下一个空行，并且需要选择下一个
                        needFocusNextColumn = false;
                        ((form.Action as BillCommissionBackAction)).SetPriceByQty(grid, findrow);
                        ((form.Action as BillForm)).CalcGridColumnFormula(
                            grid, grid.CMVchNumbers[TBillColumnNumField.BillQty].szDataBaseName, findrow, false);

                        // Same effect as the serial branch: the existing row absorbs the scan and
                        // no new row is written.
                        continue;
                    }
                    else
                    {
                        // No matching row exists. If the selected row already holds a product, the
                        // new record must be appended instead of overwriting that row.
                        if (grid.SelectedRowData != null &&
                            grid.SelectedRowData.ContainsKey("ptypeid")
                            && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                        {
                            isAppendRecord = true;
                        }
                    }
                }

                // Stays 0 for the first record when it is not appended, meaning "the selected
                // row"; later code maps 0 back to SelectedRowIndex.
                int rownum = 0;
                //不是第一个，或者需要添加行
                if (n > 0 || isAppendRecord)
                {
                    // Every record after the first, or an appended first record, goes to the next
                    // row whose ptypeid is empty, searched from the selected row.
                    rownum = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    rowData = grid.CMGetRowData(rownum);
                }
                //加载方式不同可能导致没数据
                if (rowData == null) rowData = new HashObject();

                // Chooses the stock from the row's current ktypeid, the product id, the header
                // stock edit and the product's own stock. An empty result falls back to the
                // product's stock.
                ktypeid = GetAutoDefaultKtype(rowData.GetValue<string>("ktypeid"),
                    ((BaseInfo)(ptype)).TypeId, ((object)((form.edtKType as EditControl)).Value).ToString(), ptype.KtypeId);
                if (ktypeid.Equals(string.Empty)) ktypeid = ptype.KtypeId;

                // Read before the Clear below so it survives into the rebuilt row. It also decides
                // later whether the price lookup runs (only when 0).
                int detailsign = rowData.GetValue<int>("detailsign", 0);
                //添加前先清空，防止有非法字段
                rowData.Clear();
                rowData["ktypeid"] = ktypeid;
                // Stock code and name are looked up locally from the chosen stock id, not copied
                // from the product.
                rowData["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeid);
                rowData["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeid);
                rowData["detailsign"] = detailsign;
                rowData["ptypeid"] = ((BaseInfo)(ptype)).TypeId;
                rowData["pfullname"] = ((BaseInfo)(ptype)).FullName;
                rowData["pusercode"] = ((BaseInfo)(ptype)).UserCode;

                rowData["type"] = ptype.Type;
                rowData["standard"] = ptype.Standard;
                rowData["barcode"] = ptype.Barcode;
                rowData["parea"] = ptype.Area;
                rowData["unit1"] = ptype.Unit;
                rowData["unitrate1"] = ptype.UnitRate1;
                rowData["unitrate2"] = ptype.UnitRate2;

                rowData["pname"] = ((BaseInfo)(ptype)).Name;
                rowData["pnamepy"] = ((BaseInfo)(ptype)).NamePy;
                rowData["comment1"] = ptype.Comment1;
                rowData["comment2"] = ptype.Comment2;
                rowData["comment3"] = ptype.Comment3;
                rowData["comment4"] = ptype.Comment4;
                rowData["comment5"] = ptype.Comment5;
                rowData["comment6"] = ptype.Comment6;
                rowData["comment7"] = ptype.Comment7;
                rowData["comment8"] = ptype.Comment8;

                rowData["pcostmode"] = ptype.pCostModeName;
                rowData["parea"] = ptype.Area;
                rowData["psafedaycount"] = ptype.Safedaycount;
                rowData["pcomment"] = ((BaseInfo)(ptype)).Comment;
                rowData["punitother"] = ptype.UnitOther;

                //使用状态的默认单位
                rowData["billunit"] = ptype.DefaultUnit;
                rowData["unitfz"] = ptype.UnitFz;
                //默认单位及以小计算的基础单位
                rowData["baseunit"] = ptype.Unit;

                rowData["billunitfz"] = ptype.Unit2;
                rowData["billunitfz2"] = ptype.Unit3;

                rowData["pbrandtypename"] = ptype.BrandName;

                // The default unit id is later sent as BillUnit to both the free-field and price
                // lookups, which read it with a fallback of 1.
                rowData["unit"] = ptype.DefaultUnitId;

                //20110315修改，这些默认值以前没有
                rowData["discount"] = 1;
                // A new GUID is generated for every row written here, including a reused selected
                // row.
                rowData["serialguid"] = Guid.NewGuid().ToString();

                //20120927增加
                rowData["btypeothercode"] = ptype.BtypeOtherCode;

                //20130506增加
                rowData["manageblockno"] = ptype.ManageBlockNo;
                rowData["managecustom1"] = ptype.ManageCustom1;
                rowData["managecustom2"] = ptype.ManageCustom2;
                rowData["managecustom3"] = ptype.ManageCustom3;
                rowData["managecustom4"] = ptype.ManageCustom4;
                rowData["manageserialno"] = ptype.ManageSerialNo;

                //管理批次号
                if (ptype.ManageBlockNo == 1)
                {
                    // Batch number and production date are filled only for products with batch
                    // management on. Otherwise the lookups below read them as empty strings.
                    rowData["blockno"] = ptype.BlockNo;
                    rowData["prodate"] = ptype.ProDate;
                }
                //管理客户分类
                if (ptype.ManageCustom1 == 1)
                {
                    //ptypecustom1
                    rowData["ftypeid"] = ptype.ftypeid;
                    rowData["ct1fullname"] = ptype.CustomName1;
                }
                //管理供应商分类
                if (ptype.ManageCustom2 == 1)
                {
                    //ptypecustom2
                    rowData["stypeid"] = ptype.stypeid;
                    rowData["ct2fullname"] = ptype.CustomName2;
                }
                //管理顶级分类
                if (ptype.ManageCustom3 == 1)
                {
                    rowData["c3typeid"] = ptype.CustomName3;
                }
                if (ptype.ManageCustom4 == 1)
                {
                    rowData["c4typeid"] = ptype.CustomName4;
                }

                // The product's tax rate is used only when the tax-rate field has a column name
                // and is visible; otherwise the rate is written as 0.
                if (FBills.BillMainFields[TBillColumnNumField.BillTaxRate].szDataBaseName != ""
                    && !FBills.BillMainFields[TBillColumnNumField.BillTaxRate].IsHiddenField) rowData[FBills.BillMainFields[TBillColumnNumField.BillTaxRate].szDataBaseName] = ptype.TaxRate;
                else rowData[FBills.BillMainFields[TBillColumnNumField.BillTaxRate].szDataBaseName] = 0;

                // Example: a serial-filtered product gets quantity 1 and its serial is recorded. A
                // scanned product with CostMode not 3 also gets 1. Any other product takes its
                // InputQty, for example 5.
                double defaultQty = 0.0;
                if (ptype.IsFitlerSN)
                {
                    defaultQty = 1.0;
                    AddOneSerialNo(rowData, ptype.FitlerSN, ptype.FitlerSNComment);
                }
                else if (ptype.isScan && ptype.CostMode != 3) defaultQty = 1.0;
                else defaultQty = ptype.InputQty;

                rowData[grid.CMVchNumbers[TBillColumnNumField.BillQty].szDataBaseName] = defaultQty;

                //这个字段有返利时会修改
                rowData[grid.CMVchNumbers[TBillColumnNumField.BillDiscountPrice].szDataBaseName] = ptype.PrePrice4;

                // Built after the row is filled so the stock, custom classes, batch and unit sent
                // to the lookup match this row. GetGridFreeDomValue then works on the row.
                TBillFreeDomParam fp = new TBillFreeDomParam();
                fp.VchType = FBills.vchtype;
                fp.ProcNames = FBills.BillFreeDomProcNames;
                fp.BillDate = form.edtBillDate.Text;
                fp.BtypeId = ((object)((form.edtBType as EditControl)).Value).ToString();

                fp.KtypeId = rowData.GetValue<string>("ktypeid", "");
                fp.PtypeId = ((BaseInfo)(ptype)).TypeId;
                fp.Custom1 = rowData.GetValue<string>("ftypeid", "");
                fp.Custom2 = rowData.GetValue<string>("stypeid", "");
                fp.Custom3 = rowData.GetValue<string>("c3typeid", "");
                fp.Custom4 = rowData.GetValue<string>("c4typeid", "");
                fp.BlockNo = rowData.GetValue<string>("blockno", "");
                fp.ProDate = rowData.GetValue<string>("prodate", "");
                fp.BillUnit = rowData.GetValue<int>("unit", 1);
                GetGridFreeDomValue(grid, rowData, fp);

                // FormatRowData returns the row used from here on; later writes go to that
                // returned object.
                rowData = FormatRowData(grid, rowData);

                // The first record, when not appended, overwrites the selected row; every other
                // record is written at rownum.
                if (n == 0 && !isAppendRecord)
                    grid.ModifySelRowDataAndAppendRow(rowData);
                else
                    grid.ModifyRowDataAndAppendRow(rownum, rowData);

                //这里一定要触发事件来重算其他汇总字段

                IHashObject olddata = rowData.Clone();
                // The quantity column is found through BillMainFields here, while the value was
                // written through CMVchNumbers; both are keyed by BillQty.
                Column columnqty = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillQty].szDataBaseName);
                int row = rownum;
                // When rownum is 0 the record was written to the selected row, so events and
                // formulas target that index.
                if (row == 0) row = grid.SelectedRowIndex;
                //00为减去增加量,0为原值不备份
                ColumnChangeEventArgs e2 = new ColumnChangeEventArgs(
                    rowData, row, columnqty, rowData.GetValue<double>(columnqty.DataField),
                     0);
                BillCalc.GridQtyColumnChange(columnqty, e2, row, true, olddata);
                
                //没有明细价格约束或者无明细价格设为0则
                if (detailsign == 0)
                {
                    // Runs only when detailsign was 0. Rows carrying a nonzero detailsign keep the
                    // default discount and the PrePrice4 discount price set above.
                    TBillPtypePriceParam pp = new TBillPtypePriceParam();
                    pp.VchType = FBills.vchtype;
                    pp.ProcName = FBills.BillPtypePriceProcName;
                    pp.BillDate = form.edtBillDate.Text;
                    pp.BtypeId = ((object)((form.edtBType as EditControl)).Value).ToString();
                    pp.KtypeId = rowData.GetValue<string>("ktypeid", "");
                    pp.PtypeId = ((BaseInfo)(ptype)).TypeId;
                    pp.Custom1 = rowData.GetValue<string>("ftypeid", "");
                    pp.Custom2 = rowData.GetValue<string>("stypeid", "");
                    pp.Custom3 = rowData.GetValue<string>("c3typeid", "");
                    pp.Custom4 = rowData.GetValue<string>("c4typeid", "");
                    pp.BlockNo = rowData.GetValue<string>("blockno", "");
                    pp.ProDate = rowData.GetValue<string>("prodate", "");
                    pp.Discount = 1;
                    // Reads "tax" from the row as the rate passed to the lookup, with 0 when
                    // absent.
                    pp.TaxRate = rowData.GetValue<double>("tax", 0);
                    pp.Qty = defaultQty;
                    pp.BillUnit = rowData.GetValue<int>("unit", 1);
                // The lookup result supplies discount, tax rate, price, whether the price includes
                // tax, and whether it came from quantity or bill-type rules.
                TBillPtypePriceInfo p = GetBillPtypePrice(FBills, pp);

                    rowData[grid.CMVchNumbers[TBillColumnNumField.BillDiscountRate].szDataBaseName] = p.Discount;
                // The looked-up tax rate is written only when the tax-rate column is visible,
                // matching the visibility check used when the row was filled.
                if(!grid.CMVchNumbers[TBillColumnNumField.BillTaxRate].IsHiddenField) rowData[grid.CMVchNumbers[TBillColumnNumField.BillTaxRate].szDataBaseName] = p.TaxRate;               
                //启用了价格判断，而且强制选择了特价或者正常价格，或者取到了特价的
                    if (p.IsFromQtyOrBtype && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.BillPriceSource].szDataBaseName))
                        rowData[grid.CMVchNumbers[TBillColumnNumField.BillPriceSource].szDataBaseName] = 1;
                    // The price goes into the tax-inclusive or tax-exclusive price column
                    // depending on the looked-up price, so the matching handler can derive the
                    // other column.
                    string nextPriceColumn;
                    if (p.IsTaxPrice) nextPriceColumn = grid.CMVchNumbers[TBillColumnNumField.BillPtypePriceTax].szDataBaseName;
                    else nextPriceColumn = grid.CMVchNumbers[TBillColumnNumField.BillPtypePrice].szDataBaseName;
                    olddata = rowData.Clone();
                    Column columnprice = grid.FindColumn(nextPriceColumn);
                    // The before value comes from a snapshot taken just before the price is
                    // written, so the event carries the row's previous price and the new looked-up
                    // price.
                    ColumnChangeEventArgs e3 = new ColumnChangeEventArgs(rowData, row, columnprice, p.Price, olddata.GetValue<double>(nextPriceColumn));
                    rowData[nextPriceColumn] = p.Price;
                {
                    // Dispatches to the handler that matches the column just written.
                    if (p.IsTaxPrice)
                        BillCalc.GridTaxPriceColumnChange(columnprice, e3, row, true, olddata);
                    else
                        BillCalc.GridPriceColumnChange(columnprice, e3, row, true, olddata);
                }
                }

                //为了改变（金额）其他列的计算公式，因为数量列会因为修改明细数（库存数）而改变其他列
                ((form.Action as BillForm)).CalcGridColumnFormula(
                    grid, grid.CMVchNumbers[TBillColumnNumField.BillQty].szDataBaseName, row, false);
                ((form.Action as BillForm)).CalcGridColumnFormula(
                    grid, grid.CMVchNumbers[TBillColumnNumField.BillQty].szDataBaseName, row, true);

                //如果有要求则需要跳转到行首
                if ((ptype.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) 
                    || (ptype.isScan && GlobalStaticParams.CheckSysCon(129)))
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }                
            }

            // Evaluated once after all records, so several records still trigger only one
            // selection move.
            if (needFocusNextRow) grid.SelectedRowIndex = grid.GetNextEmptyRow();

            // Called after the loop so the serial list shows every serial added in this call.
            RefreshSerialNoGrid(grid);

            if (needFocusNextColumn)
            {
                // Picks the editable column after the one with focus; nothing gets focus when no
                // such column is found.
                Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null) column.Focus();
            }
        }
    }
}
