namespace IndustryTradeClient.WAManage.Report
{
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

/// <summary>
/// 导出工行按钮对话框 Action Class 。
/// </summary>
public class GZExportBankForm : Form
{

    internal Galbenia.Windows.Controls.DropDownEdit ddePeriod;

    internal Galbenia.Windows.Controls.RadioButtonList rblSymbol;

    internal Galbenia.Windows.Controls.ListBox lbLeft;

    internal Galbenia.Windows.Controls.Button btnR2L;

    internal Galbenia.Windows.Controls.Button btnR2LAll;

    internal Galbenia.Windows.Controls.ListBox lbRight;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    protected override void InitializeAction()
    {

	ddePeriod = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddePeriod");

	rblSymbol = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("rblSymbol");

	lbLeft = this.GetControl<Galbenia.Windows.Controls.ListBox>("lbLeft");

	Galbenia.Windows.Controls.Button btnL2RAll = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");

	Galbenia.Windows.Controls.Button btnL2R = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");

	btnR2L = this.GetControl<Galbenia.Windows.Controls.Button>("btnR2L");

	btnR2LAll = this.GetControl<Galbenia.Windows.Controls.Button>("btnR2LAll");

	lbRight = this.GetControl<Galbenia.Windows.Controls.ListBox>("lbRight");

	Galbenia.Windows.Controls.Button btnExport = this.GetControl<Galbenia.Windows.Controls.Button>("__button3");
	GZExportBankAction GZExportBankAction = ((GZExportBankAction)(this.Action));
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(btnL2RAll)).Click += new System.EventHandler(GZExportBankAction.DoL2RAll);
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(btnL2R)).Click += new System.EventHandler(GZExportBankAction.DoL2R);
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnR2L)).Click += new System.EventHandler(GZExportBankAction.DoR2L);
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnR2LAll)).Click += new System.EventHandler(GZExportBankAction.DoR2LAll);
	((Galbenia.Windows.Controls.Primitives.ButtonBase)(btnExport)).Click += new System.EventHandler(GZExportBankAction.DoExport);
    }
}
}
