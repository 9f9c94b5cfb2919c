/*
 * Handles the main form's events. Leaf menu items and the message, feedback and memo buttons open
 * registered menus by name through MenuFunc, and the timing call opens its page as a modal dialog.
 * The tab menu enables and runs close-current, close-others and close-all over the MDI pages. A
 * static flag, set before the main page is reopened, makes the next load clear the cached menus.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using MainFaceServer.Proxy;

namespace MainFaceClient
{
    /// <summary>
    /// 主页面 (Main.gaml): its menus open their modules through MenuFunc, its buttons open the
    /// message, feedback, memo and timing-call menus, and the tab menu closes MDI pages.
    /// </summary>
    public class MainAction : PageAction<MainForm, MainServiceProxy>
    {
        /// <summary>
        /// 重新登录后账套已更换: set by the sign-in before it opens the main page again.
        /// </summary>
        public static bool CurrentPubDbChange = false;

        public MainAction(MainForm form) : base(form)
        {
        }

        public MainAction()
        {
        }

        internal void DoFormLoading(object sender, EventArgs e)
        {
            // 更换账套后重新打开主页面时，菜单对象按新账套重新创建
            if (CurrentPubDbChange)
                MenuFunc.ClearMenu();
            // The flag is reset after it is checked, so a later load of the same account keeps its
            // menus.
            CurrentPubDbChange = false;
        }

        //菜单项的文字就是注册的菜单名
        internal void DoMenuItemClick(object sender, MenuItemClickEventArgs e)
        {
            // Only items without children open a menu; clicking an item that has children does
            // nothing here.
            if (e.MenuItem.Items.Count == 0)
                OpenMenu(e.MenuItem.Text);
        }

        //切换标签页：MDIPanel 随后由 PageManager 激活该页，主页面不另做什么，也不取消
        internal void DoPageSelecting(object sender, EventArgs e)
        {
        }

        internal void DoSendMsgClick(object sender, EventArgs e)
        {
            OpenMenu("发送消息");
        }

        internal void DoFeedbackClick(object sender, EventArgs e)
        {
            OpenMenu("意见反馈设置");
        }

        internal void DoMemoAddClick(object sender, EventArgs e)
        {
            OpenMenu("新增日程");
        }

        //定时提醒
        internal void DoOpenTimingCall(object sender, EventArgs e)
        {
            // The reminder page opens as a modal dialog, not as an MDI tab, and its path is built
            // on AppUtils.ImportsPrefix.
            PageManager.ShowModal(string.Format("{0}/WorkTable/BusinessManage/OAMessage/Remind.gaml", AppUtils.ImportsPrefix));
        }

        //标签页菜单打开前，按当前打开的页面设置三个关闭命令
        internal void OnOpening(object sender, EventArgs e)
        {
            Form.meCloseActive.IsEnabled = PageManager.ActiveMDIForm != null;
            // Close-others needs at least two pages and close-all at least one. With one active
            // page open, close-current and close-all are enabled and close-others is not.
            Form.meCloseOther.IsEnabled = PageManager.MDIPageCount > 1;
            Form.meCloseAll.IsEnabled = PageManager.MDIPageCount > 0;
        }

        internal void DoCloseCurClick(object sender, EventArgs e)
        {
            // Nothing happens when no MDI page is active.
            if (PageManager.ActiveMDIForm != null)
                PageManager.ActiveMDIForm.Close();
        }

        internal void DoCloseOtherClick(object sender, EventArgs e)
        {
            // The active page is the one kept. When no page is active, keep is null and every page
            // closes, the same as close-all.
            ClosePages(PageManager.ActiveMDIForm);
        }

        internal void DoCloseAllClick(object sender, EventArgs e)
        {
            ClosePages(null);
        }

        private void ClosePages(Form keep)
        {
            // The loop walks a copy, so pages that close during it do not disturb the enumeration
            // of PageManager.MDIForms.
            foreach (Form page in new List<Form>(PageManager.MDIForms))
            {
                if (page != keep)
                    page.Close();
            }
        }

        private void OpenMenu(string menuName)
        {
            // The menu name is the registered name, passed with FunType.All and empty FunParams.
            new MenuFunc().LoadModule(FunType.All, new FunParams(), menuName);
        }
    }
}
