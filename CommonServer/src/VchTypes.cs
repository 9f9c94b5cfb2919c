namespace CommonServer
{
    /// <summary>
    /// 业务类型科目设置的单据类型 (FeeInfoService). The fee-item voucher types of P_Jxc_ModifyDiff
    /// (BaseInfoProc) and the O-type selector are 37, 175, 185 and -145, rounding types are 11:
    /// 37 is the purchase fee bill and 185 the consign fee bill (their bill pages); the sale-side
    /// fee table (FeeType) is taken as the general fee item -145, and the import order, which only
    /// shows the fee-item title, as the remaining 175 (source inferred).
    /// </summary>
    public enum Vchtype_enum
    {
        销售抹零 = 11,
        采购费用单 = 37,
        销售费用单 = -145,
        委外加工费用 = 185,
        进口订单 = 175
    }

    /// <summary>
    /// 发货验收的单据明细类型 (Custom2SelectorService): the same test as Custom1SelectorService,
    /// which reads the consigned stock for 26, 30, 50, 203 and the actual stock for 46, 47, 48, 202.
    /// </summary>
    public enum VoucherType
    {
        FHYSWTCGDMX = 26,
        FHYSWTXSDMX = 30,
        FHYSWTYSPKDMX = 50,
        FHYSWTRKDMX = 203,
        FHYSSHYSD = 46,
        FHYSSHCKD = 47,
        FHYSSHDBD = 48,
        FHYSSHPDD = 202
    }

    /// <summary>
    /// Source bills of the quality-check selector (GetBillQMCheckService) that show the additional
    /// items: the purchase-side sources of the bill selector's list 11, 34, 161, 25 (SelectBillOrder),
    /// the purchase bill and the estimated in-stock bill (source inferred).
    /// </summary>
    public enum BillType
    {
        SR01 = 34,
        QX012 = 161
    }
}
