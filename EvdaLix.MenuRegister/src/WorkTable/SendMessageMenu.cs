/*
 * Opens the send message dialog modally.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;

namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 发送消息菜单入口加载
    /// </summary>
    public class SendMessageMenu : IMenu
    {
        #region IMenu 成员

        public void LoadMenu(MenuParameters parameters)
        {
            
            // This literal path starts with "Common", so it resolves against the MenuFunc assembly
            // that App maps to that prefix.
            PageManager.ShowModal("Common/OAMessage/SendMessage.gaml");
        }

        #endregion
    }
}
