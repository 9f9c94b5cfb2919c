namespace CommonClient.OnlineVerify
{
    /// <summary>
    /// form页面类。
    /// </summary>
    public partial class OnlineRegForm : Galbenia.Windows.Controls.Form
    {
    }
}
