/*
 * Builds the multi-line tooltip text shown for a product on a bill by running SQL queries and
 * appending one labelled line per figure. GetPopTipInfo is the web entry point: it stores the
 * position, position type and query parameters in instance fields, reads the cost-display
 * permission, then dispatches to at most one stock-quantity helper, one virtual-stock helper and
 * one product-archive helper according to those fields. The stock helper hands its quantity back
 * through a ref argument so the virtual-stock helper can start from it. All helpers share one
 * DbHelper and its command parameters, and read the fields set at the start of each call, so they
 * only work when invoked through GetPopTipInfo.
 */
using System;
using System.Data;
using System.Text;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsPopInfo
{
    /// <summary>
    /// Page service whose fields hold per-request state: GetPopTipInfo overwrites them on every
    /// call before any helper reads them.
    /// </summary>
    public class BillPopInfoService : PageService
    {
        /// <summary>
        /// Query parameters (PtypeId, KtypeId, BtypeId, WtypeId, Position, the four UserDefined
        /// values, BlockNo, ProDate) refilled by FromHash on each GetPopTipInfo call; the same
        /// instance is reused across calls.
        /// </summary>
        private TBillPopInfoParam FBillPopInfoParam = new TBillPopInfoParam();
        /// <summary>
        /// Stock source the tooltip is for; selects the quantity and virtual-stock helpers and
        /// whether GetPtypeInfo is reached.
        /// </summary>
        private TPosiInfo FPosiInfo;
        /// <summary>
        /// Kind of position; only ptBill and ptPtypeBill lead to stock lines, and only ptBill and
        /// ptPBill lead to price lines.
        /// </summary>
        private TPosiType FPosiType;
        /// <summary>
        /// When false, GetPtypeInfo prints *** in place of both cost figures. Set per call from the
        /// permission lookup.
        /// </summary>
        private bool FDisplayCost = false;

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获取弹出窗口信息
        /// </summary>
        /// <param name="posiInfo">位置信息</param>
        /// <param name="posiType">位置类别</param>
        /// <param name="APopInfoParam">查询参数</param>
        /// <returns>窗口信息</returns>
        [WebMethod]
        public string GetPopTipInfo(int posiInfo, int posiType, IHashObject APopInfoParam)
        {
            // One DbHelper serves every query of the request and is disposed once the text is
            // built; helpers bind parameters on its shared command.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                StringBuilder popInfo = new StringBuilder();
                // The integers are cast straight to the enums; a posiType matching none of the
                // checked members makes every helper return without output, giving an empty
                // string.
                FPosiInfo = (TPosiInfo)posiInfo;
                FPosiType = (TPosiType)posiType;
                // Must run before any helper, since all of them read FBillPopInfoParam.
                FBillPopInfoParam.FromHash(APopInfoParam);

                // The permission result is kept in FDisplayCost for GetPtypeInfo to decide between
                // real costs and ***.
                FDisplayCost = CommonFunc.GetLimit(1519);

                // Stock quantity carried from the first helper into the virtual-stock helper;
                // stays 0 if that helper returns early or its source is not one of the listed
                // ones.
                double qty = 0;
                
                // Stock and virtual-stock lines appear only for these two position types; ptPBill
                // skips this block and gets only the price lines below.
                if (FPosiType == TPosiType.ptBill || FPosiType == TPosiType.ptPtypeBill)               // 出入库
                {
                    // One quantity helper at most runs, chosen by the stock source, and it writes
                    // its summed quantity into qty.
                    if (FPosiInfo == TPosiInfo.poStock)
                        GetStockInfo(dbHelper, ref qty, ref popInfo);
                    else if (FPosiInfo == TPosiInfo.poCommission)
                        GetCommissionInfo(dbHelper, ref qty, ref popInfo);
                    else if (FPosiInfo == TPosiInfo.poFactStock)
                        GetFactStockInfo(dbHelper, ref qty, ref popInfo);
                    else if (FPosiInfo == TPosiInfo.poProduce)
                        GetProduceStockInfo(dbHelper, ref qty, ref popInfo);
                    else if (FPosiInfo == TPosiInfo.poConsign)
                        GetConsignStockInfo(dbHelper, ref qty, ref popInfo);

                    // The virtual-stock helper is chosen the same way; GetVirtualStockInfo itself
                    // returns unless the source is poStock, so Commission and FactStock sources
                    // add no virtual lines.
                    if (FPosiInfo == TPosiInfo.poProduce)
                        GetProduceVirtualStockInfo(dbHelper, qty, ref popInfo);
                    else if (FPosiInfo == TPosiInfo.poConsign)
                        GetConsignVirtualStockInfo(dbHelper, qty, ref popInfo);
                    else
                        GetVirtualStockInfo(dbHelper, qty, ref popInfo);
                }

                // Product-archive lines come last. FactStock sources get none; every other source
                // apart from Produce and Consign goes to GetPtypeInfo, which checks the position
                // type itself.
                if (FPosiInfo == TPosiInfo.poProduce)
                    GetProducePtypeInfo(dbHelper, ref popInfo);
                else if (FPosiInfo == TPosiInfo.poConsign)
                    GetConsignPtypeInfo(dbHelper, ref popInfo);
                else if (FPosiInfo != TPosiInfo.poFactStock)
                    GetPtypeInfo(dbHelper, ref popInfo);

                // Each helper used AppendLine, so the result is newline-separated label：value
                // lines, or empty when nothing qualified.
                return popInfo.ToString();
            }
        }

        /// <summary>
        /// 获取商品档案相关信息
        /// </summary>
        /// <param name="dbHelper">DBHelper</param>
        /// <param name="popInfo">弹窗信息</param>
        private void GetPtypeInfo(DbHelper dbHelper, ref StringBuilder popInfo)
        {
            // Price lines are only for ptBill and ptPBill; ptPtypeBill callers get stock lines
            // without these.
            if (FPosiType != TPosiType.ptBill && FPosiType != TPosiType.ptPBill)
                return;

            // The whole price section is skipped unless the global price-tip switch is on.
            if (GlobalStaticParams.ShowTipPrice)
            {
                string sql = "Select MinSalePrice, RefPrice, PrePrice4, CostMode From Ptype Where TypeId = @PtypeId";
                dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
                DataRow ptypeRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                double minSalePrice = 0;
                double refPrice = 0;                
                double preprice4 = 0;
                int costMode = 0;

                // A missing product row leaves every price and CostMode at 0, so no batch filter
                // is added to the cost queries.
                if (ptypeRow != null)
                {
                    minSalePrice = Func.ToPrice(ptypeRow["minsaleprice"]);
                    refPrice = Func.ToPrice(ptypeRow["refprice"]);
                    preprice4 = Func.ToPrice(ptypeRow["preprice4"]);
                    costMode = AppUtils.ToInt32(ptypeRow["costmode"]);
                }

                // 参考成本
                if (FDisplayCost)
                    popInfo.AppendLine(String.Format("参考成本：{0}", refPrice));
                else
                    popInfo.AppendLine("参考成本：***");

                // 成本单价
                if (FDisplayCost)
                {
                    // Batch filter text spliced into the cost queries through {0}; empty unless
                    // CostMode is 3, in which case cost is taken for the given BlockNo only.
                    string batchSql = "";
                    if (costMode == 3)
                        batchSql = " and BlockNo = @BlockNo";

                    // Yields 1 when the InventoryAccounting system setting is '1', else 0; this
                    // decides whether a per-warehouse cost is possible.
                    sql = "if exists(Select 1 From T_GBL_SysDataCW Where SubName = 'InventoryAccounting' and SubValue = '1') \r\n                                Select 1\r\n                            Else\r\n                                Select 0";

                    double costPrice = 0;
                    // Only with that setting on and a real warehouse id does cost come from a
                    // single warehouse; every other case uses the all-warehouse aggregate.
                    if (dbHelper.ExecuteIntSQL(sql) == 1)
                    {
                        // An empty KtypeId or "00000" is treated as no warehouse.
                        if (!String.IsNullOrEmpty(FBillPopInfoParam.KtypeId) && FBillPopInfoParam.KtypeId != "00000")
                        {
                            // Takes the most recent Period's balance row for this product and
                            // warehouse; unit cost is Total divided by Qty of that row.
                            sql = @"Select Top 1 Qty, Total From GoodsStocksCost Where PtypeId = @PtypeId and KtypeId = @KtypeId {0} Order By Period Desc";
                            sql = String.Format(sql, batchSql);
                            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
                            dbHelper.AddParameter("@KtypeId", FBillPopInfoParam.KtypeId);
                            
                            // @BlockNo is bound only when the batch clause is present, matching
                            // the spliced placeholder.
                            if (!String.IsNullOrEmpty(batchSql))
                                dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);

                            ptypeRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                            if (ptypeRow != null)
                            {
                                double balQty = Func.ToQty(ptypeRow["qty"]);
                                // Avoids dividing by a near-zero balance: Total 250 over Qty 50
                                // gives 5, while a Qty of 0.000001 gives 0.
                                if (Math.Abs(balQty) > 1e-05)
                                    costPrice = Func.ToTotal(ptypeRow["total"]) / balQty;
                                else
                                    costPrice = 0;
                            }
                        }
                        else
                        {
                            // Sums Qty and Total over all warehouses per Period and keeps the
                            // latest Period, so the unit cost is a weighted average: 10 units
                            // worth 100 plus 30 units worth 200 give 300 / 40 = 7.5.
                            sql = @"Select Top 1 Qty, Total From
                                    (
                                        Select Sum(Qty) as Qty, Sum(Total) as Total, Period
                                        From GoodsStocksCost Where PtypeId = @PtypeId {0} Group By Period
                                    ) s Order By Period Desc";
                            sql = String.Format(sql, batchSql);
                            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);

                            if (!String.IsNullOrEmpty(batchSql))
                                dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);

                            ptypeRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                            if (ptypeRow != null)
                            {
                                double balQty = Func.ToQty(ptypeRow["qty"]);
                                if (Math.Abs(balQty) > 1e-05)
                                    costPrice = Func.ToTotal(ptypeRow["total"]) / balQty;
                                else
                                    costPrice = 0;
                            }
                        }
                    }
                    else
                    {
                        // Same all-warehouse aggregate as above, used whenever the
                        // InventoryAccounting setting is off, whatever KtypeId holds.
                        sql = @"Select Top 1 Qty, Total From
                                    (
                                        Select Sum(Qty) as Qty, Sum(Total) as Total, Period
                                        From GoodsStocksCost Where PtypeId = @PtypeId {0} Group By Period
                                    ) s Order By Period Desc";
                        sql = String.Format(sql, batchSql);
                        dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);

                        if (!String.IsNullOrEmpty(batchSql))
                            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);

                        ptypeRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                        if (ptypeRow != null)
                        {
                            double balQty = Func.ToQty(ptypeRow["qty"]);
                            if (Math.Abs(balQty) > 1e-05)
                                costPrice = Func.ToTotal(ptypeRow["total"]) / balQty;
                            else
                                costPrice = 0;
                        }
                    }

                    // costPrice stays 0 when no cost row exists or the balance quantity is near
                    // zero.
                    popInfo.AppendLine(String.Format("成本单价：{0}", Func.ToPrice(costPrice)));
                }
                else
                    popInfo.AppendLine("成本单价：***");

                // Each price label comes from the price column settings: ShowName when non-empty,
                // else FieldName.
                string retailPriceDesc = Convert.ToString(dbHelper.ExecuteScalerSQL("Select Case When ShowName='' Then FieldName Else ShowName End From T_JXC_PtypePriceColumn Where DataField='RetailPrice'"));
                string minSalePriceDesc = Convert.ToString(dbHelper.ExecuteScalerSQL("Select Case When ShowName='' Then FieldName Else ShowName End From T_JXC_PtypePriceColumn Where DataField='MinSalePrice'"));
                //参考零售价
                popInfo.AppendLine(String.Format("{1}：{0}", preprice4, retailPriceDesc));
                // 最低售价
                popInfo.AppendLine(String.Format("{1}：{0}", minSalePrice, minSalePriceDesc));
            }
        }

        /// <summary>
        /// 获取生产资料相关信息
        /// </summary>
        /// <param name="dbHelper">DBHelper</param>
        /// <param name="popInfo">弹窗信息</param>
        private void GetProducePtypeInfo(DbHelper dbHelper, ref StringBuilder popInfo)
        {
            if (FPosiType != TPosiType.ptBill && FPosiType != TPosiType.ptPBill)
                return;
        }

        /// <summary>
        /// 获取委外资料相关信息
        /// </summary>
        /// <param name="dbHelper">DBHelper</param>
        /// <param name="popInfo">弹窗信息</param>
        private void GetConsignPtypeInfo(DbHelper dbHelper, ref StringBuilder popInfo)
        {
            if (FPosiType != TPosiType.ptBill && FPosiType != TPosiType.ptPBill)
                return;
        }

        /// <summary>
        /// Sums main and secondary quantities from GoodsStocks for the product and returns the main
        /// quantity through dQty for the virtual-stock calculation. Runs when either quantity tip
        /// is enabled.
        /// </summary>
        private void GetStockInfo(DbHelper dbHelper, ref double dQty, ref StringBuilder popInfo)
        {
            // With both tips off, dQty is left as the caller passed it.
            if (!GlobalStaticParams.ShowTipQty && !GlobalStaticParams.ShowTipOtherQty)
                return;

            // Each (@X = '' or Col = @X) clause turns its filter off when the bound value is an
            // empty string, so unset custom fields, batch or date match every row.
            String sql = @"Select Sum(Qty) as Qty, Sum(QtyOther) as QtyOther
                        From GoodsStocks 
                        Where PtypeID = @PtypeId  
                        and (@Custom1 = '' or Custom1 = @Custom1)
                        and (@Custom2 = '' or Custom2 = @Custom2)
                        and (@Custom3 = '' or Custom3 = @Custom3) 
                        and (@Custom4 = '' or Custom4 = @Custom4) 
                        and (@BlockNo = '' or BlockNo = @BlockNo) 
                        and (@ProDate = '' or ProDate = @ProDate)";

            // The warehouse clause is appended only for a real KtypeId; otherwise quantities are
            // summed over all warehouses.
            if (!String.IsNullOrEmpty(FBillPopInfoParam.KtypeId) && FBillPopInfoParam.KtypeId != "00000")
            {
                sql += " and KtypeID = @KtypeId";
                dbHelper.AddParameter("@KtypeId", FBillPopInfoParam.KtypeId);
            }

            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            // All filters are bound even when empty, because the SQL text always references every
            // one of them.
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);

            // An aggregate without GROUP BY returns one row even when nothing matches, with NULL
            // sums.
            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            double dQtyOther = 0;
            if (row != null)
            {
                // 主数量
                dQty = Func.ToQty(row["qty"]);
                // 副数量
                dQtyOther = Func.ToPrice(row["qtyother"]);
            }

            // 数量
            if (GlobalStaticParams.ShowTipQty)
                popInfo.AppendLine(String.Format("库存数量：{0}", dQty));
            // 库存副数量
            if (GlobalStaticParams.ShowTipOtherQty)
                popInfo.AppendLine(String.Format("副单位数量：{0}", dQtyOther));
        }

        /// <summary>
        /// Same pattern as GetStockInfo against the Commission table, narrowed by BtypeId instead
        /// of warehouse and returning only the main quantity.
        /// </summary>
        private void GetCommissionInfo(DbHelper dbHelper, ref double dQty, ref StringBuilder popInfo)
        {
            if (!GlobalStaticParams.ShowTipQty)
                return;

            String sql = @"Select Sum(Qty) as Qty
                        From Commission 
                        Where PtypeID = @PtypeId  
                        and (@Custom1 = '' or Custom1 = @Custom1)
                        and (@Custom2 = '' or Custom2 = @Custom2)
                        and (@Custom3 = '' or Custom3 = @Custom3) 
                        and (@Custom4 = '' or Custom4 = @Custom4) 
                        and (@BlockNo = '' or BlockNo = @BlockNo) 
                        and (@ProDate = '' or ProDate = @ProDate)";

            // An empty BtypeId or "00000" sums over all BtypeId values.
            if (!String.IsNullOrEmpty(FBillPopInfoParam.BtypeId) && FBillPopInfoParam.BtypeId != "00000")
            {
                sql += " and BtypeId = @BtypeId";
                dbHelper.AddParameter("@BtypeId", FBillPopInfoParam.BtypeId);
            }

            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);

            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            if (row != null)
                dQty = Func.ToQty(row["qty"]);

            // 数量
            if (GlobalStaticParams.ShowTipQty)
                popInfo.AppendLine(String.Format("库存数量：{0}", dQty));
        }

        /// <summary>
        /// Same pattern against FactGoods, with an extra Position filter that is off when Position
        /// is empty, and the same warehouse handling as GetStockInfo.
        /// </summary>
        private void GetFactStockInfo(DbHelper dbHelper, ref double dQty, ref StringBuilder popInfo)
        {
            if (!GlobalStaticParams.ShowTipQty)
                return;

            String sql = @"Select Sum(Qty) as Qty
                        From FactGoods 
                        Where PtypeID = @PtypeId  
                        and (@Position = '' or Position = @Position)                            
                        and (@Custom1 = '' or Custom1 = @Custom1)
                        and (@Custom2 = '' or Custom2 = @Custom2)
                        and (@Custom3 = '' or Custom3 = @Custom3) 
                        and (@Custom4 = '' or Custom4 = @Custom4) 
                        and (@BlockNo = '' or BlockNo = @BlockNo) 
                        and (@ProDate = '' or ProDate = @ProDate)";

            if (!String.IsNullOrEmpty(FBillPopInfoParam.KtypeId) && FBillPopInfoParam.KtypeId != "00000")
            {
                sql += " and KtypeID = @KtypeId";
                dbHelper.AddParameter("@KtypeId", FBillPopInfoParam.KtypeId);
            }

            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            // Position is bound unconditionally because the query text always references it.
            dbHelper.AddParameter("@Position", FBillPopInfoParam.Position);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);

            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            if (row != null)
                dQty = Func.ToQty(row["qty"]);

            // 数量
            if (GlobalStaticParams.ShowTipQty)
                popInfo.AppendLine(String.Format("库存数量：{0}", dQty));
        }

        /// <summary>
        /// Sums GoodsStocksSC, narrowed by WtypeId when one is given, and labels the result as
        /// workshop quantity.
        /// </summary>
        private void GetProduceStockInfo(DbHelper dbHelper, ref double dQty, ref StringBuilder popInfo)
        {
            if (!GlobalStaticParams.ShowTipQty)
                return;

            String sql = @"Select Sum(Qty) as Qty
                        From GoodsStocksSC
                        Where PtypeID = @PtypeId  
                        and (@Custom1 = '' or Custom1 = @Custom1)
                        and (@Custom2 = '' or Custom2 = @Custom2)
                        and (@Custom3 = '' or Custom3 = @Custom3) 
                        and (@Custom4 = '' or Custom4 = @Custom4) 
                        and (@BlockNo = '' or BlockNo = @BlockNo) 
                        and (@ProDate = '' or ProDate = @ProDate)";

            // An empty WtypeId or "00000" sums over all WtypeId values.
            if (!String.IsNullOrEmpty(FBillPopInfoParam.WtypeId) && FBillPopInfoParam.WtypeId != "00000")
            {
                sql += " and WtypeID = @WtypeId";
                dbHelper.AddParameter("@WtypeId", FBillPopInfoParam.WtypeId);
            }

            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);

            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            if (row != null)
                dQty = Func.ToQty(row["qty"]);

            // 数量
            if (GlobalStaticParams.ShowTipQty)
                popInfo.AppendLine(String.Format("车间数量：{0}", dQty));
        }

        /// <summary>
        /// Sums GoodsStocksWeiWai, narrowed by BtypeId when one is given, and labels the result as
        /// outsourced quantity.
        /// </summary>
        private void GetConsignStockInfo(DbHelper dbHelper, ref double dQty, ref StringBuilder popInfo)
        {
            if (!GlobalStaticParams.ShowTipQty)
                return;

            String sql = @"Select Sum(Qty) as Qty
                        From GoodsStocksWeiWai 
                        Where PtypeID = @PtypeId  
                        and (@Custom1 = '' or Custom1 = @Custom1)
                        and (@Custom2 = '' or Custom2 = @Custom2)
                        and (@Custom3 = '' or Custom3 = @Custom3) 
                        and (@Custom4 = '' or Custom4 = @Custom4) 
                        and (@BlockNo = '' or BlockNo = @BlockNo) 
                        and (@ProDate = '' or ProDate = @ProDate)";

            if (!String.IsNullOrEmpty(FBillPopInfoParam.BtypeId) && FBillPopInfoParam.BtypeId != "00000")
            {
                sql += " and BtypeID = @BtypeId";
                dbHelper.AddParameter("@BtypeId", FBillPopInfoParam.BtypeId);
            }

            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);

            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            if (row != null)
                dQty = Func.ToQty(row["qty"]);

            // 数量
            if (GlobalStaticParams.ShowTipQty)
                popInfo.AppendLine(String.Format("委外数量：{0}", dQty));
        }

        /// <summary>
        /// Runs a series of queries for open orders, orders and documents awaiting approval, and
        /// open production and outsourcing quantities, appends a line per enabled figure, and
        /// optionally combines the figures with dQty into a virtual stock total.
        /// </summary>
        private void GetVirtualStockInfo(DbHelper dbHelper, double dQty, ref StringBuilder popInfo)
        {
            // Only the plain stock source gets these lines.
            if (FPosiInfo != TPosiInfo.poStock)
                return;

            // Skips every query when none of the seven related tips is on; the production and
            // outsourcing lines, which are gated by version rather than by these switches, are
            // then skipped too.
            if (!GlobalStaticParams.ShowTipInOrderQty && !GlobalStaticParams.ShowTipOutOrderQty && !GlobalStaticParams.ShowTipVirtualQty
                && !GlobalStaticParams.ShowTipInAuditQty && !GlobalStaticParams.ShowTipOutAuditQty
                && !GlobalStaticParams.ShowTipInAuditOrderQty && !GlobalStaticParams.ShowTipOutAuditOrderQty)
                return;

            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);
            // Outstanding quantity per line is qty - toqty - initoqty, counted only for lines not
            // yet fully filled on headers not over and with draft 2; e.g. qty 10, toqty 3,
            // initoqty 2 adds 5. Type 150 rows sum into InOrderQty, 151 into OutOrderQty.
            String sql = @"Select Isnull(Sum(case when b.vchtype = 150 then qty - toqty - initoqty else 0 end), 0) as InOrderQty, 	
                            Isnull(Sum(case when b.vchtype = 151 then qty - toqty - initoqty else 0 end), 0) as OutOrderQty 
                            From bakdlyorder b, dlyndxorder o 
                            Where b.vchcode = o.vchcode and b.vchtype in (150, 151) and 
                            o.orderover = 0 and o.userover = 0 and (b.qty > (b.toqty + initoqty)) and o.draft = 2 and 
                            b.PtypeID = @PtypeId and
                            (@Custom1 = '' or b.UserDefined01 = @Custom1) and
                            (@Custom2 = '' or b.UserDefined02 = @Custom2) and
                            (@Custom3 = '' or b.Custom3 = @Custom3) and
                            (@Custom4 = '' or b.Custom4 = @Custom4) and
                            (@BlockNo = '' or b.BlockNo = @BlockNo) and
                            (@ProDate = '' or b.ProDate = @ProDate)";

            // Appended after the main text, so it filters b.KtypeID; the parameter joins those
            // already bound.
            if (!String.IsNullOrEmpty(FBillPopInfoParam.KtypeId) && FBillPopInfoParam.KtypeId != "00000")
            {
                sql += " and b.KtypeID = @KtypeId";
                dbHelper.AddParameter("@KtypeId", FBillPopInfoParam.KtypeId);
            }     
            
            DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            // These defaults are kept when no row comes back.
            double inOrderCount = 0;
            double outOrderCount = 0;
            if (row != null)
            {
                inOrderCount = Func.ToQty(row["inorderqty"]);
                outOrderCount = Func.ToQty(row["outorderqty"]);
            }

            // Clears the previous query's bindings so each query starts from a fresh parameter
            // set; the shared filters are then rebound.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);
            // Totals the full qty of type 150 and 151 lines with draft 4 on the line itself, with
            // no header join and no deduction of filled quantity.
            sql = @"Select Isnull(Sum(case when b.vchtype = 150 then qty else 0 end), 0) as InAuditOrderQty, 	
                        Isnull(Sum(case when b.vchtype = 151 then qty else 0 end), 0) as OutAuditOrderQty 
                        From bakdlyorder b
                        Where b.vchtype in (150, 151) and b.draft = 4 and 
                        b.PtypeID = @PtypeId and
                        (@Custom1 = '' or b.UserDefined01 = @Custom1) and
                        (@Custom2 = '' or b.UserDefined02 = @Custom2) and
                        (@Custom3 = '' or b.Custom3 = @Custom3) and
                        (@Custom4 = '' or b.Custom4 = @Custom4) and
                        (@BlockNo = '' or b.BlockNo = @BlockNo) and
                        (@ProDate = '' or b.ProDate = @ProDate)";

            if (!String.IsNullOrEmpty(FBillPopInfoParam.KtypeId) && FBillPopInfoParam.KtypeId != "00000")
            {
                sql += " and b.KtypeID = @KtypeId";
                dbHelper.AddParameter("@KtypeId", FBillPopInfoParam.KtypeId);
            }

            row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            double inAuditOrderCount = 0;
            double outAuditOrderCount = 0;
            if (row != null)
            {
                inAuditOrderCount = Func.ToQty(row["inauditorderqty"]);
                outAuditOrderCount = Func.ToQty(row["outauditorderqty"]);
            }

            // Built once and spliced into every {0} of the two document queries below, so each
            // union arm gets the same warehouse filter.
            String ktypeSql = "";
            if (!String.IsNullOrEmpty(FBillPopInfoParam.KtypeId) && FBillPopInfoParam.KtypeId != "00000")
                ktypeSql = " and KtypeID = @KtypeId";

            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);
            // Inbound documents with Draft 4 and Pdetail 0: DlyBuy lines plus DlyOther lines of
            // the listed types or type/UsedType pairs; the outer query adds the partial sums.
            sql = @"Select Sum(IsNull(Qty, 0)) as Qty From
                    (
	                    Select Sum(IsNull(Qty, 0)) as Qty From DlyBuy Where Draft = 4 and Pdetail = 0
		                    and PtypeId = @PtypeId and 
                            (@Custom1 = '' or UserDefined01 = @Custom1) and
                            (@Custom2 = '' or UserDefined02 = @Custom2) and
                            (@Custom3 = '' or Custom3 = @Custom3) and
                            (@Custom4 = '' or Custom4 = @Custom4) and
                            (@BlockNo = '' or BlockNo = @BlockNo) and
                            (@ProDate = '' or ProDate = @ProDate)
                            {0}
	                    Union All
	                    Select Sum(IsNull(Qty, 0)) as Qty From DlyOther Where Draft = 4 and Pdetail = 0 and 
		                    (VchType in (14, 140, 173, 183) or (VchType = 16 and UsedType = 2) or 
                                (VchType = 21 and UsedType = 1))
		                    and PtypeId = @PtypeId and
                            (@Custom1 = '' or UserDefined01 = @Custom1) and
                            (@Custom2 = '' or UserDefined02 = @Custom2) and
                            (@Custom3 = '' or Custom3 = @Custom3) and
                            (@Custom4 = '' or Custom4 = @Custom4) and
                            (@BlockNo = '' or BlockNo = @BlockNo) and
                            (@ProDate = '' or ProDate = @ProDate)
                            {0}
                    ) as a";
            sql = String.Format(sql, ktypeSql);
            // @KtypeId is bound once and serves every {0} occurrence.
            if (!String.IsNullOrEmpty(ktypeSql))
                dbHelper.AddParameter("@KtypeId", FBillPopInfoParam.KtypeId);
            // Defaults to 0 when no row comes back.
            row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            double inAuditQty = 0;
            if (row != null)
                inAuditQty = Func.ToQty(row["qty"]);

            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            dbHelper.AddParameter("@BlockNo", FBillPopInfoParam.BlockNo);
            dbHelper.AddParameter("@ProDate", FBillPopInfoParam.ProDate);
            // Outbound documents with Draft 4: DlySale plus DlyOther arms. The CASE turns a
            // VchType above 10000 into VchType / 10000 by integer division, e.g. 300012 becomes
            // 30, before comparing it. The outer -1 flips the summed sign: if the arms total -8,
            // outAuditQty is 8.
            sql = @"Select -1 * Sum(IsNull(Qty, 0)) as Qty From
                    (
	                    Select Sum(IsNull(Qty, 0)) as Qty From DlySale Where Draft = 4 and Pdetail = 0
		                    and PtypeId = @PtypeId and 
                            (@Custom1 = '' or UserDefined01 = @Custom1) and
                            (@Custom2 = '' or UserDefined02 = @Custom2) and
                            (@Custom3 = '' or Custom3 = @Custom3) and
                            (@Custom4 = '' or Custom4 = @Custom4) and
                            (@BlockNo = '' or BlockNo = @BlockNo) and
                            (@ProDate = '' or ProDate = @ProDate)
                            {0}
	                    Union All
	                    Select Sum(IsNull(Qty, 0)) as Qty From DlyOther Where Draft = 4 and Pdetail = 0 and 
		                    (VchType in (9, 141, 172, 182) or (VchType = 16 and UsedType = 1) or 
                                (VchType = 21 and UsedType <> 1) or (CASE WHEN Vchtype > 10000 THEN Vchtype / 10000 ELSE Vchtype END = 25 and UsedType = 1) or 
                                (CASE WHEN Vchtype > 10000 THEN Vchtype / 10000 ELSE Vchtype END = 30 and UsedType <> 1))
		                    and PtypeId = @PtypeId and
                            (@Custom1 = '' or UserDefined01 = @Custom1) and
                            (@Custom2 = '' or UserDefined02 = @Custom2) and
                            (@Custom3 = '' or Custom3 = @Custom3) and
                            (@Custom4 = '' or Custom4 = @Custom4) and
                            (@BlockNo = '' or BlockNo = @BlockNo) and
                            (@ProDate = '' or ProDate = @ProDate)
                            {0}
	                    Union All
	                    Select Sum(IsNull(Qty, 0)) as Qty From DlyOther Where Draft = 4 and Pdetail = 0 and 
		                    CASE WHEN Vchtype > 10000 THEN Vchtype / 10000 ELSE Vchtype END = 30 and UsedType = 1
		                    and PtypeId = @PtypeId and 
                            (@Custom1 = '' or UserDefined01 = @Custom1) and
                            (@Custom2 = '' or UserDefined02 = @Custom2) and
                            (@Custom3 = '' or Custom3 = @Custom3) and
                            (@Custom4 = '' or Custom4 = @Custom4) and
                            (@BlockNo = '' or BlockNo = @BlockNo) and
                            (@ProDate = '' or ProDate = @ProDate)
                            {0}
                    ) as a";
            sql = String.Format(sql, ktypeSql);
            if (!String.IsNullOrEmpty(ktypeSql))
                dbHelper.AddParameter("@KtypeId", FBillPopInfoParam.KtypeId);
            row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            double outAuditQty = 0;
            if (row != null)
                outAuditQty = Func.ToQty(row["qty"]);

            // Open production (type 171: Qty - ToQty - ToQty2) and outsourcing (181: Qty - ToQty;
            // 211: Qty - ToQty2) on draft 2 lines with open headers; types 171 and 181 also need
            // UsedType 1. Negative remainders count as 0, so 10 - 8 - 5 = -3 adds nothing. Only
            // product and the four custom fields filter it.
            sql = @"Select Sum(IsNull(Case When ProduceQty > 0 Then ProduceQty Else 0 End, 0)) as ProduceQty,
                           Sum(IsNull(Case When ConsignQty > 0 Then ConsignQty Else 0 End, 0)) as ConsignQty From
                        (
                            Select Case When d.VchType = 171 Then d.Qty - d.ToQty - d.ToQty2 Else 0 End As ProduceQty,
                                Case When d.VchType = 181 Then d.Qty - d.ToQty When d.VchType = 211 Then d.Qty - d.ToQty2 Else 0 End As ConsignQty
                            From DlySc d Inner Join DlyNdxSc ndx On d.VchCode = ndx.VchCode
                            Where d.Draft = 2 and ndx.UserOver = 0 and ndx.OrderOver2 = 0 and
                                (d.VchType = 211 or d.UsedType = 1) and
                                d.vchtype in (171, 181, 211) and
                                d.PtypeID = @PtypeId and
                                (@Custom1 = '' or d.UserDefined01 = @Custom1) and
                                (@Custom2 = '' or d.UserDefined02 = @Custom2) and
			                    (@Custom3 = '' or d.Custom3 = @Custom3) and
                                (@Custom4 = '' or d.Custom4 = @Custom4)
                        ) as b";
            // Bound after the text is assigned; batch, date and warehouse are not rebound because
            // this query does not use them.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@PtypeId", FBillPopInfoParam.PtypeId);
            dbHelper.AddParameter("@Custom1", FBillPopInfoParam.UserDefined01);
            dbHelper.AddParameter("@Custom2", FBillPopInfoParam.UserDefined02);
            dbHelper.AddParameter("@Custom3", FBillPopInfoParam.UserDefined03);
            dbHelper.AddParameter("@Custom4", FBillPopInfoParam.UserDefined04);
            row = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
            double produceQty = 0;
            double consignQty = 0;
            if (row != null)
            {
                produceQty = Func.ToQty(row["produceqty"]);
                consignQty = Func.ToQty(row["consignqty"]);
            }

            // The numeric Version2 setting gates the production and outsourcing lines below.
            sql = @"Select SubValue From T_Gbl_SysDataCw Where SubName = 'Version2'";
            int versionNumber = AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(sql));

            // 订单在订量
            if (GlobalStaticParams.ShowTipInOrderQty)
                popInfo.AppendLine(String.Format("采购在订量：{0}", inOrderCount));

            if (GlobalStaticParams.ShowTipOutOrderQty)
                popInfo.AppendLine(String.Format("销售在订量：{0}", outOrderCount));

            // 待审核单据
            if (GlobalStaticParams.ShowTipInAuditQty)
                popInfo.AppendLine(String.Format("待审核入库单据：{0}", inAuditQty));

            if (GlobalStaticParams.ShowTipOutAuditQty)
                popInfo.AppendLine(String.Format("待审核出库单据：{0}", outAuditQty));

            // 待审核在订量
            if (GlobalStaticParams.ShowTipInAuditOrderQty)
                popInfo.AppendLine(String.Format("待审核采购订单：{0}", inAuditOrderCount));

            if (GlobalStaticParams.ShowTipOutAuditOrderQty)
                popInfo.AppendLine(String.Format("待审核销售订单：{0}", outAuditOrderCount));

            // At 4680 or more the production line appears, and at 5680 or more the outsourcing
            // line too; e.g. 5000 shows production only. Neither line depends on a tip switch.
            if (versionNumber >= 4680)
            {
                popInfo.AppendLine(String.Format("生产在制量：{0}", produceQty));

                if (versionNumber >= 5680)
                    popInfo.AppendLine(String.Format("委外加工量：{0}", consignQty));
            }

            // 虚拟库存数量
            if (GlobalStaticParams.ShowTipVirtualQty)
            {
                // Starts from the stock quantity passed in and adds or subtracts each figure whose
                // VchType is selected in VirtualStockConfig; types missing from the switch are
                // ignored. E.g. stock 100 with purchase orders 30 and sales orders 20 selected
                // gives 110.
                double virtualStock = dQty;
                // Clears leftover bindings before the parameterless config query.
                dbHelper.Command.Parameters.Clear();
                sql = @"Select VchType, isSelect From VirtualStockConfig";
                DataTable virtualStockType = dbHelper.ExecuteSQL(sql);
                for (int i = 0; i < virtualStockType.Rows.Count; i++)
                {
                    // Rows whose isSelect is false leave the total unchanged.
                    if (AppUtils.ToBoolean(virtualStockType.Rows[i]["isselect"]))
                    {
                        int vchType = AppUtils.ToInt32(virtualStockType.Rows[i]["vchtype"]);
                        switch (vchType)
                        {
                            case 150: // 采购
                                virtualStock += inOrderCount;
                                break;

                            case 151: // 销售
                                virtualStock -= outOrderCount;
                                break;

                            case 171: // 生产
                                virtualStock += produceQty;
                                break;

                            case 181: // 委外
                                virtualStock += consignQty;
                                break;

                            case 240: // 审核入库
                                virtualStock += inAuditQty;
                                break;

                            case 241: // 审核出库
                                virtualStock -= outAuditQty;
                                break;

                            case 250: // 审核采购订单
                                virtualStock += inAuditOrderCount;
                                break;

                            case 251: // 审核销售订单
                                virtualStock -= outAuditOrderCount;
                                break;
                        }
                    }
                }
                // Only this total passes through Func.ToQty before printing; the other figures are
                // printed as queried.
                popInfo.AppendLine(String.Format("虚拟库存：{0}", Func.ToQty(virtualStock)));
            }            
        }

        private void GetProduceVirtualStockInfo(DbHelper dbHelper, double dQty, ref StringBuilder popInfo)
        {

        }

        private void GetConsignVirtualStockInfo(DbHelper dbHelper, double dQty, ref StringBuilder popInfo)
        {

        }
    }
}
