/*
 * Checks bills by handing their fields and XML fragments to one stored procedure per bill kind,
 * then turning the rows it returns into grouped message lists. Each CheckBill method adds its
 * parameters to the caller's DbHelper, runs its procedure, and then does one of two things: if
 * retDataTable is set it wraps the raw DataTable under the key errdata, and otherwise it passes
 * the table to GetMsg. GetMsg sorts each row by its msgtype column into an Error side (msgtype 0)
 * or a Confirm side (any other value). Within that side, qtymsgtype sends the row to a
 * plain-message list (0) or to one of eight item lists (1 to 8). The DbHelper passed in is the
 * shared state: parameters must be added to it before ExecuteProcedure runs, and the table that
 * call returns is the only input to either result shape.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Script;
using System.Data;
using System.Data.SqlClient;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills
{
    /// <summary>
    /// 单据校验
    /// </summary>
    public static class BillCheckFunc
    {
        /// <summary>
        /// 返回数据
        /// </summary>
        /// <returns></returns>
        public static IHashObject GetMsg(DataTable dt)
        {
            //未审核
            IList<IHashObject> errormsg = new List<IHashObject>();
            // Each of these lists collects one qtymsgtype code for msgtype 0 rows, in the order of
            // the dispatch chain below: errorstock takes 1, errorcommission 2, errorfactstock 3,
            // errorworkshop 4, errorserialno 5, errorfactserialno 6, errorproducestock 7 and
            // errorconsignstock 8, while errormsg takes code 0.
            IList<IHashObject> errorstock = new List<IHashObject>();
            IList<IHashObject> errorcommission = new List<IHashObject>();
            IList<IHashObject> errorfactstock = new List<IHashObject>();
            IList<IHashObject> errorworkshop = new List<IHashObject>();
            IList<IHashObject> errorserialno = new List<IHashObject>();
            IList<IHashObject> errorfactserialno = new List<IHashObject>();
            IList<IHashObject> errorproducestock = new List<IHashObject>();
            IList<IHashObject> errorconsignstock = new List<IHashObject>();
            //已审核
            IList<IHashObject> confirmmsg = new List<IHashObject>();
            // The Confirm lists repeat the same nine-way split for rows whose msgtype is not 0.
            // Every list is created here even if no row ever lands in it, which is what lets the
            // result below always carry all eighteen keys.
            IList<IHashObject> confirmstock = new List<IHashObject>();
            IList<IHashObject> confirmcommission = new List<IHashObject>();
            IList<IHashObject> confirmfactstock = new List<IHashObject>();
            IList<IHashObject> confirmworkshop = new List<IHashObject>();
            IList<IHashObject> confirmserialno = new List<IHashObject>();
            IList<IHashObject> confirmfactserialno = new List<IHashObject>();
            IList<IHashObject> confirmproducestock = new List<IHashObject>();
            IList<IHashObject> confirmconsignstock = new List<IHashObject>();
            //提示信息集
            if (dt.Rows.Count > 0)
            {
                // Columns are found by name once, before the loop, so the per-row code indexes by
                // position. IndexOf returns -1 for a name the procedure did not return. That only
                // matters when a row reaches a line reading that column, where indexing a DataRow
                // with -1 throws IndexOutOfRangeException and aborts the whole call.
                int msgtypeindex = dt.Columns.IndexOf("msgtype");
                // msgtype and qtymsgtype are read for every row, and errmsg is read in every
                // branch, so these three columns must exist whenever the table has rows.
                int qtymsgtypeindex = dt.Columns.IndexOf("qtymsgtype");
                // The columns from here down to qty are read only for rows with a non-zero
                // qtymsgtype. A table whose rows all carry qtymsgtype 0 can leave them out without
                // failing, but a single non-zero row requires all twenty-one columns.
                int pusercodeindex = dt.Columns.IndexOf("pusercode");
                int pfullnameindex = dt.Columns.IndexOf("pfullname");
                int pstandardindex = dt.Columns.IndexOf("pstandard");
                int ptypeindex = dt.Columns.IndexOf("ptype");
                int kfullnameindex = dt.Columns.IndexOf("kfullname");
                int bfullnameindex = dt.Columns.IndexOf("bfullname");
                int psfullnameindex = dt.Columns.IndexOf("psfullname");
                int wfullnameindex = dt.Columns.IndexOf("wfullname");
                int ct1fullnameindex = dt.Columns.IndexOf("ct1fullname");
                int ct2fullnameindex = dt.Columns.IndexOf("ct2fullname");
                int ct3fullnameindex = dt.Columns.IndexOf("ct3fullname");
                int ct4fullnameindex = dt.Columns.IndexOf("ct4fullname");
                int blocknoindex = dt.Columns.IndexOf("blockno");
                int prodateindex = dt.Columns.IndexOf("prodate");
                int serialnoindex = dt.Columns.IndexOf("serialno");
                int stockqtyindex = dt.Columns.IndexOf("stockqty");
                int changeqtyindex = dt.Columns.IndexOf("changeqty");
                int qtyindex = dt.Columns.IndexOf("qty");
                int errmsgindex = dt.Columns.IndexOf("errmsg");
                // Rows are visited in table order, and each Add appends, so within any one list
                // the messages keep the order in which the procedure returned them.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The qtymsgtype value is converted once per row and then reused by both
                    // msgtype branches and by both dispatch chains.
                    int qtymsgtype = AppUtils.ToInt32(dt.Rows[i][qtymsgtypeindex]);
                    // A fresh info object per row keeps one row's fields out of the next row's
                    // hash. Rows with qtymsgtype 0 set only errmsg, so their other fields stay at
                    // whatever TBillMessageInfo gives them on construction.
                    TBillMessageInfo info = new TBillMessageInfo();

                    // msgtype 0 selects the Error lists. Any other value, including negatives or
                    // numbers above 1, falls to the else branch and lands on the Confirm side.
                    if (AppUtils.ToInt32(dt.Rows[i][msgtypeindex]) == 0)
                    {
                        // qtymsgtype 0 marks a plain text row: only errmsg is copied and the row
                        // goes straight to errormsg, without reading any item column.
                        if (qtymsgtype == 0)
                        {
                            // Calling ToString on a database null gives the empty string rather
                            // than throwing, so a null errmsg still produces an entry.
                            info.errmsg = dt.Rows[i][errmsgindex].ToString();
                            errormsg.Add(info.ToHash());
                        }
                        else
                        {
                            // Any non-zero qtymsgtype copies the full item description before the
                            // chain below picks a list. A code outside 1 to 8, such as 9 or -1,
                            // therefore still reads every column (and can still throw on a missing
                            // one) but is then added to no list and silently dropped.
                            info.pusercode = dt.Rows[i][pusercodeindex].ToString();
                            info.pfullname = dt.Rows[i][pfullnameindex].ToString();
                            info.pstandard = dt.Rows[i][pstandardindex].ToString();
                            info.ptype = dt.Rows[i][ptypeindex].ToString();
                            info.kfullname = dt.Rows[i][kfullnameindex].ToString();
                            info.bfullname = dt.Rows[i][bfullnameindex].ToString();
                            info.psfullname = dt.Rows[i][psfullnameindex].ToString();
                            info.wfullname = dt.Rows[i][wfullnameindex].ToString();
                            info.ct1fullname = dt.Rows[i][ct1fullnameindex].ToString();
                            info.ct2fullname = dt.Rows[i][ct2fullnameindex].ToString();
                            info.ct3fullname = dt.Rows[i][ct3fullnameindex].ToString();
                            info.ct4fullname = dt.Rows[i][ct4fullnameindex].ToString();
                            info.blockno = dt.Rows[i][blocknoindex].ToString();
                            info.prodate = dt.Rows[i][prodateindex].ToString();
                            info.serialno = dt.Rows[i][serialnoindex].ToString();
                            // The three quantities go through Func.ToQty instead of ToString, so
                            // they keep whatever numeric form ToQty yields, while every other
                            // field is stored as text.
                            info.stockqty = Func.ToQty(dt.Rows[i][stockqtyindex]);
                            info.changeqty = Func.ToQty(dt.Rows[i][changeqtyindex]);
                            info.qty = Func.ToQty(dt.Rows[i][qtyindex]);
                            info.errmsg = dt.Rows[i][errmsgindex].ToString();

                            // Worked case: a row with msgtype 0 and qtymsgtype 3 ends in
                            // errorfactstock, and the same row with msgtype 1 ends in
                            // confirmfactstock. ToHash runs only at the moment of adding, after
                            // every field has been set.
                            if (qtymsgtype == 1)
                                errorstock.Add(info.ToHash());
                            else if (qtymsgtype == 2)
                                errorcommission.Add(info.ToHash());
                            else if (qtymsgtype == 3)
                                errorfactstock.Add(info.ToHash());
                            else if (qtymsgtype == 4)
                                errorworkshop.Add(info.ToHash());
                            else if (qtymsgtype == 5)
                                errorserialno.Add(info.ToHash());
                            else if (qtymsgtype == 6)
                                errorfactserialno.Add(info.ToHash());
                            else if (qtymsgtype == 7)
                                errorproducestock.Add(info.ToHash());
                            else if (qtymsgtype == 8)
                                errorconsignstock.Add(info.ToHash());
                        }
                    }
                    else
                    {
                        // This branch mirrors the msgtype 0 branch line for line. The two must be
                        // kept in step, because a change to the field copy or to the code-to-list
                        // mapping in one is not picked up by the other.
                        if (qtymsgtype == 0)
                        {
                            // Plain-text rows on the Confirm side likewise carry only errmsg.
                            info.errmsg = dt.Rows[i][errmsgindex].ToString();
                            confirmmsg.Add(info.ToHash());
                        }
                        else
                        {
                            // Same column-for-column copy as on the Error side, so the same
                            // twenty-one columns are required once a Confirm row has a non-zero
                            // qtymsgtype.
                            info.pusercode = dt.Rows[i][pusercodeindex].ToString();
                            info.pfullname = dt.Rows[i][pfullnameindex].ToString();
                            info.pstandard = dt.Rows[i][pstandardindex].ToString();
                            info.ptype = dt.Rows[i][ptypeindex].ToString();
                            info.kfullname = dt.Rows[i][kfullnameindex].ToString();
                            info.bfullname = dt.Rows[i][bfullnameindex].ToString();
                            info.psfullname = dt.Rows[i][psfullnameindex].ToString();
                            info.wfullname = dt.Rows[i][wfullnameindex].ToString();
                            info.ct1fullname = dt.Rows[i][ct1fullnameindex].ToString();
                            info.ct2fullname = dt.Rows[i][ct2fullnameindex].ToString();
                            info.ct3fullname = dt.Rows[i][ct3fullnameindex].ToString();
                            info.ct4fullname = dt.Rows[i][ct4fullnameindex].ToString();
                            info.blockno = dt.Rows[i][blocknoindex].ToString();
                            info.prodate = dt.Rows[i][prodateindex].ToString();
                            info.serialno = dt.Rows[i][serialnoindex].ToString();
                            info.stockqty = Func.ToQty(dt.Rows[i][stockqtyindex]);
                            info.changeqty = Func.ToQty(dt.Rows[i][changeqtyindex]);
                            info.qty = Func.ToQty(dt.Rows[i][qtyindex]);
                            info.errmsg = dt.Rows[i][errmsgindex].ToString();

                            // Codes 1 to 8 map to the Confirm lists in the same order as the Error
                            // chain. Any other code is dropped here too, after its fields have
                            // been read.
                            if (qtymsgtype == 1)
                                confirmstock.Add(info.ToHash());
                            else if (qtymsgtype == 2)
                                confirmcommission.Add(info.ToHash());
                            else if (qtymsgtype == 3)
                                confirmfactstock.Add(info.ToHash());
                            else if (qtymsgtype == 4)
                                confirmworkshop.Add(info.ToHash());
                            else if (qtymsgtype == 5)
                                confirmserialno.Add(info.ToHash());
                            else if (qtymsgtype == 6)
                                confirmfactserialno.Add(info.ToHash());
                            else if (qtymsgtype == 7)
                                confirmproducestock.Add(info.ToHash());
                            else if (qtymsgtype == 8)
                                confirmconsignstock.Add(info.ToHash());
                        }
                    }
                }
            }
            // The result is built outside the row-count check, so an empty table still yields all
            // eighteen keys, each holding an empty list, rather than missing keys.
            IHashObject result = new HashObject();
            // These key names form the contract with callers that read the hash. Each Error key
            // holds the list of msgtype 0 rows for its qtymsgtype, with ErrorMsg holding code 0.
            result["ErrorMsg"] = errormsg;
            result["ErrorStock"] = errorstock;
            result["ErrorCommission"] = errorcommission;
            result["ErrorFactStock"] = errorfactstock;
            result["ErrorWorkShop"] = errorworkshop;
            result["ErrorSerialNo"] = errorserialno;
            result["ErrorFactSerialNo"] = errorfactserialno;
            result["ErrorProduceStock"] = errorproducestock;
            result["ErrorConsignStock"] = errorconsignstock;
            // The Confirm keys follow the same pattern for rows whose msgtype was non-zero, so a
            // caller can look at the two sides independently.
            result["ConfirmMsg"] = confirmmsg;
            result["ConfirmStock"] = confirmstock;
            result["ConfirmCommission"] = confirmcommission;
            result["ConfirmFactStock"] = confirmfactstock;
            result["ConfirmWorkShop"] = confirmworkshop;
            result["ConfirmSerialNo"] = confirmserialno;
            result["ConfirmFactSerialNo"] = confirmfactserialno;
            result["ConfirmProduceStock"] = confirmproducestock;
            result["ConfirmConsignStock"] = confirmconsignstock;
            return result;
        }

        /// <summary>
        /// 采购入库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuy(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Every value comes from FBillProcessParam and is added to the caller's dbHelper under
            // the procedure's parameter name. The parameter name, not the property name, has to
            // match the procedure: StocksXml is sent as @GoodsStocksXml and SerialNoDetailXml as
            // @SNXml. This method sends twelve parameters, which the later comments call the full
            // stock set.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            // OperateMode is sent under the name @cMode.
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@JsXml", FBillProcessParam.JsXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The procedure runs with every parameter added above. No try or catch surrounds the
            // call, so any exception it raises passes straight to the caller, and no partial
            // result is built.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuy");
            // With retDataTable set, the caller gets a new hash whose only key, errdata, holds the
            // raw table, and GetMsg is skipped. Otherwise the caller gets GetMsg's eighteen
            // grouped lists. The two shapes share no keys, so a caller must read the one it asked
            // for.
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 采购退货单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuyBack(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same twelve parameters as CheckBillBuy, in the same order, but to
            // P_Bill_CheckBillBuyBack. The two procedures must therefore accept identical
            // parameter names.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@JsXml", FBillProcessParam.JsXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // Only the procedure name differs from the purchase check, so any change to the
            // parameter list above has to be weighed against both procedures.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuyBack");
            // The errdata branch returns the table untouched, so columns beyond the twenty-one
            // that GetMsg reads still reach the caller on this path.
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 采购运杂费分配单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuyExpenseAllot(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // No DetailXml is sent. This bill is checked from its title plus the FeeAllotXml and
            // ExpenseAllotXml fragments, the same pair CheckBillProduceExpenseAllot,
            // CheckBillConsignExpenseAllot and CheckBillSplitExpenseAllot send.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@FeeAllotXml", FBillProcessParam.FeeAllotXml);
            dbHelper.AddParameter("@ExpenseAllotXml", FBillProcessParam.ExpenseAllotXml);

            // The procedure here returns the same kind of message table as the others, since its
            // result feeds the same GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuyExpenseAllot");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 采购费用单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuyFeeList(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters, from @VchCode through @DetailXml, with no
            // quantity, stock, serial or JsXml fragment; other FBillProcessParam fields are
            // ignored by this check.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // An empty result table from this procedure leads GetMsg to return eighteen empty
            // lists, not null.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuyFeeList");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 采购发票单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuyInvoice(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same seven common parameters as the fee-list check.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // Any row this procedure returns with a qtymsgtype outside 0 to 8 is read in full by
            // GetMsg but appears in no list.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuyInvoice");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 采购订单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuyOrder(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds ToQtyXml to the common seven, but neither OutQtyXml nor the stock and serial
            // fragments.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);

            // The order check sends eight parameters; the sale order, work order, hand-over and
            // work-ticket checks send the same eight to their own procedures.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuyOrder");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 采购请购单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuyRequisition(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The result then takes the same retDataTable decision as every check in this class.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuyRequisition");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 入库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillInstockValue(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same twelve-parameter full stock set as CheckBillBuy, including JsXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The procedure name drops the Value in the method name, so a search for one by the
            // other finds nothing.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillInstock");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 采购发货单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuySendCheck(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the twelve-parameter full stock set.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // A single dbHelper call both runs the procedure and supplies the rows, so the message
            // lists reflect the database state at this moment.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuySendCheck");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 采购质检单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuyQMCheck(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The returned table goes through the same two result shapes as the other checks.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuyQMCheck");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 入库单（由采购）
        /// </summary> 
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillInstockValueToBuy(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Unlike every other check in this class, this one sends neither @cMode nor any XML
            // fragment. Only the bill identity, the operator and the time stamp go in, plus
            // @LogOnDate.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            // @LogOnDate comes from CurrentUser.GetCurrentLogOnDate() rather than from
            // FBillProcessParam, so the same parameter object can give different results under a
            // different current user context.
            dbHelper.AddParameter("@LogOnDate", CurrentUser.GetCurrentLogOnDate());

            // The procedure is P_Bill_CheckBillInstockToBuy, which is distinct from the
            // P_Bill_CheckBillInstock that CheckBillInstockValue calls.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillInstockToBuy");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 核销支出单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillExpenseWipeOut(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The rows this procedure returns are sorted by GetMsg exactly as for stock bills,
            // even if they carry only text messages.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillExpenseWipeOut");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 收款单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillGathering(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds @ArSettleType and JsXml to the common set. CheckBillPayMent sends ApSettleType
            // in the same slot, and CheckBillWlhx sends both.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            // ArSettleType is placed between @TimeStamp and @TitleXml, matching the slot
            // ApSettleType takes in the payment check.
            dbHelper.AddParameter("@ArSettleType", FBillProcessParam.ArSettleType);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@JsXml", FBillProcessParam.JsXml);

            // The result follows the usual errdata-or-GetMsg rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillGathering");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 期初往来明细表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillIniSettleOther(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same seven parameters as CheckBillIniSettle; only the procedure differs.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // This procedure carries the Other suffix, while CheckBillIniSettle calls
            // P_Bill_CheckBillIniSettle with identical inputs.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillIniSettleOther");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 期初往来明细表
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillIniSettle(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Same seven-parameter set as the method above.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // Keeping this call and the one above in step matters, since both read the same
            // FBillProcessParam fields.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillIniSettle");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 往来借款单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillLoan(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The table is interpreted by the shared GetMsg, so a change there affects this check
            // too.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillLoan");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 资金变动
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillMoneyChange(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The returned rows decide the result alone; nothing else in this method inspects the
            // bill.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillMoneyChange");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 其他收入单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillOtherGathering(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The procedure's rows go through the shared retDataTable choice.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillOtherGathering");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 其他费用支出单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillOtherPayMent(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // As elsewhere, a thrown database error leaves no result and propagates to the caller.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillOtherPayMent");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 付款单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillPayMent(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds @ApSettleType and JsXml to the common set, the payment counterpart of
            // CheckBillGathering.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            // ApSettleType takes the slot that ArSettleType has in the gathering check.
            dbHelper.AddParameter("@ApSettleType", FBillProcessParam.ApSettleType);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@JsXml", FBillProcessParam.JsXml);

            // The result takes either the errdata shape or the grouped-lists shape.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillPayMent");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 往来账核销单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillWlhx(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends both settle types, and sends the ArCancelXml and ApCancelXml fragments in
            // place of DetailXml, which this check does not send.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@ArSettleType", FBillProcessParam.ArSettleType);
            dbHelper.AddParameter("@ApSettleType", FBillProcessParam.ApSettleType);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            // The two cancel fragments are sent side by side, each under a parameter name that
            // repeats its property name.
            dbHelper.AddParameter("@ArCancelXml", FBillProcessParam.ArCancelXml);
            dbHelper.AddParameter("@ApCancelXml", FBillProcessParam.ApCancelXml);

            // The result is the usual errdata or grouped-lists hash.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillWlhx");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委托代销结算退货单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillCommissionBack(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the full stock set with CommissionXml in the slot where CheckBillBuy has
            // JsXml. That gives twelve parameters, the same set as CheckBillCommission.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            // CommissionXml goes after @GoodsStocksXml and before @SNXml.
            dbHelper.AddParameter("@CommissionXml", FBillProcessParam.CommissionXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The returned rows can fill the commission lists in GetMsg under qtymsgtype 2.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillCommissionBack");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委托代销结算调价单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillCommissionPrice(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends ToQtyXml, OutQtyXml and CommissionXml on top of the common seven, but no stock
            // or serial fragment.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@CommissionXml", FBillProcessParam.CommissionXml);

            // The result is interpreted the same way as every other check.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillCommissionPrice");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委托代销结算更改单价单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillCommissionChangePrice(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Despite the commission name, this check sends only the seven common parameters and
            // no CommissionXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // Its procedure is separate from P_Bill_CheckBillCommissionPrice even though both
            // methods concern prices.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillCommissionChangePrice");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委托代销结算单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillCommission(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same twelve parameters as CheckBillCommissionBack, in the same order.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@CommissionXml", FBillProcessParam.CommissionXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // Only the procedure name separates this check from the commission-back check.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillCommission");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委托代销结算单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillCommissionSettle(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds @dTotalZero from TotalZero ahead of @cMode, then sends JsXml, ToQtyXml,
            // OutQtyXml and CommissionXml, but no stock or serial fragment.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            // TotalZero is sent only by this method and CheckBillSale.
            dbHelper.AddParameter("@dTotalZero", FBillProcessParam.TotalZero);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@JsXml", FBillProcessParam.JsXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@CommissionXml", FBillProcessParam.CommissionXml);

            // The result follows the shared errdata-or-GetMsg rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillCommissionSettle");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 销售退货单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillSaleBack(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same twelve-parameter full stock set as CheckBillBuy.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@JsXml", FBillProcessParam.JsXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The sale return rows go through the same grouping as purchase rows.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillSaleBack");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 销售发票
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillSaleInvoice(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillSaleInvoice");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 销售报价单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillSaleOffer(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // An empty result here still gives all eighteen keys through GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillSaleOffer");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 销售订单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillSaleOrder(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds ToQtyXml to the common seven, the same eight parameters as CheckBillBuyOrder.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);

            // The result then takes the same retDataTable decision.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillSaleOrder");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 销售单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillSale(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends thirteen parameters, the full stock set of CheckBillBuy plus @dTotalZero,
            // making this the largest parameter list in the class.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            // TotalZero is added ahead of @cMode, as in CheckBillCommissionSettle.
            dbHelper.AddParameter("@dTotalZero", FBillProcessParam.TotalZero);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@JsXml", FBillProcessParam.JsXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The rows returned decide the result; this method adds nothing of its own to them.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillSale");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 调拨单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillAllot(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends ten parameters, the common seven plus OutQtyXml, GoodsStocksXml and SNXml,
            // with neither ToQtyXml nor JsXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result follows the shared rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillAllot");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 拆装单
        /// </summary> 
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillBuildSplit(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same ten parameters as CheckBillAllot.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The rows go to GetMsg or errdata as usual.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillBuildSplit");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 调价单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillChangePrice(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The result takes either the errdata shape or the grouped-lists shape.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillChangePrice");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 工厂仓调拨单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillFactStockAllot(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the ten-parameter set of CheckBillAllot, except that StocksXml goes out as
            // @FactStockXml instead of @GoodsStocksXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            // The same StocksXml property feeds this differently named parameter, so the procedure
            // must declare @FactStockXml.
            dbHelper.AddParameter("@FactStockXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // Rows with qtymsgtype 3 or 6 land in the FactStock and FactSerialNo lists.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillFactStockAllot");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 工厂仓入库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillFactStockInLib(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Same ten parameters as the transfer check above, with StocksXml as @FactStockXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@FactStockXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillFactStockInLib");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 工厂仓出库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillFactStockOutLib(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Same ten parameters, StocksXml again under @FactStockXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@FactStockXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The rows are interpreted by the shared GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillFactStockOutLib");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 报溢单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillGain(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends ten parameters: the common seven plus OutQtyXml, GoodsStocksXml and SNXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillGain");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 期初委托代销结算期初单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillIniCommission(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds only CommissionXml to the common seven.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@CommissionXml", FBillProcessParam.CommissionXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillIniCommission");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 工厂仓期初单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillIniFactStock(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the common seven, then StocksXml as @FactStocksXml and SNXml, with no
            // OutQtyXml. That is nine parameters, and the plural stock name differs from the
            // @FactStockXml used by the transfer and in/out checks.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            // Parameter names must match the procedure exactly, so the spelling here and in the
            // three checks above cannot be swapped.
            dbHelper.AddParameter("@FactStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result is the usual errdata or grouped-lists hash.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillIniFactStock");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 商品期初单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillIniGoodsStock(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the ten-parameter set of CheckBillAllot, with GoodsStocksXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The rows go through the shared GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillIniGoodsStock");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 加工领料入库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillInLib(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same ten parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillInLib");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 报损单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillLose(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same ten parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillLose");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 加工领料出库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillOutLib(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the same ten parameters as CheckBillInLib.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@OutQtyXml", FBillProcessParam.OutQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The rows go through the shared GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillOutLib");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 生产计划单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProducePlan(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProducePlan");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 工序技术规程单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceRole(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceRole");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 领料出库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceDraw(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the common seven plus CorrespondXml, ToQtyXml, GoodsStocksXml, ProduceStockXml
            // and SNXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            // The parameter name ends in uppercase XML, unlike every other parameter here;
            // CheckBillConsignDraw uses the same spelling.
            dbHelper.AddParameter("@CorrespondXML", FBillProcessParam.CorrespondXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            // ProduceStockXml is sent under the plural name @ProduceStocksXml.
            dbHelper.AddParameter("@ProduceStocksXml", FBillProcessParam.ProduceStockXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // Rows with qtymsgtype 7 from this procedure land in the ProduceStock lists.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceDraw");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 退料入库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceDrawBack(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Same parameters as CheckBillProduceDraw, minus CorrespondXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@ProduceStocksXml", FBillProcessParam.ProduceStockXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceDrawBack");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 验收入库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceCheckAccept(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the common seven plus ToQtyXml, ToQtyXml2, GoodsStocksXml, ProduceStocksXml
            // and SNXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            // ToQtyXml2 is sent only here and in CheckBillConsignCheckAccept, each time right
            // after ToQtyXml.
            dbHelper.AddParameter("@ToQtyXml2", FBillProcessParam.ToQtyXml2);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@ProduceStocksXml", FBillProcessParam.ProduceStockXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceCheckAccept");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 生产运杂费分配单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceExpenseAllot(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the title with FeeAllotXml and ExpenseAllotXml and no DetailXml, like
            // CheckBillBuyExpenseAllot.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@FeeAllotXml", FBillProcessParam.FeeAllotXml);
            dbHelper.AddParameter("@ExpenseAllotXml", FBillProcessParam.ExpenseAllotXml);

            // The rows go through the shared GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceExpenseAllot");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 报损单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceLose(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds only ProduceStocksXml to the common seven, with no quantity or serial fragment.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ProduceStocksXml", FBillProcessParam.ProduceStockXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceLose");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 报溢单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceGain(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Same eight parameters as CheckBillProduceLose.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ProduceStocksXml", FBillProcessParam.ProduceStockXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceGain");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 生产作业单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceWorkOrder(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds ToQtyXml to the common seven.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceWorkOrder");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 工序交接单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceHandOver(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds ToQtyXml to the common seven.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);

            // The rows go through the shared GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceHandOver");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 工票
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillProduceWorkTicket(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds ToQtyXml to the common seven.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillProduceWorkTicket");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委外加工计划单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillConsignPlan(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillConsignPlan");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委外加工派工单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillConsignTask(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The rows go through the shared GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillConsignTask");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委外加工领料出库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillConsignDraw(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Mirrors CheckBillProduceDraw, with ConsignStockXml in place of ProduceStockXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            // This uses the same uppercase XML spelling as the production draw check.
            dbHelper.AddParameter("@CorrespondXML", FBillProcessParam.CorrespondXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            // ConsignStockXml is sent under the plural name @ConsignStocksXml. Rows with
            // qtymsgtype 8 fill the ConsignStock lists.
            dbHelper.AddParameter("@ConsignStocksXml", FBillProcessParam.ConsignStockXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillConsignDraw");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委外加工退料入库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillConsignDrawBack(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Same parameters as CheckBillConsignDraw, minus CorrespondXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@ConsignStocksXml", FBillProcessParam.ConsignStockXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillConsignDrawBack");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委外加工验收入库单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillConsignCheckAccept(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Mirrors CheckBillProduceCheckAccept, including ToQtyXml2, with ConsignStocksXml in
            // place of ProduceStocksXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@ToQtyXml2", FBillProcessParam.ToQtyXml2);
            dbHelper.AddParameter("@GoodsStocksXml", FBillProcessParam.StocksXml);
            dbHelper.AddParameter("@ConsignStocksXml", FBillProcessParam.ConsignStockXml);
            dbHelper.AddParameter("@SNXml", FBillProcessParam.SerialNoDetailXml);

            // The rows go through the shared GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillConsignCheckAccept");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委外加工费用单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillConsignFeeList(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends only the seven common parameters.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillConsignFeeList");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委外加工结算单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillConsignSettle(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds JsXml to the common seven, with no quantity or stock fragment.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@JsXml", FBillProcessParam.JsXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillConsignSettle");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委外加工成本分配单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillConsignExpenseAllot(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the title with FeeAllotXml and ExpenseAllotXml and no DetailXml.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@FeeAllotXml", FBillProcessParam.FeeAllotXml);
            dbHelper.AddParameter("@ExpenseAllotXml", FBillProcessParam.ExpenseAllotXml);

            // The result follows the usual rule.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillConsignExpenseAllot");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 车间期初单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillIniProduceStock(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Adds ToQtyXml and ProduceStocksXml to the common seven, with no serial fragment.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@ProduceStocksXml", FBillProcessParam.ProduceStockXml);

            // The rows go through the shared GetMsg.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillIniProduceStock");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 委托商仓期初单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillIniConsignStock(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // The consign-stock counterpart of CheckBillIniProduceStock: it adds ToQtyXml and
            // ConsignStocksXml to the common seven.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@DetailXml", FBillProcessParam.DetailXml);
            dbHelper.AddParameter("@ToQtyXml", FBillProcessParam.ToQtyXml);
            dbHelper.AddParameter("@ConsignStocksXml", FBillProcessParam.ConsignStockXml);

            // The result takes the usual two shapes.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillIniConsignStock");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }

        /// <summary>
        /// 拆装操作费用分摊单
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="TBillProcessParam"></param>
        /// <returns></returns>
        public static IHashObject CheckBillSplitExpenseAllot(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // Sends the title with FeeAllotXml and ExpenseAllotXml and no DetailXml, the fourth
            // check in the class with this parameter set.
            dbHelper.AddParameter("@VchCode", FBillProcessParam.VchCode);
            dbHelper.AddParameter("@VchType", FBillProcessParam.VchType);
            dbHelper.AddParameter("@cMode", FBillProcessParam.OperateMode);
            dbHelper.AddParameter("@OperatorId", FBillProcessParam.OperatorId);
            dbHelper.AddParameter("@TimeStamp", FBillProcessParam.TimeStamp);
            dbHelper.AddParameter("@TitleXml", FBillProcessParam.TitleXml);
            dbHelper.AddParameter("@FeeAllotXml", FBillProcessParam.FeeAllotXml);
            dbHelper.AddParameter("@ExpenseAllotXml", FBillProcessParam.ExpenseAllotXml);

            // As in every check here, the table either goes back raw under errdata or is grouped
            // by GetMsg into eighteen lists.
            DataTable dt = dbHelper.ExecuteProcedure("P_Bill_CheckBillSplitExpenseAllot");
            if (FBillProcessParam.retDataTable)
            {
                IHashObject result = new HashObject();
                result["errdata"] = dt;
                return result;
            }
            else
                return GetMsg(dt);
        }
    }
}
