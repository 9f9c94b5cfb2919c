/*
 * Drives a multi-column ledger query form. It loads the ledger subjects from the service into the
 * myAtype tree, fills the currency drop-down, and switches the inputs between accounting periods
 * and a date range. CheckQueryConditions validates the selection and stores the resolved start and
 * end periods in li_SPeriod and li_EPeriod. GetQueryConditions later reads those fields to build
 * the service parameters, so it relies on that check having run for the same form state. Saved
 * condition sets are written by GetAccountBookConditions and restored by BindAccountBookConditions
 * under the same condition keys. The add, modify and delete buttons either open an editor dialog
 * or call GetSonColAtype in "D" mode, then rebuild the tree with LoadTree and reselect a subject
 * by its usercode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Common.Proxy;
using Carpa.Net;

namespace IndustryTradeClient.FAManage.Report
{
    /// <summary>
    /// The generic base supplies Form and Service, typed to this form and its proxy. Every
    /// overridden hook except CreateForm calls its base version before adding its own work.
    /// </summary>
    public class DlaSonColQueryAction : AccountQueryBaseAction<DlaSonColQueryForm, DlaSonColQueryServiceProxy>
    {
        public DlaSonColQueryAction(DlaSonColQueryForm form) : base(form) { }
        public DlaSonColQueryAction() { }

        /// <summary>
        /// Flag string sent as is_SummFlat with every query. It is read once in Initialize and
        /// never changed afterwards.
        /// </summary>
        private string summFlat;

        /// <summary>
        /// RootText, ModuleName and IsSummary are assigned before base.Initialize, so they are
        /// already set while it runs. The tree and the currency list are filled only after the base
        /// has finished.
        /// </summary>
        public override void Initialize()
        {
            RootText = RootName;
            ModuleName = "DL";
            IsSummary = false;

            base.Initialize();


            // Both selection changes and node rendering repaint the icons of the whole tree, so
            // the highlight icon follows the selected subject.
            Form.myAtype.SelectionChanged += delegate(object sender, EventArgs e)
            {
                RefreshATypeTreeNodeIcon(Form.myAtype, Form.myAtype.ChildNodes);
            };

            Form.myAtype.TreeNodeRendering += delegate(object sender, TreeNodeRenderingEventArgs e)
            {
                RefreshATypeTreeNodeIcon(Form.myAtype, Form.myAtype.ChildNodes);
            };

            // When the page parameters have no is_SummFlat, the default is a string of thirty '1'
            // characters.
            summFlat = PageParams.GetValue<string>("is_SummFlat", new string('1', 30));

            // The first tree load sends empty STime/ETime bounds. Later reloads go through
            // LoadTree, which sends the dates currently on the form.
            LoadTreeOnInit();
            getCurrency();
        }

        /// <summary>
        /// The first entry is an "all" item with value -1. Each row of
        /// ServerContext["CurrencyList"] then adds an item whose value is its foreignid (-1 if
        /// absent) and whose text is its name.
        /// </summary>
        private void getCurrency()
        {
            var i = 1;
            var list = ServerContext["CurrencyList"] as IList;

            Form.ddpCurrency.Items.Add(new ListItem() { Value = -1, Text = "全部" });
            foreach (IHashObject hisItem in list)
            {
                Form.ddpCurrency.Items.Add(new ListItem() { Value = hisItem.GetValue<int>("foreignid", -1), Text = hisItem.GetValue<string>("name", "全部") });
                i++;

            }
            // The "all" entry starts selected. When CheckSysCon(88) returns false the drop-down is
            // disabled, so queries keep sending -1.
            Form.ddpCurrency.SelectedIndex = 0;
            if (!GlobalStaticParams.CheckSysCon(88))
                Form.ddpCurrency.IsEnabled = false;
        }

        /// <summary>
        /// Selects the first subject so a query has a default. With an empty tree nothing is
        /// selected, and CheckQueryConditions then reports the missing subject.
        /// </summary>
        internal void FormLoaded(object sender, EventArgs e)
        {
            if (Form.myAtype.ChildNodes.Count > 0)
                Form.myAtype.SelectedNode = Form.myAtype.ChildNodes[0];
        }

        /// <summary>
        /// Repaints the icon of every node in myAtype.
        /// </summary>
        private void DoTreeNodeClick(TreeView tns)
        {
            RefreshATypeTreeNodeIcon(Form.myAtype, Form.myAtype.ChildNodes);
        }

        /// <summary>
        /// Walks the nodes depth first, setting each node's icon before recursing into its
        /// children.
        /// </summary>
        protected void RefreshATypeTreeNodeIcon(TreeView treeView, TreeNodeCollection nodeList)
        {
            foreach (TreeNode node in nodeList)
            {
                SetATypeTreeNodeIcon(treeView, node);

                if (node.ChildNodes.Count > 0)
                {
                    RefreshATypeTreeNodeIcon(treeView, node.ChildNodes);
                }
            }
        }

        /// <summary>
        /// The selected node gets lstFocus2. Every other node, and every node when nothing is
        /// selected, gets lstFocus1. A null node is ignored.
        /// </summary>
        protected void SetATypeTreeNodeIcon(TreeView treeView, TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            if (treeView.SelectedNode != null)
            {
                if (node == treeView.SelectedNode)
                {
                    node.Icon = string.Format("{0}Images/lstFocus2.png", "/ClientCommonLibrary;component/");
                }
                else
                {
                    node.Icon = string.Format("{0}Images/lstFocus1.png", "/ClientCommonLibrary;component/");
                }
            }
            else
            {
                node.Icon = string.Format("{0}Images/lstFocus1.png", "/ClientCommonLibrary;component/");
            }
        }

        protected override void CheckConditions()
        {
            base.CheckConditions();

        }

        /// <summary>
        /// Requires a selected subject. In period mode, index 0 of a period editor means the
        /// current period from ServerContext["CurPeriod"]; any other index uses the editor's value.
        /// Example: with CurPeriod 5, begin at index 0 and end value 3, the check compares 5 &gt; 3
        /// and reports the error. In date mode the two editors' texts are compared as strings.
        /// </summary>
        protected override void CheckQueryConditions()
        {
            base.CheckQueryConditions();

            UIUtils.CheckError(Form.myAtype.SelectedNode == null, "请选择多栏账科目。");

            // Both fields are reset first, so date mode leaves them at 0 for GetQueryConditions.
            li_SPeriod = 0; li_EPeriod = 0;
            if (Form.Period.Value.ToString() == "1")                 //会计期间
            {
                li_SPeriod = Form.beginPeriodEdit.SelectedIndex == 0 ? AppUtils.ToInt32(ServerContext["CurPeriod"]) : AppUtils.ToInt32(Form.beginPeriodEdit.Value);
                li_EPeriod = Form.endPeriodEdit.SelectedIndex == 0 ? AppUtils.ToInt32(ServerContext["CurPeriod"]) : AppUtils.ToInt32(Form.endPeriodEdit.Value);

                UIUtils.CheckError(li_SPeriod > li_EPeriod, "你选择的开始会计期间不能大于结束会计期间。");
            }
            else                                                   //时间
            {
                UIUtils.CheckError(Form.beginDayEdit.Text.CompareTo(Form.endDayEdit.Text) > 0, "你选择的开始日期不能大于结束日期。");
            }
        }

        protected override void GetAccountBookConditions(IHashObject condition)
        {
            base.GetAccountBookConditions(condition);

            // The period-mode flag is "1" when Period index 0 is selected.
            // BindAccountBookConditions checks for "1" to restore period mode.
            condition["condition05"] = Form.Period.SelectedIndex == 0 ? "1" : "0";                                            //会计期间

            // Checkboxes are stored as 1 or 0. BindAccountBookConditions turns any value other
            // than "0" back into checked.
            condition["condition03"] = Form.cbxAccount.IsChecked ? 1 : 0;                                                   //层级分组
            condition["condition07"] = Form.cbxShowYe.IsChecked ? 1 : 0;                                                    //显示余额
            condition["condition21"] = Form.cbxIncludeOpposite.IsChecked ? 1 : 0;                                           //包含对方科目
            condition["condition06"] = Form.chkHideZeroColumn.IsChecked ? 1 : 0;                                            //隐藏全零列

            if (Form.Period.Value.ToString() == "1")                 //会计期间
            {
                condition["condition01"] = Form.beginPeriodEdit.Value;                           //开始会计期间
                condition["condition02"] = Form.endPeriodEdit.Value;                             //结束会计期间
            }
            else                                                   //时间
            {
                // Dates are saved as yyyy-MM-dd strings. BindAccountBookConditions reads them back
                // with GetValue<DateTime>.
                condition["condition01"] = ((DateTime)Form.beginDayEdit.Value).ToString("yyyy-MM-dd");       //开始日期
                condition["condition02"] = ((DateTime)Form.endDayEdit.Value).ToString("yyyy-MM-dd");         //结束日期
            }

            // Stores the subject's display text ("usercode fullname"). If nothing is selected it
            // falls back to the first node's text, or to empty when the tree is empty. Restoring
            // matches on this text, so a saved set reselects a subject only while its code and
            // name are unchanged.
            string qCondition04Value = "";
            if (Form.myAtype.SelectedNode == null)
            {
                if (Form.myAtype.ChildNodes.Count > 0)
                    qCondition04Value = Form.myAtype.ChildNodes[0].Text;
                else
                    qCondition04Value = string.Empty;
            }
            else
                qCondition04Value = Form.myAtype.SelectedNode.Text;
            condition["condition04"] = qCondition04Value;

            condition["condition08"] = Form.ddpCurrency.Value;

        }

        /// <summary>
        /// Relies on SelectedNode being non-null, which CheckQueryConditions enforces. The selected
        /// row supplies orderid, direction, typeid, fullname and usercode, and the node text is
        /// sent as is_AtypeTree.
        /// </summary>
        protected override void GetQueryConditions(IHashObject param)
        {
            base.GetQueryConditions(param);

            IHashObject atypeData = Form.myAtype.SelectedNode.Data as HashObject;

            param["is_SummFlat"] = summFlat;
            param["ii_Orderidndx"] = atypeData.GetValue<int>("orderid");
            param["is_Direction"] = atypeData.GetValue<string>("direction");
            param["is_AtypeID"] = atypeData.GetValue<string>("typeid");
            param["is_AtypeTree"] = Form.myAtype.SelectedNode.Text;
            param["fullname"] = atypeData.GetValue<string>("fullname");
            param["usercode"] = atypeData.GetValue<string>("usercode");

            param["condition03"] = Form.cbxAccount.IsChecked ? 1 : 0;                                                   //层级分组
            param["condition07"] = Form.cbxShowYe.IsChecked ? 1 : 0;                                                    //显示余额
            param["condition21"] = Form.cbxIncludeOpposite.IsChecked ? 1 : 0;                                           //包含对方科目
            param["condition06"] = Form.chkHideZeroColumn.IsChecked ? 1 : 0;                                          //隐藏全零列
            param["condition08"] = Form.ddpCurrency.Value;

            if (Form.Period.Value.ToString() == "1")                 //会计期间
            {
                // Converts the periods resolved in CheckQueryConditions into dates through the
                // service. timetype is 1 for period mode and 0 for date mode, and date mode sends
                // periods of 0.
                param["beginDate"] = Service.GetPeriodStartDate(li_SPeriod);//开始日期
                param["endDate"] = Service.GetPeriodEndDate(li_EPeriod); //结束日期
                param["beginPeriod"] = li_SPeriod;
                param["endPeriod"] = li_EPeriod;
                param["timetype"] = 1;
            }
            else                                                   //时间
            {
                param["beginDate"] = ((DateTime)Form.beginDayEdit.Value).ToString("yyyy-MM-dd");       //开始日期
                param["endDate"] = ((DateTime)Form.endDayEdit.Value).ToString("yyyy-MM-dd");         //结束日期
                param["beginPeriod"] = 0;
                param["endPeriod"] = 0;
                param["timetype"] = 0;
            }
        }

        /// <summary>
        /// Save and delete are enabled only when the selected account-book node carries data.
        /// Without data the form falls back to defaults: period mode at the current period, all
        /// checkboxes off except hide-zero-columns, and all currencies.
        /// </summary>
        protected override void BindAccountBookConditions()
        {
            base.BindAccountBookConditions();

            IHashObject data = Form.accountBook.SelectedNode.Data as HashObject;
            Form.btnSave.IsEnabled = data != null;
            Form.btnDelete.IsEnabled = Form.btnSave.IsEnabled;

            Form.beginPeriodEdit.DefaultSelIndex0 = true;
            Form.endPeriodEdit.DefaultSelIndex0 = true;

            if (data == null)
            {
                Form.Period.SelectedIndex = 0;
                // Calls DoDateQueryCheck(true) directly, so the period layout is shown and both
                // editors reset to index 0 whatever Period.Value currently holds.
                DoDateQueryCheck(true);

                Form.cbxAccount.IsChecked = false;
                Form.cbxShowYe.IsChecked = false;
                Form.cbxIncludeOpposite.IsChecked = false;
                Form.chkHideZeroColumn.IsChecked = true;
                Form.ddpCurrency.Value = -1;
            }
            else
            {
                if (data.GetValue<string>("condition05") == "1")                               //会计期间
                {
                    Form.Period.SelectedIndex = 0;
                    // DoDateQuery runs before the saved values are assigned, because it resets the
                    // editors (to index 0 or the server dates). Reversing the order would
                    // overwrite the restored values.
                    DoDateQuery();
                    Form.beginPeriodEdit.Value = data.GetValue<string>("condition01");       //开始会计期间
                    Form.endPeriodEdit.Value = data.GetValue<string>("condition02");         //结束会计期间
                }
                else                                                                                      //时间
                {
                    Form.Period.SelectedIndex = 1;
                    DoDateQuery();
                    Form.beginDayEdit.Value = data.GetValue<DateTime>("condition01").ToString("yyyy-MM-dd");       //开始日期
                    Form.endDayEdit.Value = data.GetValue<DateTime>("condition02").ToString("yyyy-MM-dd");         //结束日期
                }

                // Only top-level nodes are searched, and the first text match wins. With no match
                // the current selection stays as it is.
                for (int i = 0; i < Form.myAtype.ChildNodes.Count; i++)
                {
                    if (Form.myAtype.ChildNodes[i].Text == data.GetValue<string>("condition04"))
                    {
                        Form.myAtype.SelectedNode = Form.myAtype.ChildNodes[i];
                        break;
                    }
                }

                Form.cbxAccount.IsChecked = data.GetValue<string>("condition03") != "0";
                Form.cbxShowYe.IsChecked = data.GetValue<string>("condition07") != "0";
                Form.cbxIncludeOpposite.IsChecked = data.GetValue<string>("condition21") != "0";
                Form.chkHideZeroColumn.IsChecked = data.GetValue<string>("condition06") != "0";

                // A saved currency id that is not in the list leaves empty text, so the value
                // falls back to -1. The final guard then selects index 0 if nothing is selected.
                if (GlobalStaticParams.CheckSysCon(88))
                {
                    Form.ddpCurrency.Value = data.GetValue<int>("condition08");
                    if (Form.ddpCurrency.Text == "")
                        Form.ddpCurrency.Value = -1;
                }
                else
                    Form.ddpCurrency.Value = -1;
                if (Form.ddpCurrency.SelectedIndex < 0)
                    Form.ddpCurrency.SelectedIndex = 0;

            }
        }

        /// <summary>
        /// Event-handler wrapper around the private DoDateQuery.
        /// </summary>
        internal void DoDateQuery(object sender, EventArgs e)
        {
            DoDateQuery();
        }

        /// <summary>
        /// Period value "1" shows the period inputs and "0" shows the date inputs. Any other value
        /// leaves the layout unchanged.
        /// </summary>
        private void DoDateQuery()
        {
            if (Form.Period.Value.ToString() == "1")
            {
                DoDateQueryCheck(true);
            }
            else if (Form.Period.Value.ToString() == "0")
            {
                DoDateQueryCheck(false);
            }
        }

        /// <summary>
        /// Shows one group of inputs and hides the other, then resets the group it shows. Period
        /// editors go to index 0 (current period); date editors go to ServerContext StartDate and
        /// EndDate.
        /// </summary>
        private void DoDateQueryCheck(bool isCheck)
        {
            Form.BeginPeriod.IsVisible = isCheck;
            Form.EndPeriod.IsVisible = isCheck;
            Form.PeriodVSpacer.IsVisible = isCheck;

            Form.DayVSpacer.IsVisible = !isCheck;
            Form.BeginDay.IsVisible = !isCheck;
            Form.EndDay.IsVisible = !isCheck;

            if (isCheck)                //会计期间
            {
                Form.beginPeriodEdit.SelectedIndex = 0;
                Form.endPeriodEdit.SelectedIndex = 0;
            }
            else                        //日期
            {
                Form.beginDayEdit.Value = ServerContext["StartDate"];
                Form.endDayEdit.Value = ServerContext["EndDate"];
            }
        }

        /// <summary>
        /// Set only in CheckQueryConditions and read in GetQueryConditions. Both stay 0 in date
        /// mode.
        /// </summary>
        private int li_SPeriod = 0;
        private int li_EPeriod = 0;

        /// <summary>
        /// Calls GetSonColAtype in mode "R" with blank filters and clears the tree. Each row of the
        /// returned "table" becomes a top-level node whose Data is the row and whose text is
        /// "usercode fullname".
        /// </summary>
        private void LoadTreeOnInit()
        {
            IHashObject reData = new HashObject();
            IHashObject param1 = new HashObject();

            //获取树节点信息
            param1.Add("cMode", "R");
            param1.Add("IsCheckBase", 0);
            param1.Add("IsCheckAType", true);
            param1.Add("DbName", "ASONCOLNDX");
            param1.Add("STime", "");
            param1.Add("ETime", "");
            param1.Add("lCheck", 0);
            param1.Add("Atypeid", "");
            param1.Add("Dtypeid", "");
            param1.Add("Btypeid", "");
            param1.Add("Etypeid", "");
            param1.Add("Mtypeid", "");
            param1.Add("Fullname", "");
            param1.Add("lOrderIdNdx", 0);
            param1.Add("lOrderId", 0);
            param1.Add("DidTimes", 0);
            param1.Add("prm_SummFlat", "");

            reData = Service.GetSonColAtype(param1);

            Form.myAtype.ChildNodes.Clear();
            TreeNode Cur;
            IHashObject rowdata;

            for (int i = 0; i < reData.GetValue<IList>("table").Count; i++)
            {
                rowdata = reData.GetValue<IList>("table")[i] as HashObject;

                Cur = new TreeNode();
                Cur.Data = rowdata;
                Cur.Text = rowdata.GetValue<string>("usercode") + " " + rowdata.GetValue<string>("fullname");
                Form.myAtype.ChildNodes.Add(Cur);
            }
        }

        /// <summary>
        /// Rebuilds the subject list with the form's current range as STime/ETime and the hierarchy
        /// checkbox as lCheck. In period mode index 0 resolves through Service.GetPeriod() rather
        /// than ServerContext. userCode names the subject to reselect afterwards.
        /// </summary>
        private void LoadTree(string userCode = "")
        {
            ///取出条件，查询需要的数据
            //获取条件

            string beginDate;
            string endDate;

            if (Form.Period.SelectedIndex == 0)                 //会计期间
            {
                if (Form.beginPeriodEdit.SelectedIndex == 0)
                    beginDate = Service.GetPeriodStartDate(Service.GetPeriod());
                else
                    beginDate = Service.GetPeriodStartDate(AppUtils.ToInt32(Form.beginPeriodEdit.Value));
                if (Form.endPeriodEdit.SelectedIndex == 0)
                    endDate = Service.GetPeriodEndDate(Service.GetPeriod());
                else
                    endDate = Service.GetPeriodEndDate(AppUtils.ToInt32(Form.endPeriodEdit.Value));
            }
            else                                                   //时间
            {
                // A null date editor sends an empty bound instead of being cast.
                beginDate = Form.beginDayEdit.Value == null ? "" : ((DateTime)Form.beginDayEdit.Value).ToString("yyyy-MM-dd");
                endDate = Form.endDayEdit.Value == null ? "" : ((DateTime)Form.endDayEdit.Value).ToString("yyyy-MM-dd");
            }

            int cbx_Account = Form.cbxAccount.IsChecked ? 1 : 0;

            IHashObject reData = new HashObject();
            IHashObject param1 = new HashObject();

            //获取树节点信息
            param1.Add("cMode", "R");
            param1.Add("IsCheckBase", 0);
            param1.Add("IsCheckAType", true);
            param1.Add("DbName", "ASONCOLNDX");
            param1.Add("STime", beginDate);
            param1.Add("ETime", endDate);
            param1.Add("lCheck", cbx_Account);
            param1.Add("Atypeid", "");
            param1.Add("Dtypeid", "");
            param1.Add("Btypeid", "");
            param1.Add("Etypeid", "");
            param1.Add("Mtypeid", "");
            param1.Add("Fullname", "");
            param1.Add("lOrderIdNdx", 0);
            param1.Add("lOrderId", 0);
            param1.Add("DidTimes", 0);
            param1.Add("prm_SummFlat", "");

            reData = Service.GetSonColAtype(param1);

            // Nodes are removed from the last index down, since each Remove shifts the later
            // nodes. A forward loop would skip every other node.
            var i = Form.myAtype.ChildNodes.Count - 1;
            for (; i >= 0; i--)
            {
                Form.myAtype.ChildNodes[i].Remove();
            }

            TreeNode defaultNode = null;
            for (i = 0; i < reData.GetValue<IList>("table").Count; i++)
            {
                var rowdata = reData.GetValue<IList>("table")[i] as HashObject;

                TreeNode Cur = new TreeNode();
                Cur.Data = rowdata;
                Cur.Text = rowdata.GetValue<string>("usercode") + " " + rowdata.GetValue<string>("fullname");
                // Only an exact usercode match becomes the default node. An empty userCode never
                // selects anything.
                if (!string.IsNullOrEmpty(userCode) && userCode == rowdata.GetValue<string>("usercode", string.Empty))
                    defaultNode = Cur;
                Form.myAtype.AppendChild(Cur, null);
            }

            // Selection is posted through the dispatcher so it runs after the appended nodes have
            // been processed. When nothing matched, no node is selected here.
            Form.Dispatcher.BeginInvoke(() =>
            {
                if (defaultNode != null)
                    Form.myAtype.SelectedNode = defaultNode;
            });
        }

        /// <summary>
        /// Remembers the usercode of the currently selected subject, so the reload after the
        /// dialog's Ok reselects that subject rather than the newly added one. The dialog receives
        /// mode "A" with empty fields.
        /// </summary>
        internal void btnAtypeAddClick(object sender, EventArgs e)     //新增
        {
            ///添加多栏账科目
            var userCode = Form.myAtype.SelectedNode == null ? string.Empty : (Form.myAtype.SelectedNode.Data as HashObject).GetValue<string>("usercode");
            IHashObject param = new HashObject();
            param.Add("cMychar", "A");              //A新增
            param.Add("lOrderNdxBak", 0);
            param.Add("szTypeId", "");
            param.Add("szCode", "");
            param.Add("szName", "");

            param.Add("checkAType", true);

            IndustryTradeClient.FAManage.Report.DlaSonColAtypeAction DlaSonColAtype_Action = new DlaSonColAtypeAction();
            DlaSonColAtype_Action.PageParams = param;
            DlaSonColAtype_Action.Form.ShowModal();
            DlaSonColAtype_Action.Form.Ok += delegate(object senderin, System.ComponentModel.CancelEventArgs ein)
            {
                LoadTree(userCode);
            };
        }

        /// <summary>
        /// The dialog receives mode "M" with the selected row's orderid, typeid, code and name. The
        /// tree reloads on both Ok and Closed and reselects by the original usercode. If the code
        /// was changed, no node matches and no selection is made.
        /// </summary>
        internal void btnAtypeModifyClick(object sender, EventArgs e)  //修改
        {
            ///修改
            if (Form.myAtype.SelectedNode == null)
                return;
            string userCode = (Form.myAtype.SelectedNode.Data as HashObject).GetValue<string>("usercode");           

            IHashObject rowData = Form.myAtype.SelectedNode.Data as HashObject;

            IHashObject param = new HashObject();
            param.Add("cMychar", "M");              //M修改
            param.Add("lOrderNdxBak", rowData.GetValue<int>("orderid"));
            param.Add("szTypeId", rowData.GetValue<string>("typeid"));
            param.Add("szCode", rowData.GetValue<string>("usercode"));
            param.Add("szName", rowData.GetValue<string>("fullname"));

            param.Add("checkAType", true);

            IndustryTradeClient.FAManage.Report.DlaSonColAtypeAction DlaSonColAtype_Action = new DlaSonColAtypeAction();
            DlaSonColAtype_Action.PageParams = param;
            DlaSonColAtype_Action.Form.ShowModal();
            DlaSonColAtype_Action.Form.Ok += delegate(object senderin, System.ComponentModel.CancelEventArgs ein)
            {
                LoadTree(userCode);
            };
            DlaSonColAtype_Action.Form.Closed += delegate(object senderou, System.EventArgs eou)
            {
                LoadTree(userCode);
            };
        }

        /// <summary>
        /// Chooses a neighbour to reselect after deletion: the previous node, or the next one when
        /// the first node is deleted and others remain. Example: deleting index 0 of 3 picks index
        /// 1, and deleting index 2 also picks index 1. Deleting the only node gives an empty code,
        /// so nothing is reselected.
        /// </summary>
        internal void btnAtypeDelectClick(object sender, EventArgs e)  //删除
        {
            //删除
            if (Form.myAtype.SelectedNode == null)
                return;
            int i = Form.myAtype.ChildNodes.IndexOf(Form.myAtype.SelectedNode);
            int upi = i - 1;
            if (upi < 0 && Form.myAtype.ChildNodes.Count > 1)
                upi = i + 1;
            string upCode = upi >= 0 ? (Form.myAtype.ChildNodes[upi].Data as HashObject).GetValue<string>("usercode") : string.Empty;
            IHashObject rowData = Form.myAtype.SelectedNode.Data as HashObject;

            ///删除
            IHashObject reData = new HashObject();
            IHashObject param = new HashObject();
            // Same service call as the tree load, but in mode "D" with the row's orderid.
            param.Add("cMode", "D");
            param.Add("IsCheckBase", 0);
            param.Add("IsCheckAType", true);
            param.Add("DbName", "ASONCOLNDX");
            param.Add("STime", "");
            param.Add("ETime", "");
            param.Add("lCheck", 0);
            param.Add("Atypeid", "");
            param.Add("Dtypeid", "");
            param.Add("Btypeid", "");
            param.Add("Etypeid", "");
            param.Add("Mtypeid", "");
            param.Add("Fullname", "");

            // The row's orderid is sent as both lOrderIdNdx and lOrderId.
            param.Add("lOrderIdNdx", rowData.GetValue<int>("orderid"));
            param.Add("lOrderId", rowData.GetValue<int>("orderid"));

            param.Add("DidTimes", 0);
            param.Add("prm_SummFlat", "");

            reData = Service.GetSonColAtype(param);

            // The returned "value" is shown through GetReturnMessageBox. The tree is reloaded
            // afterwards whatever the outcome.
            AccountCommon.GetReturnMessageBox(reData.GetValue<int>("value"), delegate(bool isSuccess) { });
            LoadTree(upCode);
        }

        /// <summary>
        /// The form layout comes from the DlaSonColQuery.gaml resource.
        /// </summary>
        protected override DlaSonColQueryForm CreateForm()
        {
            return GamlReader.LoadForm<DlaSonColQueryForm>(@"FAManage/Report/DlaSonColQuery.gaml");
        }
    }
}
