/*
 * Two web methods for vouchers. GetVoucherOtherVchcode passes its five arguments unchanged to
 * VoucherCommonDAL and returns that method's result. DateToPeriodDefCurr turns a date string into
 * a period through MonthCommon.DateToSixPeriod. When that gives no positive period, it falls back
 * to the current period.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.Common
{
    public class VoucherCommonService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获取联动凭证的vchcode
        /// </summary>
        /// <param name="voucherType">凭证字</param>
        /// <param name="voucherNo">凭证号</param>
        /// <param name="mode">模式（0代表只用凭证字和凭证号来判断 1代表用凭证字和凭证号还有时间来限制）</param>
        /// <param name="vchcode">本身vchcode</param>
        /// <param name="period">期间</param>
        /// <returns></returns>
        [NeedSyncProxy, WebMethod]
        public int GetVoucherOtherVchcode(int voucherType, int voucherNo, int mode, int vchcode, int period)
        {
            return DAL.BusinessManage.VoucherCommonDAL.GetVoucherOtherVchcode(voucherType, voucherNo, mode, vchcode, period);
        }

        [NeedSyncProxy, WebMethod]
        public int DateToPeriodDefCurr(string date)
        {
            int period = MonthCommon.DateToSixPeriod(date);
            // Zero or a negative result counts as "no period". For example, if the date converts
            // to 0, the method returns GetCurrentPeriodSix converted with AppUtils.ToInt32
            // instead. Any positive period is returned as is.
            if (period <= 0)
            {
                return AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix());
            }
            else
                return period;
        }
    }
}
