using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    public class GZSalaryItemEditForm : Form
    {
        internal CMTitleLable lbTitle;
        internal TextEdit txtName;
        internal XWSelectorEdit txtType;
        internal RadioButtonList rblType;
        internal CheckBox cbUse;
        internal CheckBox cbIsFixed;
        internal Button btnOK;
        protected override void InitializeAction()
        {
            lbTitle = GetControl<CMTitleLable>("lbTitle");
            txtName = GetControl<TextEdit>("txtName");
            txtType = GetControl<XWSelectorEdit>("txtType");
            rblType = GetControl<RadioButtonList>("rblType");
            cbUse = GetControl<CheckBox>("cbUse");
            cbIsFixed = GetControl<CheckBox>("cbIsFixed");
            btnOK = GetControl<Button>("btnOK");
            GZSalaryItemEditAction action = (GZSalaryItemEditAction)base.Action;
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            rblType.Change += new System.EventHandler(action.DoTypeChange);
            cbUse.Click += new System.EventHandler(action.cbUse_Click);
            btnOK.Click += new System.EventHandler(action.btnOKClick);

        }
    }

    
}
