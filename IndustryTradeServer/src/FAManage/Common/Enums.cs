using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.Common
{
    /// <summary>
    /// 余额方向
    /// </summary>
    public enum BalanceDirection
    {
        /// <summary>
        /// 余额方向：全部
        /// </summary>
        All,

        /// <summary>
        /// 余额方向：借方，资产类
        /// </summary>
        Debit,

        /// <summary>
        /// 余额方向：贷方，负债类
        /// </summary>
        Lend
    }

    /// <summary>
    /// 各种账簿
    /// </summary>
    public enum DataSetFormatType : int
    {
        /// <summary>
        /// 分户账
        /// </summary>
        Ledger,

        /// <summary>
        /// 明细账
        /// </summary>
        Detail,

        /// <summary>
        /// 多栏
        /// </summary>
        Columnar,

        /// <summary>
        /// 数量金额式多栏
        /// </summary>
        SynthColumnar,

        /// <summary>
        /// 日记账
        /// </summary>
        Diary,

        /// <summary>
        /// 日计账
        /// </summary>
        Daily,

        /// <summary>
        /// 月报表
        /// </summary>
        ColumnBalance,

        /// <summary>
        /// 日记总账
        /// </summary>
        Chronological,

        /// <summary>
        /// 辅助核算汇总表
        /// </summary>
        AssBalance,

        /// <summary>
        /// 辅助核算明细账
        /// </summary>
        AssDetail,

        /// <summary>
        /// 科目辅助核算摘要表
        /// </summary>
        AtypeAndAss,

        /// <summary>
        /// 项目核算明细表
        /// </summary>
        ItemDetail,

        /// <summary>
        /// 对比分析表
        /// </summary>
        TwoSubtotal,

        /// <summary>
        /// 科目辅助项目核算明细表
        /// </summary>
        AtypeAssDetail,

        /// <summary>
        /// 科目辅助项目核算摘要表
        /// </summary>
        AtypeAssSummary,

        /// <summary>
        /// 自定义核算项目明细表
        /// </summary>
        ItemDtype,

        /// <summary>
        /// 自定义核算科目核算项目明细表
        /// </summary>
        DtypeDetail,

        /// <summary>
        /// 存货上下游明细
        /// </summary>
        DetailOther,
        /// <summary>
        /// Shares no summary with its neighbours. As listed it has the value 18, and AssBalance2
        /// has 19.
        /// </summary>
        ItemClassMulti,

        /// <summary>
        /// 辅助核算汇总表
        /// </summary>
        AssBalance2,

        /// <summary>
        /// 项目分类余额表
        /// </summary>
        ItemClassBalance
    }
}
