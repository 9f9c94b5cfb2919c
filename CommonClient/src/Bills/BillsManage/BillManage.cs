/*
 * Picks the save handler for a bill from its type and runs it. The constructor stores type, code
 * and process type, then calls IniParams. For a type above 10000, IniParams first asks the plugin
 * hook for a handler; otherwise it maps the type, or its quotient by 10000, to one of the built-in
 * handlers. Process runs the chosen handler and passes its result to the caller's delegate. When
 * no handler matches, Process reports a new default TBillProcessRet instead of saving.
 */
using System.Windows;
using Grasp.IndustryTrade.Controls;

namespace CommonClient.Bills.BillsManage
{
    /// <summary>
    /// 单据保存处理类
    /// </summary>
    public class BillManage
    {
        /// <summary>
        /// 单据处理对象
        /// </summary>
        private ClientCommonLibrary.Common.IBillManage FBillManage;
        /// <summary>
        /// 单据类型
        /// </summary>
        private int FVchType = 0;
        /// <summary>
        /// 单据编号
        /// </summary>
        private int FVchCode = 0;
        /// <summary>
        /// 单据操作类型
        /// </summary>
        private ClientCommonLibrary.Bills.Common.TBillProcessType FBillProcessType = ClientCommonLibrary.Bills.Common.TBillProcessType.bpNone;

        /// <summary>
        /// The handler is chosen here and nowhere else, so each BillManage stays bound to the type,
        /// code and process type it was built with. Those three fields are private and set only in
        /// this constructor.
        /// </summary>
        public BillManage(int AVchType, int AVchCode, ClientCommonLibrary.Bills.Common.TBillProcessType ABillProcessType)
        {
            FVchType = AVchType;
            FVchCode = AVchCode;
            FBillProcessType = ABillProcessType;

            // Must run after the fields are set, since both the plugin lookup and every handler
            // constructor read FVchType and FVchCode.
            IniParams();
        }

        /// <summary>
        /// 获取原有单据类型
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        private int GetParVchtype(int vchtype)
        {
            // Integer division keeps only the quotient, so 250003 becomes 25 and 2010001 becomes
            // 201. Exactly 10000 is not above the limit, is returned unchanged, and matches no
            // case.
            return vchtype > 10000 ? vchtype/10000 : vchtype;
        }

        /// <summary>
        /// 按单据类型预准化数据
        /// </summary>
        private void IniParams()
        {
            // Only types above 10000 consult the plugin hook. A plain type such as 201 goes
            // straight to the switch.
            if (FVchType > 10000)
            {
                // A null result means the hook has no handler for this type and code, and the
                // built-in mapping below is tried on the divided type.
                FBillManage = ClientCommonLibrary.Common.HookObject.GetPluginBillManage(FVchType, FVchCode);
                if (FBillManage != null)
                {
                    // The plugin handler receives the process type like the built-in handlers do,
                    // and the return skips the switch so it is not replaced.
                    FBillManage.BillProcessType = FBillProcessType;
                    return;
                }
            }

            // Each case builds its handler from the full FVchType, not the divided value, so
            // 250003 reaches BillCommissionManage still carrying 250003. Values with no case, such
            // as 1 or 12, leave FBillManage null, and Process handles that.
            switch (GetParVchtype(FVchType))
            {
                // Every branch creates a handler and then copies FBillProcessType into it. A new
                // case needs both steps to behave like the others.
                case 4:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillGatheringManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 6:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuyBackManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 9:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillLoseManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 11:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillSaleManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 14:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillGainManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 16:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillBuildSplitManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 19: //拆零
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillSplitExpenseAllotManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 21:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillAllotManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 25:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillCommissionManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 26:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillCommissionSettleManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 30:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillCommissionBackManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 32:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillCommissionChangePriceManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 34:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuyManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 36:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillOtherPayMentManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 37:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuyFeeListManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 38:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuyExpenseAllotManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 45:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillSaleBackManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 46:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillFactStockInLibManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 47:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillFactStockOutLibManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
                case 48:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillFactStockAllotManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 50:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillCommissionPriceManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 57:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillChangePriceManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 66:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillPayMentManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 77:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillMoneyChangeManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 81:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillSaleInvoiceManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 82:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuyInvoiceManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 83:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillWlhxManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 93:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillOtherGatheringManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 140:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillInLibManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 141:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillOutLibManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 142:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuyRequisitionManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 143:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillSaleOfferManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 144:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillLoanManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 145:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillExpenseWipeOutManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 146:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuySendCheckManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 147:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuyQMCheckManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 150:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillBuyOrderManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 151:
                    FBillManage = new CommonClient.Bills.BillsManage.SaleManage.BillSaleOrderManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 161:
                    FBillManage = new CommonClient.Bills.BillsManage.BuyManage.BillInstockManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                // 201, the type the opening stock picker passes, through 204 map to the four
                // BillIni handlers, split between the StockManage and CAManage namespaces.
                case 201:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillIniGoodsStockManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 202:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillIniFactStockManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 203:
                    FBillManage = new CommonClient.Bills.BillsManage.StockManage.BillIniCommissionManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;

                case 204:
                    FBillManage = new CommonClient.Bills.BillsManage.CAManage.BillIniSettleManage(FVchType, FVchCode);
                    FBillManage.BillProcessType = FBillProcessType;
                    break;
            }

        }
        
        /// <summary>
        /// 保存单据
        /// </summary>
        public void Process(ClientCommonLibrary.Common.BillProcessHanlder OnProcess) {
            // Without a handler, the caller is still called back, with a newly constructed
            // TBillProcessRet holding its default values, and no save is attempted. OnProcess may
            // be null on either path.
            if (this.FBillManage == null) {
                if (OnProcess != null) OnProcess(new ClientCommonLibrary.Bills.Common.TBillProcessRet());
                return;
            }
            // The handler's result reaches OnProcess unchanged; this wrapper adds only the null
            // check on the caller's delegate.
            this.FBillManage.Process(delegate(ClientCommonLibrary.Bills.Common.TBillProcessRet result) {
                if (OnProcess != null) OnProcess(result);
            });
        }
    }
}
