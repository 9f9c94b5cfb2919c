/*
 * Fills the detail grid of a stock-in bill from records picked in a selector. SetPtypeColumn turns
 * chosen products into rows, and SetPosition spreads a row across chosen storage positions. Both
 * methods work on the inherited grid and FBills and write row data as hash objects. After each
 * change they pass the quantity or base-quantity column to BillCalc and to the form's
 * CalcGridColumnFormula so that dependent values are recomputed. Serial-number or scan input for a
 * product that already has a row adds 1 to that row's quantity; other picks fill the selected row
 * or the next empty row with a fresh copy of the product's fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillSelector;
using IndustryTradeClient.StockManage.Bills;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// 工具选择器的类
    /// StockInQty,Qty数量参考BillGridSelector类进行处理
    /// </summary>
    public class BillFactStockInLibGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Form whose header editors edtKType, edtBillDate and edtBType supply row defaults, and
        /// whose Action is cast to BillForm to rerun column formulas. The constructor replaces this
        /// initial instance with the caller's form.
        /// </summary>
        BillFactStockInLibForm form = new BillFactStockInLibForm();

        /// <summary>
        /// The grid and bill definition go to the base selector, which exposes them as grid and
        /// FBills. The form is kept only for header values and formula recalculation.
        /// </summary>
        public BillFactStockInLibGridSelector(CMXWGrid grid, ClientCommonLibrary.Bills.Common.TBills fbills, BillFactStockInLibForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// Receives the chosen products and casts each record to Ptype. Each one becomes either a
        /// quantity increment on an existing row or a newly filled row. The first record writes
        /// into the selected row unless it is a scan that must be appended; later records go to the
        /// next empty row after the selection. Focus handling is decided once, after the loop, from
        /// needFocusNextRow and needFocusNextColumn.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Cleared on each call; only the auto-continue system conditions at the end of the
            // loop set it again.
            needFocusNextRow = false;
            // Starts as the selected row so that the first non-appended record writes into it. It
            // is reassigned for each record to a matched row or an empty row.
            IHashObject index = grid.SelectedRowData;
            string autoKtype = "";
            for (int i = 0; i < records.Count; i++)
            {
                Ptype ptype = records[i] as Ptype;

                //序列号过滤
                if (ptype.IsFitlerSN)
                {                    
                    // For serial-number input, looks for a row of the same product that can take
                    // another serial. A match grows that row instead of adding a new one.
                    int findIndex = FindSerialNoSame("ptypeid", ptype, true);
                    //如果有相同的就只累加，没有重复的才进行添加
                    if (findIndex >= 0)
                    {
                        index = grid.FindRowData(findIndex);
                        // If the serial already appears in that row's serial column, it is not
                        // added again and the record is skipped with no change.
                        if (!FindSameSerialNo(grid, index.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.snusercode].szDataBaseName), ptype.FitlerSN))
                        {

                            // Snapshot taken before the increment; GridQtyColumnChange receives it
                            // so that it can subtract the old line values.
                            IHashObject oldrow = index.Clone();  
                            
                            //目前第一列自动弹出的都是1；所以直接累加,如果增加了第三组key，那么可能需要做调整了
                            index[grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName] = index.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName) + 1;
                            grid.ModifyRowData(findIndex, index, true);
                            Galbenia.Windows.Controls.Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName);
                            double newValue = index.GetValue<double>(column.DataField);
                            // The old value is rebuilt from the new one. For example, a row at 3
                            // becomes 4, and the change is reported as 3 to 4.
                            double oldValue = newValue - 1; //增加序列号新的单据数量就是新改变的值了
                            ColumnChangeEventArgs args = new ColumnChangeEventArgs(index, findIndex, column, newValue, oldValue);
                            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridQtyColumnChange(column, args, findIndex, true, oldrow); //需要通过原来的数量进行反相减
                            //开始-
                            //单数量 -单价 = 进项-售价 = 销退-折扣价 = 单折扣 = 大写，在没有改变前已经设置过得改变值也应该重算一次
                            //销售出库如果首单号也是只需要把单价系数重算一次，目前不支持销售出库的序列号操作，所以先不处理
                            (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, findIndex);                           
                            //结束-
                            //添加输入的序列号
                            AddOneSerialNo(index, ptype.FitlerSN, ptype.FitlerSNComment);
                        }
                        // The matched row stays where it is, so column focus is not advanced, and
                        // continue skips building a new row for this record.
                        needFocusNextColumn = false;                       
                        continue;
                    }
                }

                #region 扫描选择

                // Set when a scanned product has no matching row but the selected row already
                // holds a product. The new row must then go to the next empty row instead of
                // overwriting the selected one.
                bool isAppend = false;
                //扫描认为是追加，沟通后认为都是复制，不复制不合理
                if (ptype.isScan && ptype.CostMode != 3)
                {
                    // Scanned items outside cost mode 3 merge into a row with the same product and
                    // default unit. That row gets 1 added the same way as in the serial branch,
                    // but no serial is recorded.
                    int findIndex = FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);
                    //如果有相同的就只累加，没有重复的才进行添加
                    if (findIndex >= 0)
                    {
                        index = grid.FindRowData(findIndex);
                        IHashObject oldrow = index.Clone();  
                        //目前第一列自动弹出的都是1；所以直接累加,如果增加了第三组key，那么可能需要做调整了
                        index[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = index.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName) + 1;
                        grid.ModifyRowData(findIndex, index, true);
                        Galbenia.Windows.Controls.Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName);
                        double newValue = index.GetValue<double>(column.DataField);
                        double oldValue = newValue - 1; //增加序列号新的单据数量就是新改变的值了
                        ColumnChangeEventArgs args = new ColumnChangeEventArgs(index, findIndex, column, newValue, oldValue);
                        ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridQtyColumnChange(column, args, findIndex, true, oldrow); //需要通过原来的数量进行反相减
                        //开始-
                        //单数量 -单价 = 进项-售价 = 销退-折扣价 = 单折扣 = 大写，在没有改变前已经设置过得改变值也应该重算一次
                        //销售出库如果首单号也是只需要把单价系数重算一次，目前不支持销售出库的序列号操作，所以先不处理
                        (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, findIndex);                     
                        //结束-
                        needFocusNextColumn = false;
                        continue;
                    }
                    else//没有相同的就添加一个复制行放到最下面
                    {
                        //下边两个判断是模拟复制行
                        if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") &&
                            !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                        {
                            // The selected row counts as occupied only when its ptypeid is present
                            // and not empty; an empty selected row is filled in place.
                            isAppend = true;
                        }

                    }
                }
                #endregion

                // A value of 0 stands for the selected row. It is replaced by the next empty row
                // after the selection for every record after the first and for appended scans.
                int appendRowIndex = 0;
                if (i > 0 || isAppend) //批量选择时候第一行直接插入，不需要寻找下一行
                {
                    appendRowIndex = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    index = grid.CMGetRowData(appendRowIndex);
                }

                // A target index with no row data gets a fresh hash object.
                if (index == null) index = new HashObject();

                // The row's previous ktypeid is read here, before Clear wipes it. It is passed
                // together with the product id, the header warehouse and the product's warehouse,
                // and an empty result falls back to the product's ktypeid.
                autoKtype = GetAutoDefaultKtype(index.GetValue<string>("ktypeid"), ptype.TypeId, this.form.edtKType.Value.ToString(), ptype.KtypeId);
                if (autoKtype.Equals(string.Empty)) autoKtype = ptype.KtypeId;


                IHashObject ktypeinfo = GetKtypeInfo(autoKtype);

                // After Clear, every field below comes only from the product, the warehouse info
                // and the free-item lookup, never from the row's old content.
                index.Clear();

                // When no warehouse info is found, no warehouse fields are set and manageposition
                // later reads as 0, so the position fields are left out.
                if (ktypeinfo != null)
                {
                    //从基础信息获取
                    index["ktypeid"] = autoKtype;
                    index["kusercode"] = ktypeinfo.GetValue<string>("usercode");
                    index["kfullname"] = ktypeinfo.GetValue<string>("fullname");
                    index["manageposition"] = ktypeinfo.GetValue<int>("manageposition");
                }

                //tPSType
                if (index.GetValue<int>("manageposition", 0) == 1)
                {
                    // Position fields are copied from the product only for warehouses whose
                    // manageposition is 1.
                    index["position"] = ptype.PSTypeID;
                    index["psusercode"] = ptype.PSUserCode;
                    index["psfullname"] = ptype.PSFullName;
                }

                //这三组字段是不受关联的
                index["ptypeid"] = ptype.TypeId;
                index["pfullname"] = ptype.FullName;
                index["pusercode"] = ptype.UserCode;
                index["type"] = ptype.Type;
                index["standard"] = ptype.Standard;
                index["barcode"] = ptype.Barcode;
                index["area"] = ptype.Area;
                index["unit1"] = ptype.Unit;
                index["unitrate1"] = ptype.UnitRate1;
                index["unitrate2"] = ptype.UnitRate2;
                index["pname"] = ptype.Name;
                index["pnamepy"] = ptype.NamePy;
                index["comment1"] = ptype.Comment1;
                index["comment2"] = ptype.Comment2;
                index["comment3"] = ptype.Comment3;
                index["comment4"] = ptype.Comment4;
                index["comment5"] = ptype.Comment5;
                index["comment6"] = ptype.Comment6;
                index["comment7"] = ptype.Comment7;
                index["comment8"] = ptype.Comment8;
                index["pcostmode"] = ptype.pCostModeName;
                index["parea"] = ptype.Area;
                index["psafedaycount"] = ptype.Safedaycount;
                index["pcomment"] = ptype.Comment;
                index["punitother"] = ptype.UnitOther;
                index["billunit"] = ptype.DefaultUnit;
                index["unitfz"] = ptype.UnitFz;
                index["baseunit"] = ptype.Unit;
                index["billunitfz"] = ptype.Unit2;
                index["billunitfz2"] = ptype.Unit3;
                index["pbrandtypename"] = ptype.BrandName;
                index["unit"] = ptype.DefaultUnitId; //默认单位1和hashmap的对应
                index["discount"] = 1; //默认折扣1
                // Every newly built row gets its own serialguid.
                index["serialguid"] = Guid.NewGuid().ToString();
                index["btypeothercode"] = ptype.BtypeOtherCode;
                index["manageblockno"] = ptype.ManageBlockNo;
                index["managecustom1"] = ptype.ManageCustom1;
                index["managecustom2"] = ptype.ManageCustom2;
                index["managecustom3"] = ptype.ManageCustom3;
                index["managecustom4"] = ptype.ManageCustom4;
                index["manageserialno"] = ptype.ManageSerialNo;

                // The prodate key is always present. It holds the product's date only when
                // ManageBlockNo is 1, and the free-item parameters below read it from here.
                index["prodate"] = "";

                if (ptype.ManageBlockNo == 1)
                {
                    index["blockno"] = ptype.BlockNo;
                    index["prodate"] = ptype.ProDate;
                }

                //自定义文档如果有缺省自动带出
                if (ptype.ManageCustom1 == 1)
                {
                    // Custom document defaults are copied only for the custom fields the product
                    // manages. Custom 3 and 4 store the product's CustomName3 and CustomName4
                    // under their type id keys.
                    index["ftypeid"] = ptype.ftypeid;
                    index["ct1fullname"] = ptype.CustomName1;
                }

                if (ptype.ManageCustom2 == 1)
                {
                    index["stypeid"] = ptype.stypeid;
                    index["ct2fullname"] = ptype.CustomName2;
                }

                if (ptype.ManageCustom3 == 1)
                    index["c3typeid"] = ptype.CustomName3;

                if (ptype.ManageCustom4 == 1)
                    index["c4typeid"] = ptype.CustomName4;

                //根据是否序列号管理赋值数量
                if (ptype.IsFitlerSN)
                {
                    //序资选择后数量默认是1
                    index[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 1;
                    //添加输入的序列号
                    AddOneSerialNo(index, ptype.FitlerSN, ptype.FitlerSNComment);
                }
                else if (ptype.isScan && ptype.CostMode != 3) //扫描的时候数量就是1
                    index[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 1;
                else
                    index[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = ptype.InputQty;

                // At this point the quantity is already set: 1 plus the recorded serial for a
                // serial pick, 1 for a scan outside cost mode 3, and the product's InputQty
                // otherwise. These parameters carry the bill type, procedure names, bill date, the
                // edtBType value and the row's own keys to the free-item lookup.
                TBillFreeDomParam param = new ClientCommonLibrary.Bills.Common.TBillFreeDomParam();
                param.VchType = FBills.vchtype;
                param.ProcNames = FBills.BillFreeDomProcNames;
                param.BillDate = this.form.edtBillDate.Text;
                param.BtypeId = this.form.edtBType.Value.ToString();
                param.KtypeId = index.GetValue<string>("ktypeid", "");
                param.PtypeId = ptype.TypeId;
                param.Custom1 = index.GetValue<string>("ftypeid", "");
                param.Custom2 = index.GetValue<string>("stypeid", "");
                param.Custom3 = index.GetValue<string>("c3typeid", "");
                param.Custom4 = index.GetValue<string>("c4typeid", "");
                param.BlockNo = index.GetValue<string>("blockno", "");
                param.ProDate = index.GetValue<string>("prodate", "");
                // A missing unit is sent as 1.
                param.BillUnit = index.GetValue<int>("unit", 1);
                // Writes the looked-up free-item values into the row before it is formatted and
                // stored.
                GetGridFreeDomValue(grid, index, param);

                // The row returned by formatting is the one that is written to the grid and then
                // recalculated.
                index = FormatRowData(grid, index);

                // The first non-appended record writes the selected row; every other record writes
                // the empty row chosen above.
                if (i == 0 && !isAppend)
                    grid.ModifySelRowDataAndAppendRow(index);
                else
                    grid.ModifyRowDataAndAppendRow(appendRowIndex, index);

                // Snapshot after writing, used as the old-row input for the quantity
                // recalculation.
                IHashObject oldrowdata = index.Clone();

                Galbenia.Windows.Controls.Column stockqtycolumn = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName);

                // An appendRowIndex of 0 is read as "use the selected row", so an empty row found
                // at index 0 is also recalculated through the selected index.
                int selectedindex = appendRowIndex;
                if (selectedindex == 0)
                    selectedindex = grid.SelectedRowIndex;

                // Passing an old value of 0 makes the whole quantity count as new. For example, an
                // InputQty of 5 is reported as a change from 0 to 5.
                ColumnChangeEventArgs agrs = new ColumnChangeEventArgs(index, selectedindex, stockqtycolumn, index.GetValue<double>(stockqtycolumn.DataField), 0);
                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridQtyColumnChange(stockqtycolumn, agrs, selectedindex, true, oldrowdata);
                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, selectedindex);

                //考虑自由项设置的缺省最终价格公式的影响
                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, selectedindex, true); //缺省公式

                //如果是系统需要，自动循环添加
                if ((ptype.IsFitlerSN && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(151)) ||
                    (ptype.isScan && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(129)))
                {
                    // Reached when system condition 151 is on for serial picks or 129 is on for
                    // scans. The selection then moves to the next empty row after the loop, and
                    // the focused column stays put so that input can continue.
                    needFocusNextColumn = false; // 继续添加单据行，就不要滚动到后面的列
                    this.needFocusNextRow = true;
                }
            }

            // Moving to the next empty row takes priority over column focus. The serial-number
            // list is refreshed in every case.
            if (needFocusNextRow)//第一优先级--自动下翻
                grid.SelectedRowIndex = grid.GetNextEmptyRow();


            //刷新序列号列表
            RefreshSerialNoGrid(grid);

            // Focus moves to the next editable column after the focused one, if there is one. Any
            // merge earlier in the loop clears needFocusNextColumn, so focus stays on the current
            // column.
            if (needFocusNextColumn)//第二优先级
            {
                Galbenia.Windows.Controls.Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null)
                    column.Focus();
            }
        }


        /// <summary>
        /// Applies chosen storage positions to the selected row. A single record is written into
        /// that row directly. Several records split the row's product line by position, matching
        /// rows on product, warehouse, block number, production date, user-defined fields 1 to 4
        /// and posquerypsid. Nothing happens when no row is selected.
        /// </summary>
        protected override void SetPosition(List<BaseInfo> records)
        {
            if (grid.SelectedRowData == null) return;

            // Working copy of the selected row. In the multi-record branch it is also the template
            // cloned for every inserted row, so inserted rows keep the selected row's original
            // fields.
            IHashObject rowdata = grid.SelectedRowData.Clone();
            // appendindex moves down after each insert so that later positions land below earlier
            // ones, while selindex stays on the original row.
            int appendindex = grid.SelectedRowIndex;
            int selindex = grid.SelectedRowIndex;
            // Set once the selected row has been given a position; after that, unmatched records
            // are inserted instead of overwriting it.
            bool isfitstcopyed = false;
            if (records.Count <= 1)
            {
                // Single record: the position id, code and name are written into the copy.
                rowdata["position"] = records[0].TypeId;
                rowdata["psusercode"] = records[0].UserCode;
                rowdata["psfullname"] = records[0].FullName;

                IHashObject oldrow = rowdata.Clone();

                // A quantity counts only when its absolute value exceeds 0.00001. Otherwise the
                // row keeps its base quantity, and the formula rerun below is skipped as well.
                if (Math.Abs((records[0] as Ptype).Qty) > 0.00001)
                    rowdata[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = (records[0] as Ptype).Qty;

                grid.ModifySelectedRowData(rowdata);
                Galbenia.Windows.Controls.Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName);
                ColumnChangeEventArgs args = new ColumnChangeEventArgs(rowdata, grid.SelectedRowIndex, column, rowdata.GetValue<double>(column.DataField), 0);
                // Base-quantity recalculation for the single-record case passes -1 as the row
                // argument, while the multi-record paths pass the actual row number.
                ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, args, -1, true, oldrow);

                if (Math.Abs((records[0] as Ptype).Qty) > 0.00001)
                    (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, grid.SelectedRowIndex);


                // Focus then moves on to the next editable column.
                Galbenia.Windows.Controls.Column bcolumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (bcolumn != null) bcolumn.Focus();
            }
            else
            {
                // Builds the key of the selected row. A missing warehouse falls back to the header
                // warehouse, the same fallback applied to each grid row below, so the two sides
                // compare alike.
                ClientCommonLibrary.Bills.Common.TBillPositionInfo linfo = new ClientCommonLibrary.Bills.Common.TBillPositionInfo();
                linfo.PtypeId = rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName, "");
                linfo.KtypeId = rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "");
                if (string.IsNullOrEmpty(linfo.KtypeId)) linfo.KtypeId = this.form.edtKType.Value.ToString();
                linfo.BlockNo = rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName, "");
                linfo.ProDate = rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName, "");
                linfo.UserDefined01 = rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.userdefined01].szDataBaseName, "");
                linfo.UserDefined02 = rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.userdefined02].szDataBaseName, "");
                linfo.UserDefined03 = rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.userdefined03].szDataBaseName, "");
                linfo.UserDefined04 = rowdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.userdefined04].szDataBaseName, "");

                for (int linfoIndex = 0; linfoIndex < records.Count; linfoIndex++)
                {
                    // For each record, a fresh clone of the selected row's original data, with
                    // dlyorder reset to 0, is ready in case a new row has to be inserted.
                    bool isfind = false;
                    IHashObject index = rowdata.Clone();
                    index["dlyorder"] = 0;
                    int i = 0;

                    // Scans every grid row in order, skipping null rows, for the first row whose
                    // key equals the selected row's key and whose posquerypsid equals this
                    // record's position id.
                    while (i <= grid.RecordCount - 1)
                    {
                        IHashObject row = grid.GetRowData(i);
                        if (row == null)
                        {
                            i++;
                            continue;
                        }
                        string ptypeid = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName, "");
                        string ktypeid = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "");
                        if (string.IsNullOrEmpty(ktypeid)) ktypeid = this.form.edtKType.Value.ToString();
                        string blockno = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName, "");
                        string prodate = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName, "");
                        string userdefined01 = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.userdefined01].szDataBaseName, "");
                        string userdefined02 = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.userdefined02].szDataBaseName, "");
                        string userdefined03 = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.userdefined03].szDataBaseName, "");
                        string userdefined04 = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.userdefined04].szDataBaseName, "");
                        string posquerypsid = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.posquerypsid].szDataBaseName, "");

                        // Empty production dates are normalised to "" on both sides before the
                        // comparison.
                        if (string.IsNullOrEmpty(prodate)) prodate = "";
                        if (string.IsNullOrEmpty(linfo.ProDate)) linfo.ProDate = "";

                        if (linfo.PtypeId.Equals(ptypeid) && linfo.KtypeId.Equals(ktypeid) &&
                            linfo.BlockNo.Equals(blockno) && linfo.ProDate.Equals(prodate) &&
                            linfo.UserDefined01.Equals(userdefined01) && linfo.UserDefined02.Equals(userdefined02) &&
                            linfo.UserDefined03.Equals(userdefined03) && linfo.UserDefined04.Equals(userdefined04) &&
                            records[linfoIndex].TypeId.Equals(posquerypsid))
                        {
                            // For a matched row: take a snapshot, apply the quantity if one is
                            // given, write the row back, then recalculate from base quantity at
                            // index i.
                            IHashObject oldrowdata = row.Clone();

                            if (Math.Abs((records[linfoIndex] as Ptype).Qty) > 0.00001)
                                row[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = (records[linfoIndex] as Ptype).Qty;

                            grid.ModifyRowData(i, row, true);
                            Galbenia.Windows.Controls.Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName);
                            ColumnChangeEventArgs args = new ColumnChangeEventArgs(row, i, column, row.GetValue<double>(column.DataField), 0);
                            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, args, i, true, oldrowdata);

                            if (Math.Abs((records[linfoIndex] as Ptype).Qty) > 0.00001)
                                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, i);

                            isfind = true;
                            // A match on the selected row means that row already carries a
                            // position, so it must not be reused for a later unmatched record.
                            if (i == selindex)
                                isfitstcopyed = true;
                            break;
                        }
                        i++;
                    }
                    if (!isfind)
                    {
                        if (!isfitstcopyed)
                        {
                            // The first unmatched record takes over the selected row itself, read
                            // fresh from the grid, and stores the position id in posquerypsid.
                            IHashObject irow = grid.GetRowData(selindex);
                            irow["psusercode"] = records[linfoIndex].UserCode;
                            irow["psfullname"] = records[linfoIndex].FullName;
                            irow[FBills.BillMainFields[TBillColumnNumField.posquerypsid].szDataBaseName] = records[linfoIndex].TypeId;

                            IHashObject oldrowdata = irow.Clone();

                            if (Math.Abs((records[linfoIndex] as Ptype).Qty) > 0.00001)
                                irow[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = (records[linfoIndex] as Ptype).Qty;

                            grid.ModifyRowData(selindex, irow, true);
                            Galbenia.Windows.Controls.Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName);
                            ColumnChangeEventArgs args = new ColumnChangeEventArgs(irow, selindex, column, irow.GetValue<double>(column.DataField), 0);
                            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, args, selindex, true, oldrowdata);

                            if (Math.Abs((records[linfoIndex] as Ptype).Qty) > 0.00001)
                                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, selindex);
                            isfitstcopyed = true;
                        }
                        else
                        {
                            // Later unmatched records become new rows built from the template,
                            // each with a new serialguid and a base quantity of 0 when no quantity
                            // is given.
                            index["psusercode"] = records[linfoIndex].UserCode;
                            index["psfullname"] = records[linfoIndex].FullName;
                            index["serialguid"] = Guid.NewGuid().ToString();
                            index[FBills.BillMainFields[TBillColumnNumField.posquerypsid].szDataBaseName] = records[linfoIndex].TypeId;
                            if (Math.Abs((records[linfoIndex] as Ptype).Qty) > 0.00001)
                                index[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = (records[linfoIndex] as Ptype).Qty;
                            else
                                index[FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName] = 0;

                            // The row is inserted at appendindex and recalculated at appendindex +
                            // 1. For example, with row 2 selected and three unmatched positions:
                            // the first rewrites row 2, the second is recalculated at row 3 and
                            // the third at row 4.
                            grid.InsertForceRowData(appendindex, index);
                            IHashObject oldrowdata = index.Clone();
                            Galbenia.Windows.Controls.Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.baseqty].szDataBaseName);
                            ColumnChangeEventArgs args = new ColumnChangeEventArgs(index, appendindex + 1, column, index.GetValue<double>(column.DataField), 0);
                            ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridBaseQtyColumnChange(column, args, (appendindex + 1), true, oldrowdata);

                            if (Math.Abs((records[linfoIndex] as Ptype).Qty) > 0.00001)
                                (this.form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, appendindex + 1);

                            // Advances so that the next insert lands after this one.
                            appendindex++;
                        }
                    }
                }
            }
        }
    }
}
