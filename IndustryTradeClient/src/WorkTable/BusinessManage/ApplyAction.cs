/*
 * Shows the online office application page. Both the window title and the title label take the
 * "Title" page parameter passed by the caller, and the layout comes from its GAML file.
 */
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using IndustryTradeServer.WorkTable.BusinessManage.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    /// <summary>
    /// 办公基本档案--线上办公申请
    /// </summary>
    public class ApplyAction : PageAction<ApplyForm, ApplyServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            Form.Title = Form.lblTitle.Text = PageParams.GetValue<string>("Title");
        }

        public ApplyAction(ApplyForm form)
            : base(form)
        {

        }

        public ApplyAction()
            :base()
        {
        }

        protected override ApplyForm CreateForm()
        {
            return GamlReader.LoadForm<ApplyForm>("WorkTable/BusinessManage/Apply.gaml");
        }
    }
}
