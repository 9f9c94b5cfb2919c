/*
 * Drives a query form that keeps a tree of saved "account books" (stored filter setups) under one
 * root node, loaded from and written back through the service proxy keyed by ModuleName.
 * Initialize finds the tree, fills it under the root and wires selection and rendering events;
 * FormLoaded then selects the last-used book. Selecting a node rebinds the form's conditions
 * through overridable hooks that derived actions fill in. Insert, save and delete send one record
 * with a mode letter to OperatMyAccountBook and change the tree in its callback. OK saves the form
 * data, adds query conditions, records the last-used book and closes the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using IndustryTradeClient.FAManage.Report;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeClient.FAManage.Common
{
    public abstract class AccountQueryBaseAction<TForm, TService> : FAManageAction<TForm, TService>
        where TForm : Form
        where TService : AccountQueryBaseServiceProxy
    {
        /// <summary>
        /// Chunk size used by SetXTypeConditions when a long value list is spread over several
        /// numbered condition keys.
        /// </summary>
        protected const int MaxLength = 4000;

        public const string RootName = "我的账簿";
        /// <summary>
        /// Backing flag for IsSummary; also sent as prm_Summary ("1"/"0") with every account-book
        /// operation.
        /// </summary>
        private bool isSummary;
        private TreeNode rootNode;
        protected TreeView accountBook;
        /// <summary>
        /// Node to select on load: the first loaded book unless a later one is flagged as last
        /// used.
        /// </summary>
        private TreeNode lastUseNode;

        /// <summary>
        /// false:非摘要
        /// true:摘要
        /// </summary>
        protected bool IsSummary
        {
            get { return isSummary; }
            // Renames the root node so the tree shows which kind of book list is active; the root
            // must already exist, which both constructors ensure.
            set
            {
                this.isSummary = value;
                this.rootNode.Text = this.isSummary ? "我的摘要" : RootName;
            }
        }

        protected string ModuleName { get; set; }//MyAccountBook的module类型

        protected string RootText { get; set; }//账簿的名称
        /// <summary>
        /// Keys read from each list item by BuildCommatext; derived actions may change them to
        /// match their list data.
        /// </summary>
        protected string ListTextField = "text";
        protected string ListValueField = "value";

        public AccountQueryBaseAction()
        {
            isSummary = false;
            RootText = RootName;
            this.rootNode = new TreeNode { Text = RootText };
        }

        public AccountQueryBaseAction(TForm form)
            : base(form)
        {
            isSummary = false;
            RootText = RootName;
            rootNode = new TreeNode { Text = RootText };
        }

        public override void Initialize()
        {
            base.Initialize();

            // The root node created in the constructor is reused, so its children are cleared and
            // reloaded here.
            accountBook = Form.FindControl<TreeView>("accountBook");
            if (accountBook != null)
            {
                accountBook.ChildNodes.Clear();
                accountBook.ChildNodes.Add(rootNode);
                LoadAccountBook(rootNode);
            }

            // Every selection change repaints all icons so only the newly selected node has the
            // highlighted image, then rebinds the form from that node.
            accountBook.SelectionChanged += delegate
            {
                RefreshTreeNodeIcon(accountBook, accountBook.ChildNodes);
                BindAccountBookConditions();
            };

            accountBook.TreeNodeRendering += delegate(object sender, TreeNodeRenderingEventArgs e)
            {
                RefreshTreeNodeIcon(accountBook, accountBook.ChildNodes);
            };

            Form.Loaded += FormLoaded;
        }

        void LoadAccountBook(TreeNode rootNode)
        {
            rootNode.ChildNodes.Clear();
            IList accountbook = GetAccountBook();
            foreach (IHashObject item in accountbook)
            {
                var acc = new TreeNode
                {
                    Text = item.GetValue<string>("bookname", string.Empty),
                    Data = item,
                };
                // The first item always becomes the candidate; any later item with lastuses "1"
                // replaces it, so the last flagged item wins.
                if (lastUseNode == null || item.GetValue<string>("lastuses", "0") == "1")
                    lastUseNode = acc;

                rootNode.ChildNodes.Add(acc);
            }
        }

        void FormLoaded(object sender, EventArgs e)
        {
            rootNode.IsExpanded = true;
            SelectedFirstNode();

            // With no books, the root is selected and the icon refresh and condition binding are
            // called directly here.
            if (!(rootNode.ChildNodes.Count > 0))
            {
                RefreshTreeNodeIcon(accountBook, accountBook.ChildNodes);
                BindAccountBookConditions();
            }
        }

        private void SelectedFirstNode()
        {
            if (rootNode.ChildNodes.Count > 0)
                accountBook.SelectedNode = (lastUseNode != null)
                                               ? lastUseNode
                                               : rootNode.ChildNodes[0];
            else
                accountBook.SelectedNode = rootNode;
        }

        /// <summary>
        /// Walks the whole subtree depth-first so every node's icon reflects the current selection.
        /// </summary>
        protected void RefreshTreeNodeIcon(TreeView treeView, TreeNodeCollection nodeList)
        {
            foreach (TreeNode node in nodeList)
            {
                SetTreeNodeIcon(treeView, node);
                if (node.ChildNodes.Count > 0)
                    RefreshTreeNodeIcon(treeView, node.ChildNodes);
            }
        }

        protected void SetTreeNodeIcon(TreeView treeView, TreeNode node)
        {
            if (node == null)
                return;

            // The selected node gets atype2.png and all others atype1.png; with no selection every
            // node gets atype1.png.
            if (treeView.SelectedNode != null)
            {
                if (node == treeView.SelectedNode)
                    node.Icon = string.Format("{0}Images/atype2.png", "/ClientCommonLibrary;component/");
                else
                    node.Icon = string.Format("{0}Images/atype1.png", "/ClientCommonLibrary;component/");
            }
            else
                node.Icon = string.Format("{0}Images/atype1.png", "/ClientCommonLibrary;component/");
        }


        /// <summary>
        /// Finds a matching record in atypeData: by typeid when locateById, otherwise by code or
        /// name text.
        /// </summary>
        protected bool GetOneAtypeRec(bool locateById, string idOrCodeName, IList atypeData)
        {
            if (atypeData.Count == 0)
                return false;

            if (locateById)
                return Locate(atypeData, new string[] { "typeid" }, new object[] { idOrCodeName });
            else
            {
                // Only the text before the first space is matched, e.g. "001 Cash" becomes "001";
                // it is then tried as usercode, then fullname, then namepy (namepy only when
                // non-empty).
                int pos = idOrCodeName.IndexOf(" ");
                if (pos >= 0)
                    idOrCodeName = idOrCodeName.Substring(0, pos);
                if (!Locate(atypeData, new string[] { "usercode" }, new object[] { idOrCodeName }))
                    if (!Locate(atypeData, new string[] { "fullname" }, new object[] { idOrCodeName }))
                        if (!string.IsNullOrEmpty(idOrCodeName) && !Locate(atypeData, new string[] { "namepy" }, new object[] { idOrCodeName }))
                            return false;

                return true;
            }

        }

        /// <summary>
        /// Returns true at the first record where every key's string value equals the matching
        /// value's ToString(); false when none match or data is empty.
        /// </summary>
        protected bool Locate(IList data, string[] keys, object[] values)
        {
            // Keys and values are paired by index, so a length mismatch is reported before any
            // record is read.
            UIUtils.CheckError(keys.Length != values.Length, "参数错误: keys与values的个数不相等。");
            bool yestrue;
            foreach (IHashObject rec in data)
            {
                yestrue = true;
                for (int i = 0; i < keys.Length; i++)
                {
                    yestrue &= rec.GetValue<string>(keys[i], string.Empty).Equals(values[i].ToString());
                }

                if (yestrue)
                    return yestrue;
            }

            return false;
        }

        IList GetAccountBook()
        {
            return Service.GetAllAccountBook(ModuleName);
        }

        /// <summary>
        /// Mode "I" adds a book: the record carries the form's conditions, ModuleName under
        /// "bookname" and the user's book name under "ls_BookName"; the node is added only in the
        /// service callback.
        /// </summary>
        private void InsertAccountBook(string bookName)
        {
            var data = new HashObject();

            GetAccountBookConditions(data);
            data["as_mode"] = "I";
            data["bookname"] = ModuleName;
            data["ls_BookName"] = bookName;
            data["prm_Summary"] = isSummary ? "1" : "0";

            Service.OperatMyAccountBook(data, delegate
            {
                this.accountBook.AppendChild(new TreeNode { Text = bookName, Data = data }, this.rootNode);
            });
        }

        private void UpdateAccountBook(string bookName)
        {
            // Works on a clone so the selected node keeps its old data until the service callback
            // assigns the updated record.
            var data = (accountBook.SelectedNode.Data as IHashObject).Clone();

            GetAccountBookConditions(data);
            data["as_mode"] = "U";
            data["bookname"] = ModuleName;
            data["ls_BookName"] = bookName;
            data["prm_Summary"] = isSummary ? "1" : "0";

            Service.OperatMyAccountBook(data, delegate
            {
                this.accountBook.SelectedNode.Data = data;
            });
        }
        private void DeleteAccountBook(string bookName)
        {
            IHashObject data = new HashObject();

            data["as_mode"] = "D";
            data["bookname"] = ModuleName;
            data["ls_BookName"] = bookName;
            data["prm_Summary"] = isSummary ? "1" : "0";

            Service.OperatMyAccountBook(data, delegate
            {
                // The index is taken before removal; the previous sibling is then selected, or the
                // node now at the same index when the first book was deleted (deleting index 0 of
                // 3 selects the former second book), or the root when none remain.
                var index = rootNode.ChildNodes.IndexOf(accountBook.SelectedNode);
                accountBook.SelectedNode.Remove();
                if (rootNode.ChildNodes.Count > 0)
                {
                    accountBook.SelectedNode = rootNode.ChildNodes[index >= 1 ? index - 1 : index];
                }
                else
                {
                    accountBook.SelectedNode = rootNode;
                }
            });
        }

        /// <summary>
        /// Mode "L" records which book was last used; no callback, so the tree is not changed.
        /// </summary>
        private void LastUseAccountBook(string bookName)
        {
            IHashObject data = new HashObject();

            data["as_mode"] = "L";
            data["bookname"] = ModuleName;
            data["ls_BookName"] = bookName;
            data["prm_Summary"] = isSummary ? "1" : "0";

            Service.OperatMyAccountBook(data);
        }

        /// <summary>
        /// Splits valueList across keys condition{paramStart}..condition{paramEnd} (two-digit
        /// numbers), MaxLength characters each, and blanks the unused keys. Example: 9000
        /// characters over keys 1–3 gives 4000 to condition01, 4000 to condition02, 1000 to
        /// condition03.
        /// </summary>
        protected void SetXTypeConditions(IHashObject param, int paramStart, int paramEnd, string valueList)
        {

            int valueLength = valueList.Length;
            for (int i = paramStart; i <= paramEnd; i++)
            {
                var key = string.Format("condition{0:00}", i);
                if (valueLength > 0)
                {
                    param[key] = valueList.Substring((MaxLength * (i - paramStart)), (MaxLength < valueLength) ? MaxLength : valueLength);
                    valueLength = (valueLength > MaxLength) ? valueLength - MaxLength : 0;
                }
                else
                    param[key] = string.Empty;
            }
        }

        /// <summary>
        /// Joins the value (isTypeId) or text field of every list item with commas. With addSign,
        /// items are wrapped in single quotes, or in double quotes with inner quotes doubled, e.g.
        /// A and B"C give "A","B""C".
        /// </summary>
        protected string BuildCommatext(ListBox selected, bool isTypeId, bool addSign = true, bool isSingleQuotes = false)
        {
            string result = string.Empty;
            string valueList = string.Empty;

            if (selected.DataSource == null)
                return result;
            foreach (HashObject item in (selected.DataSource as List<HashObject>))
            {
                if (isTypeId)
                    valueList = item.GetValue<string>(ListValueField, string.Empty);
                else
                    valueList = item.GetValue<string>(ListTextField, string.Empty);

                if (addSign)
                {
                    if (isSingleQuotes)
                        valueList = String.Format("'{0}'", valueList);
                    else
                        valueList = String.Format("\"{0}\"", valueList.Replace("\"", "\"\""));
                }
                    
                if (result == string.Empty)
                    result = valueList;
                else
                    result = String.Format("{0},{1}", result, valueList);
            }

            return result;
        }

        /// <summary>
        /// Empty hooks for derived actions: CheckConditions runs before inserting or saving a book,
        /// CheckQueryConditions before OK, GetAccountBookConditions fills the book record,
        /// BindAccountBookConditions restores controls from the selected book, GetQueryConditions
        /// adds to PageParams.
        /// </summary>
        protected virtual void CheckConditions()
        {
        }

        protected virtual void CheckQueryConditions()
        {
        }

        protected virtual void GetAccountBookConditions(IHashObject condition)
        {
        }

        protected virtual void BindAccountBookConditions()
        {
        }

        protected virtual void GetQueryConditions(IHashObject param)
        {
        }

        private void ConfirmOperate()
        {
            // Form data is saved first so GetQueryConditions can add to or override the saved
            // values.
            Form.PageParams = Form.SaveData();
            GetQueryConditions(PageParams);

            // Last use is recorded only for a named book outside summary mode.
            if (!isSummary && accountBook.SelectedNode != rootNode)
                LastUseAccountBook(accountBook.SelectedNode.Text);
        }

        /// <summary>
        /// Builds a 10-character bit string: bit 11 is set so the binary text always has 12 digits,
        /// each listed type sets its enum bit, and the low 10 bits are kept. Example: Mtype and
        /// Etype give 101000100000, returned as 1000100000.
        /// </summary>
        protected string GetAtypeAssisFilter(List<AtypeAssis> assisList)
        {
            int basic = 1 << 11;
            foreach (var item in assisList)
            {
                basic |= 1 << (int)item;
            }

            string binaryStr = Convert.ToString(basic, 2);

            return binaryStr.Substring(binaryStr.Length - 10);
        }

        #region 账簿操作

        public void InsertAccountBook_Click(object sender, EventArgs e)
        {
            CheckConditions();

            var accountName = new AccountNameAction();
            accountName.Form.PageParams["cMode"] = isSummary ? "1" : "0";
            accountName.Form.ShowModal();
            // The new book name is read from the dialog's PageParams when it raises Ok.
            accountName.Form.Ok += (sender1, e1) => { this.InsertAccountBook(accountName.Form.PageParams.GetValue<string>("bookName", string.Empty)); };
        }

        public void SaveAccountBook_Click(object sender, EventArgs e)
        {
            CheckConditions();

            // The selected node's text is sent as the book name, so saving rewrites the currently
            // selected book.
            UpdateAccountBook(accountBook.SelectedNode.Text);
        }

        public void DeleteAccountBook_Click(object sender, EventArgs e)
        {
            DeleteAccountBook(accountBook.SelectedNode.Text);
        }
        #endregion

        public void OK_Click(object sender, EventArgs e)
        {
            CheckQueryConditions();

            ConfirmOperate();
            Form.DoOk();
        }

        /// <summary>
        /// Values are bit positions consumed by GetAtypeAssisFilter, not sequential codes.
        /// </summary>
        protected enum AtypeAssis
        {
            Mtype = 5,
            Dtype = 6,
            Ctype = 7,
            Stype = 8,
            Etype = 9,
        }
    }
}
