using ClientCommonLibrary.Common;

namespace IndustryTradeClient.BuyManage.Bills
{
    /// <summary>
    /// 单据类型（采购费用单）：EvdaLix.MenuRegister BillBuyFeeListMenu 以 VchType.CPURCHASEFEE 打开同一单据
    /// </summary>
    public enum TBillType
    {
        mtBuyFeeList = VchType.CPURCHASEFEE     //采购费用单 (37)
    }

    /// <summary>
    /// 明细行的用途（BillDetail.usedtype）：BillBuyChecker 只检查 usedtype 为 1 的行
    /// </summary>
    public enum TDetailUsedType
    {
        TDetailUsedType_Body = 1                //表体明细
    }

    /// <summary>
    /// 明细行标记（BillDetail.detailsign）：BillBuyChecker 把 0 当作普通行，其他当作赠品行
    /// </summary>
    public enum TDetailSign
    {
        TDetailSign_Common = 0                  //普通行
    }

    /// <summary>
    /// 服务器的检查结果（retCode）：BillInstockService.InStockTurnBackCheck 有错误信息时返回 -10
    /// </summary>
    public enum TErrorCode
    {
        ecCheckError = -10                      //单据检查失败
    }

    /// <summary>
    /// 系统设置编号：插入行由设置 146 控制（BillBuyAction.GridMenuAndBillData.cs 的插行菜单读同一设置）
    /// </summary>
    public enum TSysConstEnum
    {
        bseBillAddColumn = 146                  //启用快速录入方案二（不能插入行）
    }
}
