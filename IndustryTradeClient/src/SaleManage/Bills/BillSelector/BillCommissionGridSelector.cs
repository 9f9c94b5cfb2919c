/*
 * Fills commission bill grid rows from a list of picked or scanned inventory records.
 * SetPtypeColumn passes the list to RecursionSetPtype, which handles one record per call. Each
 * record either raises the quantity of a matching row (same filtered-serial product, or same
 * product and unit when scanned) or is written into a row by SetColumnData. SetColumnData fills
 * the row and runs the quantity, block number, price and formula recalculation through BillCalc
 * and the form's action. It may also set needFocusNextRow, which SetPtypeColumn reads once the
 * recursion ends. The list passed in is emptied as its records are consumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using Carpa.Collections;
using CommonClient.Bills.BillSelector;

namespace IndustryTradeClient.SaleManage.Bills.BillSelector
{
  //存货选择器
  public class BillCommissionGridSelector : GridColumnSelector
  {
    private BillCommissionForm form = new BillCommissionForm();
    /// <summary>
    /// The form argument replaces the field's initial value; it supplies the header values (bill
    /// date, partner, stock) and its Action, which is used for pricing, block number and formula
    /// recalculation.
    /// </summary>
    public BillCommissionGridSelector(CMXWGrid grid, TBills fbills, BillCommissionForm form)
      : base(grid, fbills)
    {
      this.form = form;
    }

    /// <summary>
    /// Resets needFocusNextRow so that only this batch can request a row move, then processes every
    /// record. The original count is passed so that the recursion can tell the first record from
    /// later ones.
    /// </summary>
    protected override void SetPtypeColumn(List<BaseInfo> records)
    {
      needFocusNextRow = false;
      RecursionSetPtype(records, records.Count);
      // This flag is set only by SetColumnData under system option 151 or 129; the selection then
      // moves to the next empty row.
      if (needFocusNextRow)
        ((DataGrid)grid).SelectedRowIndex = grid.GetNextEmptyRow();

      RefreshSerialNoGrid(grid);
    }

    /// <summary>
    /// Consumes records from the front, one per call, removing each one before recursing, so the
    /// depth equals the record count. records.Count == recordCount holds only for the first record.
    /// For example, with 3 records the first call (3 == 3) targets the selected row, and the calls
    /// at counts 2 and 1 take the next empty row.
    /// </summary>
    private void RecursionSetPtype(List<BaseInfo> records, int recordCount)
    {
      // Base case: all records are placed, so focus may move to the next editable column after the
      // currently focused one.
      if (records.Count == 0)
      {
        if (needFocusNextColumn)
        {
          Column focusColumn = FindNextEditColumn((XWGrid)grid, ((DataGrid)grid).FocusedColumn.DataField);
          if (focusColumn != null)
            focusColumn.Focus();
        }
      }
      else
      {
        IHashObject gridRowData = new HashObject();
        // Only the first record may overwrite the selected row; later records start from an empty
        // object and get their row at the rowIndex step below.
        if (records.Count == recordCount)
          gridRowData = ((DataGrid)grid).SelectedRowData;

        string retDefaultKtype = "";
        Ptype ptypeInfo = (Ptype)records[0];

        // The record carries a filtered serial number, so an existing row for the same product is
        // extended instead of a row being filled.
        if (ptypeInfo.IsFitlerSN) 
        {
          int index = FindSerialNoSame("ptypeid", ptypeInfo, false);
          if (index >= 0) 
          {
            gridRowData = ((DataGrid)grid).FindRowData(index);
            // The quantity is raised only when this serial is not yet in the row. A repeated
            // serial leaves the row unchanged but still consumes the record.
            if (!FindSameSerialNo(grid, gridRowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.SerialNo].szDataBaseName), ptypeInfo.FitlerSN)) 
            {

              // The row is snapshotted before the change so that the quantity recalculation can
              // compare against the prior row.
              IHashObject oldRow = gridRowData.Clone();
              gridRowData[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = gridRowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName) + 1;
              ((DataGrid)grid).ModifyRowData(index, gridRowData, true);

              Column qtyColumn = ((DataGrid)grid).FindColumn(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName);
              double newdata = gridRowData.GetValue<double>(qtyColumn.DataField);
              // Exactly one unit was added, so the old value is the new value minus 1; for
              // example, 4 becomes 5 and the event reports 5 over 4.
              double olddata = newdata - 1;
              ColumnChangeEventArgs eventArgs = new ColumnChangeEventArgs(gridRowData, index, qtyColumn, newdata, olddata);
              BillCalc.GridQtyColumnChange(qtyColumn, eventArgs, index, true,oldRow);
              (form.Action as BillCommissionAction).SetPriceByQty(grid, index);
              (form.Action as BillCommissionAction).AutoSetBlockNo(grid, index, false);
              (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, index, false);

              AddOneSerialNo(gridRowData, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
            }

            // No row was filled, so column focus stays where it is. The record is removed before
            // recursing, and the return skips the row-filling path.
            needFocusNextColumn = false;
            records.Remove(ptypeInfo);

            RecursionSetPtype(records, recordCount);
            return;
          }
        }

        bool findempty = false;
        // Scanned records accumulate onto an existing row; cost mode 3 skips accumulation and goes
        // to the row-filling path.
        if (ptypeInfo.isScan && ptypeInfo.CostMode != 3) //扫码时优先累加
        {
          // Rows are matched by product id and default unit, so the same product in another unit
          // is not merged.
          int index = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId);
          if (index >= 0)
          {
            gridRowData = ((DataGrid)grid).FindRowData(index);
            IHashObject oldRow = gridRowData.Clone();
            // Adds one to the row quantity, e.g. 2 becomes 3. The change is then replayed as a
            // quantity edit from 2 to 3, so amounts, price by quantity, block number and formulas
            // are recalculated.
            gridRowData[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = gridRowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName) + 1;
            ((DataGrid)grid).ModifyRowData(index, gridRowData, true);

            Column numColumn = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
            double newdata = gridRowData.GetValue<double>(numColumn.DataField);
            double olddata = newdata - 1;
            ColumnChangeEventArgs eventArgs = new ColumnChangeEventArgs(gridRowData, index, numColumn, newdata, olddata);
            BillCalc.GridQtyColumnChange(numColumn, eventArgs, index, true, oldRow);
            needFocusNextColumn = false;
            (form.Action as BillCommissionAction).SetPriceByQty(grid, index);
            (form.Action as BillCommissionAction).AutoSetBlockNo(grid, index, false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, index, false);
            records.Remove(ptypeInfo);
            RecursionSetPtype(records, recordCount);
            return;
          }
          else
          {
            //不能累加时，先看当前行有没有存货若有则新增行
            if (((DataGrid)grid).SelectedRowData != null
            && ((DataGrid)grid).SelectedRowData.ContainsKey("ptypeid")
              && !string.IsNullOrEmpty(((DataGrid)grid).SelectedRowData["ptypeid"].ToString())
              )
            {
              // The selected row already holds a product, so findempty sends this scanned record
              // to the next empty row instead of overwriting it.
              findempty = true;
            }
          }
        }

        // Index 0 means the selected row, which is how SetColumnData reads it.
        int rowIndex = 0;
        // Later records, and scans that must not overwrite, search forward from the selected row
        // for the next row with an empty ptypeid.
        if (records.Count != recordCount || findempty)
        {
          rowIndex = grid.GetNextEmptyRow(((DataGrid)grid).SelectedRowIndex, "ptypeid");
          gridRowData = grid.CMGetRowData(rowIndex);
        }

        // The selected or looked-up row can be null; an empty object keeps the reads below
        // working.
        if (gridRowData == null)
          gridRowData = new HashObject();

        // The stock choice weighs the row's current stock, the product, the header stock field and
        // the product's own stock. An empty result falls back to the product's stock.
        retDefaultKtype = GetAutoDefaultKtype(gridRowData.GetValue<string>("ktypeid"), ptypeInfo.TypeId, 
          form.edtKType.Value.ToString(), ptypeInfo.KtypeId);

        if (retDefaultKtype.Equals(string.Empty))
          retDefaultKtype = ptypeInfo.KtypeId;

        // detailsign is read before Clear so the row keeps its detail flag; SetColumnData also
        // looks up a price only when this value is 0.
        int nTag = gridRowData.GetValue<int>("detailsign", 0);
        // Clearing drops every field of the previous product so that none of them carries into the
        // new row.
        gridRowData.Clear();
        if (records.Count == recordCount && !findempty)
        {
          SetColumnData(gridRowData, 0, retDefaultKtype, ptypeInfo, nTag);
        }
        else
        {
          SetColumnData(gridRowData, rowIndex, retDefaultKtype, ptypeInfo, nTag);
        }

        // Every path removes the record before recursing, so the list shrinks on each call and the
        // recursion ends.
        records.Remove(ptypeInfo);
        RecursionSetPtype(records, recordCount);
      }
    }

    /// <summary>
    /// Builds the full row for one product, writes it to the grid, then recalculates in this order:
    /// quantity, block number, price (when nTag is 0), then formulas. An index of 0 means the
    /// selected row; any other value is a row index.
    /// </summary>
    private void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo, int nTag)
    {
      data["ktypeid"] = ktypeId;
      // Stock user code and full name are looked up in the local stock base info by the chosen
      // stock id.
      data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock",
        "kusercode", ktypeId);
      data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock",
          "kfullname", ktypeId);
      data["detailsign"] = nTag;                                           //单据子表标志

      data["ptypeid"] = ptypeInfo.TypeId;                                     //存货编码
      data["pfullname"] = ptypeInfo.FullName;                                 //存货全名
      data["pusercode"] = ptypeInfo.UserCode;                                 //存货代码
      data["type"] = ptypeInfo.Type;                                          //规格
      data["standard"] = ptypeInfo.Standard;                                  //型号
      data["barcode"] = ptypeInfo.Barcode;                                    //存货条码
      data["parea"] = ptypeInfo.Area;                                         //产地
      data["unit1"] = ptypeInfo.Unit;                                         //主计量单位
      data["unitrate1"] = ptypeInfo.UnitRate1;                                //换算率
      data["unitrate2"] = ptypeInfo.UnitRate2;                                //换算率
      data["pname"] = ptypeInfo.Name;                                         //简称
      data["pnamepy"] = ptypeInfo.NamePy;                                     //助记符
      data["comment1"] = ptypeInfo.Comment1;                                  //备查项一
      data["comment2"] = ptypeInfo.Comment2;                                  //备查项二
      data["comment3"] = ptypeInfo.Comment3;                                  //备查项三
      data["comment4"] = ptypeInfo.Comment4;                                  //备查项四
      data["comment5"] = ptypeInfo.Comment5;                                  //备查项五
      data["comment6"] = ptypeInfo.Comment6;                                  //备查项六
      data["comment7"] = ptypeInfo.Comment7;                                  //备查项七
      data["comment8"] = ptypeInfo.Comment8;                                  //备查项八
      data["pcostmode"] = ptypeInfo.pCostModeName;                            //成本模式
      data["parea"] = ptypeInfo.Area;                                         //产地           
      data["psafedaycount"] = ptypeInfo.Safedaycount;                         //保质期
      data["pcomment"] = ptypeInfo.Comment;                                   //备注
      data["punitother"] = ptypeInfo.UnitOther;                               //其他单位

      data["billunit"] = ptypeInfo.DefaultUnit;     //单据录入单位:ptypeInfo.DefaultUnit
      data["unitfz"] = ptypeInfo.UnitFz;            //单位分子:ptypeInfo.UnitFz
      data["baseunit"] = ptypeInfo.Unit;            //基本计量单位:ptypeInfo.Unit
      data["billunitfz"] = ptypeInfo.Unit2;         //辅助计量单位:ptypeInfo.Unit2
      data["billunitfz2"] = ptypeInfo.Unit3;        //辅助计量单位2:ptypeInfo.Unit3
      data["pbrandtypename"] = ptypeInfo.BrandName; //品牌:ptypeInfo.BrandName

      data["unit"] = ptypeInfo.DefaultUnitId;                                 //计量单位
      data["discount"] = 1;                                                   //折扣
      // Each filled row gets a new identifier.
      data["serialguid"] = Guid.NewGuid().ToString();

      data["btypeothercode"] = ptypeInfo.BtypeOtherCode;                      //对方编码

      //保存存货管理选项
      data["manageblockno"] = ptypeInfo.ManageBlockNo;
      data["managecustom1"] = ptypeInfo.ManageCustom1;
      data["managecustom2"] = ptypeInfo.ManageCustom2;
      data["managecustom3"] = ptypeInfo.ManageCustom3;
      data["managecustom4"] = ptypeInfo.ManageCustom4;
      data["manageserialno"] = ptypeInfo.ManageSerialNo;

      // Lot number, production date and custom fields are copied only when the product manages
      // them (flag equal to 1).
      if (ptypeInfo.ManageBlockNo == 1)
      {
        data["blockno"] = ptypeInfo.BlockNo;
        data["prodate"] = ptypeInfo.ProDate;
      }

      if (ptypeInfo.ManageCustom1 == 1)
      {
        data["ftypeid"] = ptypeInfo.ftypeid;
        data["ct1fullname"] = ptypeInfo.CustomName1;
      }

      if (ptypeInfo.ManageCustom2 == 1)
      {
        data["stypeid"] = ptypeInfo.stypeid;
        data["ct2fullname"] = ptypeInfo.CustomName2;
      }

      if (ptypeInfo.ManageCustom3 == 1)
        data["c3typeid"] = ptypeInfo.CustomName3;

      if (ptypeInfo.ManageCustom4 == 1)
        data["c4typeid"] = ptypeInfo.CustomName4;

      // The product's tax rate is used only when the bill has a named, visible tax column;
      // otherwise tax is set to 0.
      if (FBills.BillMainFields[TBillColumnNumField.Tax].szDataBaseName != "" &&
        !FBills.BillMainFields[TBillColumnNumField.Tax].IsHiddenField)
        data[FBills.BillMainFields[TBillColumnNumField.Tax].szDataBaseName] = ptypeInfo.TaxRate;      //税率=存货对应税率
      else
        data[FBills.BillMainFields[TBillColumnNumField.Tax].szDataBaseName] = 0;

      // The quantity is 1 for a filtered serial (which also adds that serial to the row) or for a
      // scan outside cost mode 3; otherwise it is the quantity entered in the picker.
      double inputQty = 0;
      if (ptypeInfo.IsFitlerSN)
      {
        inputQty = 1;
        AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
      }
      else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
        inputQty = 1;
      else
        inputQty = ptypeInfo.InputQty;


      data[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = inputQty;                                                   //单据数量
      data[grid.CMVchNumbers[TBillColumnNumField.PrePrice1].szDataBaseName] = ptypeInfo.PrePrice4;                 //原币单价 = ptypeInfo.PrePrice4
      
      // Stock, custom and lot values are read back from the row just filled, so the free-field
      // lookup matches what the row holds.
      TBillFreeDomParam frparam = new TBillFreeDomParam();
      frparam.VchType = FBills.vchtype;
      frparam.ProcNames = FBills.BillFreeDomProcNames;
      frparam.BillDate = form.edtBillDate.Text;
      frparam.BtypeId = form.edtBType.Value.ToString();
      frparam.KtypeId = data.GetValue<string>("ktypeid", "");
      frparam.PtypeId = ptypeInfo.TypeId;
      frparam.Custom1 = data.GetValue<string>("ftypeid", "");
      frparam.Custom2 = data.GetValue<string>("stypeid", "");
      frparam.Custom3 = data.GetValue<string>("c3typeid", "");
      frparam.Custom4 = data.GetValue<string>("c4typeid", "");
      frparam.BlockNo = data.GetValue<string>("blockno", "");
      frparam.ProDate = data.GetValue<string>("prodate", "");
	    // Falls back to unit 1 when the row has no unit.
	    frparam.BillUnit = data.GetValue<int>("unit", 1);

      GetGridFreeDomValue(grid, data, frparam);

      // The row is formatted before being written to the grid, either to the selected row (index
      // 0) or to the given index.
      data = this.FormatRowData(grid, data);
      if (index == 0)
        grid.ModifySelRowDataAndAppendRow(data);
      else
        grid.ModifyRowDataAndAppendRow(index, data);

      IHashObject oldData = data.Clone();
      Column numcolumn = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);

      // Index 0 is resolved to the actual selected row index, because the recalculation calls need
      // a real row number.
      int tempIndex = index;
      if (tempIndex == 0)
        tempIndex = ((DataGrid)grid).SelectedRowIndex;
      // The old quantity is passed as 0 so that the whole quantity counts as the change; for
      // example, a scan reports 1 over 0.
      ColumnChangeEventArgs eventArgs = new ColumnChangeEventArgs(data, tempIndex, numcolumn,
        data.GetValue<double>(numcolumn.DataField), 0);
      BillCalc.GridQtyColumnChange(numcolumn, eventArgs, tempIndex, true, oldData);

      (form.Action as BillCommissionAction).AutoSetBlockNo(grid, tempIndex, false);

      // The price lookup runs only for rows whose detailsign was 0.
      if (nTag == 0)
      {
        TBillPtypePriceParam billPtypePriceParam = new TBillPtypePriceParam();
        billPtypePriceParam.VchType = FBills.vchtype;
        billPtypePriceParam.ProcName = FBills.BillPtypePriceProcName;
        billPtypePriceParam.BillDate = form.edtBillDate.Text;
        billPtypePriceParam.BtypeId = form.edtBType.Value.ToString();
        billPtypePriceParam.KtypeId = data.GetValue<string>("ktypeid", "");
        billPtypePriceParam.PtypeId = ptypeInfo.TypeId;
        billPtypePriceParam.Custom1 = data.GetValue<string>("ftypeid", "");
        billPtypePriceParam.Custom2 = data.GetValue<string>("stypeid", "");
        billPtypePriceParam.Custom3 = data.GetValue<string>("c3typeid", "");
        billPtypePriceParam.Custom4 = data.GetValue<string>("c4typeid", "");
        billPtypePriceParam.BlockNo = data.GetValue<string>("blockno", "");
        billPtypePriceParam.ProDate = data.GetValue<string>("prodate", "");
        billPtypePriceParam.Discount = 1;
        billPtypePriceParam.TaxRate = data.GetValue<double>("tax", 0);
        billPtypePriceParam.Qty = inputQty;
        billPtypePriceParam.BillUnit = data.GetValue<int>("unit", 1);
        // The lookup uses the same keys as the free-field parameters, plus discount 1, the row's
        // tax and the quantity chosen above.
        TBillPtypePriceInfo retPrice = GetBillPtypePrice(FBills, billPtypePriceParam);

        data[grid.CMVchNumbers[TBillColumnNumField.Discount].szDataBaseName] = retPrice.Discount;                      //折扣

        if (!grid.CMVchNumbers[TBillColumnNumField.Tax].IsHiddenField)
          data[grid.CMVchNumbers[TBillColumnNumField.Tax].szDataBaseName] = retPrice.TaxRate;                         //税率

        // The hidden commission rate field is set to 1 only when the price came from quantity or
        // partner pricing and the bill defines that field.
        if (retPrice.IsFromQtyOrBtype && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.CommisionRateHide].szDataBaseName))
          data[grid.CMVchNumbers[TBillColumnNumField.CommisionRateHide].szDataBaseName] = 1;                                //佣金比例

        string priceField;
        // The price goes to the tax-inclusive or the plain price column according to the returned
        // flag, and the matching recalculation runs below.
        if (retPrice.IsTaxPrice)
          priceField = grid.CMVchNumbers[TBillColumnNumField.PriceTax].szDataBaseName;
        else
          priceField = grid.CMVchNumbers[TBillColumnNumField.Price].szDataBaseName;

        // The row is cloned before the price is written, so the event carries the previous price
        // as its old value.
        oldData = data.Clone();
        Column priceColumn = ((DataGrid)grid).FindColumn(priceField);

        eventArgs = new ColumnChangeEventArgs(data, tempIndex, priceColumn, retPrice.Price,
          oldData.GetValue<double>(priceField));
        data[priceField] = retPrice.Price;

        if (retPrice.IsTaxPrice)
          BillCalc.GridTaxPriceColumnChange(priceColumn, eventArgs, tempIndex, true, oldData);
        else
          BillCalc.GridPriceColumnChange(priceColumn, eventArgs, tempIndex, true, oldData);
      }

      (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, tempIndex, false);
      (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, tempIndex, true);

      // && binds tighter than ||, so this holds for a filtered serial with system option 151 on,
      // or a scan with option 129 on. Focus then does not move to the next column, and
      // SetPtypeColumn moves the selection to the next empty row instead.
      if (ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151) ||  ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129))
      {
        needFocusNextColumn = false;
        needFocusNextRow = true;
      }
    }
  }
}
