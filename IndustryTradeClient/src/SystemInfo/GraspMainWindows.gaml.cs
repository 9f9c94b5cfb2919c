/*
 * Hosts a child page inside the main window. It loads the SystemInfo subpage named by the
 * "pageName" parameter, or the custom desktop when that parameter is empty. Each path starts with
 * "IndustryTrade" in place of {0}; for example, pageName "Foo" gives
 * "IndustryTrade/SystemInfo/SubPage/Foo.gaml".
 */
namespace IndustryTradeClient.SystemInfo
{
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Gaml;
    using IndustryTradeServer.SystemInfo.Proxy;

    public class GraspMainWindowsAction : PageAction<GraspMainWindowsForm, GraspMainWindowsServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            if (!string.IsNullOrEmpty(base.PageParams.GetValue<string>("pageName", "")))
            {
                base.Form.childRun.Refresh(string.Format("{0}/SystemInfo/SubPage/" + base.PageParams.GetValue<string>("pageName", "") + ".gaml", "IndustryTrade"), new HashObject());
            }
            else
            {
                this.ShowMainFaceDeskTop();
            }
        }

        public void SetPage(string pageName)
        {
            // Uses the same path rule as Initialize and passes an empty parameter set to the
            // loaded page.
            base.Form.childRun.Refresh(string.Format("{0}/SystemInfo/SubPage/" + pageName + ".gaml", "IndustryTrade"), new HashObject());
        }

        public void ShowMainFaceDeskTop()
        {
            // Sets the child panel's margin to zero before loading the desktop.
            base.Form.childPanel.Margin = new System.Windows.Thickness(0.0, 0.0, 0.0, 0.0);
            IHashObject pageParams = new HashObject();
            // Tells the desktop page that it is being shown as the main face.
            pageParams["IsMainFace"] = true;
            base.Form.childRun.Refresh(string.Format("{0}/WorkTable/BusinessManage/CustomDeskTop.gaml", "IndustryTrade"), pageParams);
        }

        public GraspMainWindowsAction(GraspMainWindowsForm form) : base(form)
        {
        }

        public GraspMainWindowsAction()
        {
        }

        protected override GraspMainWindowsForm CreateForm()
        {
            return GamlReader.LoadForm<GraspMainWindowsForm>("SystemInfo/GraspMainWindows.gaml");
        }
    }
}
