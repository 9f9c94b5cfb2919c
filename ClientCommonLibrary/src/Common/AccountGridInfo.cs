/*
 * Creates the AccountGrid.AccountForm ActiveX object through the browser window in its
 * constructor, so construction itself fails wherever the control cannot be created.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;

namespace ClientCommonLibrary.Common
{
    public class AccountGridInfo 
    {
        private ScriptObject obj = null;

        public AccountGridInfo()
        {
           obj = (ScriptObject)HtmlPage.Window.CreateInstance("ActiveXObject", "AccountGrid.AccountForm");
        }

        public void DoDispose()
        {
            GC.SuppressFinalize(obj);
        }
    }
}
