using System.Collections;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace CommonServer.CostCalculate
{
    /// <summary>
    /// 成本计算 (CommonCostCalcAction): the client costs the bills; this service reads the goods, bills and
    /// balances it costs and writes back what it computed. The bills are DlyBuy, DlySale and DlyOther, a
    /// balance is a GoodsStocksCost row of a period (BillPopInfoService reads the latest), as the first
    /// commit's SQL has them. No file of the first commit names the store of the zero-cost price sources,
    /// of the after-calculation procedures, of the commission balances or of the first-in-first-out
    /// records, nor the month-average calculation: their names here are inferred (each comment says so).
    /// </summary>
    public class CommonCostCalcService : PageService
    {
        private const string BillColumns = "Vchtype, Vchcode, DlyOrder, UsedType, Appoint, KtypeId, BlockNo, Qty, Price, Total, CostPrice, CostTotal, FeeTotal, Date";

        /// <summary>
        /// The saved lines of the goods in the three bill tables (columns, then the condition)
        /// </summary>
        private static string BillsSql(string columns, string where)
        {
            return string.Format("Select {0} From DlyBuy Where {1} Union All Select {0} From DlySale Where {1} Union All Select {0} From DlyOther Where {1}", columns,
                "PtypeId = @PtypeId and Draft = 2 and " + where);
        }

        /// <summary>
        /// 计算后执行的存储过程 (T_Inf_PlugIn_AfterCostCalc, inferred from the other plug-in procedure tables)
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetAfterCalcProc()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return dbHelper.ExecuteSQL("Select ProcName From T_Inf_PlugIn_AfterCostCalc");
        }

        /// <summary>
        /// 执行计算后存储过程
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public void AfterCalc(IList list, string Ptypeid, int JxcPeriod, int StockMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                foreach (IHashObject proc in list)
                {
                    dbHelper.AddParameter("@PtypeId", Ptypeid);
                    dbHelper.AddParameter("@Period", JxcPeriod);
                    dbHelper.AddParameter("@StockMode", StockMode);
                    dbHelper.ExecuteNonQueryProcedure(proc.GetValue<string>("procname"));
                }
            }
        }

        /// <summary>
        /// 获取系统参数
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public string GetSysValue(string Name)
        {
            return CommonFunc.GetSysValue(Name);
        }

        /// <summary>
        /// 得到当前账套的期间
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public int GetJXCPeriod()
        {
            return CommonFunc.GetJxcPeriod();
        }

        /// <summary>
        /// 获取设置的排序参数: the price sources of the chosen zero-cost path, as 账套选项 shows them (its
        /// ZeroCostSource: costmode 0 the first path, any other the second); T_Jxc_ZeroCostSource is inferred
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetCostOrder(int ZeroSelect)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ZeroSelect", ZeroSelect);
                return dbHelper.ExecuteSQL(@"Select CostName, CostMode From T_Jxc_ZeroCostSource
                    Where (CostMode = 0 and @ZeroSelect = 0) or (CostMode <> 0 and @ZeroSelect <> 0) Order By ID");
            }
        }

        /// <summary>
        /// 获取当前可以计算成本的商品: the goods under the ids ("00000" all, as GetAllPrice reads it) whose cost is
        /// not calculated (Ptype's CalcCost, MonthCalcCost, which month-end sets for the goods of its bills);
        /// IsMonth (no zero cost taken) also takes the goods left with a zero cost
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetPtypeForCalc(string Ptypeid, int JxcPeriod, bool IsMonth)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                List<string> ptypes = new List<string>();
                foreach (string id in Ptypeid.Split(','))
                {
                    if (id == "")
                        continue;
                    dbHelper.AddParameter("@Ptype" + ptypes.Count, id == "00000" ? "%" : id + "%");
                    ptypes.Add("p.TypeId Like @Ptype" + ptypes.Count);
                }
                dbHelper.AddParameter("@IsMonth", IsMonth);
                return dbHelper.ExecuteSQL(string.Format(@"Select p.TypeId as PtypeId, p.CostMode, p.RefPrice, IsNull(r.BuyPrice, 0) as RecPrice
                    From Ptype p Left Join RecPrice r On r.PtypeId = p.TypeId
                    Where p.SonNum = 0 and p.Deleted = 0 and (p.CalcCost = 0 or @IsMonth = 1 and p.MonthCalcCost = 0) and ({0})
                    Order By p.TypeId", string.Join(" or ", ptypes)));
            }
        }

        /// <summary>
        /// 获取当前商品的所有单据(包含：采购、销售、其它出入、调拨): the period's saved lines in their order; the
        /// client keeps the balances by warehouse (Stock) and lot (CostMode) itself
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetBillsByPtype(string Ptypeid, int JxcPeriod, int CostMode, int Stock)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", Ptypeid);
                dbHelper.AddParameter("@StartDate", CommonFunc.GetPeriodToStartDate(JxcPeriod));
                return dbHelper.ExecuteSQL(BillsSql(BillColumns, "Date >= @StartDate") + " Order By Date, Vchcode, DlyOrder");
            }
        }

        /// <summary>
        /// 对月结的商品进行成本计算: the month average runs in the database (P_Jxc_CalcCostByMonth, inferred);
        /// a negative answer is a failure
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool CalcBillsByPtypeInMonth(string Ptypeid, int JxcPeriod, int Stock, bool IsMonth)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", Ptypeid);
                dbHelper.AddParameter("@Period", JxcPeriod);
                dbHelper.AddParameter("@StockMode", Stock);
                dbHelper.AddParameter("@IsMonth", IsMonth);
                return dbHelper.ExecuteReturnValueProcedure("P_Jxc_CalcCostByMonth") >= 0;
            }
        }

        /// <summary>
        /// 更新单据的成本价，各个出库单据的金额: each Record's line (by Dlyorder) takes its cost; Flag 1 (the
        /// stock moves, losses and assemblies) is a line whose own price is its cost. The period's balances
        /// replace the goods' rows of the period; IsMonth (a zero cost taken) leaves the month's calculation open
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool UpdataCostPriceAndBalance(string BuyXml, string SaleXml, string OtherXml, string Ptypeid, int JxcPeriod, bool IsMonth, IList GoodsStocks, IList Commission)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.BeginTransaction();
                try
                {
                    foreach (KeyValuePair<string, string> bills in new Dictionary<string, string> { { "DlyBuy", BuyXml }, { "DlySale", SaleXml }, { "DlyOther", OtherXml } })
                    {
                        dbHelper.AddParameter("@Xml", bills.Value);
                        dbHelper.ExecuteNonQuerySQL(string.Format(@"Declare @Records xml = @Xml
                            Update d Set CostPrice = r.value('@Price', 'float'), CostTotal = r.value('@Total', 'float'),
                                Price = Case When r.value('@Flag', 'int') = 1 Then r.value('@Price', 'float') Else d.Price End,
                                Total = Case When r.value('@Flag', 'int') = 1 Then r.value('@Total', 'float') Else d.Total End
                            From {0} d Inner Join @Records.nodes('/Root/Record') x(r) On d.DlyOrder = r.value('@Dlyorder', 'int')", bills.Key));
                    }
                    // CommissionCost (PtypeId, BlockNo, Qty, Total, Period) is inferred from the client's name for these balances
                    SaveBalances(dbHelper, "GoodsStocksCost", Ptypeid, JxcPeriod, GoodsStocks);
                    SaveBalances(dbHelper, "CommissionCost", Ptypeid, JxcPeriod, Commission);
                    dbHelper.AddParameter("@PtypeId", Ptypeid);
                    dbHelper.AddParameter("@IsMonth", IsMonth);
                    dbHelper.ExecuteNonQuerySQL("Update Ptype Set CalcCost = 1, MonthCalcCost = Case When @IsMonth = 1 Then 0 Else 1 End Where TypeId = @PtypeId");
                    CommonFunc.CommitTransaction(dbHelper);
                    return true;
                }
                catch
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    throw;
                }
            }
        }

        /// <summary>
        /// The balances of the period replace the goods' rows of the period; the others keep their own period's row
        /// </summary>
        private static void SaveBalances(DbHelper dbHelper, string table, string Ptypeid, int JxcPeriod, IList balances)
        {
            dbHelper.AddParameter("@PtypeId", Ptypeid);
            dbHelper.AddParameter("@Period", JxcPeriod);
            dbHelper.ExecuteNonQuerySQL(string.Format("Delete {0} Where PtypeId = @PtypeId and Period = @Period", table));
            foreach (IHashObject balance in balances)
            {
                if (balance.GetValue<int>("period") != JxcPeriod)
                    continue;
                dbHelper.AddParameter("@PtypeId", Ptypeid);
                dbHelper.AddParameter("@BlockNo", balance.GetValue<string>("blockno", ""));
                dbHelper.AddParameter("@Qty", balance.GetValue<double>("qty"));
                dbHelper.AddParameter("@Total", balance.GetValue<double>("total"));
                dbHelper.AddParameter("@Period", JxcPeriod);
                if (table == "GoodsStocksCost")
                {
                    dbHelper.AddParameter("@KtypeId", balance.GetValue<string>("ktypeid", ""));
                    dbHelper.ExecuteNonQuerySQL("Insert Into GoodsStocksCost(PtypeId, KtypeId, BlockNo, Qty, Total, Period) Values(@PtypeId, @KtypeId, @BlockNo, @Qty, @Total, @Period)");
                }
                else
                    dbHelper.ExecuteNonQuerySQL("Insert Into CommissionCost(PtypeId, BlockNo, Qty, Total, Period) Values(@PtypeId, @BlockNo, @Qty, @Total, @Period)");
            }
        }

        /// <summary>
        /// 获取商品最后一次期初的入库价格: the latest cost of a purchase, other-in, gain or estimate-in line before the period
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public double GetLastInPrice(string ptypeid, int JxcPeriod)
        {
            return GetLastPrice(ptypeid, JxcPeriod, "34, 140, 14, 161");
        }

        /// <summary>
        /// 获取商品最后一次期初的出库价格: the latest cost of a sale, transfer or loss line before the period
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public double GetLastOutPrice(string ptypeid, int JxcPeriod)
        {
            return GetLastPrice(ptypeid, JxcPeriod, "11, 141, 9");
        }

        private static double GetLastPrice(string ptypeid, int JxcPeriod, string vchtypes)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeid);
                dbHelper.AddParameter("@StartDate", CommonFunc.GetPeriodToStartDate(JxcPeriod));
                return AppUtils.ToDouble(dbHelper.ExecuteScalerSQL("Select Top 1 CostPrice From ("
                    + BillsSql("Vchtype, Vchcode, DlyOrder, CostPrice, Date", "Date < @StartDate and CostPrice > 0")
                    + ") d Where Vchtype In (" + vchtypes + ") Order By Date Desc, Vchcode Desc, DlyOrder Desc"));
            }
        }

        /// <summary>
        /// 获取所有业务: the goods' first-in-first-out records of the period (P_Jxc_FIFO_GetAllList, inferred: its
        /// inbound, then its outbound records, each with its Stock), one item a stock with its inlist and outlist
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public IList FIFO_GetAllList(int jxcPeriod, string ptypeid, int stockMode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeid);
                dbHelper.AddParameter("@Period", jxcPeriod);
                dbHelper.AddParameter("@StockMode", stockMode);
                DataTable[] tables = dbHelper.ExecuteProcedureEx("P_Jxc_FIFO_GetAllList");
                HashObjectList result = new HashObjectList();
                for (int i = 0; i < 2; i++)
                {
                    foreach (IHashObject record in DbHelper.DataTableToObjectList(tables[i]))
                    {
                        string stock = record.GetValue<string>("stock");
                        IHashObject item = result.Find(s => s.GetValue<string>("key") == stock);
                        if (item == null)
                        {
                            item = new HashObject();
                            item["key"] = stock;
                            item["inlist"] = new HashObjectList();
                            item["outlist"] = new HashObjectList();
                            result.Add(item);
                        }
                        ((IList)item[i == 0 ? "inlist" : "outlist"]).Add(record);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// 先进先出计算，更新计算后的成本到业务 (P_Jxc_FIFO_UpdateCost, inferred, takes the client's XML)
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public bool FIFO_UpdateCost(string ptypeid, int jxcPeriod, int stockMode, bool monthCalc, string xml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeid);
                dbHelper.AddParameter("@Period", jxcPeriod);
                dbHelper.AddParameter("@StockMode", stockMode);
                dbHelper.AddParameter("@MonthCalc", monthCalc);
                dbHelper.AddParameter("@Xml", xml);
                return dbHelper.ExecuteReturnValueProcedure("P_Jxc_FIFO_UpdateCost") >= 0;
            }
        }

        /// <summary>
        /// GetAllIniPrice: the goods' balances before the period (each key's latest earlier row), the stock's
        /// marked Stock, the commission's marked with the name given
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable FIFO_GetAllIniPrice(int jxcPeriod, string ptypeid, string commission)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeid);
                dbHelper.AddParameter("@Period", jxcPeriod);
                dbHelper.AddParameter("@Commission", commission);
                return dbHelper.ExecuteSQL(@"Select 'Stock' as Stock, KtypeId, BlockNo, Qty, Total, Period From GoodsStocksCost c
                        Where PtypeId = @PtypeId and Period = (Select Max(Period) From GoodsStocksCost Where PtypeId = @PtypeId and KtypeId = c.KtypeId and BlockNo = c.BlockNo and Period < @Period)
                    Union All
                    Select @Commission, '', BlockNo, Qty, Total, Period From CommissionCost c
                        Where PtypeId = @PtypeId and Period = (Select Max(Period) From CommissionCost Where PtypeId = @PtypeId and BlockNo = c.BlockNo and Period < @Period)");
            }
        }
    }
}
