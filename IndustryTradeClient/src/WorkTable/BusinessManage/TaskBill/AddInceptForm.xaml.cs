/*
 * Resolves the view's dates, number button edit, subject, summary, three grids, their buttons and
 * the save and close buttons, then wires all their events to one AddInceptAction. The events fall
 * into groups: the form's Closing; grid1 with its selector column; grid2 with its add and delete
 * buttons; the attachment buttons; the main grid's selection; and the two save buttons. The grid1
 * selector column and the download-error label are reached only through local lookups and are
 * never stored in fields.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Newtonsoft.Json.Linq;
using IndustryTradeClient.SysMaintainManage.BusinessManage;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.WAManage;
using System.Windows.Browser;
using Grasp.IndustryTrade.Controls.MultiFileUploadBox;
using ClientCommonLibrary;
using Grasp.IndustryTrade.Controls.RichEditor;
using Button = Galbenia.Windows.Controls.Button;

namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill
{
    /// <summary>
    /// 添加收函窗体：控件及事件与 AddInceptForm.xaml 一致（“无法下载？”标签在视图中名为 lblDownloadError）
    /// </summary>
    public class AddInceptForm : Form
    {
        internal HiddenField queryParams;
        internal Label lblCondition;
        internal VPanel isOver1;
        internal Label isOver;
        internal DateEdit InputDate;
        internal PageControl pageControl;
        internal ButtonEdit number;
        internal DateEdit beginDate;
        internal DateEdit overDate;
        internal CheckBox isEarly;
        internal DropDownEdit presetTimeType;
        internal TextEdit subject;
        internal MemoEdit summary;
        internal CMXWGrid grid1;
        internal Button InPar;
        internal Button DePar;
        internal CMXWGrid grid2;
        internal Button InAff;
        internal Button DeAff;
        internal Button SelectAll;
        internal Button CancelAll;
        internal Button DownAff;
        internal CMXWGrid grid;
        internal Label label;
        internal Button OkPostil;
        internal Button OkPostil2;
        internal CancelButton btnClose;

        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            lblCondition = GetControl<Label>("lblCondition");
            isOver1 = GetControl<VPanel>("isOver1");
            isOver = GetControl<Label>("isOver");
            InputDate = GetControl<DateEdit>("InputDate");
            pageControl = GetControl<PageControl>("pageControl");
            number = GetControl<ButtonEdit>("number");
            beginDate = GetControl<DateEdit>("beginDate");
            overDate = GetControl<DateEdit>("overDate");
            isEarly = GetControl<CheckBox>("isEarly");
            presetTimeType = GetControl<DropDownEdit>("presetTimeType");
            subject = GetControl<TextEdit>("subject");
            summary = GetControl<MemoEdit>("summary");
            grid1 = GetControl<CMXWGrid>("grid1");
            // The selector column is held only in this local and exists to attach its two handlers
            // further down.
            XWSelectorColumn etypeColumn = GetControl<XWSelectorColumn>("__卍grid1卍xWSelectorColumn1");
            InPar = GetControl<Button>("InPar");
            DePar = GetControl<Button>("DePar");
            grid2 = GetControl<CMXWGrid>("grid2");
            InAff = GetControl<Button>("InAff");
            DeAff = GetControl<Button>("DeAff");
            SelectAll = GetControl<Button>("SelectAll");
            CancelAll = GetControl<Button>("CancelAll");
            DownAff = GetControl<Button>("DownAff");
            grid = GetControl<CMXWGrid>("grid");
            label = GetControl<Label>("label");
            OkPostil = GetControl<Button>("OkPostil");
            OkPostil2 = GetControl<Button>("OkPostil2");
            btnClose = GetControl<CancelButton>("btnClose");

            AddInceptAction action = (AddInceptAction)Action;
            // Closing goes to OnClosing, a path separate from btnClose's DoCloseClick, so the
            // action is told about a close however it is started.
            Closing += action.OnClosing;
            number.ButtonClick += action.DoedtBillNumberClick;
            // grid1 and grid2 each report AfterDataBind to their own handler, DoPriAfterDataBind
            // and DoJoinAfterDataBind, so post-binding work can differ per grid.
            grid1.AfterDataBind += action.DoPriAfterDataBind;
            // The grid1 column raises both Change and SelectorSelected, routed to DoEtypeChange
            // and DoEtypeSelected respectively.
            etypeColumn.Change += action.DoEtypeChange;
            etypeColumn.SelectorSelected += action.DoEtypeSelected;
            InPar.Click += action.AddJoiner;
            DePar.Click += action.DelJoiner;
            grid2.AfterDataBind += action.DoJoinAfterDataBind;
            InAff.Click += action.DoAddAffix;
            DeAff.Click += action.DoDeleteAffix;
            // Select-all and cancel-all use separate handlers rather than one shared toggle.
            SelectAll.Click += action.DoSelectAll;
            CancelAll.Click += action.DoCancelAll;
            DownAff.Click += action.DoDownAffix;
            // The download-error label has no field and is looked up by name only to attach
            // DoIEDownloadErrorPrompt.
            GetControl<Label>("lblDownloadError").Click += action.DoIEDownloadErrorPrompt;
            grid.SelectionChanged += action.OnGridSelectionChanged;
            // The two save buttons use different handlers, DoSave and DoSave2, so swapping their
            // wiring would change which save runs.
            OkPostil.Click += action.DoSave;
            OkPostil2.Click += action.DoSave2;
            btnClose.Click += action.DoCloseClick;
        }
    }
}
