namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

/// <summary>
/// 权限组Action
/// </summary>
public class RightGroupInputForm : Form
{

    internal Galbenia.Windows.Controls.HiddenField hdnGroupId;

    internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lTitle;

    internal Galbenia.Windows.Controls.TextEdit groupName;

    internal Galbenia.Windows.Controls.MemoEdit groupMemo;

    internal Galbenia.Windows.Controls.Button btnOk;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    protected override void InitializeAction()
    {

	hdnGroupId = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hdnGroupId");

	lTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lTitle");

	groupName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("groupName");

	groupMemo = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("groupMemo");

	btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");

	Galbenia.Windows.Controls.Button btnCel = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
	RightGroupInputAction RightGroupInputAction = ((RightGroupInputAction)(this.Action));
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnOk)).Click += new System.EventHandler(RightGroupInputAction.OnOkClick);
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(btnCel)).Click += new System.EventHandler(RightGroupInputAction.OnCelClick);
    }
}
}
