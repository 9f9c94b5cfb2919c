/*
 * Drives the message page. Initialize binds the operator list to the list the service put in
 * ServerContext. The search box walks that list in a circle. A double-click opens a modal
 * send-message page addressed to the selected operator. The four buttons open menus by name
 * through LoadMenu. The list items' data are hash objects read by their "fullname" key.
 */
using System;
using System.Collections;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.OAMessage;
using IndustryTradeServer.WorkTable.BusinessManage.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    /// <summary>
    /// [类名]BaseMessagePageAction
    /// [描  述]  消息页：左边是操作员列表（可查找，双击给该操作员发消息），
    ///           按钮打开消息查询、查看操作员、发送消息（群发）、常用接收人这几个菜单
    /// </summary>
    public class BaseMessagePageAction : PageAction<BaseMessagePageForm, BaseMessagePageServiceProxy>
    {
        public BaseMessagePageAction(BaseMessagePageForm form)
            : base(form)
        {
        }

        public BaseMessagePageAction()
        {
        }

        protected override BaseMessagePageForm CreateForm()
        {
            return GamlReader.LoadForm<BaseMessagePageForm>("WorkTable/BusinessManage/BaseMessagePage.gaml");
        }

        /// <summary>
        /// 页面初始化：操作员列表取服务给出的 listDataSource，显示操作员全名
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Form.operatorList.DataTextField = "fullname";
            // If ServerContext holds no IList under this key, the list gets null as its source.
            Form.operatorList.DataSource = ServerContext["listDataSource"] as IList;
        }

        /// <summary>
        /// 查找操作员：从当前选中行的下一行起，选中第一个全名含有输入文字的操作员
        /// </summary>
        internal void OperQueryClick(object sender, EventArgs e)
        {
            string key = Form.inputOper.Text == null ? "" : Form.inputOper.Text.Trim();
            int count = Form.operatorList.ItemCount;
            if (key == "" || count == 0)
                return;
            // i runs from 1 to count, so the search starts after the current selection, wraps
            // around with the modulo, and ends on the current row itself. Example: with 5 items
            // and selection 3, it checks 4, 0, 1, 2, 3. If SelectedIndex is -1, the search starts
            // at 0.
            for (int i = 1; i <= count; i++)
            {
                int index = (Form.operatorList.SelectedIndex + i) % count;
                IHashObject oper = Form.operatorList.Items[index].Data as IHashObject;
                // string.Contains is an ordinal, case-sensitive match. Rows whose data is not a
                // hash object are skipped.
                if (oper != null && (oper.GetValue<string>("fullname") ?? "").Contains(key))
                {
                    Form.operatorList.SelectedIndex = index;
                    return;
                }
            }
        }

        /// <summary>
        /// 双击操作员：给他发消息（收件人为带引号的全名，同查看操作员页）
        /// </summary>
        internal void ListDblClick(object sender, EventArgs e)
        {
            IHashObject oper = Form.operatorList.SelectedItem as IHashObject;
            if (oper == null)
                return;
            SendMessageAction action = new SendMessageAction();
            action.PageParams["Receiver"] = string.Format("'{0}'", oper.GetValue<string>("fullname"));
            action.ExecuteModal();
        }

        /// <summary>
        /// 消息查询
        /// </summary>
        internal void BtnMsgQueryClick(object sender, EventArgs e)
        {
            LoadMenu("消息查询");
        }

        /// <summary>
        /// 查看操作员（在线查询）
        /// </summary>
        internal void btnOnlineQueryClick(object sender, EventArgs e)
        {
            LoadMenu("查看操作员");
        }

        /// <summary>
        /// 群发消息
        /// </summary>
        internal void btnMultiSendClick(object sender, EventArgs e)
        {
            LoadMenu("发送消息");
        }

        /// <summary>
        /// 常用接收人
        /// </summary>
        internal void btnContactClick(object sender, EventArgs e)
        {
            LoadMenu("常用接收人");
        }

        /// <summary>
        /// 按菜单名打开已登记的菜单（同主界面点菜单）
        /// </summary>
        private void LoadMenu(string menuName)
        {
            // Only the menu name picks the module. Each call builds a new MenuFunc with empty
            // FunParams and FunType.All.
            new MenuFunc().LoadModule(FunType.All, new FunParams(), menuName);
        }
    }
}
