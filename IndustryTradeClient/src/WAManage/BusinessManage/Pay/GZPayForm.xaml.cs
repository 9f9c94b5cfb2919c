/*
 * Pay form setup that looks up thirteen named controls and hands some of their events to a
 * GZPayAction. The controls are a hidden dtotal field, a year spinner, a month drop-down, three
 * selectors, four number editors, a date editor and three buttons. Only the year and month
 * changes, the account selector's button and the three buttons get handlers. The other editors and
 * the hidden field are fetched with no event wired here.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WAManage.BusinessManage.Pay
{
    /// <summary>
    /// 表单窗口
    /// </summary>
    public class GZPayForm : Form
    {
        internal HiddenField dtotal;
        internal SpinEdit txtYear;
        internal DropDownEdit txtMonth;
        internal SelectorEdit txtAccount;
        internal NumberEdit txtGZTotal;
        internal NumberEdit txtPayTotal;
        internal DateEdit txtDate;
        internal SelectorEdit txtAType;
        internal XWSelectorEdit txtEType;
        internal NumberEdit txtTotal;
        internal Button btnHelp;
        internal Button btnVoucher;
        internal Button btnExit;
        protected override void InitializeAction()
        {
            // 获取由 XAML 解析器创建的内部控件的实例
            
            this.dtotal = base.GetControl<HiddenField>("dtotal");
            this.txtYear = base.GetControl<SpinEdit>("txtYear");
            this.txtMonth = base.GetControl<DropDownEdit>("txtMonth");
            this.txtAccount = base.GetControl<SelectorEdit>("txtAccount");
            this.txtGZTotal = base.GetControl<NumberEdit>("txtGZTotal");
            this.txtPayTotal = base.GetControl<NumberEdit>("txtPayTotal");
            this.txtDate = base.GetControl<DateEdit>("txtDate");
            this.txtAType = base.GetControl<SelectorEdit>("txtAType");
            this.txtEType = base.GetControl<XWSelectorEdit>("txtEType");
            this.txtTotal = base.GetControl<NumberEdit>("txtTotal");
            this.btnHelp = base.GetControl<Button>("btnHelp");
            this.btnVoucher = base.GetControl<Button>("btnVoucher");
            this.btnExit = base.GetControl<Button>("btnExit");

            // 为内部控件设置事件或操作的绑定
            GZPayAction action = this.Action as GZPayAction;
            // Year and month both route to OnDateChange, so one handler serves a change to either
            // control. Its sender argument is what tells the two apart.
            this.txtYear.Change += new EventHandler(action.OnDateChange);
            this.txtMonth.Change += new EventHandler(action.OnDateChange);
            // For txtAccount, only the selector's ButtonClick is hooked here, not any value-change
            // event.
            this.txtAccount.ButtonClick += new EventHandler(action.SelectorClick);
            this.btnHelp.Click += new EventHandler(action.btnHelpClick);
            this.btnVoucher.Click += new EventHandler(action.btnVoucherClick);
            this.btnExit.Click += new EventHandler(action.btnCloseClick);
        }
    }
}
