/*
 * Connects the common-summary page form to its service proxy through the PageAction base class.
 * The form is either passed to the constructor or produced by CreateForm, which reads its layout
 * from a GAML file.
 */
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 常用摘要操作。
    /// </summary>
    public class InputOfterVoucherAction : PageAction<InputOfterVoucherForm, InputOfterVoucherServiceProxy>
    {
        public override void Initialize()
        {
            
            base.Initialize();
        }

        public InputOfterVoucherAction(InputOfterVoucherForm form)
            : base(form)
        {
        }

        public InputOfterVoucherAction()
        {
        }
        protected override InputOfterVoucherForm CreateForm()
        {
            // The relative path is handed to GamlReader as is, so moving or renaming the GAML file
            // means changing this string.
            return GamlReader.LoadForm<InputOfterVoucherForm>("FAManage/BusinessManage/InputOfterVoucher.gaml");
        }
    }
}
