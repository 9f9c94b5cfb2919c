/*
 * Lets the user choose which account subjects are linked to one money-stream entry and direction,
 * while browsing the subject tree one level at a time. FSelAtypeList holds the chosen subject ids
 * and is the shared state. Ticking rows in MainGrid keeps it in step with gridSelect, and so does
 * the popup delete item. Each main-grid load and each save sends the list to the server as XML.
 * The form closes only when the save returns no messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;
using Carpa.Net;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using IndustryTradeClient.FAManage.Common;
using ClientCommonLibrary.Bills.Common;
using System.Windows.Controls;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 科目界面事件
    /// </summary>
    public class MoneyStreamEquivalentAtypeAction : PageAction<MoneyStreamEquivalentAtypeForm, MoneyStreamEquivalentAtypeServiceProxy>
    {
        #region 变量
        //资金流标识
        private int FMoneyId = 0;
        //资金方向
        private string FDirection = "";
        /// <summary>
        /// 父科目
        /// </summary>
        private string FParId = "00000";
        /// <summary>
        /// Column captions shown by default in MainGrid. SetDefaultShowColumn appends to this list,
        /// so it relies on being called once.
        /// </summary>
        protected List<string> defaultShowCaptions = new List<string>();

        //已发生过的关联科目
        private List<string> FSelAtypeList = new List<string>();
        #endregion

        public override void Initialize()
        {
            base.Initialize();
            // These two values are passed unchanged to every load and save call below.
            FMoneyId = PageParams.GetValue<int>("MoneyId");            
            FDirection = PageParams.GetValue<string>("Direction");
            // Browsing starts at the root "00000", so there is no upper level to go back to.
            Form.btnPrev.IsEnabled = false;

            SetDefaultShowColumn();

            Form.gridSelect.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(Grid_PopopMenuLoading);
            Form.gridSelect.PopopMenuLoaded += new EventHandler<XWGridPopopMenuEventArgs>(Grid_PopopMenuLoaded);

            // The order matters: LoadSelGridData fills FSelAtypeList, which FormatAtypeXml reads
            // when LoadMainGridData builds its request.
            LoadSelGridData();
            LoadMainGridData();
        }

        /// <summary>
        /// 加载用户选择的科目数据.
        /// </summary>
        private void LoadSelGridData()
        {
            IList list = Service.GetMoneyStreamSelData(FMoneyId, FDirection);
            Form.gridSelect.DataSource = list;

            // The list is cleared first so that a reload does not repeat ids already held.
            FSelAtypeList.Clear();
            foreach (HashObject row in list)
            {
                FSelAtypeList.Add(row.GetValue<string>("atypeid"));
            }
        }

        /// <summary>
        /// 加载科目数据.
        /// </summary>
        private void LoadMainGridData()
        {
            // FParId picks the tree level, and the current selection goes to the server as XML
            // alongside it.
            IList list = Service.GetMoneyStreamEquivalentAtype(FParId, FormatAtypeXml());
            Form.MainGrid.DataSource = list;
        }

        private void Grid_PopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem menuitem = new MenuItem();
            menuitem.Text = "删除一行";
            menuitem.Tag = TBillPopupItem.DeleteRow;
            // The handler removes the id from the list and deletes the grid row. It then unticks
            // the matching row in MainGrid only if that subject is on the level now shown. It
            // stops at the first match.
            menuitem.Click += (s1, e1) =>
            {
                string atypeId = Form.gridSelect.SelectedRowData.GetValue<string>("atypeid");
                FSelAtypeList.Remove(atypeId);
                Form.gridSelect.CMDeleteSelectRow();
                for (int i = 0; i < Form.MainGrid.RecordCount; i++)
                {
                    IHashObject row = Form.MainGrid.GetRowData(i);
                    if (row.GetValue<string>("atypeid").Equals(atypeId))
                    {
                        Form.MainGrid.SetRowSelected(i, false);
                        return;
                    }
                }
            };
            e.PopupMenu.Items.Add(menuitem);
        }

        private void Grid_PopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            foreach (MenuItem item in e.PopupMenu.Items)
            {
                // Only items tagged with a TBillPopupItem are considered; all other menu items
                // keep their state.
                if (item.Tag is TBillPopupItem)
                {
                    TBillPopupItem selTag = (TBillPopupItem)item.Tag;
                    switch (selTag)
                    {
                        case TBillPopupItem.DeleteRow:
                            // "Delete row" is enabled only while at least one subject is selected.
                            item.IsEnabled = FSelAtypeList.Count > 0;
                            break;
                    }
                }
            }
        }

        private void SetDefaultShowColumn()
        {
            defaultShowCaptions.Add("科目编号");
            defaultShowCaptions.Add("科目全名");
            ClientCommonLibrary.Common.CommonFunc.SetGridDefaultColumns(Form.MainGrid, defaultShowCaptions, new List<string>(), false);
        }
 
        internal void DobtnOkClick(object sender, EventArgs e)
        {
            // The form closes only when the callback gets true, which happens after the success
            // message is dismissed.
            SaveData(new AfterMessageProcess(result => {
                if (result)
                {
                    Form.DoOk();
                }
            }));
        }

        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// Builds one Record per selected id. For example, ids a and b give &lt;Root&gt;&lt;Record
        /// AtypeId="a" /&gt;&lt;Record AtypeId="b" /&gt;&lt;/Root&gt;, and an empty list gives
        /// &lt;Root&gt;&lt;/Root&gt;.
        /// </summary>
        string FormatAtypeXml()
        {
            StringBuilder xml = new StringBuilder();
            xml.Append("<Root>");
            for (int i = 0; i < FSelAtypeList.Count; i++)
            {
                xml.Append("<Record ");
                xml.Append(string.Format("AtypeId=\"{0}\"{1}", FSelAtypeList[i], " "));
                xml.Append("/>");
            }
            xml.Append("</Root>");
            return xml.ToString();
        }

        private void SaveData(AfterMessageProcess AfterSaveData)
        {
            string xml = FormatAtypeXml();
            // The returned rows are messages, and an empty list means the save succeeded.
            IList list = Service.SaveMoneyStreamEquivalentAtype(FMoneyId, FDirection, xml);
            if (list.Count == 0)
            {
                Galbenia.Windows.Common.MessageBox.Show("数据保存成功。", delegate()
                {
                    if (AfterSaveData != null) AfterSaveData(true);
                });
                return; 
            }
            // Each returned row's "msg" is shown. After the user settles the dialog, the callback
            // gets false, so the form stays open.
            CommonClient.Message.MessageComm msgHandle = new CommonClient.Message.MessageComm();
            foreach (HashObject row in list)
            {
               msgHandle.AddMsg(row.GetValue<string>("msg"));
            }
            msgHandle.OnSettled += delegate(TMessageResult ee)
            {

                if (AfterSaveData != null) AfterSaveData(false);
 
            };
            msgHandle.ShowMsg();

 
        }

        internal void DoSelectChange(object sender, ColumnChangeEventArgs e)
        {
            if (Form.MainGrid.SelectedRowData == null) return;
            IHashObject selRow = Form.MainGrid.SelectedRowData;
            // A missing "checked" value counts as unticked, and a missing "atypeid" as an empty
            // string.
            bool selChecked = selRow.GetValue<bool>("checked", false);
            string atypeId = selRow.GetValue<string>("atypeid", string.Empty);
            if (selChecked)
            {
                // The Contains check stops a subject that is ticked again, for example after
                // returning to its level, from being added twice.
                if (!FSelAtypeList.Contains(atypeId))
                {
                    FSelAtypeList.Add(atypeId);

                    HashObject newRow = new HashObject();
                    newRow["usercode"] = selRow.GetValue<string>("usercode");
                    newRow["fullname"] = selRow.GetValue<string>("fullname");
                    newRow["atypeid"] = atypeId;
                    Form.gridSelect.AppendRowData(newRow);
                }
            }
            else
            {
                // Unticking removes the id and then deletes only the first gridSelect row with
                // that id.
                FSelAtypeList.Remove(atypeId);
                for (int i = 0; i < Form.gridSelect.RowCount; i++)
                {
                    IHashObject row = Form.gridSelect.CMGetRowData(i);
                    if (row.GetValue<string>("atypeid").Equals(atypeId))
                    {
                        Form.gridSelect.DeleteRow(i);
                        break;
                    }
                }
            }
        }

        internal void DoGetRowNo(object sender, DataGridGetRowNoEventArgs e)
        {
            // A row with children (sonnum > 0) gets a star after its row number, so "3" becomes
            // "3*".
            if (e.RowData != null && ((IHashObject)e.RowData).GetValue<int>("sonnum") > 0)
                e.RowNo = string.Format("{0}*", e.RowNo);
        }

        /// <summary>
        /// 双击，进入子科目.
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            IHashObject selData = Form.MainGrid.SelectedRowData;
            if (selData == null) return;
            // Only rows that have children and a non-empty id can be opened as a new level.
            if (selData.GetValue<int>("sonnum") <= 0) return;
            if (string.IsNullOrEmpty(selData.GetValue<string>("atypeid"))) return;
            FParId=selData.GetValue<string>("atypeid");
            Form.btnPrev.IsEnabled = FParId != "00000";
            LoadMainGridData();
        }
        /// <summary>
        /// 点击上一级按钮.
        /// </summary>
        internal void DobtnPrevClick(object sender, EventArgs e)
        {
            doPrevClick();
        }

        private void doPrevClick()
        {
            // Parent ids grow in 5-character steps. For example, "0000100002" goes back to
            // "00001", and any 5-character id goes back to the root "00000".
            if (FParId.Length == 5)
                FParId = "00000";
            else
                FParId = FParId.Substring(0, FParId.Length - 5);
            Form.btnPrev.IsEnabled = FParId != "00000";
            LoadMainGridData();
        }

        #region 快捷键处理
        /// <summary>
        /// 上个科目.Backspace
        /// </summary>
        internal void doKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Backspace acts only while the "up" button is enabled, which means not at the root.
            if ((e.Key == System.Windows.Input.Key.Back) && Form.btnPrev.IsEnabled)
                doPrevClick();
        }

        #endregion

        public MoneyStreamEquivalentAtypeAction(MoneyStreamEquivalentAtypeForm form)
            : base(form)
        {
        }

        public MoneyStreamEquivalentAtypeAction()
        {
        }

		protected override MoneyStreamEquivalentAtypeForm CreateForm()
		{
			return GamlReader.LoadForm<MoneyStreamEquivalentAtypeForm>("FAManage/BusinessManage/MoneyStreamEquivalentAtype.gaml");
		}
    }
}
