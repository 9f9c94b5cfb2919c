/*
 * Builds the bill's main grid from the bill's main column definitions and sets its grid-level
 * options. CreateMainGrid first wires a cell-click handler and sets row counts and sort, filter
 * and export flags. It then walks FBills.BillMainColumns in order, lets HookObject supply a column
 * first, and otherwise picks a builder by each definition's xwColumnNo. Many reference fields
 * expand into several grid columns: an ID column, code and full-name columns, and sometimes extra
 * columns from Add...Columns helpers. After the loop, SetFlagColumn fills the Flag drop-down for
 * bill types that carry gift rows, and the click handler records the clicked grid as the form's
 * active control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using CommonServer.Bills.Proxy;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Common;
using System.ServiceModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using Carpa.Collections;
using System.Data.SqlClient;
using CommonServer;
using ClientCommonLibrary;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Common;
using CommonClient.Bills.BillSelector;

namespace CommonClient.Bills
{
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>,
                                                                BillForm,
                                                                IPrintReportInterceptor,
                                                                IPrintReportCheckRight,
                                                                ISelectorParentForm,
                                                                IBillCheckColumnCanModify,
                                                                IPrintGetPtypeImage,
                                                                ICheckKRight,
                                                                ICheckFormCanOpen where TForm : Form where TService : BillParentServiceProxy
    {
        /// <summary>
        /// 创建单据主表
        /// </summary>
        /// <param name="needSetFieldLimit">是否属于暂存查询</param>
        private void CreateMainGrid(bool needSetFieldLimit)
        {
            // Nothing below runs when there is no main grid: no handler, settings or columns are
            // applied.
            if (billMainGrid != null)
            {
                // Clicks in this grid go to billMainGrid_CellClick, which stores the grid's name
                // as the form's active control.
                billMainGrid.CellClick += new EventHandler<Galbenia.Windows.Controls.DataGridCellClickEventArgs>(billMainGrid_CellClick);
                // Gives the grid the bill's field map keyed by column number; SetFlagColumn later
                // reads the Flag entry from this same map to find its column by database name.
                billMainGrid.CMVchNumbers = FBills.BillMainFields;              

                #region 设置GRID高度

                // Bill types listed in PFootVchTypes get a fixed default and minimum of three
                // rows. Every other type takes both values from FBills.defaultRowCount, so a
                // defaultRowCount of 10 gives 10 default rows and a minimum of 10.
                if (BillBasicConfig.PFootVchTypes.Contains(FBills.vchtype))
                {
                    billMainGrid.DefaultRowCount = 3;
                    billMainGrid.CMMinRowCount = 3;
                }
                else
                {
                    billMainGrid.DefaultRowCount = FBills.defaultRowCount;
                    billMainGrid.CMMinRowCount = FBills.defaultRowCount;
                }

                #endregion

                #region 是否允许单据主表排序

                // Sorting is turned off only for bill types listed in MainGridCantSortVchTypes and
                // on for all others.
                if (BillBasicConfig.MainGridCantSortVchTypes.Contains(FBills.vchtype))
                    billMainGrid.AllowSort = false;
                else
                    billMainGrid.AllowSort = true;

                #endregion

                #region 是否允许过滤,导出
                billMainGrid.AllowFilter = false;  //单据不允许过滤
                billMainGrid.IsExpressTextValueMarked = false;
                // Export and distributing report both follow the same ExportInfo power, so a user
                // without that right loses both together.
                billMainGrid.AllowExport = PowerDetail.Detail[FuncDetailPowers.ExportInfo];
                billMainGrid.AllowDistributingReport = PowerDetail.Detail[FuncDetailPowers.ExportInfo];
                #endregion

                // Grid columns are added in the order of the definitions, with each multi-column
                // expansion placed where its field appears in the list.
                for (int i = 0; i < FBills.BillMainColumns.Count; i++)
                {
                    // A definition with no database name is skipped before the hook is asked, so
                    // it yields no column at all.
                    if (string.IsNullOrEmpty( FBills.BillMainColumns[i].szDataBaseName))
                        continue;
                    // The hook gets the first say. A non-null column is added as it is and the
                    // switch is skipped, so for a trans field a hooked single column replaces the
                    // ID, code, full-name and extra columns the switch would add.
                    Column bColumn = HookObject.HookBillGridColumn(FBills.vchtype, billTypeMode, FBills.BillMainColumns[i], needSetFieldLimit);
                    if (bColumn != null)
                    {
                        billMainGrid.Columns.Add(bColumn);
                        continue;
                    }

                    // The column number picks the builder; any number not listed below falls to
                    // the default text column.
                    switch (FBills.BillMainColumns[i].xwColumnNo)
                    {
                        // The ID column takes the definition's database name and caption, while
                        // the code and full-name builders here take no arguments; AddAtypeColumns
                        // then appends its extra columns after them.
                        case TBillColumnNumField.iTrans:
                            //单据ID,编码,全名,T01,T02,T03....
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridAtypeCodeColumn());
                            billMainGrid.Columns.Add(MainGridAtypeFullNameColumn());
                            AddAtypeColumns(billMainGrid);
                            break;
                        // The stock field shares the same rule as the warehouse field below: it is
                        // skipped only for vchtype 57 without inventoryAccounting equal to 1.
                        case TBillColumnNumField.kTypeID:
                            // For vchtype 57 with inventoryAccounting 0, this field adds no
                            // columns. With inventoryAccounting 1, or for any other vchtype, it
                            // adds the ID, code and full-name columns.
                            if (FBills.vchtype != 57 || FBills.inventoryAccounting == 1)
                            {
                                billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                                billMainGrid.Columns.Add(MainGridKtypeCodeColumn());
                                billMainGrid.Columns.Add(MainGridKtypeFullNameColumn());
                            }
                            break;
                        case TBillColumnNumField.Wareid:
                            // Same condition as the stock field; when it holds, AddWtypeColumns
                            // also appends its extra columns.
                            if (FBills.vchtype != 57 || FBills.inventoryAccounting == 1)
                            {
                                billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                                billMainGrid.Columns.Add(MainGridWtypeCodeColumn());
                                billMainGrid.Columns.Add(MainGridWtypeFullNameColumn());
                                AddWtypeColumns(billMainGrid);
                            }
                            break;
                        // Unlike the trans and department fields, the code, full-name and extra
                        // builders here receive the whole column definition.
                        case TBillColumnNumField.Btypeid:
                            //单据ID,编码,全名,T01,T02,T03......
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridBtypeCodeColumn(FBills.BillMainColumns[i]));
                            billMainGrid.Columns.Add(MainGridBtypeFullNameColumn(FBills.BillMainColumns[i]));
                            AddBtypeColumns(billMainGrid, FBills.BillMainColumns[i]);
                            break;
                        // Uses the BW code and full-name builders but the same AddBtypeColumns
                        // extras as the Btypeid field.
                        case TBillColumnNumField.VipBtypeId:
                            //单据ID,编码,全名,T01,T02,T03......
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridBWtypeCodeColumn(FBills.BillMainColumns[i]));
                            billMainGrid.Columns.Add(MainGridBWtypeFullNameColumn(FBills.BillMainColumns[i]));
                            AddBtypeColumns(billMainGrid, FBills.BillMainColumns[i]);
                            break;
                        // The empindex and FFTypeId fields follow one pattern but use separate
                        // builders (Etype versus Etype2) for code, full name and extras.
                        case TBillColumnNumField.empindex:
                            //单据ID,编码,全名,T01,T02,T03......
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridEtypeCodeColumn(FBills.BillMainColumns[i]));
                            billMainGrid.Columns.Add(MainGridEtypeFullNameColumn(FBills.BillMainColumns[i]));
                            AddEtypeColumns(billMainGrid, FBills.BillMainColumns[i]);
                            break;
                        case TBillColumnNumField.FFTypeId:
                            //单据ID,编码,全名,T01,T02,T03......
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridEtype2CodeColumn(FBills.BillMainColumns[i]));
                            billMainGrid.Columns.Add(MainGridEtype2FullNameColumn(FBills.BillMainColumns[i]));
                            AddEtype2Columns(billMainGrid, FBills.BillMainColumns[i]);
                            break;
                        case TBillColumnNumField.Dptid:
                            //单据ID,编码,全名,T01,T02,T03....
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridDtypeCodeColumn());
                            billMainGrid.Columns.Add(MainGridDtypeFullNameColumn());
                            AddDtypeColumns(billMainGrid);
                            break;
                        // Same four-part expansion as the department field: ID, code, full name,
                        // then AddMtypeColumns extras.
                        case TBillColumnNumField.maid:
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridMtypeCodeColumn());
                            billMainGrid.Columns.Add(MainGridMtypeFullNameColumn());
                            AddMtypeColumns(billMainGrid);
                            break;
                        case TBillColumnNumField.Pid:
                            //单据ID,编码,全名,T01,T02,T03....
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridPtypeCodeColumn());
                            billMainGrid.Columns.Add(MainGridPtypeFullNameColumn());
                            AddPtypeColumns(billMainGrid);
                            break;
                        // Only an ID column and a full-name column are added; the full-name
                        // column's visibility comes from the definition's visible flag.
                        case TBillColumnNumField.zffs:
                            //单据ID,全名
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridZFFullNameColumn(FBills.BillMainColumns[i].visible));
                            break;
                        // Same shape as the payment-method field above, with the ZS full-name
                        // builder.
                        case TBillColumnNumField.zhifa:
                            //单据ID,全名
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridZSFullNameColumn(FBills.BillMainColumns[i].visible));
                            break;
                        case TBillColumnNumField.c3:
                            //某些列没有FullName,编码,如kuplan等,z20等,
                            if (FBills.BillMainColumns[i].columnType == 0)
                                billMainGrid.Columns.Add(GridC3FullNameColumn(FBills.BillMainColumns[i]));
                            else
                                billMainGrid.Columns.Add(MainGridDateColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.c4:
                            // Same columnType rule as c3, with the C4 full-name builder.
                            if (FBills.BillMainColumns[i].columnType == 0)
                                billMainGrid.Columns.Add(GridC4FullNameColumn(FBills.BillMainColumns[i]));
                            else
                                billMainGrid.Columns.Add(MainGridDateColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.Otid:
                            //单据ID,编码,全名,T01,T02,T03....
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridOtypeFullNameColumn());
                            break;
                        case TBillColumnNumField.Cur:
                            // The code and full-name builders here receive only the caption, not
                            // the whole definition.
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridPositionCodeColumn(FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridPositionFullNameColumn(FBills.BillMainColumns[i].sysCaption));
                            break;
                        case TBillColumnNumField.Present:
                            // Same shape as the Cur field, with the Position2 builders.
                            billMainGrid.Columns.Add(BasicIdColumn(FBills.BillMainColumns[i].szDataBaseName, FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridPosition2CodeColumn(FBills.BillMainColumns[i].sysCaption));
                            billMainGrid.Columns.Add(MainGridPosition2FullNameColumn(FBills.BillMainColumns[i].sysCaption));
                            break;
                        case TBillColumnNumField.fzqty://辅助数量
                        case TBillColumnNumField.xJFuliao:
                            // Both fields share the auxiliary-quantity builder.
                            billMainGrid.Columns.Add(MainGridQtyFuZhuColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.qty:
                        case TBillColumnNumField.PlanQty:
                        case TBillColumnNumField.cbqty:
                        case TBillColumnNumField.FqdjQty:
                        case TBillColumnNumField.CgjhQty:
                        case TBillColumnNumField.JySalesQty:
                        case TBillColumnNumField.ZdkcQty:
                        case TBillColumnNumField.ReturnQty:
                        case TBillColumnNumField.xPTQty:
                            // Every quantity field shares one builder; unlike the price, money,
                            // discount and tax-rate builders, it does not receive
                            // needSetFieldLimit.
                            billMainGrid.Columns.Add(MainGridQtyColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.Price:
                            // Price builders receive needSetFieldLimit; the comment on this method
                            // says it marks a temporary-save query.
                            billMainGrid.Columns.Add(MainGridPriceColumn(FBills.BillMainColumns[i],needSetFieldLimit));
                            break;
                        case TBillColumnNumField.taxPrice:
                            billMainGrid.Columns.Add(MainGridTaxPriceColumn(FBills.BillMainColumns[i], needSetFieldLimit));
                            break;
                        case TBillColumnNumField.disPrice:
                        case TBillColumnNumField.discountPrice:
                            // Both discount-price fields share one builder.
                            billMainGrid.Columns.Add(MainGridDiscountPriceColumn(FBills.BillMainColumns[i],needSetFieldLimit));
                            break;
                        case TBillColumnNumField.money:
                        case TBillColumnNumField.JySaleMoney:                        
                        case TBillColumnNumField.taxMoney:
                        case TBillColumnNumField.discountMoney:
                        case TBillColumnNumField.qkMoney:
                        case TBillColumnNumField.taxTotal:
                        case TBillColumnNumField.disTotal:
                        case TBillColumnNumField.ysMoney:
                        case TBillColumnNumField.yfMoney:
                        case TBillColumnNumField.je://收付款单金额 (类型字段: numeric(29,2))
                            // All money and total fields share MainGridTotalColumn and pass
                            // needSetFieldLimit.
                            billMainGrid.Columns.Add(MainGridTotalColumn(FBills.BillMainColumns[i], needSetFieldLimit));
                            break;
                        case TBillColumnNumField.Discount:
                            billMainGrid.Columns.Add(MainGridDiscountColumn(FBills.BillMainColumns[i],needSetFieldLimit));
                            break;
                        case TBillColumnNumField.TaxRate:
                            billMainGrid.Columns.Add(MainGridTaxRateColumn(FBills.BillMainColumns[i], needSetFieldLimit));
                            break;
                        case TBillColumnNumField.itemID1:
                        case TBillColumnNumField.itemID2:
                        case TBillColumnNumField.itemID3:
                        case TBillColumnNumField.itemID4:
                        case TBillColumnNumField.itemID5:
                        case TBillColumnNumField.itemID6:
                        case TBillColumnNumField.itemID7:
                        case TBillColumnNumField.itemID8:
                        case TBillColumnNumField.itemID9:
                        case TBillColumnNumField.itemID10:
                            // All ten item fields share one builder; the three numeric fields
                            // below use a separate numeric builder.
                            billMainGrid.Columns.Add(MainGridFreeDomColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.numFreeDom1:
                        case TBillColumnNumField.numFreeDom2:
                        case TBillColumnNumField.numFreeDom3:
                            billMainGrid.Columns.Add(MainGridNumFreeDomColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.ShowOrder:
                        case TBillColumnNumField.YSNum:
                        case TBillColumnNumField.linkrecid:
                        case TBillColumnNumField.takeVouchNo:
                        case TBillColumnNumField.isecret:
                        case TBillColumnNumField.Analyze:
                        case TBillColumnNumField.Analysis:
                        case TBillColumnNumField.MarkNote:
                        case TBillColumnNumField.TagLink:
                        case TBillColumnNumField.CpgxNum:
                        case TBillColumnNumField.MOLink:
                        case TBillColumnNumField.SourceVchNo:
                        case TBillColumnNumField.ProcessNote:
                        case TBillColumnNumField.JJFSID:
                            // All of these fields go through MainGridHiddenFieldColumn.
                            billMainGrid.Columns.Add(MainGridHiddenFieldColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.BarCode:
                            // The barcode field is built by MainGridBlockNoColumn.
                            billMainGrid.Columns.Add(MainGridBlockNoColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.skrq:
                        case TBillColumnNumField.ProduceDate:
                            // These two date fields use MainGridProDateColumn, while the three
                            // fields below use MainGridDateColumn.
                            billMainGrid.Columns.Add(MainGridProDateColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.salesdate:
                        case TBillColumnNumField.skdate:
                        case TBillColumnNumField.date09:
                            billMainGrid.Columns.Add(MainGridDateColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.DateFreeDom1:
                        case TBillColumnNumField.DateFreeDom2:
                        case TBillColumnNumField.DateFreeDom3:
                            // The three date user-defined fields share their own builder, apart
                            // from the plain date columns.
                            billMainGrid.Columns.Add(MainGridDateFreeDomColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.InNumber:
                            billMainGrid.Columns.Add(MainGridInNumberColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.Unit:
                            //基本单位
                            billMainGrid.Columns.Add(MainGridBaseUnitColumn(FBills.BillMainColumns[i]));
                            break;
                        case TBillColumnNumField.ch1:
                        case TBillColumnNumField.ch2:
                            //专用于销售/采购商品状态
                            billMainGrid.Columns.Add(MainGridDropDownColumn(FBills.BillMainColumns[i]));
                            break;
                        default:
                            // Any column number not matched above gets a plain text column from
                            // the definition.
                            billMainGrid.Columns.Add(MainGridDefaultTextColumn(FBills.BillMainColumns[i]));
                            break;
                    }
                }

                // Runs only after every column is added, because it finds the Flag column in the
                // grid by name.
                SetFlagColumn();
            }

        }

        /// <summary>
        /// For bill types that can hold gift rows, finds the Flag column by its database name and
        /// gives it a two-entry drop-down: value 0 shows empty text, value 1 shows a check mark.
        /// For those types it needs the Flag column to be present in the grid as a DropDownColumn.
        /// </summary>
        private void SetFlagColumn()
        {
            //会有赠品行的单据
            if (!BillBasicConfig.AllBillHaveGiftVchtypes.Contains(FBills.vchtype))
                return;
            // The Flag column is found by the database name from FBills.BillMainFields, the same
            // map given to the grid in CreateMainGrid.
            DropDownColumn flag = billMainGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Flag].szDataBaseName) as DropDownColumn;
            
            IList<HashObject> dataSource = new List<HashObject>();
            HashObject ho = new HashObject();
            // Entries are keyed by the column's own value and text field names, so the list
            // matches whatever fields the drop-down binds to.
            ho[flag.DataValueField] = 0;
            ho[flag.DataTextField] = "";
            dataSource.Add(ho);

            // A new HashObject is needed here; writing into the first one again would leave the
            // list holding one object twice, both showing the check mark.
            ho = new HashObject();
            ho[flag.DataValueField] = 1;
            ho[flag.DataTextField] = "√";
            dataSource.Add(ho);
            // The source is set only after both entries are in the list.
            flag.DataSource = dataSource;
        }

        /// <summary>
        /// Virtual, so derived bill actions can change what a cell click does. Here it casts Form
        /// to TForm and sets its ActiveControl to the clicked grid's Name.
        /// </summary>
        protected virtual void billMainGrid_CellClick(object sender, Galbenia.Windows.Controls.DataGridCellClickEventArgs e)
        {
            TForm form = Form as TForm;
            // The sender is cast to DataGrid; this handler is attached to billMainGrid in
            // CreateMainGrid.
            form.ActiveControl = (sender as Galbenia.Windows.Controls.DataGrid).Name;
        }
    }
}
