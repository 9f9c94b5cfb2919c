/*
 * Fills the rows of a stock-out bill's detail grid from selector picks. Product picks go through
 * SetPtypeColumn: a scanned serial number or barcode that matches an existing row raises that
 * row's quantity by one, and any other pick fills the selected row or the next empty row. Position
 * picks go through SetPosition, which gives the selected row one position or spreads it over
 * several rows, one per position. After each row write, the code passes the old and new quantity
 * to BillCalc and asks the form's BillForm to recompute the column formulas for that row. The
 * inherited needFocusNextRow and needFocusNextColumn flags are set during the loop and decide
 * where focus goes once all records are handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient
{
    namespace StockManage
    {
        namespace Bills
        {
            namespace BillSelector
            {
                /// <summary>
                /// 从选择器中填充表格
                /// </summary>
                public class BillFactStockOutLibGridSelector : GridColumnSelector
                {
                    /// <summary>
                    /// The form supplies the bill header values read here (warehouse, business
                    /// unit, bill date). Its Action, cast to BillForm, recomputes the column
                    /// formulas after each quantity change.
                    /// </summary>
                    private BillFactStockOutLibForm form = new BillFactStockOutLibForm();

                    /// <summary>
                    /// The grid and bill definition go to the base selector, which exposes them as
                    /// grid and FBills. The form is kept for header values and formula
                    /// recalculation.
                    /// </summary>
                    public BillFactStockOutLibGridSelector(CMXWGrid grid, TBills fbills, BillFactStockOutLibForm form)
                        : base(grid, fbills)
                    {
                        this.form = form;
                    }

                    /// <summary>
                    /// 设置商品的明细数据
                    /// </summary>
                    /// <param name="records">要填充的商品信息</param>
                    protected override void SetPtypeColumn(List<BaseInfo> records)
                    {
                        // Each record is either merged into a matching row (a serial or barcode
                        // scan that finds one) or written as a full row. Focus is moved only after
                        // every record is processed. The flag starts false here and is set only
                        // when a new row is written under system setting 151 or 129.
                        needFocusNextRow = false;
                        // This starts as the selected row's data. For the first record that
                        // reaches the write step, it is the row that gets overwritten.
                        IHashObject rowData = grid.SelectedRowData;

                        // Holds the warehouse chosen for the current record. It is reassigned for
                        // every record that creates a row.
                        string tmpKtypeID = "";
                        //如果明细表为空的想增加一个新行
                        for (int i = 0; i < records.Count; i++)
                        { 
                            // Every record is cast to Ptype, so every selector entry is expected
                            // to be a product.
                            Ptype pType = (Ptype)records[i];
                            // Serial-number scan: if a row for this product already exists, the
                            // serial is added to that row instead of creating a new one.
                            if (pType.IsFitlerSN)
                            {
                                //扫描序列号
                                int rowIndex  = FindSerialNoSame("ptypeid", pType, true);
                                // A negative index means no row for this product exists. In that
                                // case the record falls through to the barcode check and the
                                // normal row creation below.
                                if (rowIndex > -1)
                                {
                                    rowData = grid.FindRowData(rowIndex);
                                    // Checks whether the scanned serial is already in the row's
                                    // filter-serial column. If it is, nothing changes and the
                                    // record is still skipped by the continue below.
                                    if (!FindSameSerialNo(grid, rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.FilterSerialNo].szDataBaseName)
                                        , pType.FitlerSN))
                                    {
                                        // This snapshot is taken before the quantity changes, so
                                        // BillCalc receives the row as it was before the scan.
                                        IHashObject previousData = rowData.Clone();
                                        // Adds one unit per scanned serial. For example, a row
                                        // with quantity 2 becomes 3.
                                        rowData[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = (double)rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName) + 1;
                                        grid.ModifyRowData(rowIndex, rowData, true);
                                        Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName);

                                        double curValue = rowData.GetValue<double>(column.DataField);
                                        // The event reports the new value and the value one less.
                                        // In the example that is 3 and 2, so dependent amounts are
                                        // recalculated for a change of one unit.
                                        BillCalc.GridQtyColumnChange(column, 
                                        new ColumnChangeEventArgs(rowData, rowIndex, column, curValue, curValue - 1),
                                        rowIndex, true, previousData);
                                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, rowIndex, false);
                                        // The serial is recorded only after the quantity and
                                        // amounts are updated, so the serial count matches the new
                                        // quantity.
                                        AddOneSerialNo(rowData, pType.FitlerSN, pType.FitlerSNComment);
                                    }
                                    // The record was merged into an existing row, so focus stays
                                    // on the current column.
                                    needFocusNextColumn = false;
                                    continue;
                                }
                            }

                            //扫描条码
                            bool canAppendRowData = false; //是否添加了新行
                            // Barcode scan outside cost mode 3: an identical product and unit is
                            // merged by adding one to its quantity.
                            if(pType.isScan && pType.CostMode != 3)
                            {
                                // The match requires both the product id and its default unit. The
                                // same product in a different unit gets its own row.
                                int rowIndex = FindSameByPtypeAndUnit(pType.TypeId, pType.DefaultUnitId);
                                if (rowIndex > -1)
                                {
                                    rowData = grid.FindRowData(rowIndex);
                                    // The clone is taken before the increment, as in the serial
                                    // case, so BillCalc sees the change from n-1 to n.
                                    IHashObject previousData = rowData.Clone();
                                    rowData[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = (double)rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName) + 1;
                                    grid.ModifyRowData(rowIndex, rowData, true);
                                    Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);

                                    double curValue = rowData.GetValue<double>(column.DataField);
                                    BillCalc.GridQtyColumnChange(column,
                                    new ColumnChangeEventArgs(rowData, rowIndex, column, curValue, curValue - 1),
                                    rowIndex, true, previousData);
                                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, rowIndex, false);
                                    // After a merge, focus is left where it is and the rest of the
                                    // record handling is skipped.
                                    needFocusNextColumn = false;
                                    continue;
                                }
                                else
                                { 
                                    //必须检查选择器中是否有品名商品编码等
                                    if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") &&
                                        !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                                    {
                                        // No existing row matched, and the selected row already
                                        // holds a product. The flag sends this record to the next
                                        // empty row so the selected product is not overwritten.
                                        canAppendRowData = true;
                                    }
                                }
                            }

                            // For the first record without the append flag, this is the selected
                            // row's data. Every other case replaces it with the next empty row
                            // below.
                            IHashObject data = rowData;
                            // Stays 0 when the record is written into the selected row. Later, 0
                            // is read as "use the selected row index".
                            int rowIndexTmp = 0;

                            // The first record fills the selected row. Later records, or a scan
                            // that must not overwrite, look for the next row whose ptypeid is
                            // empty, starting from the selected row.
                            if (i > 0 || canAppendRowData)
                            {
                                rowIndexTmp = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                                data = grid.CMGetRowData(rowIndexTmp);
                            }
                            // The grid can return no data for an empty row. A new object is then
                            // filled and handed back to the grid.
                            if (data == null)
                                data = new HashObject();
                            //源单类型和明细类型，判断  是否要去除【品号智能】携带的仓库;分两种情况去除
                            //1.有源单
                            //2.没有源单
                            tmpKtypeID = GetAutoDefaultKtype
                                (data.GetValue<string>("ktypeid"),
                                pType.TypeId, form.edtKType.Value.ToString(), pType.KtypeId);

                            // An empty result from the automatic warehouse lookup falls back to
                            // the product's own warehouse. The lookup receives the row's current
                            // warehouse, the product, the header warehouse and the product's
                            // warehouse, in that order.
                            if (tmpKtypeID.Equals(string.Empty))
                                tmpKtypeID = pType.KtypeId;

                            //仓库信息
                            IHashObject ktype = GetKtypeInfo(tmpKtypeID);

                            // The row's existing warehouse has already been read above. Clearing
                            // now means the row is rebuilt only from the chosen warehouse and the
                            // product, and none of its previous fields remain.
                            data.Clear();
                            // If the warehouse id is not found, the row is left without warehouse
                            // fields and manageposition reads as 0 below.
                            if (ktype != null)
                            {
                                data["ktypeid"] = tmpKtypeID;
                                data["kusercode"] = ktype.GetValue<string>("usercode");
                                data["kfullname"] = ktype.GetValue<string>("fullname");
                                data["manageposition"] = ktype.GetValue<int>("manageposition");
                            }

                            // Position fields from the product are copied only when the chosen
                            // warehouse has manageposition equal to 1.
                            if (data.GetValue<int>("manageposition", 0) == 1)
                            {
                                data["position"] = pType.PSTypeID;
                                data["psusercode"] = pType.PSUserCode;
                                data["psfullname"] = pType.PSFullName;
                            }
                            // The fields below copy the product's descriptive data, units and
                            // management flags into the grid's column names.
                            data["ptypeid"] = pType.TypeId;
                            data["pfullname"] = pType.FullName;
                            data["pusercode"] = pType.UserCode;

                            data["type"] = pType.Type;

                            data["standard"] = pType.Standard;
                            data["barcode"] = pType.Barcode;
                            data["area"] = pType.Area;
                            data["unit1"] = pType.Unit;
                            data["unitrate1"] = pType.UnitRate1;
                            data["unitrate2"] = pType.UnitRate2;
                            data["pname"] = pType.Name;
                            data["pnamepy"] = pType.NamePy;
                            data["comment1"] = pType.Comment1;
                            data["comment2"] = pType.Comment2;
                            data["comment3"] = pType.Comment3;
                            data["comment4"] = pType.Comment4;
                            data["comment5"] = pType.Comment5;
                            data["comment6"] = pType.Comment6;
                            data["comment7"] = pType.Comment7;
                            data["comment8"] = pType.Comment8;
                            data["pcostmode"] = pType.pCostModeName;
                            data["parea"] = pType.Area;
                            data["psafedaycount"] = pType.Safedaycount;
                            data["pcomment"] = pType.Comment; //备注

                            data["punitother"] = pType.UnitOther;

                            // billunit holds the product's default unit name and unit holds its
                            // id. baseunit, billunitfz and billunitfz2 hold the first, second and
                            // third unit names.
                            data["billunit"] = pType.DefaultUnit;
                            data["unitfz"] = pType.UnitFz;

                            data["baseunit"] = pType.Unit;
                            data["billunitfz"] = pType.Unit2;
                            data["billunitfz2"] = pType.Unit3;


                            data["pbrandtypename"] = pType.BrandName;//品牌
                            data["unit"] = pType.DefaultUnitId;

                            data["discount"] = 1; //折扣率，默认为1，不照系统参数影响；
                            data["blockno"] = pType.BlockNo;
                            data["prodate"] = pType.ProDate;
                            // Each written row gets a fresh GUID, so rows for the same product
                            // still have distinct identifiers.
                            data["serialguid"] = Guid.NewGuid().ToString();

                            //产品管理增加
                            data["btypeothercode"] = pType.BtypeOtherCode;
                            // These management flags are stored on the row. They also decide below
                            // which batch and custom-attribute fields are filled.
                            data["manageblockno"] = pType.ManageBlockNo;
                            data["managecustom1"] = pType.ManageCustom1;
                            data["managecustom2"] = pType.ManageCustom2;
                            data["managecustom3"] = pType.ManageCustom3;
                            data["managecustom4"] = pType.ManageCustom4;
                            data["manageserialno"] = pType.ManageSerialNo;

                            if (pType.ManageBlockNo == 1)
                            {
                                data["blockno"] = pType.BlockNo;
                                data["prodate"] = pType.ProDate;
                            }

                            // A custom attribute is copied only when the product manages it, as
                            // shown by a flag value of 1. Otherwise the field stays absent after
                            // the Clear above.
                            if (pType.ManageCustom1 == 1)
                            {
                                data["ftypeid"] = pType.ftypeid;
                                data["ct1fullname"] = pType.CustomName1;
                            }
                            if (pType.ManageCustom2 == 1)
                            {
                                data["stypeid"] = pType.stypeid;
                                data["ct2fullname"] = pType.CustomName2;
                            }
                            if (pType.ManageCustom3 == 1)
                                data["c3typeid"] = pType.CustomName3;
                            if (pType.ManageCustom4 == 1)
                                data["c4typeid"] = pType.CustomName4;

                            // Quantity rules: a serial scan gives 1 and records the serial, a
                            // barcode scan outside cost mode 3 gives 1, and anything else takes
                            // InputQty from the selector. Later scans of the same item add to
                            // these rows through the merge branches above.
                            if (pType.IsFitlerSN)
                            {
                                data[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = 1;
                                AddOneSerialNo(data, pType.FitlerSN, pType.FitlerSNComment);
                            }
                            else
                                if (pType.isScan && pType.CostMode != 3) //成本法
                                    data[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = 1;
                                else
                                    data[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = pType.InputQty;
                            // The lookup parameters for free-form fields come from the bill header
                            // and from the row fields just filled. So this must run after the
                            // fill, or ktype, custom, batch and unit values would be empty. An
                            // absent unit is sent as 1.
                            TBillFreeDomParam tBillFreeDomParam = new TBillFreeDomParam();
                            tBillFreeDomParam.VchType = FBills.vchtype;
                            tBillFreeDomParam.ProcNames = FBills.BillFreeDomProcNames;
                            tBillFreeDomParam.BillDate = form.edtBillDate.Text;
                            tBillFreeDomParam.BtypeId = form.edtBType.Value.ToString();
                            tBillFreeDomParam.KtypeId = data.GetValue<string>("ktypeid", "");
                            tBillFreeDomParam.PtypeId = pType.TypeId;
                            tBillFreeDomParam.Custom1 = data.GetValue<string>("ftypeid", "");
                            tBillFreeDomParam.Custom2 = data.GetValue<string>("stypeid", "");
                            tBillFreeDomParam.Custom3 = data.GetValue<string>("c3typeid", "");
                            tBillFreeDomParam.Custom4 = data.GetValue<string>("c4typeid", "");
                            tBillFreeDomParam.BlockNo = data.GetValue<string>("blockno", "");
                            tBillFreeDomParam.ProDate = data.GetValue<string>("prodate", "");
                            tBillFreeDomParam.BillUnit = data.GetValue<int>("unit", 1);
                            // Writes the free-form field values for this product into data before
                            // the row is formatted and stored.
                            GetGridFreeDomValue(grid, data, tBillFreeDomParam);//自定义字段主表导单

                            // The formatted object replaces data, and it is the object written to
                            // the grid and passed to the quantity calculation.
                            data = FormatRowData(grid, data); //format data
                            // The first record without the append flag overwrites the selected
                            // row. Every other record is written into the empty row found above.
                            if (i == 0 && !canAppendRowData) //add row
                                grid.ModifySelRowDataAndAppendRow(data);
                            else
                                grid.ModifyRowDataAndAppendRow(rowIndexTmp, data);
                            // The snapshot is taken after the write, and the old value passed
                            // below is 0. BillCalc therefore treats the quantity as going from 0
                            // to its new value: for example, 0 to 5 for an InputQty of 5.
                            IHashObject previousData1 = data.Clone();

                            Column qtyColumn = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                            // If rowIndexTmp is still 0, the record went into the selected row, so
                            // that index is used for the recalculation.
                            int theRow = rowIndexTmp;
                            if (theRow == 0)
                                theRow = grid.SelectedRowIndex;
                            // Quantity-driven columns are recalculated first. Then the form
                            // formulas run for the same row, first with the last argument false
                            // and then with it true.
                            BillCalc.GridQtyColumnChange(
                            qtyColumn,new ColumnChangeEventArgs(data, theRow, qtyColumn, data.GetValue<double>(qtyColumn.DataField), 0),
                            theRow, true, previousData1);
                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, theRow, false);

                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, theRow, true);
                            // For a new row from a serial scan with system setting 151, or a
                            // barcode scan with system setting 129, focus goes to the next empty
                            // row instead of the next column.
                            if ((pType.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (pType.isScan && GlobalStaticParams.CheckSysCon(129)))
                            {
                                needFocusNextColumn = false;
                                needFocusNextRow = true;
                            }
                        }
                        // The grid is asked again for an empty row only after all records are
                        // written, so that row is the one below everything just added.
                        if (needFocusNextRow)
                            grid.SelectedRowIndex = grid.GetNextEmptyRow();
                        // The serial-number view is refreshed once per call, after all the serials
                        // added above.
                        RefreshSerialNoGrid(grid);
                        // The next editable column is found from the column that currently has
                        // focus. If there is none, focus stays where it is.
                        if (needFocusNextColumn)
                        {
                            Column nextEditColumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                            if(nextEditColumn != null)
                                nextEditColumn.Focus();
                        }
                    }

                    /// <summary>
                    /// 设置货位
                    /// </summary>
                    /// <param name="records"></param>
                    protected override void SetPosition(List<BaseInfo> records)
                    {
                        // Writes storage positions into the selected row. One record sets that
                        // row's position. Several records spread the row over positions: existing
                        // rows with the same item and position are updated, the first unmatched
                        // position reuses the selected row, and each further one inserts a copy
                        // below it. With no selected row there is nothing to split, so nothing
                        // changes.
                        if (grid.SelectedRowData == null)
                            return;

                        // A working copy of the selected row. In the multi-record case, every
                        // inserted row is cloned from this copy, so it carries the row's values
                        // from before this call.
                        IHashObject rowData = grid.SelectedRowData.Clone();
                        // The insertion point moves down by one after each inserted row, so new
                        // rows appear in the order the positions were picked.
                        int insertRow = grid.SelectedRowIndex;
                        int originRow = grid.SelectedRowIndex;
                        // Becomes true once the selected row has been given a position, either by
                        // matching one of the records or by being reused. After that, unmatched
                        // positions insert new rows.
                        bool isFirst = false;

                        if (records.Count <= 1)
                        {
                            // With one record, its id, code and full name become the selected
                            // row's position.
                            rowData["position"] = records[0].TypeId;
                            rowData["psusercode"] = records[0].UserCode;
                            rowData["psfullname"] = records[0].FullName;

                            // The snapshot already includes the new position but not the new
                            // quantity, so BillCalc sees only the quantity change.
                            IHashObject previousData = rowData.Clone();
                            // A quantity within 0.00001 of zero counts as not supplied. The row
                            // then keeps its base quantity, and the form formulas are not rerun
                            // below.
                            if(Math.Abs((records[0] as Ptype).Qty) > 0.00001)
                                 rowData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = (records[0] as Ptype).Qty;
                            grid.ModifySelectedRowData(rowData);

                            Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName);
                            // Here the row index argument is -1, while the multi-record branch
                            // passes the actual row index.
                            BillCalc.GridBaseQtyColumnChange(
                                column, new ColumnChangeEventArgs(rowData, grid.SelectedRowIndex, column, rowData.GetValue<double>(column.DataField), 0),
                                -1, true, previousData);

                            if (Math.Abs((records[0] as Ptype).Qty) > 0.00001)
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, grid.SelectedRowIndex, false);

                            // After the single-position update, focus moves to the next editable
                            // column after the focused one, if there is one.
                            Column nextEditColumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                            if (nextEditColumn != null)
                                nextEditColumn.Focus();
                        }
                        else
                        {
                            // The selected row's identity (product, warehouse, batch, production
                            // date and four user-defined fields) is the key for finding rows that
                            // already hold the same item.
                            TBillPositionInfo catchRowInfo = new TBillPositionInfo();
                            catchRowInfo.PtypeId = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PtypeID].szDataBaseName, "");
                            catchRowInfo.KtypeId = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.KtypeID].szDataBaseName, "");
                            // A row with no warehouse of its own is compared as if it had the
                            // header warehouse. The same fallback is applied to each grid row
                            // below, so both sides use the same rule.
                            if(string.IsNullOrEmpty(catchRowInfo.KtypeId))
                                catchRowInfo.KtypeId = form.edtKType.Value.ToString();
                            catchRowInfo.BlockNo = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName, "");
                            catchRowInfo.ProDate = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ProDate].szDataBaseName, "");
                            catchRowInfo.UserDefined01 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UserDefined01].szDataBaseName, "");
                            catchRowInfo.UserDefined02 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UserDefined02].szDataBaseName, "");
                            catchRowInfo.UserDefined03 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UserDefined03].szDataBaseName, "");
                            catchRowInfo.UserDefined04 = rowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UserDefined04].szDataBaseName, "");

                            // For example, take a selected row at index 3 and picked positions A
                            // and B, with no grid rows on either. A goes into row 3 and sets
                            // isFirst. B is cloned from the snapshot, inserted at 3, recalculated
                            // at row 4, and insertRow becomes 4.
                            for (int i = 0; i < records.Count; i++)
                            {
                                bool hasPosition = false;
                                // Each record gets its own clone of the original snapshot, so one
                                // inserted row cannot change another.
                                IHashObject newRowData = rowData.Clone();
                                newRowData["dlyorder"] = 0;

                                // Every grid row is scanned, and only the first row with the same
                                // key and this position is updated, because of the break below.
                                for (int j = 0; j <= grid.RecordCount - 1; j++)
                                {
                                    IHashObject rowDataTmp = grid.GetRowData(j);
                                    // Rows with no data are skipped so they cannot match.
                                    if (rowDataTmp == null)
                                        continue;

                                    string ptypeid = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.PtypeID].szDataBaseName, "");
                                    string ktypeid = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.KtypeID].szDataBaseName, "");
                                    if (string.IsNullOrEmpty(ktypeid))
                                        ktypeid = form.edtKType.Value.ToString();
                                    string blockno = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName, "");
                                    string prodate = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ProDate].szDataBaseName, "");
                                    string userDefined01 = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UserDefined01].szDataBaseName, "");
                                    string userDefined02 = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UserDefined02].szDataBaseName, "");
                                    string userDefined03 = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UserDefined03].szDataBaseName, "");
                                    string userDefined04 = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.UserDefined04].szDataBaseName, "");
                                    string positiongTmp = rowDataTmp.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Position].szDataBaseName, "");

                                    // Every key field must be equal, as an exact ordinal string
                                    // comparison, and the row must already hold this record's
                                    // position.
                                    if (catchRowInfo.PtypeId.Equals(ptypeid) &&
                                        catchRowInfo.KtypeId.Equals(ktypeid) &&
                                        catchRowInfo.BlockNo.Equals(blockno) &&
                                        catchRowInfo.ProDate.Equals(prodate) &&
                                        catchRowInfo.UserDefined01.Equals(userDefined01) &&
                                        catchRowInfo.UserDefined02.Equals(userDefined02) &&
                                        catchRowInfo.UserDefined03.Equals(userDefined03) &&
                                        catchRowInfo.UserDefined04.Equals(userDefined04) &&
                                        records[i].TypeId.Equals(positiongTmp))
                                    {
                                        // The snapshot is taken before the base quantity is
                                        // replaced, so BillCalc sees the old and new amounts.
                                        IHashObject previousData = rowDataTmp.Clone();
                                        // As in the single case, a near-zero picked quantity
                                        // leaves the matched row's base quantity and formulas
                                        // unchanged.
                                        if(Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                            rowDataTmp[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = (records[i] as Ptype).Qty;
                                        grid.ModifyRowData(j, rowDataTmp, true);

                                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName);
                                        BillCalc.GridBaseQtyColumnChange(
                                        column, new ColumnChangeEventArgs(rowDataTmp, j, column, rowDataTmp.GetValue<double>(column.DataField), 0),
                                        j, true, previousData);

                                        if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, j, false);

                                        hasPosition = true;
                                        // If the matching row is the selected row itself, it
                                        // counts as used. Later unmatched positions then insert
                                        // new rows instead of overwriting it.
                                        if (j == originRow)
                                            isFirst = true;
                                        break;
                                    }
                                }

                                if (!hasPosition)
                                {
                                    // The first position with no matching row is written into the
                                    // selected row instead of adding a row.
                                    if (!isFirst)
                                    {
                                        // The grid's current data for the selected row is read
                                        // here, not the earlier snapshot. Any quantity update made
                                        // in this call is therefore kept, and only the position
                                        // and quantity are replaced.
                                        IHashObject yuanQuData = grid.GetRowData(originRow);
                                        yuanQuData["psusercode"] = records[i].UserCode;
                                        yuanQuData["psfullname"] = records[i].FullName;
                                        yuanQuData[FBills.BillMainFields[TBillColumnNumField.Position].szDataBaseName] = records[i].TypeId;
                                        // Taken after the position is set but before the quantity,
                                        // so the calculation compares quantities only.
                                        IHashObject previousData = yuanQuData.Clone();

                                        if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                            yuanQuData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = (records[i] as Ptype).Qty;
                                        grid.ModifyRowData(originRow, yuanQuData, true);

                                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName);
                                        BillCalc.GridBaseQtyColumnChange(
                                        column, new ColumnChangeEventArgs(yuanQuData, originRow, column, yuanQuData.GetValue<double>(column.DataField), 0),
                                        originRow, true, previousData);

                                        if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, originRow, false);
                                        // The selected row now holds a position, so the remaining
                                        // unmatched positions go to new rows.
                                        isFirst = true;
                                    }
                                    else
                                    {
                                        // Each extra position becomes a new row cloned from the
                                        // original snapshot. The picked quantity is used, or 0
                                        // when none is given, so the new row does not repeat the
                                        // original row's quantity.
                                        newRowData["psusercode"] = records[i].UserCode;
                                        newRowData["psfullname"] = records[i].FullName;
                                        // The clone would otherwise carry the original row's
                                        // serialguid, so it gets a new one.
                                        newRowData["serialguid"] = Guid.NewGuid().ToString();
                                        newRowData[FBills.BillMainFields[TBillColumnNumField.Position].szDataBaseName] = records[i].TypeId;
                                        if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                            newRowData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = (records[i] as Ptype).Qty;
                                        else
                                            newRowData[FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName] = 0;
                                        //强制插入
                                        grid.InsertForceRowData(insertRow, newRowData);

                                        // Unlike the other branches, this snapshot is taken after
                                        // the quantity is set. The calculation below passes 0 as
                                        // the previous value.
                                        IHashObject previousData = newRowData.Clone();
                                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BaseQty].szDataBaseName);
                                        
                                        // The inserted row is recalculated at insertRow + 1, the
                                        // index just below the insertion point.
                                        BillCalc.GridBaseQtyColumnChange(
                                        column, new ColumnChangeEventArgs(newRowData, insertRow + 1, column, newRowData.GetValue<double>(column.DataField), 0),
                                        insertRow + 1, true, previousData);
                                        if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, insertRow + 1, false);

                                        // Moves the insertion point down so the next extra
                                        // position lands after the row just added.
                                        insertRow++;
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }
    }
}
