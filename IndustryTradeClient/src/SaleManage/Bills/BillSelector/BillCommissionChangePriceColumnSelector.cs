/*
 * Fills rows of a bill grid from a list of chosen product records, one record per row.
 * SetPtypeColumn starts RecursionSetPtype, which takes the first remaining record, picks its
 * target row, passes it to SetColumnData and recurses on the shortened list until the list is
 * empty. The first record goes into the selected row, and each later record goes into the next
 * empty row after it. SetColumnData copies the product fields into the row, writes the row back
 * with a row appended and recalculates a formula column through the form's action. It also sets
 * the focus flags that are read after the last record is placed.
 */
using System.Linq;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SaleManage.Bills.BillSelector
{
    /// <summary>
    /// 调价委托添加商品
    /// </summary>
    public class BillCommissionChangePriceColumnSelector : GridColumnSelector
    {
        
        BillCommissionChangePriceForm form = new BillCommissionChangePriceForm();

        /// <summary>
        /// SetColumnData casts the form's Action to BillForm to recalculate grid formulas, so the
        /// form passed here needs that kind of action.
        /// </summary>
        public BillCommissionChangePriceColumnSelector(CMXWGrid grid,TBills fbills, BillCommissionChangePriceForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // This is cleared before any record is placed. SetColumnData sets it when a record
            // needs focus on a new row, and the check below reads it after the last record.
            this.needFocusNextRow = false;
            RecursionSetPtype(records,records.Count);
            //选择除第一行为商品行外，其余行都要单独处理，否则数据粒度错误，
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();

            RefreshSerialNoGrid(grid);
        }



        /// <summary>
        /// recordCount is the list size on the first call and never changes, while records loses
        /// one item per call; comparing the two tells the first record from later ones. The
        /// caller's list is empty when this returns.
        /// </summary>
        private void RecursionSetPtype(List<BaseInfo> records,int recordCount)
        {
            if (records.Count==0)
            {
                // This branch runs after the last record is placed. It moves focus to the next
                // editable column after the focused one, unless SetColumnData cleared the flag.
                if (this.needFocusNextColumn)
                {
                    Column col = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                    if (col != null)
                        col.Focus();
                }
            }
            else
            {
                IHashObject data = new HashObject();
                // The first record overwrites the selected row. For example, with three records
                // the call with Count 3 writes to the selected row, and the calls with Count 2 and
                // 1 each look up the next empty row.
                if(records.Count==recordCount)
                    data = this.grid.SelectedRowData;

                Ptype ptypeInfo = (Ptype)records[0];
                int index = 0;
                if(records.Count!=recordCount)
                {
                    // Each later record goes to the first row after the selected one whose ptypeid
                    // is empty, reusing that row's data object when the grid returns one.
                    index = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    data = grid.CMGetRowData(index);
                }
                if (data == null)
                    data = new HashObject();
                // Clearing drops any values already in a reused row, so fields from the new
                // product are not mixed with old ones.
                data.Clear();

                // Index 0 tells SetColumnData to write into the selected row rather than into a
                // row found by index.
                SetColumnData(data, (records.Count != recordCount) ? index : 0, ptypeInfo);

                records.Remove(ptypeInfo);

                RecursionSetPtype(records, recordCount);
            }
        }

        private void SetColumnData(IHashObject data, int index, Ptype ptypeInfo)
        {
           
            data["ptypeid"] = ptypeInfo.TypeId;
            data["pfullname"] = ptypeInfo.FullName;
            data["pusercode"] = ptypeInfo.UserCode;
            data["type"]=ptypeInfo.Type;
            data["standard"]=ptypeInfo.Standard;
            data["barcode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "barcode", ptypeInfo.TypeId);
            data["parea"]=ptypeInfo.Area;
            data["unit1"]=ptypeInfo.Unit;
            data["unitrate1"]=ptypeInfo.UnitRate1;
            data["unitrate2"]=ptypeInfo.UnitRate2;
            data["pname"] = ptypeInfo.Name;
            data["pnamepy"] = ptypeInfo.NamePy;
            data["comment1"] = ptypeInfo.Comment1;
            data["comment2"] = ptypeInfo.Comment2;
            data["comment3"]=ptypeInfo.Comment3;
            data["comment4"]=ptypeInfo.Comment4;
            data["comment5"]=ptypeInfo.Comment5;
            data["comment6"]=ptypeInfo.Comment6;
            data["comment7"]=ptypeInfo.Comment7;
            data["comment8"]=ptypeInfo.Comment8;
            data["pcostmode"] = ptypeInfo.pCostModeName;
            data["parea"] = ptypeInfo.Area;
            data["psafedaycount"] = ptypeInfo.Safedaycount;
            data["pcomment"] = ptypeInfo.Comment;
            data["punitother"] = ptypeInfo.UnitOther;
            data["billunit"] = ptypeInfo.Unit;
            data["unitfz"] = ptypeInfo.UnitFz;
            data["baseunit"] = ptypeInfo.Unit;
            data["billunitfz"] = ptypeInfo.Unit2;
            data["billunitfz2"] = ptypeInfo.Unit3;
            data["pbrandtypename"] = ptypeInfo.BrandName;
            // Each new row starts with unit 1 and discount 1 and gets its own fresh serialguid.
            data["unit"] = 1;
            data["discount"] = 1;
            data["serialguid"] = System.Guid.NewGuid().ToString();
            data["costmode"] = ptypeInfo.CostMode;
            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;

            // Batch number and production date are copied only when the product has cost mode 3
            // and also manages batch numbers.
            if (ptypeInfo.CostMode == 3)
            {
                if (ptypeInfo.ManageBlockNo == 1)
                {
                    data["blockno"] = ptypeInfo.BlockNo;
                    data["prodate"] = ptypeInfo.ProDate;
                }
            }

            if (ptypeInfo.ManageCustom1 == 1)
            {
                data["ftypeid"] =  ptypeInfo.ftypeid;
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

            data[FBills.BillMainFields[TBillColumnNumField.field40].szDataBaseName] = ptypeInfo.RetailPriceUnit1;
               
            data = FormatRowData(grid, data);
            // Index 0 modifies the selected row in place; any other index modifies that row. Both
            // calls append a row.
            if(index==0)
                this.grid.ModifySelRowDataAndAppendRow(data);
            else
                this.grid.ModifyRowDataAndAppendRow(index,data);

            // The row to recalculate is the selected row for index 0 and the given index
            // otherwise. The formula runs for the column mapped to field20.
            int ptypeIndex = index;
            if (ptypeIndex == 0)
                ptypeIndex = this.grid.SelectedRowIndex;
            (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(this.grid, this.grid.CMVchNumbers[TBillColumnNumField.field20].szDataBaseName, ptypeIndex, true);
            //需要聚焦到下一行的商品行的前一个列
           
            if ((ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || //按选出的批号数量添加多行
                (ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129)))  //初始化焦点性
            {
                this.needFocusNextColumn = false;
                this.needFocusNextRow = true;
            }
        }
    }
}
