namespace IndustryTradeClient.FAManage.Common
{
    /// <summary>
    /// Explicit values start at 1, so 0 is not a defined column.
    /// </summary>
    public enum VoucherColumn
    {
        /// <summary>
        /// 摘要
        /// </summary>
        Comment = 1,
        /// <summary>
        /// 辅助核算
        /// </summary>
        AType = 2,
        /// <summary>
        /// 借
        /// </summary>
        Debit = 3,
        /// <summary>
        /// 贷
        /// </summary>
        Lend = 4,

        /// <summary>
        /// 外币
        /// </summary>
        Foreign = 5
    }

    /// <summary>
    /// None is first and so is the default value of 0.
    /// </summary>
    public enum VoucherMark
    {
        /// <summary>
        /// 正常
        /// </summary>
        None,
        /// <summary>
        /// 作废
        /// </summary>
        Canceled,
        /// <summary>
        /// 红冲
        /// </summary>
        Reded,
        /// <summary>
        /// 红字
        /// </summary>
        RedWord,

        /// <summary>
        /// 错误凭证
        /// </summary>
        Error
    }

    /// <summary>
    /// 财务凭证分录标记类
    /// </summary>
    public struct VoucherMarkProp
    {
        /// <summary>
        /// Visible, format, caption and color together describe how one mark is shown.
        /// </summary>
        public bool Visible;

        public string Format;

        public string Caption;

        public string Color;
    }

    /// <summary>
    /// Callbacks with no arguments; the outcome is carried only by which one is called.
    /// </summary>
    public delegate void OnFailed();

    public delegate void OnSucceed();

    /// <summary>
    /// 凭证的生成模式（ModeNo）：1 进销存、2 固定资产、3 工资模块生成；手工录入的凭证为 0
    /// </summary>
    public enum ModeType
    {
        /// <summary>
        /// 手工凭证
        /// </summary>
        GeneralVoucher = 0
    }
}
