/*
 * Fills purchase-bill grid rows from a batch-number selection and generates another bill from the
 * current one. The batch handler reads the chosen batch records from a hidden field. A single
 * record is written into the event's row data and the selected row. Several records are each
 * matched against existing rows by product, warehouse, four class ids, batch number and production
 * date: a match has its quantity updated, the first unmatched record overwrites the selected row
 * unless a match already did, and the rest are inserted below the focused row in order. Every
 * quantity change goes through BillCalc.GridBaseQtyColumnChange and CalcGridFormula so dependent
 * columns are recomputed. The bill-creation handler shows a radio-choice dialog, and when it
 * closes it loads source data through a hook or the service and passes it to
 * BillInterFace.AllBuildBill.
 */
#region

using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.BuyManage.Bills.Proxy;

#endregion

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    ///     [采购单]单据操作类
    /// </summary>
    public partial class BillBuyAction : BillParentAction<BillBuyForm, BillBuyServiceProxy>, ColumnSelectorPageParams, BillFillFuncs
    {
        /// <summary>
        /// 摘要:
        ///     批号选定后回填单据行
        ///
        /// AOldRow            : 新插入的行
        /// AGrid              : 当前表格
        /// data               : 当前行数据
        /// ASelectNextCol     : 是否选到下一列
        /// </summary>
        public void BlockNofindBill_MaterialInfoFetched(object sender, EventArgs args)
        {
            // The sender must be a HiddenField whose Value is a HashObjectList of chosen batch
            // records, and args must be MaterialFetchedArgs; mArgs.Row is the row data being
            // edited.
            MaterialFetchedArgs mArgs = args as MaterialFetchedArgs;
            HiddenField result = sender as HiddenField;
            HashObjectList hashObjects = (HashObjectList) result.Value;

            CMXWGrid AGrid = mArgs.QueryFoAMaterial.BillContainerCustom.XWGrid1;
            int ARow = mArgs.QueryFoAMaterial.BillContainerCustom.XWGrid1.FocusedRowIndex;
            IHashObject data = mArgs.Row;
            // KeepInFocus decides whether focus moves to the next editable column once all records
            // are written.
            bool ASelectNextCol = mArgs.QueryFoAMaterial.KeepInFocus;

            // AOldRow is the insertion anchor and the code treats each inserted row as index
            // AOldRow + 1. Example: focused row 3, so the first insert is addressed as row 4, the
            // anchor becomes 4, and the next insert is addressed as row 5, keeping selection
            // order.
            int AOldRow = ARow;
            // The selected row can differ from the focused row; it is the row reused for the first
            // unmatched record in the multi-record path.
            int selectRow = AGrid.SelectedRowIndex;
            // Set once the selected row has been overwritten, either by a matching record or by
            // the first unmatched one; after that, unmatched records become new inserted rows.
            bool hasRefreshSelectRow = false; //是否刷新了当前单身

            // An empty selection also takes the else branch, where the loop runs zero times, so
            // only the focus move and the modified state apply.
            if (hashObjects.Count == 1)
            {
                //仓库信息
                if (BillFunction.CheckKtypeColExists(AGrid))
                {
                    // Warehouse id, code and name are copied only when the grid has a warehouse
                    // column.
                    data["ktypeid"] = hashObjects[0].GetValue<string>("ktypeid");
                    data["kusercode"] = hashObjects[0].GetValue<string>("ktypeid_kusercode");
                    data["kfullname"] = hashObjects[0].GetValue<string>("ktypeid_kfullname");
                }

                //类1信息
                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1code].szDataBaseName))
                {
                    // Each class field is copied only when the grid maps that class column to a
                    // non-empty database name; the same rule guards class 2, 3 and 4 below.
                    data["ftypeid"] = hashObjects[0].GetValue<string>("ftypeid");
                    data["ct1fullname"] = hashObjects[0].GetValue<string>("ftypeid_ffullname");
                }

                //类2信息
                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2code].szDataBaseName))
                {
                    data["stypeid"] = hashObjects[0].GetValue<string>("stypeid");
                    data["ct2fullname"] = hashObjects[0].GetValue<string>("stypeid_sfullname");
                }

                //类3信息
                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct3code].szDataBaseName))
                    data["c3typeid"] = hashObjects[0].GetValue<string>("c3typeid");

                //类4信息
                if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct4code].szDataBaseName))
                    data["c4typeid"] = hashObjects[0].GetValue<string>("c4typeid");

                //批号信息
                data[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] =
                    hashObjects[0].GetValue<string>("blockno");

                //生产日期信息
                data[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] =
                    hashObjects[0].GetValue<string>("prodate");

                // Runs after the batch number and production date are written, so it sees the new
                // values.
                SetProduceDate(AGrid, data);

                // The row is pushed to the grid before the quantity step, so batch, date,
                // warehouse and class fields reach the grid even when inputqty is zero.
                AGrid.ModifySelectedRowData(data);

                //更改数量等
                if (Math.Abs(hashObjects[0].GetValue<double>("inputqty")) > 0.00001)
                {
                    // An absolute quantity at or below 0.00001 counts as none and leaves the row's
                    // quantity alone. The clone keeps the pre-change values as the old value for
                    // the change event.
                    IHashObject oldData = data.Clone();
                    data[AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName] =
                        hashObjects[0].GetValue<double>("inputqty");

                    Column column = AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName);

                    // The base-quantity recalculation runs only when the value really changed.
                    // Example: an existing quantity of 5 and an inputqty of 5 raise nothing. This
                    // path passes -1 as the row argument.
                    if (data.GetValue<double>(column.DataField) != oldData.GetValue<double>(column.DataField))
                    {
                        ColumnChangeEventArgs columnValueChanged = new ColumnChangeEventArgs(data, ARow, column,
                            data.GetValue<double>(column.DataField), oldData.GetValue<double>(column.DataField));
                        BillCalc.GridBaseQtyColumnChange(column, columnValueChanged, -1, true, oldData);
                    }
                }

                //触发公示
                if (Math.Abs(hashObjects[0].GetValue<double>("inputqty")) > 0.00001)
                    CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName,
                        AGrid.SelectedRowIndex, false);

                // Batch and production-date formulas always run, while the quantity formula above
                // runs only when a nonzero quantity was entered.
                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName,
                    AGrid.SelectedRowIndex, false);
                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName,
                    AGrid.SelectedRowIndex, false);
            }
            else
            {
                // Records are processed in selection order, which decides which one can take the
                // selected row.
                for (int i = 0; i < hashObjects.Count; i++)
                {
                    bool hasFilled = false;

                    // The clone of the event row, with dlyorder reset to 0, is used only if this
                    // record ends up inserted as a new row.
                    IHashObject iHashObject = data.Clone();
                    iHashObject["dlyorder"] = 0;
                    IHashObject target = hashObjects[i];

                    // The match key is built from the record, and missing keys read as empty
                    // strings.
                    TBillBlockNoInfo BillBlockNoInfo = new TBillBlockNoInfo();
                    BillBlockNoInfo.PtypeId = target.GetValue<string>("ptypeid", "");
                    BillBlockNoInfo.KtypeId = target.GetValue<string>("ktypeid", "");
                    BillBlockNoInfo.UserDefined01 = target.GetValue<string>("ftypeid", "");
                    BillBlockNoInfo.UserDefined02 = target.GetValue<string>("stypeid", "");
                    BillBlockNoInfo.UserDefined03 = target.GetValue<string>("c3typeid", "");
                    BillBlockNoInfo.UserDefined04 = target.GetValue<string>("c4typeid", "");

                    // A linear scan in which the first matching row wins and the break stops
                    // further checks.
                    for (int j = 0; j <= (AGrid.RecordCount - 1); j++)
                    {
                        IHashObject gridSource = AGrid.GetRowData(j);
                        // Rows without data are skipped.
                        if (gridSource == null)
                        {
                            continue;
                        }
                        string tempPtypeId = gridSource.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ptypeid].szDataBaseName, "");
                        string tempKtypeId = gridSource.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ktypeid].szDataBaseName, "");
                        // A row without its own warehouse falls back to the header warehouse, so
                        // it can match records taken from that warehouse.
                        if (string.IsNullOrEmpty(tempKtypeId))
                        {
                            tempKtypeId = Form.edtKType.Value.ToString();
                        }

                        string tempBlockno = gridSource.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName, "");
                        string tempProdate = gridSource.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName, "");
                        string tempUserDefined01 = String.Empty;
                        tempUserDefined01 = gridSource.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ct1code].szDataBaseName, "");

                        string tempUserDefined02 = String.Empty;
                        tempUserDefined02 = gridSource.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ct2code].szDataBaseName, "");

                        string tempUserDefined03 = String.Empty;
                        tempUserDefined03 = gridSource.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ct3code].szDataBaseName, "");

                        string tempUserDefined04 = String.Empty;
                        tempUserDefined04 = gridSource.GetValue<string>(AGrid.CMVchNumbers[TBillColumnNumField.ct4code].szDataBaseName, "");

                        // Product, warehouse, the ct1code–ct4code columns, batch number and
                        // production date must all be equal. An empty grid production date
                        // compares as "", so a record with blockno A1 and prodate "" matches a row
                        // holding A1 and no date.
                        if (BillBlockNoInfo.PtypeId.Equals(tempPtypeId) &&
                            BillBlockNoInfo.KtypeId.Equals(tempKtypeId) &&
                            BillBlockNoInfo.UserDefined01.Equals(tempUserDefined01) && BillBlockNoInfo.UserDefined02.Equals(tempUserDefined02) && BillBlockNoInfo.UserDefined03.Equals(tempUserDefined03) && BillBlockNoInfo.UserDefined04.Equals(tempUserDefined04) &&
                            target.GetValue<string>("blockno").Equals(tempBlockno) && target.GetValue<string>("prodate").Equals(string.IsNullOrEmpty(tempProdate) ? "" : tempProdate))
                        {
                            // On a match only the quantity can change, because the batch fields
                            // are already equal. The clone is taken before the write so the old
                            // quantity is preserved.
                            IHashObject oldData = gridSource.Clone();
                            if (Math.Abs(target.GetValue<double>("inputqty")) > 0.00001)
                                gridSource[AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName] =
                                    target.GetValue<double>("inputqty");
                            AGrid.ModifyRowData(j, gridSource, true);
                            //改正数量记录
                            Column column =
                                AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName);

                            // The row's own index j is passed to the recalculation, and it runs
                            // only when the quantity differs from the old one.
                            if (gridSource.GetValue<double>(column.DataField) !=
                                oldData.GetValue<double>(column.DataField))
                            {
                                ColumnChangeEventArgs columnValueChanged = new ColumnChangeEventArgs(gridSource, j,
                                    column, gridSource.GetValue<double>(column.DataField),
                                    oldData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, columnValueChanged, j, true, oldData);
                            }
                            if (Math.Abs(target.GetValue<double>("inputqty")) > 0.00001)
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName,
                                    j, false);
                            hasFilled = true;
                            // A match on the selected row marks it as refreshed, so later
                            // unmatched records are inserted instead of overwriting it.
                            if (j == selectRow)
                                hasRefreshSelectRow = true;

                            break;
                        }
                    }


                    // No existing row matched this record.
                    if (!hasFilled)
                    {
                        if (!hasRefreshSelectRow)
                        {
                            // The first unmatched record reuses the selected row: batch number,
                            // date, warehouse and class fields are overwritten, and then the
                            // quantity.
                            IHashObject row = AGrid.GetRowData(selectRow);
                            row[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] =
                                target.GetValue<string>("blockno");
                            row[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] =
                                target.GetValue<string>("prodate");

                            SetProduceDate(AGrid, row);

                            //仓库信息
                            if (BillFunction.CheckKtypeColExists(AGrid))
                            {
                                row["ktypeid"] = target.GetValue<string>("ktypeid");
                                row["kusercode"] = target.GetValue<string>("ktypeid_kusercode");
                                row["kfullname"] = target.GetValue<string>("ktypeid_kfullname");
                            }

                            //类1信息
                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1code].szDataBaseName))
                            {
                                row["ftypeid"] = target.GetValue<string>("ftypeid");
                                row["ct1fullname"] = target.GetValue<string>("ftypeid_ffullname");
                            }

                            //类2信息
                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2code].szDataBaseName))
                            {
                                row["stypeid"] = target.GetValue<string>("stypeid");
                                row["ct2fullname"] = target.GetValue<string>("stypeid_sfullname");
                            }

                            //类3信息
                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct3code].szDataBaseName))
                                row["c3typeid"] = target.GetValue<string>("c3typeid");

                            //类4信息
                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct4code].szDataBaseName))
                                row["c4typeid"] = target.GetValue<string>("c4typeid");

                            // Cloned after the batch fields are written but before the quantity,
                            // so the change event compares only the quantity.
                            IHashObject oldData = row.Clone();
                            if (Math.Abs(target.GetValue<double>("inputqty")) > 0.00001)
                                row[AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName] =
                                    target.GetValue<double>("inputqty");

                            // The row is written back before the recalculation so the grid holds
                            // the new values when the formulas run.
                            AGrid.ModifyRowData(selectRow, row, true);

                            //改正数量记录
                            Column column =
                                AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName);

                            // As with matched rows, recalculation runs only when the quantity
                            // changed.
                            if (row.GetValue<double>(column.DataField) != oldData.GetValue<double>(column.DataField))
                            {
                                ColumnChangeEventArgs columnValueChanged = new ColumnChangeEventArgs(row, selectRow,
                                    column, row.GetValue<double>(column.DataField),
                                    oldData.GetValue<double>(column.DataField));
                                BillCalc.GridBaseQtyColumnChange(column, columnValueChanged, selectRow, true, oldData);
                            }

                            if (Math.Abs(target.GetValue<double>("inputqty")) > 0.00001)
                                CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName,
                                    selectRow, false);

                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName,
                                selectRow, false);
                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName,
                                selectRow, false);
                            // From here on, the remaining unmatched records are inserted as new
                            // rows.
                            hasRefreshSelectRow = true;
                        }
                        else
                        {
                            //仓库信息
                            if (BillFunction.CheckKtypeColExists(AGrid))
                            {
                                // The new row starts from the clone of the event row and takes the
                                // record's warehouse, class, batch and date values.
                                iHashObject["ktypeid"] = target.GetValue<string>("ktypeid");
                                iHashObject["kusercode"] = target.GetValue<string>("ktypeid_kusercode");
                                iHashObject["kfullname"] = target.GetValue<string>("ktypeid_kfullname");
                            }

                            //类1信息
                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct1code].szDataBaseName))
                            {
                                iHashObject["ftypeid"] = target.GetValue<string>("ftypeid");
                                iHashObject["ct1fullname"] = target.GetValue<string>("ftypeid_ffullname");
                            }

                            //类2信息
                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct2code].szDataBaseName))
                            {
                                iHashObject["stypeid"] = target.GetValue<string>("stypeid");
                                iHashObject["ct2fullname"] = target.GetValue<string>("stypeid_sfullname");
                            }

                            //类3信息
                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct3code].szDataBaseName))
                                iHashObject["c3typeid"] = target.GetValue<string>("c3typeid");

                            //类4信息
                            if (!string.IsNullOrEmpty(AGrid.CMVchNumbers[TBillColumnNumField.ct4code].szDataBaseName))
                                iHashObject["c4typeid"] = target.GetValue<string>("c4typeid");
                            iHashObject[AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName] =
                                target.GetValue<string>("blockno");
                            iHashObject[AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName] =
                                target.GetValue<string>("prodate");

                            SetProduceDate(AGrid, iHashObject);

                            // Resets hasinputstrategy and idgnrowno to 0 and gives the row a fresh
                            // GUID as autorowno, so it does not carry these values over from the
                            // cloned source row.
                            iHashObject[AGrid.CMVchNumbers[TBillColumnNumField.hasinputstrategy].szDataBaseName] = 0;
                            iHashObject[AGrid.CMVchNumbers[TBillColumnNumField.idgnrowno].szDataBaseName] = 0;
                            iHashObject[AGrid.CMVchNumbers[TBillColumnNumField.autorowno].szDataBaseName] =
                                Guid.NewGuid().ToString();

                            // The insertion happens before the quantity is set. The change event
                            // and formulas that follow address the new row as AOldRow + 1.
                            AGrid.InsertForceRowData(AOldRow, iHashObject);

                            // The old-data snapshot is taken after insertion, so its quantity is
                            // the value copied from the event row.
                            IHashObject oldData = iHashObject.Clone();
                            if (Math.Abs(target.GetValue<double>("inputqty")) > 0.00001)
                                iHashObject[AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName] =
                                    target.GetValue<double>("inputqty");

                            Column column =
                                AGrid.FindColumn(AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName);
                            // Unlike the update paths, this event is raised without checking
                            // whether the quantity actually changed.
                            ColumnChangeEventArgs columnValueChanged = new ColumnChangeEventArgs(iHashObject,
                                AOldRow + 1, column, iHashObject.GetValue<double>(column.DataField),
                                oldData.GetValue<double>(column.DataField));
                            BillCalc.GridBaseQtyColumnChange(column, columnValueChanged, AOldRow
                                                                                         + 1, true, oldData);

                            if (Math.Abs(target.GetValue<double>("inputqty")) > 0.00001)
                                CalcGridFormula(AGrid,
                                    AGrid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName,
                                    AOldRow + 1, false);

                            // Batch and production-date formulas run for every inserted row,
                            // whatever the quantity.
                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.blockno].szDataBaseName,
                                AOldRow + 1, false);
                            CalcGridFormula(AGrid, AGrid.CMVchNumbers[TBillColumnNumField.prodate].szDataBaseName,
                                AOldRow + 1, false);

                            // Moving the anchor down one row places the next inserted record
                            // directly beneath this one.
                            AOldRow++;
                        }
                    }
                }
            }


            // Focus moves to the next editable column after the currently focused column, and only
            // if such a column is found.
            if (ASelectNextCol)
            {
                Column column = BlockNoFindNextEditColumn(AGrid, AGrid.FocusedColumn.DataField);
                if (column != null)
                    column.Focus();
            }

            // Any run of this handler marks the bill as modified, even when the selection was
            // empty.
            BillModifyState = TBillModifyState.Modify;
        }


        /// <summary>
        ///     单据生成其他单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnCreateBillClick(object sender, EventArgs args)
        {
            // The dialog offers the build options, and the choice is read from its PageParams
            // "result" key when it closes.
            MultiRadioBoxAction queryform =
                new MultiRadioBoxAction(DictionaryConstants.Create_OtherTrader_Code,
                    BillFillManage.BuildBillRadioText, true);
            queryform.Closing += (se, sa) =>
            {
                // The check runs with the source bill type, bill code and chosen mode before any
                // build data is loaded.
                Service.CheckBeforeInvoice(FBills.vchtype, FBills.vchcode,
                    queryform.Form.PageParams.GetValue<int>("result"));
                IHashObject iHashObject;
                // The hook gets the first chance to supply the build data; only when it returns
                // false is the data loaded from the service. Both receive target type 82 and the
                // chosen mode.
                if (!ClientCommonLibrary.Common.HookObject.HookBillBuildBillGetData(FBills.vchtype,
                    FBills.vchcode, 82, queryform.Form.PageParams.GetValue<int>("result"), out iHashObject))
                    iHashObject = Service.LoadBuildData(FBills.vchcode, FBills.vchtype, 82,
                        queryform.Form.PageParams.GetValue<int>("result"));
                IHashObject data = iHashObject;
                // The loaded data is stamped with the source bill, the target type and the chosen
                // mode before being handed to AllBuildBill.
                data["sourcevchtype"] = FBills.vchtype;
                data["sourcevchcode"] = FBills.vchcode;
                data["dvchtype"] = 82;
                data["billtypemode"] = queryform.Form.PageParams.GetValue<int>("result");

                BillInterFace bif = new BillInterFace();
                bif.AllBuildBill(data);
            };
        }
    }
}
