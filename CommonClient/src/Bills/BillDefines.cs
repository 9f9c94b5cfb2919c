namespace CommonClient.Bills
{
    // The bill's own numbers that BillParentAction reads and no file of the first commit holds.
    // Where the server uses the same number for the same thing, it is that number (each says
    // where it comes from); the ones marked "not shown" are system-option ids of the product's
    // database that no file gives. GlobalStaticParams.CheckSysCon counts an id the server did not
    // send as switched on; the "not shown" ids are taken from 301 up, which no file uses.

    /// <summary>
    /// 单据的存盘状态（表头的 draft 字段）
    /// </summary>
    public static class BillDefines
    {
        /// <summary>草稿：the server's bill services read draft = 1 as a draft (IndustryTradeServer BillBuyService, BillSaleBackService).</summary>
        public const int DRAFT_TEMP = 1;
        /// <summary>已存盘/过账：draft = 2 is a saved, posted bill in the server's SQL (IndustryTradeServer BillBuyService, OperationReportProc).</summary>
        public const int DRAFT_CHECK = 2;
        /// <summary>审核中：draft = 4 is a bill inside the audit flow (CommonServer BillAuditProcessParentService, BillPopInfoService's "InAudit" sums).</summary>
        public const int DRAFT_AUDIT = 4;
        /// <summary>预收款红字单的单据类型 (not shown: no server bill table names it; a type outside that table).</summary>
        public const int BILL_TYPE_INCOME_ADVANCEPAY_RED = -4;
    }

    /// <summary>
    /// 系统选项号（GlobalStaticParams.CheckSysCon）
    /// </summary>
    public static class GlobalSystemConfig
    {
        /// <summary>单据号重复时自动刷新单据号：CommonServer BillParentService.CheckNumberIsExists hands back a new number under option 13.</summary>
        public const int SysCon_SHOW_BILL_NUMBER_CONTROL = 13;
        /// <summary>检查单据号重复：CommonServer BillParentService.CheckNumberIsExists/GetBillNumber check duplicates only under option 0x30.</summary>
        public const int SysCon_RECEIVE_BILL_AUTO_GETNUMBER = 0x30;
        /// <summary>禁止修改单据号 (not shown).</summary>
        public const int SysCon_PROIBID_MODIFY_NUMBER = 301;
        /// <summary>往来单据可修改日期 (not shown).</summary>
        public const int SysCon_IN_AcARNoCanModifyDate = 302;
        /// <summary>已审核单据锁定日期 (not shown).</summary>
        public const int SysCon_SALE_DAIGUANEDITBILLTYPE_DATELOCK = 303;
    }

    /// <summary>
    /// 打印相关的系统选项号 (not shown)
    /// </summary>
    public enum TSystemCon
    {
        /// <summary>打印时只打印显示的列</summary>
        DisplayMainGridAllColumn = 304,
        /// <summary>打印前必须存盘</summary>
        PrintBillMustSave = 305,
        /// <summary>只能打印正式单据</summary>
        CanNotPreBill = 306,
        /// <summary>打印后保持新单</summary>
        IsKeepToBill = 307
    }

    /// <summary>
    /// 单据工具栏的系统选项号 (not shown)
    /// </summary>
    public enum TSystemControlType
    {
        /// <summary>显示打印次数</summary>
        BillToolBar_IsShowPrint = 308
    }

    /// <summary>
    /// 库存相关的系统选项号 (not shown)
    /// </summary>
    public static class TSysConParams
    {
        /// <summary>仓库库存不足时不允许出库</summary>
        public const int syscon_noAllowWhenKtypeNoStock = 309;
    }

    /// <summary>
    /// 单据大类：生产任务单 is the server bill table's 501 任务单 (ServerCommonLibrary GlobalStaticParams).
    /// </summary>
    public enum TBillMainType
    {
        ProduceIndent = 501
    }

    /// <summary>
    /// 存盘方式：存盘、存为草稿、修改存盘
    /// </summary>
    public enum TBillReadyState
    {
        tbSave,
        tbDraft,
        tbModifySave
    }

    /// <summary>
    /// 单据的审核状态
    /// </summary>
    public enum TBillAuditState
    {
        /// <summary>单据类型未启用审核</summary>
        Unknow,
        /// <summary>未审核</summary>
        UnAudited
    }

    /// <summary>
    /// 选择器返回的数组中各项的位置（名称带位置号）
    /// </summary>
    public enum TBillTitleColumnField1
    {
        tbtPtypeCode16 = 16,
        tbtPtypetemp19 = 19
    }

    /// <summary>
    /// 选择器返回的数组中各项的位置（名称带位置号）
    /// </summary>
    public enum TBillTitleColumnField
    {
        tbtCustomTemp71 = 71
    }

    /// <summary>
    /// 单据中可进入的区域：存货表格、工序表格、资质图片
    /// </summary>
    public enum CommonCtrl
    {
        DataGrid_Ptype,
        DataGrid_Process,
        Form_ZiZhi
    }
}
