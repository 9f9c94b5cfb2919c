/*
 * Declares a parameterless setup-finished callback and four setup steps numbered one to four.
 */
namespace IndustryTradeClient.SystemInfo
{
    // 初始化设置完成后的委托。
    public delegate void IniConfigOkEventHandler();

    internal enum InitialStep
    {
        SetCompany = 1,
        SelectTrade = 2,
        SetATypeLength = 3,
        SetPeriod = 4
    }
}
