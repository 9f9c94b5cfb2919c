/*
 * Forms the common base for the finance pages as a thin layer of web methods. Each method forwards
 * to shared helpers (MonthCommon, CommonFunc, BaseLocalData, FACommonDAL) for period arithmetic,
 * system values and controls, function and detail permissions, and per-record rights. The class
 * keeps no state of its own. The period methods return plain values or a hash with StartDate and
 * EndDate keys, the same keys AccountQueryBaseService writes into Context. The three rights checks
 * share one rule: an empty id or "00000" counts as allowed without touching the database.
 */
namespace IndustryTradeServer.FAManage.Common
{
    #region 引用命名空间

    using System.Collections.Generic;

    using Galbenia.Web.Ajax;
    using ServerCommonLibrary.Common;
    using Galbenia.Web.Script;

    #endregion

    /// <summary>
    /// 财务管理基类
    /// </summary>
    public abstract class FAManageService : PageService
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        protected FAManageService() : base() { }
        #endregion

        #region 成员变量

        #endregion

        #region 静态方法
        #endregion

        #region 可重载的方法

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // Has no setup of its own; derived services chain base.Initialize through it.
            base.Initialize();
        }

        /// <summary>
        /// 获取系统现行会计期间
        /// </summary>
        /// <returns>系统现行会计期间</returns>
        [WebMethod, NeedSyncProxy]
        public int GetPeriod()
        {
            // The current period from MonthCommon is converted with AppUtils.ToInt32 so it matches
            // the int period parameters taken by the other methods here and by
            // AccountQueryBaseService.Initialize.
            return AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix());
        }
        #endregion

        #region 普通方法

        /// <returns>系统参数的值</returns>
        [WebMethod, NeedSyncProxy]
        public string GetSysValue(string name)
        {
            // Returns the named value exactly as the shared helper gives it, with no conversion or
            // default. BankWaterAccountService reads RPSettleDate through the same helper and
            // handles an empty or short value itself.
            return CommonFunc.GetSysValue(name);
        }

        /// <summary>
        /// 获取系统控制
        /// </summary>
        /// <param name="conId">系统控制参数ID</param>
        /// <returns>系统控制的值</returns>
        [WebMethod, NeedSyncProxy]
        public bool GetSysCon(int conId)
        {
            // SetSysCon below takes the same conId to change the flag read here.
            return CommonFunc.GetSysCon(conId);
        }

        /// <summary>
        /// 设置系统控制
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void SetSysCon(int conId, bool value)
        {
            CommonFunc.SetSysCon(conId, value);
        }

        /// <summary>
        ///  当前会计期间转换为起止日期
        /// </summary>
        /// <returns>会计期间的起止日期</returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject CurrPeriodToDate()
        {
            string startDate = "";
            string endDate = "";
            IHashObject result = new HashObject();
            // Both dates start empty and are filled by reference. They are then copied into the
            // hash under StartDate and EndDate so the client receives them in one object.
            MonthCommon.CurrPeriodToDate(ref startDate, ref endDate);
            result["StartDate"] = startDate;
            result["EndDate"] = endDate;
            return result;
        }

        /// <summary>
        /// 先判断哪个月份 转换为哪个月份的起始日期
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject PeriodToDates(int nPeriod)
        {
            string startDate = "";
            string endDate = "";
            IHashObject result = new HashObject();
            // Same shape as CurrPeriodToDate, but for the period the caller passes instead of the
            // current one.
            MonthCommon.SixPeriodToDate(nPeriod, ref startDate, ref endDate);
            result["StartDate"] = startDate;
            result["EndDate"] = endDate;
            return result;
        }

        /// <summary>
        /// 将会计期间转换为起始日期
        /// </summary>
        /// <param name="period">会计期间</param>
        /// <returns>会计期间的起始日期</returns>
        [WebMethod, NeedSyncProxy]
        public string PeriodToStartDate(int period)
        {
            // Uses CommonFunc's conversion, whereas GetPeriodStartDate in AccountQueryBaseService
            // uses MonthCommon.
            return CommonFunc.GetPeriodToStartDate(period);
        }

        /// <summary>
        /// 将会计期间转换为结束日期
        /// </summary>
        /// <param name="period">会计期间</param>
        /// <returns>会计期间的结束日期</returns>
        [WebMethod, NeedSyncProxy]
        public string PeriodToEndDate(int period)
        {
            return CommonFunc.GetPeriodToEndDate(period);
        }

        /// <summary>
        /// 判断某用户是否有某功能权限
        /// </summary>
        /// <param name="funName">功能名称</param>
        /// <param name="operatorId">用戶主键</param>
        /// <returns>1.true 有该功能权限 2.false没有该功能权限</returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckFunction(string funName, string operatorId)
        {
            // The operator id comes from the caller, so the check can be run for a user other than
            // the current one.
            return CommonFunc.CheckFunction(funName, operatorId);
        }

        /// <summary>
        /// 获取功能权限的标志及状态值
        /// </summary>
        /// <param name="functionNo">功能码</param>
        /// <returns>功能权限</returns>
        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int functionNo)
        {
            return CommonFunc.GetLimit(functionNo);
        }

        /// <summary>
        /// 在某功能中获取明细权限的标志及状态值
        /// </summary>
        /// <param name="functionNo">功能码</param>
        /// <returns>明细权限状态字符串</returns>
        [WebMethod, NeedSyncProxy]
        public string GetDetailLimitString(int functionNo)
        {
            return CommonFunc.GetDetailLimitString(functionNo);
        }

        /// <summary>
        /// 科目权限
        /// </summary>
        /// <param name="typeId">科目Id</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool ATypeHasRights(string typeId)
        {
            // An empty id or "00000" skips the database and counts as having rights. "00000" is
            // the id the tree builders in this program give their root node. For example,
            // ATypeHasRights("00000") returns true, while any other id is decided by FACommonDAL.
            if (!string.IsNullOrEmpty(typeId) && typeId != "00000")
            {
                return DAL.BusinessManage.FACommonDAL.ATypeHasRights(typeId);
            }

            return true;
        }

        /// <summary>
        /// 往来单位权限
        /// </summary>
        /// <param name="typeId">往来单位Id</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool BTypeHasRights(string typeId)
        {
            // Same rule as ATypeHasRights: an empty id or "00000" is allowed without a lookup.
            if (!string.IsNullOrEmpty(typeId) && typeId != "00000")
            {
                return DAL.BusinessManage.FACommonDAL.BTypeHasRights(typeId);
            }

            return true;
        }

        /// <summary>
        /// 部门权限
        /// </summary>
        /// <param name="typeId">部门Id</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool DepartmentHasRights(string typeId)
        {
            // Same rule again for departments: an empty id or "00000" returns true before any
            // database call.
            if (!string.IsNullOrEmpty(typeId) && typeId != "00000")
            {
                return DAL.BusinessManage.FACommonDAL.DepartmentHasRights(typeId);
            }

            return true;
        }

        /// <summary>
        /// 获取要INSERT或UPDATE数据库的ATypeName
        /// </summary>
        /// <param name="typeId">科目类型ID</param>
        /// <returns>要INSERT或UPDATE数据库的ATypeName</returns>
        [WebMethod, NeedSyncProxy]
        public string GetATypeName(string typeId)
        {
            // Returns the full name from local base data; RPBaseReportService uses the same lookup
            // when it builds its subject label.
            return BaseLocalData.GetAtypeFullName(typeId);
        }

        /// <summary>
        /// 取得两会计期间间所有会计期间
        /// </summary>
        /// <param name="AStartPeriod">起始期间</param>
        /// <param name="AEndPeriod">结束期间</param>
        /// <returns>所有会计期间</returns>
        [WebMethod, NeedSyncProxy]
        public List<int> GetBetweenPeriods(int AStartPeriod, int AEndPeriod)
        {
            return MonthCommon.GetBetweenPeriods(AStartPeriod, AEndPeriod);
        }

        /// <summary>
        /// 判断期间是否是年度结账
        /// </summary>
        /// <returns>1.true 年结账 2.false月结账</returns>
        [WebMethod, NeedSyncProxy]
        public bool IsYearClose()
        {
            return CommonFunc.IsYearClose();
        }

        /// <summary>
        /// 将会计期间转换为 上一期的期间
        /// </summary>
        /// <param name="nPeriod">会计期间</param>
        /// <returns>上一期的期间</returns>
        [WebMethod, NeedSyncProxy]
        public int GetPrePeriod(int nPeriod)
        {
            // Works with DateToPeriod and PeriodToDates on int periods, so a date can be turned
            // into a period, stepped back one period here, and expanded back into dates.
            return MonthCommon.GetPrePeriod(nPeriod);
        }

        /// <summary>
        /// 判断给出的日期上属于哪个期间
        /// </summary>
        /// <param name="ADate">起始日期</param>
        /// <returns>会计期间</returns>
        [WebMethod, NeedSyncProxy]
        public int DateToPeriod(string ADate)
        {
            // Maps a date string to an int period, the same form that GetPeriod returns and
            // PeriodToDates accepts.
            return MonthCommon.DateToSixPeriod(ADate);
        }

        /// <summary>
        /// 取两期中会计年
        /// </summary>
        /// <param name="ABeginDate">起始日期</param>
        /// <param name="AEndDate">结束日期</param>
        /// <returns>会计年</returns>
        [WebMethod, NeedSyncProxy]
        public string GetDatesYear(string ABeginDate, string AEndDate)
        {
            return MonthCommon.GetDatesYear(ABeginDate, AEndDate);
        }

        #endregion
    }
}
