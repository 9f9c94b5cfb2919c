/*
 * Handles the purchase bill grid's cell editing and the loading of lines from other bills. The
 * selector-button handler fills the page parameters that a product or other lookup receives. The
 * begin-edit handler cancels an edit whenever ColumnCanModify says no, and the column-change
 * handler blanks linked ids when a lookup cell is cleared. The load-from-other button lets the
 * user pick an order or an inspection bill. The chosen lines then pass through
 * LoadBillDataFromOther, which calls SetBillNdx to fill the header and set BillSourceInfo. It then
 * fills each line's source references, remaining quantity, prices and amounts. Per-line choices
 * read BillSourceInfo, so the header must be set before lines are processed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa.Collections;
using CommonServer.Bills;
using Galbenia.Windows.Controls;
using IndustryTradeServer.BuyManage.Bills.Proxy;
using ClientCommonLibrary.Bills.BillsCalc;
using Newtonsoft.Json;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.CommonBox;
using CommonClient.Bills;
using CommonClient.Bills.BillByVchTypeSelecor;
using CommonServer.CommonBox.Proxy;

namespace IndustryTradeClient.BuyManage.Bills
{
    public partial class BillBuyAction : BillParentAction<BillBuyForm, BillBuyServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        #region FBill 默认方法重写

        #region DoMainGridPtypeColumnButtonClick(……)

        /// <summary>
        /// 网格明细栏目选择按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoMainGridPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            base.DoMainGridPtypeColumnButtonClick(sender, e);

            // May be null when no row is selected; every later use of data checks for null first.
            IHashObject data = ((XWGrid)Form.MainGrid).SelectedRowData;

            SelectorColumn column = sender as SelectorColumn;
            switch (((Column)column).DataField)
            {
                case "pusercode":
                case "pfullname":
                    // For product lookups, an empty row gets the reserve/stock, plain and common
                    // options. A row that already has a product gets only None. Both branches then
                    // append Comb and SupplierUsedPrice. An empty row therefore ends with five
                    // options, and a filled row ends with None, Comb and SupplierUsedPrice.
                    if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid")))
                    {
                        column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.Reserve | BaseSelectOption.Stock, BaseSelectOption.None, BaseSelectOption.Comm };
                    }
                    else
                    {
                        column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
                    }
                    (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.Comb);
                    (column.SelectorPageParams["SelectOption"] as List<BaseSelectOption>).Add(BaseSelectOption.SupplierUsedPrice);
                    break;
                default:
                    // Other selector columns get only None, and no options are appended for them.
                    column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption> { BaseSelectOption.None };
                    break;
            }

            column.SelectorPageParams["vchtype"] = FBills.vchtype;
            // The bill date is passed under both "billDate" and "billdate", with the same text in
            // each.
            column.SelectorPageParams["billDate"] = billDateEdit.Text;

            // The row's own warehouse is used only when the grid has a warehouse column and the
            // row has a warehouse id. Otherwise the header warehouse is used.
            if (ClientCommonLibrary.Bills.Common.BillFunction.CheckKtypeColExists(Form.MainGrid) && data != null && !string.IsNullOrEmpty(data.GetValue<string>("ktypeid")))
            {
                column.SelectorPageParams["ktypeid"] = data.GetValue<string>("ktypeid");
            }
            else
            {
                column.SelectorPageParams["ktypeid"] = Form.edtKType.Value;
            }

            column.SelectorPageParams["btypeid"]    = Form.edtBType.Value;
            // The lookup is filtered by the cell text only when the user has typed into it. An
            // untouched cell sends an empty filter.
            column.SelectorPageParams["filterStr"]  = e.Edit.IsTextChanged ? e.Edit.Text : "";
            column.SelectorPageParams["realvchtype"] = FBills.realvchtype ;
            column.SelectorPageParams["billdate"] = billDateEdit.Text;
        }
        #endregion

        #region DoCellBeginEdit(……)
        /// <summary>
        /// 网格明细开始编辑操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            base.DoCellBeginEdit(sender, e);
            XWGrid grid = (XWGrid)sender;
            string columnName = e.Column.DataField;
            IHashObject data = (IHashObject)e.RowData;
            // Cancelling here keeps the cell out of edit mode, so all the edit rules live in
            // ColumnCanModify.
            if (!ColumnCanModify(e.Column, e.RowIndex, data)) e.Cancel = true;
        }

        /// <summary>
        /// 读取ColumnCanModify_C 获取column是否可修改
        /// </summary>
        /// <param name="column"></param>
        /// <param name="rowIndex"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public override bool ColumnCanModify(Column column, int rowIndex, IHashObject data)
        {
            // The checks run in order and the first one that fails returns false. A column is
            // editable only if it passes the base rules and every block below.
            if (!base.ColumnCanModify(column, rowIndex, data)) return false;

            string columnName = column.DataField;

            #region 商品编码、商品名称、仓库编码、仓库名称 为空行分录不允许进入编辑状态

            // Any column other than product or warehouse code/name needs a product on the row. A
            // null row or an empty ptypeid locks it, so an unfilled line can only get a product or
            // warehouse first.
            if ((columnName != "pusercode") && (columnName != "pfullname") && (columnName != "kusercode") && (columnName != "kfullname"))
            {
                if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return false;
            }

            #endregion

            #region 根据参数是否启用快速录入方案二
            // When system option 146 is on, product code/name cells can never be edited here. A
            // warehouse cell then also needs a product already on the row, which the earlier check
            // does not cover for warehouse columns.
            if (GlobalStaticParams.CheckSysCon(146))
            {
                if (columnName.Equals("pusercode") || columnName.Equals("pfullname")) return false;

                if (columnName.Equals("kusercode") || columnName.Equals("kfullname"))
                {
                    if (data == null || string.IsNullOrEmpty(data.GetValue<string>("ptypeid"))) return false;
                }
            }
            #endregion

            #region 根据扩展数量栏目 “扩展数量1” 是否显显示来判断是否可以编辑

            // Whether extended quantity 1 can be edited is left to the shared helper, which looks
            // at the grid and the row.
            if (columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Col_BaseQty1].szDataBaseName))
            {
                if (!ClientCommonLibrary.Bills.Common.BillFunction.CheckQtyFuZhu1CanModify(base.Form.MainGrid, data)) return false;
            }

            #endregion

            #region 根据扩展数量栏目 “扩展数量2” 是否显示来判断是否可以编辑

            if (columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Col_BaseQty2].szDataBaseName))
            {
                if (!ClientCommonLibrary.Bills.Common.BillFunction.CheckQtyFuZhu2CanModify(base.Form.MainGrid, data)) return false;
            }
            #endregion

            #region 如果不是赠品行，则不允许进入修改
            // The free amount, discount and tax cells stay locked unless the row's Col_Fee flag is
            // nonzero. A null row never reaches this check, because the product check above has
            // already returned false for these columns.
            if ((columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Col_AmountFree].szDataBaseName)
                || columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Col_DiscountFree].szDataBaseName)
                || columnName.Equals(FBills.BillMainFields[TBillColumnNumField.Col_TaxFree].szDataBaseName)) && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Col_Fee].szDataBaseName, 0) == 0) return false;
            #endregion

            #region 根据商品栏目配置 启用临时属性1

            // Temporary attribute cells 1 to 4 each unlock only when their matching flag field on
            // the row is nonzero; a missing value counts as 0.
            if (columnName.Equals("ct1fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Col_CurStr].szDataBaseName, 0) == 0) return false;
            #endregion

            #region 根据商品栏目配置 启用临时属性2

            if (columnName.Equals("ct2fullname") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Col_CurStr2].szDataBaseName, 0) == 0) return false;
            #endregion

            #region 根据商品栏目配置 启用临时属性3,4

            if (columnName.Equals("c3typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Col_Tag3].szDataBaseName, 0) == 0) return false;

            if (columnName.Equals("c4typeid") && data != null && data.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Col_Tag4].szDataBaseName, 0) == 0) return false;
            #endregion

            #region 该单有进行过“源单其他”操作，则不允许进入修改
            // After a source-other operation (vchOtherUsed), a row whose rounded carried-forward
            // quantity (ToQty) is above 1e-7 keeps its product, attributes and free
            // amount/discount fixed.
            if (data != null && vchOtherUsed && ClientCommonLibrary.Common.Func.ToQty(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Col_ToQty].szDataBaseName)) > 1e-7)
            {
                if (columnName == "pusercode" || columnName == "pfullname" || columnName == "ct1fullname" || columnName == "ct2fullname" || columnName == "c3typeid" || columnName == "c4typeid" || columnName == FBills.BillMainFields[TBillColumnNumField.Col_AmountFree].szDataBaseName || columnName == FBills.BillMainFields[TBillColumnNumField.Col_DiscountFree].szDataBaseName) return false;
            }
            #endregion

            #region 数量为零时不允许修改单价

            if (columnName == FBills.BillMainFields[TBillColumnNumField.Col_Price].szDataBaseName || columnName == FBills.BillMainFields[TBillColumnNumField.Col_PriceNoTax].szDataBaseName || columnName == FBills.BillMainFields[TBillColumnNumField.Col_PriceTax].szDataBaseName)
            {
                // Price cells need a nonzero base quantity, with anything under 1e-7 in absolute
                // value treated as zero. For example, a quantity of 0 or 0.00000005 locks all
                // three price columns.
                if (data == null || System.Math.Abs(ClientCommonLibrary.Common.AppUtils.ToDouble(data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Col_BaseQty].szDataBaseName, 0))) < 1e-7) return false;
            }

            #endregion
            #region 下推订单转入的属性包括数量不能修改
            // For source type 161 with a positive source voucher code, the warehouse, product,
            // batch, dates and attributes are always locked. When the bill is being modified, the
            // quantities and unit are locked as well.
            if (base.BillSourceInfo.bsiVchtype == 161 && base.BillSourceInfo.bsiVchCode > 0)
            {
                if (columnName == "kusercode" || columnName == "kfullname" || columnName == "pusercode" || columnName == "pfullname" || columnName == "blockno" || columnName == "prodate" || columnName == "producedate" || columnName == "ct1fullname" || columnName == "ct2fullname" || columnName == "c3typeid" || columnName == "c4typeid")
                    return false;

                if (base.BillState == TBillState.Modify && (columnName == "qty" || columnName == "baseqty" || columnName == "fzqty" || columnName == "fzqty2" || columnName == "qtyother" || columnName == "unit"))
                    return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// 判断是否允许输入编号
        /// </summary>
        protected override bool GetCanModifySerialNo()
        {
            // The serial number can be typed in unless the bill came from source type 161 with a
            // positive code and is in Modify state.
            if (base.BillSourceInfo.bsiVchtype == 161 && base.BillSourceInfo.bsiVchCode > 0)
            {
                if (base.BillState == TBillState.Modify)
                    return false;
            }
            return true;
        }

        #endregion

        #region DoSelectionColumnChange(……)

        public override void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            base.DoSelectionColumnChange(sender, e);

            // isSelector is a one-shot flag: when it is set, this change is skipped once and the
            // flag is reset so the next change is handled.
            if (isSelector)
            {
                isSelector = false;
                return;
            }

            SelectorColumn column = sender as SelectorColumn;
            XWGrid billGrid = column.OwningGrid as XWGrid;
            IHashObject hshtemp = null;
            switch (((Column)sender).DataField)
            {
                case "pusercode":
                case "pfullname":
                    // If the row has a product but the product cell has now been emptied, the
                    // whole selected row data is replaced with null rather than left half-filled.
                    if (!string.IsNullOrEmpty(((DataGrid)billGrid).SelectedRowData.GetValue<string>("ptypeid")))
                    {
                        if (string.IsNullOrEmpty(((DataGrid)billGrid).SelectedRowData.GetValue<string>(((Column)sender).DataField)))
                        {
                            ((DataGrid)billGrid).ModifySelectedRowData(null);
                        }
                    }
                    break;
                case "kusercode":
                case "kfullname":
                    // Clearing the warehouse cell blanks all three warehouse fields. The row is
                    // written back with those fields blank if it still has a product; otherwise it
                    // is replaced with null.
                    if (!string.IsNullOrEmpty(((DataGrid)billGrid).SelectedRowData.GetValue<string>("ktypeid")))
                    {
                        if (string.IsNullOrEmpty(((DataGrid)billGrid).SelectedRowData.GetValue<string>(((Column)sender).DataField)))
                        {
                            hshtemp = ((DataGrid)billGrid).SelectedRowData;
                            hshtemp["ktypeid"] = "";
                            hshtemp["kusercode"] = "";
                            hshtemp["kfullname"] = "";
                            if (!string.IsNullOrEmpty(hshtemp.GetValue<string>("ptypeid")))
                            {
                                ((DataGrid)billGrid).ModifySelectedRowData(hshtemp);
                            }
                            else
                            {
                                ((DataGrid)billGrid).ModifySelectedRowData(null);
                            }
                        }
                    }
                    break;
                case "ct1fullname":
                    // Clearing attribute 1 blanks its id and name together, so no id is left
                    // behind without a visible name; attribute 2 below follows the same pattern
                    // with stypeid.
                    if (!string.IsNullOrEmpty(((DataGrid)billGrid).SelectedRowData.GetValue<string>("ftypeid")))
                    {
                        if (string.IsNullOrEmpty(((DataGrid)billGrid).SelectedRowData.GetValue<string>(((Column)sender).DataField)))
                        {
                            hshtemp = ((DataGrid)billGrid).SelectedRowData;
                            hshtemp["ftypeid"] = "";
                            hshtemp["ct1fullname"] = "";
                            ((DataGrid)billGrid).ModifySelectedRowData(hshtemp);
                        }
                    }
                    break;
                case "ct2fullname":
                    if (!string.IsNullOrEmpty(((DataGrid)billGrid).SelectedRowData.GetValue<string>("stypeid")))
                    {
                        if (string.IsNullOrEmpty(((DataGrid)billGrid).SelectedRowData.GetValue<string>(((Column)sender).DataField)))
                        {
                            hshtemp = ((DataGrid)billGrid).SelectedRowData;
                            hshtemp["stypeid"] = "";
                            hshtemp["ct2fullname"] = "";
                            ((DataGrid)billGrid).ModifySelectedRowData(hshtemp);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
        #endregion

        #region 源单操作相关

        internal void DobtnLoadFromOtherClick(object sender, EventArgs e)
        {
            MultiRadioBoxAction mutliqueryForm;
            IHashObject initData;

            mutliqueryForm = new MultiRadioBoxAction();
            initData = new HashObject();

            #region 赋值 初始化下拉框

            // The position of each item here is the SelectedIndex tested below: 0 picks orders and
            // 1 picks inspection bills.
            initData["items"] = new string[] { "采购订单", "采购检验单" };
            initData["title"] = "请选择单据类型";

            mutliqueryForm.PageParams = initData;

            mutliqueryForm.Form.ShowModal();
            mutliqueryForm.Form.Ok += (o, e1) =>
            {
                if (mutliqueryForm.SelectedIndex == 0)
                {
                    JxcOrderBillAction selectAction = new JxcOrderBillAction();

                    IHashObject initdata = new HashObject();

                    initdata["vchtype"] = VchType.BuyOrderBill;

                    initdata["sourcevchtype"] = FBills.vchtype;

                    selectAction.PageParams = initdata;
                    // The chosen order lines are loaded into this bill, as BillBuyAction.SelectToOrderOrReturn.cs's OnBillSelectToOrder does.
                    selectAction.Form.ShowModal();
                    // The order load completes through a callback. The grid clearing, line loading
                    // and AddOther state all run inside it, in that order, once the data has
                    // arrived.
                    selectAction.OnSelected += result => Service.LoadOtherBillData(billDateEdit.Text, result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"), loadresult =>
                    {
                        // 150 and 0 are passed to the grid-clearing helper for the order path, and
                        // 150 and 147 for the inspection path.
                        ClearGridWhenDifferentSource(billMainGrid, 150, 0);
                        LoadBillDataFromOther(loadresult, false);
                        BillModifyState = TBillModifyState.AddOther;
                    });
                }
                if (mutliqueryForm.SelectedIndex == 1)
                {
                    GetBillQMCheckAction selectAction = new GetBillQMCheckAction();

                    IHashObject initdata = new HashObject();

                    initdata["vchtype"] = TBillVchType.CheckBill;

                    initdata["sourcevchtype"] = FBills.vchtype;

                    selectAction.PageParams = initdata;
                    // The chosen inspection lines are loaded into this bill, as BillBuyAction.SelectToOrderOrReturn.cs's OnBillSelectToReturn does.
                    selectAction.Form.ShowModal();
                    selectAction.OnSelected += result =>
                    {
                        ClearGridWhenDifferentSource(billMainGrid, 150, 147);
                        // Unlike the order path, the inspection data is fetched by a direct call
                        // whose result goes straight into LoadBillDataFromOther.
                        LoadBillDataFromOther(Service.LoadBillQMCheckData(billDateEdit.Text, result.GetValue<string>("VchCode"), result.GetValue<string>("SelectList"), true), false);
                        BillModifyState = TBillModifyState.AddOther;
                    };
                }
            };
            #endregion
        }

        #endregion

        #region LoadBillDataFromOther(IHashObject data)

        /// <summary>
        /// isBuild selects between building a new bill from a source (the header comes from
        /// ndxData) and adding source lines to the current bill. In the second case the header
        /// comes from the first line, duplicates are skipped and negative remainders are clamped.
        /// </summary>
        public void LoadBillDataFromOther(IHashObject data,bool isBuild)
        {
            // The current supplier and settlement unit are recorded before the header can change.
            // SetBillNdx records them again once the header has been refilled.
            oldBTypeId = ((object)Form.edtBType.Value).ToString();
            oldSettleBtypeId = ((object)Form.edtSettleBType.Value).ToString();

            var details = data.GetValue<IList>("details");

            // With no details the method returns before the grid or header is touched.
            if (details == null) return;

            int lastRowIndex = -1;

            // When adding, existing lines are cleared unless the service reports that this real
            // voucher type allows extra selections to be added alongside them.
            if (!isBuild && !base.Service.SelectBillUseAdditional(FBills.realvchtype))
                Form.MainGrid.Clear();

            if (isBuild)
                SetBillNdx(data.GetValue<IList>("ndxData")[0] as HashObject, isBuild);

            for (int i = 0; i < details.Count; i++)
            {
                HashObject billdata = details[i] as HashObject;

                // The first line supplies the header and gets a summary prefix with its source
                // number: an order number for order sources, an inspection number otherwise. This
                // runs before the duplicate check, so the header is applied even if that first
                // line is then skipped.
                if (i == 0 && !isBuild)
                {
                    if (billdata.GetValue<int>("realsourcevchtype") == VchType.BuyOrderBill)
                        billdata["summary"] = string.Format("订单号：【{0}】{1}", billdata.GetValue<string>("number"), billdata.GetValue<string>("summary"));
                    else
                        billdata["summary"] = string.Format("检验单号：【{0}】{1}", billdata.GetValue<string>("number"), billdata.GetValue<string>("summary"));
                    SetBillNdx(billdata, isBuild);
                }

                if (!isBuild)
                {
                    //判断该货品行是否已经添加过
                    if (billdata.GetValue<int>("realsourcevchtype") == VchType.BuyOrderBill)
                    {
                        // A source line already on the grid is skipped. Order lines are matched on
                        // orderdlyorder; inspection lines are matched on orderdlyorder plus
                        // sourcedlyorder2.
                        if (base.HasSameSourceBillDetail(billMainGrid, billdata.GetValue<int>("orderdlyorder"))) continue;
                    }
                    else
                    {
                        if (base.HasSameSourceBillDetail(billMainGrid, billdata.GetValue<int>("orderdlyorder"), billdata.GetValue<int>("sourcedlyorder2"))) continue;
                    }
                }

                // With no supplier in the header, the supplier's own product code is blanked on
                // the line.
                if (string.IsNullOrEmpty(((object)Form.edtBType.Value).ToString())) billdata["btypeothercode"] = "";

                #region 填充计价单位、计量单位、源单类型

                billdata[FBills.BillMainFields[TBillColumnNumField.Col_PUnit].szDataBaseName] = billdata.GetValue<string>("baseunit");

                // Source references depend on the source type. Type 161 takes
                // sourcedlyorder/sourcevchcode and records 161. Types 150 and 147 take the order
                // line's references and record 150 in both cases. Any other type takes the line's
                // own dlyorder/vchcode.
                if (base.BillSourceInfo.bsiVchtype == 161)
                {
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcDlyOrder].szDataBaseName] = billdata.GetValue<int>("sourcedlyorder");
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcCode].szDataBaseName] = billdata.GetValue<int>("sourcevchcode");
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcMainType].szDataBaseName] = base.BillSourceInfo.bsiVchtype;
                }
                else
                {
                    if (ExtendFuc.In(base.BillSourceInfo.bsiVchtype, new int[] { 150, 147 }))
                    {
                        billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcDlyOrder].szDataBaseName] = billdata.GetValue<int>("orderdlyorder");
                        billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcCode].szDataBaseName] = billdata.GetValue<int>("ordervchcode");
                        billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcMainType].szDataBaseName] = 150;
                    }
                    else
                    {
                        billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcDlyOrder].szDataBaseName] = billdata.GetValue<int>("dlyorder");
                        billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcCode].szDataBaseName] = billdata.GetValue<int>("vchcode");
                        billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcMainType].szDataBaseName] = base.BillSourceInfo.bsiVchtype;
                    }
                        
                }

                // Secondary source references are copied from the data unchanged.
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcDlyOrder2].szDataBaseName] = billdata.GetValue<int>("sourcedlyorder2");
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcCode2].szDataBaseName] = billdata.GetValue<int>("sourcevchcode2");
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_SrcMainType2].szDataBaseName] = billdata.GetValue<int>("sourcevchtype2");

                // The line ID is reset to 0 instead of carrying over the source line's ID, and the
                // serial number is taken from serialguid.
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_ID].szDataBaseName] = 0;
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_SerialNo].szDataBaseName] = billdata.GetValue<int>("serialguid");

                #endregion

                #region 根据源单类型给来源字段赋值

                // If the line has no bill number but does have a real source type, the number is
                // filled as that bill type's name, a full-width colon and the source number.
                if (billdata.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.Col_BillNumber].szDataBaseName).Equals(string.Empty) && billdata.GetValue<int>("realsourcevchtype") != 0)
                {
                    string billName = GlobalStaticParams.GetBillName(billdata.GetValue<int>("realsourcevchtype"));
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_BillNumber].szDataBaseName] = billName + "："+ billdata.GetValue<string>("number");
                }

                #endregion

                double currentBillQty;

                #region 计算剩余数（已交易数的算法是小于或者等于税单单时算0）

                // currentBillQty is the divisor used to turn source totals into unit prices. It is
                // qty unless the source is an inspection bill, where orderqty is used.
                if(base.BillSourceInfo.bsiVchtype != TBillVchType.CheckBill)
                    currentBillQty = billdata.GetValue<double>("qty");
                else
                    currentBillQty = billdata.GetValue<double>("orderqty");

                var remindQty = billdata.GetValue<double>("qty") - billdata.GetValue<double>("toqty");

                // The remaining quantity is qty minus toqty. When adding, it is clamped at zero:
                // qty 10 with toqty 12 gives -2, which becomes 0. When building, -2 is kept.
                if (!isBuild && remindQty < 0d) remindQty = 0d;

                #endregion

                var price = billdata.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Col_Price].szDataBaseName);
                var priceNtax = billdata.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Col_PriceNoTax].szDataBaseName);
                var priceTax = billdata.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Col_PriceTax].szDataBaseName);
                var taxrate = billdata.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Col_TaxRate].szDataBaseName);
                
                // For source 161 the line's tax rate is set to 0 here. The original rate, saved in
                // taxrate, is put back and recalculated after the row reaches the grid.
                if (base.BillSourceInfo.bsiVchtype == 161)
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_TaxRate].szDataBaseName] = 0;

                #region 价格允许录入，从订单带过来的价格来自报价单，允许修改则重新计算

                // When the price comes from the product, the after-discount price is the rounded
                // price times discount, and the taxed price adds taxrate percent. For example,
                // price 100, discount 0.9 and rate 13 give 90 and 101.7. Cost price mode becomes
                // 1.
                if (billdata.GetValue<int>("loadptypeprice") == 1)
                {
                    var discount = billdata.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Col_Discount].szDataBaseName);

                    priceNtax = Func.ToTaxPrice(price * discount);

                    priceTax = Func.ToTaxPrice(priceNtax * (1 + taxrate / 100));

                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_CostPriceMode].szDataBaseName] = 1;
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_PriceNoTax].szDataBaseName] = priceNtax;
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_PriceTax].szDataBaseName] = priceTax;
                }
                else
                {
                    // Otherwise the unit prices are the source totals divided by currentBillQty: a
                    // total of 1000 over a quantity of 10 gives 100. A zero quantity sets all
                    // three prices to 0 instead of dividing.
                    if (Math.Abs(currentBillQty) > 0)
                    {
                        price = billdata.GetValue<double>("total") / currentBillQty;
                        priceNtax = billdata.GetValue<double>("discounttotal") / currentBillQty;
                        priceTax = billdata.GetValue<double>("tax_total") / currentBillQty;
                    }
                    else
                    {
                        price = priceNtax = priceTax = 0.0;
                    }
                }

                #endregion 

                // The new line starts with nothing carried forward, and both its quantity and its
                // remaining quantity are set to the remainder.
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_ToQty].szDataBaseName] = 0;
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_BaseQty].szDataBaseName] = remindQty;
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_BaseRemQty].szDataBaseName] = remindQty;

                // Each amount is rounded separately, and tax is the rounded taxed amount minus the
                // rounded untaxed amount. For example, remainder 4 at 90 and 101.7 gives a
                // discounted amount of 360, a total of 406.8 and tax of 46.8.
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_Amount].szDataBaseName] = Func.ToTotal(remindQty * price);
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_DiscountAmount].szDataBaseName] = Func.ToTotal(remindQty * priceNtax);
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_TaxAmount].szDataBaseName] = Func.ToTotal(remindQty * priceTax) - Func.ToTotal(remindQty * priceNtax);
                billdata[FBills.BillMainFields[TBillColumnNumField.Col_Total].szDataBaseName] = Func.ToTotal(remindQty * priceTax);

                int cm = billdata.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.Col_CostPriceMode].szDataBaseName);

                // The derived unit prices are written back to the line only for cost price modes 2
                // and 3. In other modes the amounts above still use them, but the price cells keep
                // the source values.
                if (ExtendFuc.In(cm, new int[] { 2, 3 }))
                {
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_Price].szDataBaseName] = price;
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_PriceNoTax].szDataBaseName] = priceNtax;
                    billdata[FBills.BillMainFields[TBillColumnNumField.Col_PriceTax].szDataBaseName] = priceTax;
                }

                base.ResetUnit(base.Form.MainGrid, billdata);

                // The search for an empty row resumes after the row filled last, keyed on ptypeid
                // and ktypeid, so successive lines fill existing blank rows in turn. A result at
                // or past the last row appends a new row instead.
                lastRowIndex = billMainGrid.GetNextEmptyRow(lastRowIndex, "ptypeid"+ ";" + "ktypeid");

                if (lastRowIndex < base.Form.MainGrid.RowCount - 1)
                    base.Form.MainGrid.ModifyRowData(lastRowIndex, billdata, true);
                else
                    base.Form.MainGrid.AppendRowData(billdata);

                #region 计算明细行的金额

                if (base.BillSourceInfo.bsiVchtype == 161)
                {
                    // The clone keeps the row as it was at rate 0. The original rate is then
                    // restored and run through the tax column recalculation, with 0 as the
                    // previous value, so the amounts are worked out again at that rate.
                    var ht = billdata.Clone();
                    billdata["tax"] = taxrate;
                    var column = base.Form.MainGrid.FindColumn("tax");
                    var e1 = new ColumnChangeEventArgs(billdata, lastRowIndex, column, billdata["tax"], 0);
                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridTaxColumnChange(column, e1, lastRowIndex, true, ht);
                }
                else if ((base.BillSourceInfo.bsiVchtype == TBillVchType.CheckBill || base.PageParams.GetValue<int>("sourcevchtype") == TBillVchType.CheckBill) && (billdata.GetValue<double>("discount") != billdata.GetValue<double>("orderdiscount")))
                {
                    var column = base.Form.MainGrid.FindColumn("discount");
                    ClientCommonLibrary.Bills.BillsCalc.BillCalc.GridDiscountColumnChange(column, null, lastRowIndex, true, billdata);
                }   

                #endregion
            }

            // Free-form bill fields are reset once, after all lines are loaded.
            base.ResetBillFreedomField();
        }

        #region 根据源单生成单据时设置抬头信息

        /// <summary>
        /// Fills the bill header from a source record. It also records the source voucher code and
        /// type in BillSourceInfo, which LoadBillDataFromOther reads for every line.
        /// </summary>
        private void SetBillNdx(HashObject obj, bool isBuild)
        {
            //业务信息
            Form.edtBType.Value = obj.GetValue<string>("btypeid");
            Form.edtBType.Text = obj.GetValue<string>("bfullname");

            Form.edtEType.Value = obj.GetValue<string>("etypeid");
            Form.edtEType.Text = obj.GetValue<string>("efullname");

            Form.edtDType.Value = obj.GetValue<string>("projectid");
            Form.edtDType.Text = obj.GetValue<string>("dfullname");

            // When adding lines, the warehouse comes from the source header's ndxktypeid, and its
            // name is looked up from local stock data, falling back to empty. When building, the
            // line warehouse is used for orders that have a header warehouse and for source types
            // 161 and 46; otherwise the warehouse is left blank.
            if (!isBuild)
            {
                Form.edtKType.Value = obj.GetValue<string>("ndxktypeid", "");
                Form.edtKType.Text = ClientCommonLibrary.Common.LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", obj.GetValue<string>("ndxktypeid", ""));
            }
            else
            {
                if ((obj.GetValue<int>("realsourcevchtype") == VchType.BuyOrderBill && !string.IsNullOrEmpty(obj.GetValue<string>("ndxktypeid"))) || obj.GetValue<int>("realsourcevchtype") == 161 || obj.GetValue<int>("realsourcevchtype") == 46)
                {
                    Form.edtKType.Value = obj.GetValue<string>("ktypeid");
                    Form.edtKType.Text = obj.GetValue<string>("kfullname");
                }
                else
                {
                    Form.edtKType.Value = "";
                    Form.edtKType.Text = "";
                }
            }
            // For source type 161 the summary is composed from the supplier name, the source
            // number and the current operator. Otherwise the source summary is copied.
            if(obj.GetValue<int>("realsourcevchtype") == 161)
                Form.edtSummary.Text = string.Format("【{0}】估价【{1}】票到:{2}",Form.edtBType.Text, obj.GetValue<string>("number"), GlobalStaticParams.CurrOperatorName);
            else
                Form.edtSummary.Text = obj.GetValue<string>("summary");

            #region 设置自定义字段数据

            LoadUserDefineData(obj);
            
            #endregion

            // The source's settlement unit is used when the record has one and the type is not 46.
            // Otherwise the settlement unit is fetched for the header supplier, with an empty id
            // and name if the lookup returns none.
            if (obj.ContainsKey("settlebtypeid") && obj.GetValue<int>("realsourcevchtype") != 46)
            {
                this.Form.edtSettleBType.Value = obj.GetValue<string>("settlebtypeid");
                this.Form.edtSettleBType.Text = obj.GetValue<string>("settlebfullname");
            }
            else
            {
                IHashObject hsh = base.Service.GetSettleBtype(((object)this.Form.edtBType.Value).ToString());
                this.Form.edtSettleBType.Value = hsh.GetValue<string>("btypeid", "");
                this.Form.edtSettleBType.Text = hsh.GetValue<string>("bfullname", "");
            }

            base.BillSourceInfo.bsiVchCode = obj.GetValue<int>("realsourcevchcode");
            base.BillSourceInfo.bsiVchtype = obj.GetValue<int>("realsourcevchtype");

            // The header as now filled becomes the new baseline supplier and settlement unit, and
            // the AR/AP label shows the current balance for that settlement unit.
            oldBTypeId = ((object)this.Form.edtBType.Value).ToString();
            oldSettleBtypeId = ((object)this.Form.edtSettleBType.Value).ToString();
            this.Form.lbArAp.Text = base.GetBtypeCurrentARAP(this.oldSettleBtypeId).ToString();

            //设置收款日期
            var gatheringdate = base.Service.GetBtypeGatheringDate(((object)this.Form.edtBType.Value).ToString(), billDateEdit.Text);

            // The gathering date is changed only when the service returns a non-empty date for the
            // supplier; otherwise the existing date stays.
            if(!string.IsNullOrEmpty(gatheringdate))
                this.Form.dtpGatheringDate.Text = gatheringdate;
        }

        #endregion

        #endregion
    }
}
