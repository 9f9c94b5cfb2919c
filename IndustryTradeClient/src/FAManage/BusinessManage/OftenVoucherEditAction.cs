/*
 * Drives the edit page for a frequently used voucher template. The page has header fields (number,
 * voucher type, attachment count, explanation) and a grid of entry lines, each with a summary, a
 * subject and a debit or credit amount. Initialize fills the form from PageParams. The isChanged
 * flag is raised by header edits, grid edits and row deletion, and cleared on load or after a
 * save. Saving runs SaveJudge, removes blank rows and sends the rows as XML from GetXML to the
 * service. Closing with pending changes asks whether to save first.
 */
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Message;
using IndustryTradeServer.FAManage.BusinessManage.OftenVoucherEditService.Proxy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class OftenVoucherEditAction : PageAction<OftenVoucherEditForm, OftenVoucherEditServiceProxy>, IPrintReportInterceptor
    {
        //是否发送改变
        private bool isChanged = false;
        /// <summary>
        /// Signature used by OnSelected; the int is the id the service returns after a save.
        /// </summary>
        public delegate void SelectedEventHandler(int nOfterId);
        /// <summary>
        /// Optional subscriber, notified through ReturnSelectedRecords once a save succeeds and the
        /// success message is dismissed; left null, nothing is notified.
        /// </summary>
        public SelectedEventHandler OnSelected = null;
        public override void Initialize()
        {
            // The service check runs first, before base initialization and before any field is
            // filled, using the same edit flag and id the rest of the page reads.
            Service.VoucherExistWhenIn(PageParams.GetValue<bool>("edit"), PageParams.GetValue<int>("id"));

            base.Initialize();
            this.Form.txtNumber.Text = PageParams.GetValue<string>("number");
            this.Form.txtQty.Value = PageParams.GetValue<int>("qty");
            this.Form.txtExplain.Text = PageParams.GetValue<string>("explain");
            this.Form.ckbNotClose.IsChecked = PageParams.GetValue<int>("notClose") != 0;
            // The "do not close after saving" checkbox is shown only for a new template (id zero
            // or less); SaveData treats a hidden box as "always close".
            this.Form.ckbNotClose.IsVisible = AppUtils.ToInt32(PageParams["id"]) <= 0;
            // When the edit flag is false, the service supplies the voucher type value to
            // preselect.
            if (!PageParams.GetValue<bool>("edit"))
                SetVoucherTypeSelectIndex(Service.GetSelectedIndex(PageParams.GetValue<int>("id")));
        }
        /// <summary>
        /// Selects the first drop-down item whose value text equals itemValue; if none matches, the
        /// selection is left as it was.
        /// </summary>
        private void SetVoucherTypeSelectIndex(string itemValue)
        {
            for (int i = 0; i < this.Form.dpVoucherType.ItemCount; i++)
            {
                if (this.Form.dpVoucherType.Items[i].Value.ToString() == itemValue)
                {
                    this.Form.dpVoucherType.SelectedIndex = i;
                    return;
                }
            }
        }
        #region 事件
        internal void DobtnSaveClick(object sender, EventArgs e)
        {
            SaveData(false);
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveData(bool AAlwaysCloseForm)
        {
            // Validation runs before blank rows are removed, so the row numbers in its messages
            // match the grid as the user sees it; a false result saves nothing.
            bool lSucceed = SaveJudge();
            if (lSucceed)
            {
                // 删除没内容的行
                for (int i = this.Form.grid.RowCount - 1; i >= 0; i--)
                {
                    // Walks backwards so deleting row i does not shift rows still to be visited; a
                    // row whose data cannot be read is removed like a blank one.
                    IHashObject rd = null;
                    try
                    {
                        rd = this.Form.grid.GetRowData(i);
                    }
                    catch
                    { }
                    if (rd == null)
                    {
                        this.Form.grid.DeleteRow(i);
                    }
                    else if (string.IsNullOrEmpty(rd.GetValue<string>("summary", ""))
                            && string.IsNullOrEmpty(rd.GetValue<string>("ausercode"))
                            && string.IsNullOrEmpty(rd.GetValue<string>("afullname"))
                            && rd.GetValue<double>("debittotal", 0) == 0
                            && rd.GetValue<double>("lendtotal", 0) == 0)
                        this.Form.grid.DeleteRow(i);
                }
                // The save is asynchronous; the delegate gets the server's id, and notification,
                // clearing and closing all wait until the user dismisses the success message.
                Service.SaveData(this.Form.txtNumber.Text,
                        this.Form.txtExplain.Text,
                        AppUtils.ToInt32(this.Form.txtQty.Value),
                        AppUtils.ToInt32(this.Form.dpVoucherType.Value.ToString()),
                        PageParams.GetValue<int>("id"),
                        GetXML(),
                         delegate(int result)
                         {
                             MessageBox.Show("保存成功。", delegate()
                             {
                                 ReturnSelectedRecords(result);

                                 // 点保存时清空界面数据。

                                 if (PageParams.GetValue<bool>("edit"))
                                 {
                                     this.Form.txtNumber.Text = "";
                                     this.Form.dpVoucherType.SelectedIndex = 0;
                                     this.Form.txtQty.Value = 0;
                                     this.Form.txtExplain.Text = "";
                                     this.Form.grid.Clear();
                                 }

                                 // Clearing the flag before DoOk keeps DoFormClosing from asking
                                 // again about changes just saved.
                                 isChanged = false;
                                 // Closes when the caller forced it (a save from the close
                                 // prompt), when the checkbox is hidden because an existing id is
                                 // edited, or when it is unticked; only a new template with the
                                 // box ticked stays open.
                                 if (AAlwaysCloseForm || !this.Form.ckbNotClose.IsVisible || !this.Form.ckbNotClose.IsChecked)
                                     this.Form.DoOk();
                             });
                         }
                        );
            }
        }
        /// <summary>
        /// 处理单引号，双引号，小于号，及&转换为&apos; &quot; &lt; &amp;
        /// </summary>
        /// <param name="AStr"></param>
        /// <returns></returns>
        private string SpacialReplace(string AStr)
        {
            // Ampersand must be escaped first; if it ran later it would re-escape the ampersands
            // produced by the other replacements, e.g. "<" would become "&amp;lt;".
            AStr = AStr.Replace("&", "&amp;");//处理&应第一个处理
            AStr = AStr.Replace("<", "&lt;");
            AStr = AStr.Replace("'", "&apos;");
            AStr = AStr.Replace("\"", "&quot;");
            return AStr;
        }

        /// <summary>
        /// 把dataGridView内容传到服务器
        /// </summary>
        /// <returns></returns>
        private string GetXML()
        {
            // Builds a Root element with one self-closing Record per readable row. For example,
            // summary "A<B" with debit 100 becomes summary="A&lt;B" debittotal="100"
            // lendtotal="0".
            StringBuilder lStrBuider = new StringBuilder();
            lStrBuider.Append("<Root>");
            for (int i = 0; i < this.Form.grid.RecordCount; i++)
            {
                IHashObject rd = this.Form.grid.GetRowData(i);
                if (rd == null)
                    continue;
                lStrBuider.Append("<Record ");
                // Only the summary is escaped, and it is trimmed first, matching the trimmed
                // length SaveJudge limits to 60.
                lStrBuider.AppendFormat(" summary=\"{0}\"", SpacialReplace(rd.GetValue<string>("summary", "").Trim()), " ");
                lStrBuider.AppendFormat(" atypeid=\"{0}\"", rd.GetValue<string>("atypeid", ""), " ");
                lStrBuider.AppendFormat(" debittotal=\"{0}\"", rd.GetValue<double>("debittotal", 0), " ");
                lStrBuider.AppendFormat(" lendtotal=\"{0}\"", rd.GetValue<double>("lendtotal", 0), " ");
                lStrBuider.Append("/>");
            }
            lStrBuider.Append("</Root>");
            return lStrBuider.ToString();
        }
        /// <summary>
        /// 判断
        /// </summary>
        /// <returns></returns>
        private bool SaveJudge()
        {
            // Header checks come first; row problems are collected into one MessageComm so all of
            // them are shown together instead of one at a time.
            bool lResult = true;
            UIUtils.CheckError(this.Form.txtNumber.Text.Contains("&"), "编号不能含有特殊字符：&。");
            Service.ExistJudge(PageParams.GetValue<bool>("edit"), this.Form.txtNumber.Text, PageParams.GetValue<int>("id"));
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.dpVoucherType.Text), "凭证类型不能为空。");
            UIUtils.CheckError(this.Form.txtExplain.Text.Contains("&"), "说明不能含有特殊字符：&。");
            UIUtils.CheckError(AppUtils.ToInt32(this.Form.txtQty.Value) < 0, "附件张数不能为负数。");
            MessageComm lMessageComm = new MessageComm();
            for (int i = 0; i < this.Form.grid.RecordCount; i++)
            {
                IHashObject rd = this.Form.grid.GetRowData(i);
                if (rd == null)
                {
                    continue;
                }
                // Rows blank in every field are skipped, the same test SaveData uses to delete
                // them, so an empty trailing row raises no errors.
                if (string.IsNullOrEmpty(rd.GetValue<string>("summary", ""))
                   && string.IsNullOrEmpty(rd.GetValue<string>("ausercode"))
                   && string.IsNullOrEmpty(rd.GetValue<string>("afullname"))
                   && rd.GetValue<double>("debittotal", 0) == 0
                   && rd.GetValue<double>("lendtotal", 0) == 0)
                    continue;
                // Leading and trailing spaces do not count toward the 60-character limit.
                if (rd.GetValue<string>("summary", "").Trim().Length > 60)//摘要不能大于60位
                {
                    lMessageComm.AddMsg(string.Format("第{0}行摘要长度超过60个字符。", i + 1));
                    lResult = false;
                }
                if (string.IsNullOrEmpty(rd.GetValue<string>("ausercode"))
                  || string.IsNullOrEmpty(rd.GetValue<string>("afullname")))
                {
                    lMessageComm.AddMsg(string.Format("第{0}行科目不能为空。", i + 1));
                    lResult = false;
                }
                // A line may carry a debit or a credit amount but not both; two zeros pass this
                // check.
                if (rd.GetValue<double>("debittotal", 0) != 0 && rd.GetValue<double>("lendtotal", 0) != 0)
                {
                    lMessageComm.AddMsg(string.Format("第{0}行同时存在借方和贷方的金额。", i + 1));
                    lResult = false;
                }
                if (rd.GetValue<string>("summary", "").Contains("&"))
                {
                    lMessageComm.AddMsg(string.Format("第{0}行摘要不能含有特殊字符：&。", i + 1));
                    lResult = false;
                }
            }
            // One service call checks every row's subject, using the iRow values from GetAtypeXML
            // so results can be mapped back to grid rows.
            IList Lisi = Service.AtypeIsExist(GetAtypeXML());

            if (Lisi != null)
            {
                for (int i = 0; i < Lisi.Count; i++)
                {
                    HashObject ls = Lisi[i] as HashObject;
                    // Each entry gets the first matching reason: deleted, then split into
                    // sub-subjects (sonnum above 0), then no permission; irow is shown 1-based.
                    if (ls.GetValue<bool>("deleted", false))//判断科目是否已被删除
                        lMessageComm.AddMsg(string.Format("第{0}行科目{1}已被删除。", ls.GetValue<int>("irow") + 1, ls.GetValue<string>("fullname")));
                    else if (ls.GetValue<int>("sonnum", 0) > 0)////判断科目是否已被分类
                        lMessageComm.AddMsg(string.Format("第{0}行科目{1}已被分类。", ls.GetValue<int>("irow") + 1, ls.GetValue<string>("fullname")));
                    else if (ls.GetValue<int>("hasright", 0) == 0)//判断科目是否存在权限
                        lMessageComm.AddMsg(string.Format("第{0}行科目{1}没有权限。", ls.GetValue<int>("irow") + 1, ls.GetValue<string>("fullname")));
                    // Any entry the service returns fails validation, whichever message it
                    // produced.
                    lResult = false;
                }
            }
            // Messages are shown once, at the end, and only if at least one was collected.
            if (lMessageComm.HasMsg())
                lMessageComm.ShowErrorMsg();
            return lResult;
        }
        /// <summary>
        /// Builds a Root of Record elements carrying iRow and atypeid for each readable row; iRow
        /// is the zero-based grid index, so the third row gives iRow="2".
        /// </summary>
        private string GetAtypeXML()
        {
            StringBuilder lStrBuider = new StringBuilder();
            lStrBuider.Append("<Root>");
            for (int i = 0; i < this.Form.grid.RecordCount; i++)
            {
                IHashObject rd = this.Form.grid.GetRowData(i);
                if (rd == null)
                    continue;
                lStrBuider.Append("<Record ");
                lStrBuider.AppendFormat(" iRow=\"{0}\"", i, 0);
                lStrBuider.AppendFormat(" atypeid=\"{0}\"", rd.GetValue<string>("atypeid"), " ");
                lStrBuider.Append("/>");
            }
            lStrBuider.Append("</Root>");
            return lStrBuider.ToString();
        }

        private void ReturnSelectedRecords(int nOfterId)
        {
            if (OnSelected != null)
                OnSelected(nOfterId);
        }
        internal void DobtnDeleteClick(object sender, EventArgs e)
        {
            // Marks the page changed after removing the selected row, so closing will prompt.
            this.Form.grid.CMDeleteSelectRow();
            isChanged = true;
        }
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            this.Form.DoCancel();
        }
        #endregion

        /// <summary>
        /// 初始化科目供选择，过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnOtherSelectorInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn lSelector = sender as SelectorColumn;
            // The typed cell text becomes filterStr only if it was changed, so an untouched cell
            // opens the full subject list.
            lSelector.SelectorPageParams["filterStr"] = (e.Edit.IsTextChanged ? ((EditBase)e.Edit).Text : string.Empty);
            lSelector.SelectorPageParams["isFilter"] = true;
        }
        /// <summary>
        /// 初始化摘要供选择，过滤
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnSummarySelectorInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn lSelector = sender as SelectorColumn;
            // filterStr comes from the cell text only when DoSummaryColumnEnterPress set
            // EnterPress; opening the selector any other way starts unfiltered.
            if (lSelector.SelectorPageParams.ContainsKey("EnterPress") && AppUtils.ToBoolean(lSelector.SelectorPageParams["EnterPress"]))
                lSelector.SelectorPageParams["filterStr"] = ((EditBase)e.Edit).Text;
            else
            {
                lSelector.SelectorPageParams["filterStr"] = "";
            }
            lSelector.SelectorPageParams["isFilter"] = true;
            lSelector.SelectorPageParams["BaseMode"] = "JTC";
            lSelector.SelectorPageParams["cMode"] = "B";
            // Resetting the flag here makes one Enter press apply to one opening of the selector.
            lSelector.SelectorPageParams["EnterPress"] = false;
        }
        internal void OnParallelismChangeClick(Object sender, ColumnChangeEventArgs e)
        {
            IHashObject ldata = this.Form.grid.SelectedRowData;
            if (ldata == null)
                return;
            // If the subject code or the name is empty, all three subject fields are blanked so
            // the row never keeps a partial subject.
            if (string.IsNullOrEmpty(ldata.GetValue<string>("ausercode"))
                || string.IsNullOrEmpty(ldata.GetValue<string>("afullname")))
            {

                ldata["atypeid"] = "";
                ldata["ausercode"] = "";
                ldata["afullname"] = "";
                this.Form.grid.ModifySelectedRowData(ldata);
            }
            isChanged = true;
        }
        #region 打印报表

        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {

        }
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            // Master data is loaded into the report arguments, passed by reference, before the
            // report is allowed to run.
            PrintCommon.LoadPrintMasterData<BusinessReportInterceptorCheckReportEventArgs>(ref e);

            e.DoReport();
        }

        #endregion

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("账务处理/凭证模板", false);
        }
        #region Constructor
        public OftenVoucherEditAction(OftenVoucherEditForm form) : base(form) { }

        public OftenVoucherEditAction() { }
        #endregion
        protected override OftenVoucherEditForm CreateForm()
        {
            // The form layout comes from the gaml file at this path.
            return GamlReader.LoadForm<OftenVoucherEditForm>("FAManage/BusinessManage/OftenVoucherEdit.gaml");
        }
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Resets the flag once the form has loaded, so only edits made afterwards cause a
            // prompt on closing.
            isChanged = false;
        }
        internal void DoTitleDataChanged(object sender, EventArgs e)
        {
            isChanged = true;
        }

        internal void OnGridColumnChange(object sender, ColumnChangeEventArgs e)
        {
            isChanged = true;
        }
        internal void DoFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is cancelled while changes are pending. Answer 0 saves with AAlwaysCloseForm
            // true, so the form closes after a successful save. Any other answer clears the flag
            // and closes, and the cleared flag lets that second close pass this handler.
            if (isChanged)
            {
                e.Cancel = true;
                MessageBox.Ask("常用凭证数据已经改变，是否保存？", new string[] { "  是  ", "  否  " }, delegate(int result)
                {
                    if (result == 0)
                        SaveData(true);
                    else
                    {
                        isChanged = false;
                        this.Form.Close();
                    }
                });
            }

        }
        internal void DoSummaryColumnEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn lSelector = sender as SelectorColumn;
            // Tells OnSummarySelectorInit that the selector was opened with Enter; that handler
            // reads the flag and resets it.
            lSelector.SelectorPageParams["EnterPress"] = true;
        }
    }
}
