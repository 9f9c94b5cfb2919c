/*
 * Resolves the view's title, type drop-down, level panels, rich-text editor, attachment list, vote
 * options and buttons, then connects them to one AnnouncementIssueAction. Besides the stored
 * fields, it reaches three controls only by name: the attachment label and the add and delete
 * buttons for vote items. It also walks the vote rows already present in itemsContainer to wire
 * each row's own delete button.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.RichEditor;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement
{
    /// <summary>
    /// 发布公告窗体：控件及事件与 AnnouncementIssueForm.xaml 一致（投票项的加、删按钮在视图中名为 btnAddItem、btnDeleteItem）
    /// </summary>
    public class AnnouncementIssueForm : Form
    {
        internal VPanel panl1;
        internal TextEdit txtTitle;
        internal DropDownEdit drpType;
        internal VPanel bbsLevelPanel;
        internal HPanel radLevel;
        internal HPanel panl2;
        internal Editor txtContent;
        internal FileList attachs;
        internal CheckBox chkIsVote;
        internal HPanel votePanel;
        internal VBlock itemsContainer;
        internal DateEdit txtEndDate;
        internal CheckBox chkIsMulti;
        internal NumberEdit txtMaxMultiCount;
        internal CheckBox chkIsShowDetail;
        internal CheckBox chkIsPublic;
        internal Button btnIssue;
        internal Button btnClose;

        protected override void InitializeAction()
        {
            panl1 = GetControl<VPanel>("panl1");
            txtTitle = GetControl<TextEdit>("txtTitle");
            drpType = GetControl<DropDownEdit>("drpType");
            bbsLevelPanel = GetControl<VPanel>("bbsLevelPanel");
            radLevel = GetControl<HPanel>("radLevel");
            panl2 = GetControl<HPanel>("panl2");
            txtContent = GetControl<Editor>("txtContent");
            attachs = GetControl<FileList>("attachs");
            chkIsVote = GetControl<CheckBox>("chkIsVote");
            votePanel = GetControl<HPanel>("votePanel");
            itemsContainer = GetControl<VBlock>("itemsContainer");
            txtEndDate = GetControl<DateEdit>("txtEndDate");
            chkIsMulti = GetControl<CheckBox>("chkIsMulti");
            txtMaxMultiCount = GetControl<NumberEdit>("txtMaxMultiCount");
            chkIsShowDetail = GetControl<CheckBox>("chkIsShowDetail");
            chkIsPublic = GetControl<CheckBox>("chkIsPublic");
            btnIssue = GetControl<Button>("btnIssue");
            btnClose = GetControl<Button>("btnClose");

            AnnouncementIssueAction action = (AnnouncementIssueAction)Action;
            // This is the form's own Loaded event, not a control's; it is the only form-level
            // event this class subscribes to.
            Loaded += action.DoLoaded;
            drpType.Change += action.DoTypeSelectChanged;
            // The attachment label has no field and is looked up only to attach BtnAttach to its
            // Click.
            GetControl<Label>("lblAttach").Click += action.BtnAttach;
            chkIsVote.Click += action.DoVoteClick;
            // Visits each row panel currently in itemsContainer and hooks every Button inside it
            // to DoDeleteThisItem. For example, three rows holding one button each give three
            // subscriptions. The (HPanel) cast throws if any item is another kind of control, and
            // rows added later are not reached by this loop.
            foreach (object item in itemsContainer.Items)
                foreach (object control in ((HPanel)item).Items)
                    if (control is Button) ((Button)control).Click += action.DoDeleteThisItem;
            // The add and delete buttons are not kept in fields; each lookup is used once to
            // attach its handler.
            GetControl<Button>("btnAddItem").Click += action.DoAddItem;
            GetControl<Button>("btnDeleteItem").Click += action.DoDeleteItem;
            // The multi-choice checkbox reacts through Click, sending it to DoShowMultiCount, the
            // same way chkIsVote is wired above.
            chkIsMulti.Click += action.DoShowMultiCount;
            btnIssue.Click += action.BtnIssueClick;
            btnClose.Click += action.BtnCloseClick;
        }
    }
}
