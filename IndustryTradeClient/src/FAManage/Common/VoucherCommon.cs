/*
 * Static helpers that ask the server for voucher navigation targets, accounting periods and
 * account full names, creating a new service proxy on each call. The navigation helpers pass the
 * current login date and a mode code: 1 first, 2 previous, 3 next, 4 last. GetVoucherOtherVchcode
 * turns that date into a period before the lookup.
 */
using System;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeClient.FAManage.Common
{


    /// <summary>
    /// 凭证操作类
    /// </summary>
    public static class VoucherCommon
    {
        /// <summary>
        /// 最大凭证号
        /// </summary>
        public const int MaxVoucherNo = 99999999;

        /// <summary>
        /// 凭证可能存在的最小日期.
        /// </summary>
        public const string MinVoucherDate = "1900-01-01";

        /// <summary>
        /// 获得凭证其它信息
        /// </summary>
        /// <param name="voucherType">凭证类型</param>
        /// <param name="voucherNo">起始号码</param>
        /// <param name="mode">操作模式 1=第一笔、2=上一笔、3=下一笔、4=最后一笔</param>
        /// <param name="vchcode">键值</param>
        /// <param name="date">日期</param>
        public static int GetVoucherOtherVchcode(VoucherType voucherType, int voucherNo, int mode, int vchcode, string date)
        {
            var voucherCommonServiceProxy = new VoucherCommonServiceProxy();
            // The date becomes a period through a separate server call before the lookup, so each
            // navigation makes two requests.
            return voucherCommonServiceProxy.GetVoucherOtherVchcode((int)voucherType, voucherNo, mode, vchcode, DateToPeriod(date));
        }

        /// <summary>
        /// 按日期查询当前帐套参数，返回符合条件的期间
        /// </summary>
        public static int DateToPeriod(string date)
        {
            var voucherCommonServiceProxy = new VoucherCommonServiceProxy();
            return voucherCommonServiceProxy.DateToPeriodDefCurr(date);
        }

        /// <summary>
        /// 按日期查询当前帐套参数，返回符合条件的期间
        /// </summary>
        public static int DateToPeriod(DateTime date)
        {
            // The hyphen in this format is a literal character, so the text does not change with
            // the current culture's date separator.
            return DateToPeriod(date.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// 第一笔凭证
        /// </summary>
        public static int GetVoucherFirst(VoucherType voucherType, int vchcode, int voucherNo)
        {
            // The period of the current login date is computed here, and GetVoucherOtherVchcode
            // derives a period from the same date again for the mode 1 lookup.
            var period = DateToPeriod(GlobalStaticParams.CurrLogOnDate);
            return GetVoucherOtherVchcode(voucherType, voucherNo, 1, period, GlobalStaticParams.CurrLogOnDate);
        }

        /// <summary>
        /// 上一笔凭证
        /// </summary>
        public static int GetVoucherPrev(VoucherType voucherType, int vchcode, int voucherNo)
        {
            // A vchcode of 0 is replaced by MaxVoucherNo, so the previous-voucher search starts
            // from 99999999 instead of 0.
            var vcode = vchcode == 0 ? MaxVoucherNo : vchcode;
            var getType = 2;
            return GetVoucherOtherVchcode(voucherType, voucherNo, getType, vcode, GlobalStaticParams.CurrLogOnDate);
        }

        /// <summary>
        /// 下一笔凭证
        /// </summary>
        public static int GetVoucherNext(VoucherType voucherType, int vchcode, int voucherNo)
        {
            // Next passes vchcode unchanged, 0 included, with mode 3.
            var vcode = vchcode;
            var getType = 3;
            return GetVoucherOtherVchcode(voucherType, voucherNo, getType, vcode, GlobalStaticParams.CurrLogOnDate);
        }

        /// <summary>
        /// 最后一笔凭证
        /// </summary>
        public static int GetVoucherLast(VoucherType voucherType, int vchcode, int voucherNo)
        {
            // Mode 4 follows the same pattern as GetVoucherFirst, using the login-date period.
            var period = DateToPeriod(GlobalStaticParams.CurrLogOnDate);
            int getType = 4;
            return GetVoucherOtherVchcode(voucherType, voucherNo, getType, period, GlobalStaticParams.CurrLogOnDate);
        }

        /// <summary>
        /// 得到科目级次全称
        /// </summary>
        /// <param name="atypeId">科目ID</param>
        public static String GetATypeFullName(String atypeId)
        {
            var faCommonServiceProxy = new FACommonServiceProxy();
            // The levels of the account path are joined with → between the names.
            return faCommonServiceProxy.GetATypeFullPath(atypeId, "→");
        }
    }
}
