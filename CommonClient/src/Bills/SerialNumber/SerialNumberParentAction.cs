/*
 * Runs an abstract serial-number entry page for a bill: it binds to the form's "grid" control,
 * lets the user insert, delete and clear rows, checks each serial number and memo, and hands the
 * list back to the caller. Initialize finds the grid, reads the "Guid" page parameter and hooks
 * the keyboard. Shift+O or the OK button runs SameJudge, which records the count of non-blank rows
 * in rowCount, and then compares that count with the "txtQty" field. If the user goes on, DealData
 * turns the grid rows into serialList, runs the DealSN or DealConnector hook and then DealRecords
 * to fill retRecords; ReturnSelectedRecords finishes the form and passes retRecords and
 * modifyState to OnSelected. Subclasses change the outcome through the virtual hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using CommonClient.Message;
using CommonServer.Bills.SerialNumber.Proxy;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using MessageBox = Galbenia.Windows.Common.MessageBox;
using MessageBoxResult = Galbenia.Windows.Common.MessageBoxResult;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary;

namespace CommonClient.Bills.SerialNumber
{
    /// <summary>
    /// 序列号父窗体（包括库存接口序列号，销售订单序列号等）
    /// </summary>
    public abstract class SerialNumberParentAction<TForm, TService> : PageAction<TForm, TService>
        where TForm : Form
        where TService : SerialNumberParentServiceProxy
    {
        #region 声明和定义

        /// <summary>
        /// Null until Initialize runs; nearly every member below uses it without a null check, so
        /// Initialize must run first.
        /// </summary>
        private CMXWGrid grid;
        /// <summary>
        /// Written only by SameJudge and read by DoBtnOKClick, so the quantity comparison is only
        /// valid after SameJudge has run in the same click.
        /// </summary>
        private int rowCount;

        public delegate void SelectedEventHandler(List<TBillSerialNo> records, TBillModifyState AModifyState);
        /// <summary>
        /// Caller's callback; ReturnSelectedRecords invokes it with retRecords and modifyState
        /// after Form.DoOk, and does nothing if it is unset.
        /// </summary>
        public SelectedEventHandler OnSelected;
        /// <summary>
        /// Result of DealRecords; stays null until DealData has run.
        /// </summary>
        public List<TBillSerialNo> retRecords;
        protected List<TBillSerialNo> serialList; //用来接收界面传回得序列号列表信息
        protected TBillModifyState modifyState;
        /// <summary>
        /// When true, DealData runs DealSN after building serialList; otherwise it runs
        /// DealConnector.
        /// </summary>
        protected bool RuleChecked = false; //序列号规则检验

        /// <summary>
        /// 字段名
        /// </summary>
        protected string FSerialNumber = "SN"; //序列号
        /// <summary>
        /// Each grid row is a hash object keyed by these strings, so they must match the grid's
        /// column data fields.
        /// </summary>
        protected string FMemo = "Comment"; //备注
        /// <summary>
        /// In this class only LoadGridData writes this key, setting "0" on every loaded row.
        /// </summary>
        protected string FCanEdit = "canedit"; //是否可编辑
        protected string FGuid = "Guid"; //Guid

        //保存从父窗体传来的Guid
        protected String AGuid = "";
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public SerialNumberParentAction()
        {
        }
        #endregion

        #region  页面钩子函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public SerialNumberParentAction(TForm form) : base(form)
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The cast converts the control returned by FindControl into the
            // grid type. It throws if the "grid" control is of another type.
            grid = (CMXWGrid)Form.FindControl("grid");
            // Kept as the parent form's Guid for subclasses; nothing in this class reads it again.
            AGuid = PageParams.GetValue<string>("Guid");
            // Bound to KeyUp, so the Enter handling in DoKeyDown runs when the key is released.
            grid.KeyUp += DoKeyDown;
            Form.KeyDown += Form_KeyDown;
        }

        void Form_KeyDown(object sender, KeyEventArgs e)
        {
            ModifierKeys ShiftCtrl = Keyboard.Modifiers;
            // Modifiers must equal exactly Shift, so Ctrl+Shift+O does not match; a source that is
            // a TextBox is excluded so typing a capital O there is not taken as OK.
            if ((e.Key == Key.O) && (ShiftCtrl == ModifierKeys.Shift) && !(e.OriginalSource is TextBox))
            {
                grid.Focus();
                DoBtnOKClick(null, null);
            }
            else
                if (e.Key == Key.Escape)
            {
                // Escape closes without DoOk or OnSelected, so edits are not returned to the
                // caller.
                Form.Close();
            }
        }

        /// <summary>
        /// 设置主显示Grid右键
        /// </summary>
        protected void SetGridPropMenu()
        {
            if (grid != null)
                grid.PopopMenuLoading += DoMainGridPopopMenuLoading;
        }

        /// <summary>
        /// Grid右键事件
        /// </summary>
        internal void DoContextMenu(object sender, DataGridContextMenuEventArgs e)
        {
            // Records which grid opened the menu; the insert and delete handlers look the grid up
            // by this name, so this must run before they do.
            Form.ActiveControl = (sender as DataGrid).Name;
        }

        /// <summary>
        /// 创建右键菜单
        /// </summary>
        protected void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem menuItem = new MenuItem();
            menuItem = new MenuItem();
            menuItem.Text = "前插一行";
            menuItem.Tag = 1;
            menuItem.BeginGroup = true;
            menuItem.Click += DoAddOneRowUp;
            // All three items are disabled together when the grid is read-only; the Tag values 1,
            // 2 and 3 tell the items apart.
            menuItem.IsEnabled = !grid.IsReadOnly;
            e.PopupMenu.Items.Add(menuItem);
            menuItem = new MenuItem();
            menuItem.Text = "后插一行";
            menuItem.Tag = 2;
            menuItem.Click += DoAddOneRowDown;
            menuItem.IsEnabled = !grid.IsReadOnly;
            e.PopupMenu.Items.Add(menuItem);
            menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            menuItem.Tag = 3;
            menuItem.Click += DoDeleteOneRow;
            menuItem.IsEnabled = !grid.IsReadOnly;
            e.PopupMenu.Items.Add(menuItem);
        }

        /// <summary>
        /// 前插一行
        /// </summary>
        internal void DoAddOneRowUp(object sender, EventArgs e)
        {
            // Acts on the grid named by Form.ActiveControl, which DoContextMenu sets, not
            // necessarily on the grid field.
            CMXWGrid tempgrid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
            tempgrid.CMAddOneRowUp();
            // Any row change marks the bill as in process; this state is what OnSelected later
            // receives.
            modifyState = TBillModifyState.InProcess;
        }

        /// <summary>
        /// 后插一行
        /// </summary>
        internal void DoAddOneRowDown(object sender, EventArgs e)
        {
            CMXWGrid tempgrid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
            tempgrid.CMAddOneRowDown();
            modifyState = TBillModifyState.InProcess;

        }

        /// <summary>
        /// 删除一行
        /// </summary>
        internal void DoDeleteOneRow(object sender, EventArgs e)
        {
            CMXWGrid tempgrid = Form.GetControl<CMXWGrid>(Form.ActiveControl);
            tempgrid.CMDeleteSelectRow();
            modifyState = TBillModifyState.InProcess;
        }

        //序列号修改,序列号置空删除
        internal void DoSNChange(object sender, ColumnChangeEventArgs e)
        {

            IHashObject ho = grid.SelectedRowData;
            if (ho != null)
            {
                // Only an exactly empty string removes the row; a null value or a value of spaces
                // such as "  " leaves it in place.
                if (ho.GetValue<string>(FSerialNumber) == "")
                {
                    grid.CMDeleteSelectRow();
                }
            }
        }

        //处理数据
        protected virtual bool DealData()
        {
            // Rebuilt on every call, so rows deleted since the last call do not carry over.
            serialList = new List<TBillSerialNo>();
            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                if (IsCurrRowEmpty(i))
                {
                    continue;
                }
                TBillSerialNo TBillSerialNo = new TBillSerialNo();
                // On the OK path SameJudge has already rejected rows that have a memo but no
                // serial number, so the serial read here is expected to be non-null.
                TBillSerialNo.SerialNo = grid.CMGetRowData(i).GetValue<string>(FSerialNumber).ToString().Trim();
                // A missing memo is stored as "", and both fields are trimmed.
                TBillSerialNo.Comment = grid.CMGetRowData(i).GetValue<string>(FMemo) == null ? "" : grid.CMGetRowData(i).GetValue<string>(FMemo).ToString().Trim();
                serialList.Add(TBillSerialNo);
            }
            //接受处理序列号规则成功的序列号
            if (RuleChecked)
                DealSN();
            else
                DealConnector();
            // The hooks run in a fixed order: DealSN or DealConnector may change serialList first,
            // then DealRecords turns it into retRecords; by default DealRecords returns the same
            // list unchanged.
            retRecords = DealRecords(serialList);
            return true;
        }
        protected virtual List<TBillSerialNo> DealRecords(List<TBillSerialNo> list)
        {
            return list;
        }
        protected virtual void DealSN() { }
        protected virtual void DealConnector() { }

        ///差异数量检查
        protected virtual bool DiffJudge(MessageComm messageComm)
        {
            // By default any difference in quantity is accepted.
            return true;
        }

        /// <summary>
        /// 装载grid数据
        /// </summary>
        protected void LoadGridData(List<TBillSerialNo> list)
        {
            // Replaces the grid contents; each loaded row carries its Guid and the canedit value
            // "0".
            grid.Clear();
            IList gridList = new List<HashObject>();
            for (int i = 0; i <= list.Count - 1; i++)
            {
                HashObject gridHo = new HashObject();
                gridHo[FSerialNumber] = list[i].SerialNo;
                gridHo[FMemo] = list[i].Comment;
                gridHo[FGuid] = list[i].Guid;
                gridHo[FCanEdit] = "0";
                gridList.Add(gridHo);
            }
            grid.Refresh(gridList);
        }
        #endregion

        #region  钩子函数

        /// <summary>
        /// 加载，初始化
        /// </summary>
        internal void OnLoaded(object sender, EventArgs e)
        {
            // Starts from the caller's "ModifyState" page parameter; later edits overwrite it with
            // InProcess.
            modifyState = PageParams.GetValue<TBillModifyState>("ModifyState");
        }

        /// <summary>
        /// 数据发生改变
        /// </summary>
        internal void DoChange(object sender, EventArgs e)
        {
            modifyState = TBillModifyState.InProcess;
        }

        /// <summary>
        /// 清除空白行
        /// </summary>
        /// <returns></returns>
        private int ClearEmptyRow()
        {
            // Deletes nothing; it returns the number of rows that have a serial number or a memo.
            // Example: 5 rows, 2 of them with both fields blank or no row data, returns 3.
            int curcount = grid.RowCount;
            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                if (grid.CMGetRowData(i) == null)
                {
                    curcount--;
                    continue;
                }
                string bclass = grid.CMGetRowData(i).GetValue<string>(FSerialNumber) == null ? "" : grid.CMGetRowData(i).GetValue<string>(FSerialNumber).ToString();
                string sn = grid.CMGetRowData(i).GetValue<string>(FMemo) == null ? "" : grid.CMGetRowData(i).GetValue<string>(FMemo).ToString();
                if (bclass == "" && sn == "")
                {
                    curcount--;
                }
            }
            return curcount;
        }

        /// <summary>
        /// 当前行是否为空
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private bool IsCurrRowEmpty(int i)
        {
            bool ret = false;
            // A row with no data counts as empty, like a row whose serial number and memo are both
            // null or "".
            if (grid.CMGetRowData(i) == null)
            {
                ret = true;
                return ret;
            }
            string bclass = grid.CMGetRowData(i).GetValue<string>(FSerialNumber) == null ? "" : grid.CMGetRowData(i).GetValue<string>(FSerialNumber).ToString();
            string sn = grid.CMGetRowData(i).GetValue<string>(FMemo) == null ? "" : grid.CMGetRowData(i).GetValue<string>(FMemo).ToString();
            if (bclass == "" && sn == "")
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// 序列号是否为空
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private bool SerialEmpty(int i)
        {
            // Null and "" both count as empty; a value of spaces does not.
            if (grid.CMGetRowData(i).GetValue<string>(FSerialNumber) == null || grid.CMGetRowData(i).GetValue<string>(FSerialNumber).ToString() == "")
                return true;
            return false;
        }

        /// <summary>
        /// 序列号重复性和合法性检查
        /// </summary>
        /// <returns></returns>
        private bool SameJudge()
        {
            bool ret = true;
            // This count is the rowCount that DoBtnOKClick compares with the bill quantity.
            rowCount = ClearEmptyRow();
            MessageComm messageComm = new MessageComm();
            int count = grid.RowCount;
            Dictionary<String, int> checkedSn = new Dictionary<String, int>();
            for (int i = 0; i <= count - 1; i++)
            {
                //如果此行为空，就不检查它了
                if (IsCurrRowEmpty(i))
                {
                    continue;
                }
                IHashObject ho = grid.GetRowData(i);
                string curSn = ho.GetValue<string>(FSerialNumber) == null ? "" : ho.GetValue<string>(FSerialNumber).ToString();
                // Lowercased before the checks, so "AB1" and "ab1" are reported as duplicates.
                curSn = curSn.ToLower();
                // A row with a memo but no serial number is an error, because blank rows were
                // already skipped above.
                if (string.IsNullOrEmpty(curSn))
                {
                    messageComm.AddMsg(string.Format("第{0}行序列号为空。", i + 1));
                    ret = false;
                }
                string curSnComment = ho.GetValue<string>(FMemo) == null ? "" : ho.GetValue<string>(FMemo).ToString();
                // Length limits are 100 characters for the serial number and 255 for the memo.
                if (curSn.Length > 100)
                {
                    messageComm.AddMsg(string.Format("第{0}行序列号长度超过100。", i + 1));
                    ret = false;
                }
                if (curSnComment.Length > 255)
                {
                    messageComm.AddMsg(string.Format("第{0}行备注长度超过255。", i + 1));
                    ret = false;
                }
                if (curSn.Contains("\""))
                {
                    messageComm.AddMsg(string.Format("第{0}行序列号不能含有特殊字符：\"", i + 1));
                    ret = false;
                }
                if (curSn.Contains("&"))
                {
                    messageComm.AddMsg(string.Format("第{0}行序列号不能含有特殊字符：&", i + 1));
                    ret = false;
                }
                if (curSn.Contains("'"))
                {
                    messageComm.AddMsg(string.Format("第{0}行序列号不能含有特殊字符：'", i + 1));
                    ret = false;
                }
                if (curSnComment.Contains("\""))
                {
                    messageComm.AddMsg(string.Format("第{0}行备注不能含有特殊字符：\"", i + 1));
                    ret = false;
                }
                if (curSnComment.Contains("&"))
                {
                    messageComm.AddMsg(string.Format("第{0}行备注不能含有特殊字符：&", i + 1));
                    ret = false;
                }
                if (curSnComment.Contains("'"))
                {
                    messageComm.AddMsg(string.Format("第{0}行备注不能含有特殊字符：'", i + 1));
                    ret = false;
                }
                // An empty serial number has already been reported, so it is kept out of the
                // duplicate map.
                if (string.IsNullOrEmpty(curSn))
                    continue;
                // The map holds the first 1-based row of each serial number. Example: rows 2 and 5
                // both "abc" give the message that rows 2 and 5 repeat.
                if (checkedSn.ContainsKey(curSn))
                {
                    if (checkedSn[curSn] != i + 1)
                    {
                        messageComm.AddMsg(string.Format("第{0}行和第{1}行序列号重复。", checkedSn[curSn], i + 1));
                        ret = false;
                    }
                }
                else
                    checkedSn.Add(curSn, i + 1);
            }
            // Every row is checked first and all messages are shown together at the end, so the
            // user sees every problem at once.
            if (messageComm.HasMsg())
                messageComm.ShowErrorMsg();
            return ret;
        }

        protected void SameOpenJudge()
        {
            // Blocks the page until a stock item id is present; only an empty string triggers the
            // message.
            UIUtils.CheckError(PageParams.GetValue<string>("PtypeId") == "", "请先录入存货。");
        }

        /// <summary>
        /// 获得grid中序列号的XML
        /// </summary>
        /// <returns>序列号XML字符串</returns>
        public string GetXML()
        {
            // Produces <Root> with one <Record iRow="n" SN="..."/> for each kept row; n is the
            // 1-based grid index, so skipped rows leave gaps in the numbering.
            StringBuilder sb = new StringBuilder();
            sb.Append("<Root>");
            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                IHashObject ho = grid.CMGetRowData(i);
                if (ho == null)
                    continue;
                string sn = ho.GetValue<string>(FSerialNumber);
                if (string.IsNullOrEmpty(sn))
                    continue;
                // Rows whose serial number contains a quote, an ampersand or an apostrophe are
                // left out completely, so in practice SpacialReplace mainly escapes "<". Example:
                // row 3 "ab<1" gives iRow="3" SN="ab&lt;1".
                if (sn.Contains("'") || sn.Contains("&") || sn.Contains("\""))
                    continue;
                // CanModefySN lets a subclass drop more serial numbers; by default all are kept.
                if (sn != "" && CanModefySN(sn))
                {
                    sb.Append("<Record ");
                    sb.AppendFormat(" iRow=\"{0}\"", i + 1, 0);
                    // The value is trimmed after escaping; the extra format argument is ignored.
                    sb.AppendFormat(" SN=\"{0}\"", SpacialReplace(sn).Trim(), " ");
                    sb.Append("/>");
                }
            }
            sb.Append("</Root>");
            return sb.ToString();
        }

        protected virtual bool CanModefySN(string sn)
        {
            return true;
        }

        //特殊字符替换
        protected String SpacialReplace(String AStr)
        {
            // The ampersand must be replaced first; otherwise the ampersands added by the later
            // replacements would be escaped again, e.g. "<" would become "&amp;lt;".
            AStr = AStr.Replace("&", "&amp;");
            // ">" is left as is, which XML allows inside attribute values.
            AStr = AStr.Replace("<", "&lt;");
            AStr = AStr.Replace(@"'", "&apos;");
            AStr = AStr.Replace("\"", "&quot;");
            return AStr;

        }

        /// <summary>
        /// 确定
        /// </summary>
        internal virtual void DoBtnOKClick(object sender, EventArgs e)
        {
            //序列号唯一性检测，不通过就阻止
            bool ret = SameJudge();
            if (!ret)
            {
                return;
            }
            // The quantity text is parsed as a double and made absolute, so a bill quantity of -3
            // matches 3 filled rows.
            TextEdit qty = (TextEdit)Form.FindControl("txtQty");
            //检查序列号数量与表头的数量
            ret = rowCount == AppUtils.ToInt32(Math.Abs(Convert.ToDouble(qty.Text)));
            if (!ret)
            {
                // Choice 0 (是) continues and returns the records; the other choice does nothing
                // and leaves the page open.
                MessageBox.Ask("序列号数量与单据基本数量不一致，是否继续？",new[]{" 是 "," 否 "},(result)=>{
                    if(result ==0)
                    {
                        if(AddSelectRecords())
                            ReturnSelectedRecords();
                    }
           
                });
            }
            else

                if (AddSelectRecords())
                {
                    ReturnSelectedRecords();
                }
        }

        protected virtual bool AddSelectRecords()
        {
            // DealData's result is ignored, so the default always allows the return.
            DealData();
            return true;
        }

        protected void ReturnSelectedRecords()
        {
            // The form is finished first, so OnSelected runs after the page has been accepted.
            Form.DoOk();
            if (OnSelected != null)
            {
                OnSelected(retRecords, modifyState);
            }
        }
        /// <summary>
        /// 清除
        /// </summary>
        internal void DoBtnClearClick(object sender, EventArgs e)
        {
            grid.Clear();
            // Gives the grid a fresh empty data source after clearing it, and marks the bill as
            // modified.
            grid.DataSource = new HashObjectList();
            modifyState = TBillModifyState.InProcess;
        }

        internal void DoKeyDown(object sender, EventArgs e)
        {
            // Enter appends a row only on an editable grid, in the memo column, and only when the
            // selected row is the last one.
            if (!grid.IsReadOnly && (e as KeyEventArgs).Key == Key.Enter && grid.FocusedColumn.DataField == FMemo)
            {
                if (grid.RowCount == (grid.SelectedRowIndex + 1))
                {
                    grid.CMAddOneRowDown();
                    grid.SelectedRowIndex = grid.SelectedRowIndex - 1;
                    grid.FocusSelectedRowColumn(FMemo);
                    modifyState = TBillModifyState.InProcess;
                }
            }
        }
    }
        #endregion
}
