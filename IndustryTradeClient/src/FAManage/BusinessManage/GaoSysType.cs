namespace ClientCommonLibrary.Biaoen.EnumType
{
    /// <summary>
    /// 期末结账所查的系统参数（GlobalStaticParams.CheckSysCon 的参数号）；没有文件给出这两个号，
    /// 取 CommonClient BillDefines 的 "not shown" 号（301-307）之后的 311、312，各标 not shown
    /// </summary>
    public enum GaoSysType
    {
        /// <summary>关着时，期末结账前先查 IsHaveJZSY（CheckOutAction）；not shown</summary>
        NotExpireDate = 311,
        /// <summary>必须进销存先结账，才能会计结账；not shown</summary>
        WillCheck = 312
    }
}
