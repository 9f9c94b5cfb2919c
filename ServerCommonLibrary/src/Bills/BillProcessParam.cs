namespace ServerCommonLibrary.Bills
{
    //单据编号操作类型
    public enum GetVchNumberType
    {
        Check = 1,
        Get = 2,
        Set = 3
    }
    //单据状态
    public enum TBillState
    {
        /// <summary>
        /// Values are compared as numbers elsewhere, so existing members must keep their numbers.
        /// </summary>
        None=0, //未拟单
        New = 1, //新生成，在接收时按此状态，设置Option=0
        Draft = 2,//草稿
        Settled = 3, //月已结算
        //以下为在审核时按照地此状态，设置Option=1
        Save = 4,//未审核
        Auditing = 5,//已审核
        Reded = 6, //已红冲
        RedWord = 7,//已冲红
        Canceled = 8,//已作废
        //以下为财务状态
        Over = 9, //已入账
        UserOver = 10,//关闭入账：废弃
        CashSquare = 11,//现款
        //以下为其他状态
        BankSquare = 12,//银行对帐
        ReadOnly = 13, //业务锁定：采购发票、报销单
    }
    //单据处理失败的返回代码
    public enum TBillReturnCode
    {
        ErrCheckBillFail = -10,//单据校验失败
        ErrUnAuditFail = -8236,//反审核(驳回)单据失败
        ErrAuditFail = -8286//审核单据失败
    }
    //单据类型编号(vchtype)
    public enum TVchType
    {
        XunJiaWant = 142,//请购单
        XunJiaAsk = 143,//销售报价单
        SaleOrder = 151//销售订单
    }
    //单据类型
    public enum TBillType
    {
        Standard = 0, //标准单据
        Order=1,//订单
        Produce = 2,//生产单
        Invoice=3,//代征发票
        Wlhx=4,//往来核销
        XunJia=5,//询价单
        GX=6//工序单据
    }
    /// <summary>
    /// 单据处理方式：审核、保存、红冲、删除
    /// </summary>
    public enum TBillProcessMode
    {
        Save =0,//保存
        SaveAs=1,//另存为
        Draft=2, //保存草稿
        Update=3,//修改（针对修改是同一类单据的情形）
        Delete=4,//删除
        Red=5,//红冲
        Auditing=6,//审核
        UnAuditing = 7,//反审
        ReAuditing = 8,//驳回
        SaveAndAudit=9,//保存并审核
        TurnBill=10,//转单
        /// <summary>
        /// This member has no explicit value and takes 11 from the member before it. Inserting a
        /// member above it would change its number.
        /// </summary>
        ReSettle //单据重新结算
    }
    /// <summary>
    /// 单据处理动作类型；用于调用相应的调拨接口
    /// </summary>
    public enum TBillProcessType
    {
        Process=0,//单据处理；针对保存、草稿、审核的处理
        Audit=1,//单据审核、改变审核状态及状态；
        Modify=2//单据修改功能；
    }
    /// <summary>
    /// 库存规划信息类型枚举
    /// </summary>
    public enum TPosiInfo
    {
        poStock=0,//现存量
        poCommission=1,//配额
        poFactStock=2,//在途量
        poProduce=3,//生成量
        poConsign=4//委代量
    }
    //规划量影响类型枚举
    public enum TPosiType
    {
        poAll=0,//规划量
        poQty=1,//数量规划
        poPrice=2,//金额规划
        ptBill=3,//出入库单据
        ptPBill=4,//价格单据
        ptPtypeBill=5//存货单据
    }
}
