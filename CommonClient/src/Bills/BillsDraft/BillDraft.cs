/*
 * Front end for processing one bill as a draft. The constructor maps the voucher type to a
 * type-specific BillBaseDraft subclass and marks it with the draft process type. It also gives the
 * subclass the serial-number dictionary, either the one passed in or a new empty one. Process then
 * hands the work to that subclass and forwards its result to the caller's handler. The bill data
 * and serial numbers belong to the subclass from construction on.
 */
using System.Collections.Generic;
using System.Windows;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;

using CommonClient.Bills.BillsDraft.StockManage;
using CommonClient.Bills.BillsDraft.CAManage;
using CommonClient.Bills.BillsDraft.BuyManage;
using CommonClient.Bills.BillsDraft.SaleManage;

using ClientCommonLibrary.Bills.Common; 

namespace CommonClient.Bills.BillsDraft
{
    /// <summary>
    /// 单据审核统一接口
    /// </summary>
    public class BillDraft
    {
        /// <summary>
        /// The type-specific worker chosen in IniParams; every call in Process goes to it.
        /// </summary>
        BillBaseDraft FBillDraft = null;
        BillData FBillData = null;
        int FVchType =  0;
        
        // 单据的序列号
        private Dictionary<string, List<TBillSerialNo>> FBillSerialNo = null;

        /// <summary>
        /// Used when the caller has no serial numbers; an empty dictionary is created so the worker
        /// never gets null from this path.
        /// </summary>
        public BillDraft(int AVchType, BillData ABillData)
        {
            FVchType = AVchType;
            FBillData = ABillData;
            FBillSerialNo = new Dictionary<string, List<TBillSerialNo>>();

            IniParams();
        }

        /// <summary>
        /// Keeps the caller's dictionary as it is, so the worker reads the same instance the caller
        /// holds.
        /// </summary>
        public BillDraft(int AVchType, BillData ABillData, Dictionary<string, List<TBillSerialNo>> ABillSerialNo)
        {
            FVchType = AVchType;
            FBillData = ABillData;
            FBillSerialNo = ABillSerialNo;

            IniParams();
        }

        /// <summary>
        /// Must run after FVchType, FBillData and FBillSerialNo are set, because it reads all
        /// three.
        /// </summary>
        private void IniParams()
        {
            //单据类型
            switch (FVchType)
            {
                // Every case builds the worker with the same type and bill data and sets bptDraft.
                // A type that is not listed leaves FBillDraft null, and the assignment after the
                // switch then throws a NullReferenceException.
                case 4: FBillDraft = new BillGatheringDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 6: FBillDraft = new BillBuyBackDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 9: FBillDraft = new BillLoseDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 11: FBillDraft = new BillSaleDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 14: FBillDraft = new BillGainDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break; 
                case 16: FBillDraft = new BillBuildSplitDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 19: FBillDraft = new BillSplitExpenseAllotDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 21: FBillDraft = new BillAllotDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;

                case 25: FBillDraft = new BillCommissionDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 26: FBillDraft = new BillCommissionSettleDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 30: FBillDraft = new BillCommissionBackDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 34: FBillDraft = new BillBuyDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 36: FBillDraft = new BillOtherPayMentDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 37: FBillDraft = new BillBuyFeeListDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 38: FBillDraft = new BillBuyExpenseAllotDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 45: FBillDraft = new BillSaleBackDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;

                case 46: FBillDraft = new BillFactStockInLibDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 47: FBillDraft = new BillFactStockOutLibDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 48: FBillDraft = new BillFactStockAllotDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 50: FBillDraft = new BillCommissionPriceDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 204: FBillDraft = new BillIniSettleDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 57: FBillDraft = new BillChangePriceDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 66: FBillDraft = new BillPayMentDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 77: FBillDraft = new BillMoneyChangeDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 81: FBillDraft = new BillSaleInvoiceDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 82: FBillDraft = new BillBuyInvoiceDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 145: FBillDraft = new BillExpenseWipeOutDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 93: FBillDraft = new BillOtherGatheringDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 83: FBillDraft = new BillWlhxDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 144: FBillDraft = new BillLoanDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;

                case 140: FBillDraft = new BillInLibDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 141: FBillDraft = new BillOutLibDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;

                case 142: FBillDraft = new BillBuyRequisitionDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 150: FBillDraft = new BillBuyOrderDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 161: FBillDraft = new BillInstockDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;

                case 143: FBillDraft = new BillSaleOfferDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 151: FBillDraft = new BillSaleOrderDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;

                case 201: FBillDraft = new BillIniGoodsStockDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 202: FBillDraft = new BillIniFactStockDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
                case 203: FBillDraft = new BillIniCommissionDraft(FVchType, FBillData); FBillDraft.BillProcessType = TBillProcessType.bptDraft; break;
            }

            // Set after the switch so that every type shares one assignment point.
            FBillDraft.BillSerialNo = FBillSerialNo;
        }

        /// <summary>
        /// The worker may finish through its callback. A null OnProcess is allowed: the result is
        /// then dropped without error.
        /// </summary>
        public void Process(BillProcessHanlder OnProcess)
        {
            FBillDraft.Process(delegate(TBillProcessRet result)
            {
                if (OnProcess != null) OnProcess(result);
            });
        }      
    }
}
