/*
 * Lets a user grant permission groups access to base records of one kind at a time, with the kind
 * chosen by the letter cMode. The left tree lists groups and operators. The base tree lists record
 * categories. The grid shows the records under the selected category, with a selection flag for
 * the selected group. A change in either tree reloads the grid through RefreshGridData. Ticking a
 * row, or pressing set-all or set-none, sends the change to the service. On success the statistics
 * check box is refreshed and written back through DoStatsClick. The fields cMode, oldSelectEtype
 * and oldSelectIsGroup carry state across the asynchronous reloads.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;

using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class BaseRightsSetNewAction : PageAction<BaseRightsSetNewForm, IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy.BaseRightsSetNewServiceProxy>
    {
        /// <summary>
        /// Set to true right after the code reverts a row with SetRowSelected. The next ChoseChange
        /// call then returns at once and clears it. If the revert raises ChoseChange, it is
        /// therefore not sent to the service as a new setting.
        /// </summary>
        private bool isChange = false;
        /// <summary>
        /// Mode letter of the base record type. IniGrid and IniCheckBox handle 'C', 'S', 'K', 'P',
        /// 'D' and 'A'. Any other letter leaves the grid captions empty and keeps the previous Tag.
        /// </summary>
        private char cMode;
        /// <summary>
        /// Together with oldSelectEtype, this remembers the left-tree node to reselect after the
        /// tree is reloaded. Both are reset to 1 and "-1" when the base type changes.
        /// </summary>
        private int oldSelectIsGroup;
        private string oldSelectEtype;

        public BaseRightsSetNewAction(BaseRightsSetNewForm form) : base(form)
        {
        }

        public BaseRightsSetNewAction()
        {
        }

        protected override BaseRightsSetNewForm CreateForm()
        {
            return GamlReader.LoadForm<BaseRightsSetNewForm>("SysMaintainManage/BusinessManage/BaseRightsSetNew.gaml");
        }

        #region 自定义方法

        public override void Initialize()
        {
            // SetDefault must run before Init, because the loaders in Init read cMode.
            base.Initialize();
            
            SetDefault();
            Init();
        }

        internal void BtnSetNone(object sender, EventArgs e)
        {           
        }

        /// <summary>
        /// 退出
        /// </summary>
        internal void BtnExit(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// 基本信息类型改变
        /// </summary>
        internal void DoBaseTypeChange(object sender, EventArgs e)
        {
            // Only the first character of the drop-down value is used. An empty value has no
            // character at index 0 and throws.
            cMode = Form.ddeBaseType.Value.ToString().ToCharArray()[0];
            oldSelectIsGroup = 1;
            oldSelectEtype = "-1";
            // The captions are set first. The left-tree load then resets the check box for the new
            // letter, and the base tree loads last.
            IniGrid();
            DisLeftTree();
            DisBaseTree();
        }

        /// <summary>
        /// 权限左树节点改变
        /// </summary>
        internal void LeftTreeSelectChange(object sender, EventArgs e)
        {
            if (Form.LeftTree.SelectedNode != null)
            {
                // The selected node is remembered here so that a later DisLeftTree, for example
                // after a group dialog closes, can select the same node again.
                oldSelectEtype = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<string>("EtypeID");
                oldSelectIsGroup = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<int>("IsGroup");
                RefreshGridData();
            }
        }

        internal void BaseTreeSelectChange(object sender, EventArgs e)
        {
            if (Form.BaseTree.SelectedNode != null)
            {
                RefreshGridData();
            }
        } 

        /// <summary>
        /// The grid is cleared when either tree has no selection, or when the left node has IsGroup
        /// 1. For any other IsGroup value the grid is reloaded. Example: with a left node IsGroup
        /// 2, EtypeID "7" and a base node TypeId "00001", DisPlayRight receives ("00001", "7", 2).
        /// </summary>
        private void RefreshGridData()
        {
            if (Form.LeftTree.SelectedNode == null || Form.BaseTree.SelectedNode == null)
            {
                Form.grid.Clear();
                return;
            }

            if ((Form.LeftTree.SelectedNode.Data as HashObject).GetValue<int>("IsGroup") == 1)
            {
                Form.grid.Clear();
                return;
            }

            var parId = (Form.BaseTree.SelectedNode.Data as HashObject).GetValue<string>("TypeId");
            var EtypeId = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<string>("EtypeID");
            var IsGroup = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<int>("IsGroup");
            DisPlayRight(parId, EtypeId, IsGroup);
        }

        private void DisPlayRight(string Parid, string EtypeId, int IsGroup)
        {
            // For EtypeID "00000" nothing is requested, so the grid keeps whatever rows it showed
            // before.
            if (EtypeId == "00000") return;

            HashObject param = new HashObject();
            param["cMode"] = cMode;
            param["Parid"] = Parid;//父结点Id
            param["EtypeId"] = EtypeId;
            param["IsGroup"] = IsGroup;//结点类型
            // The pager sends these values as the query for the grid, so the rows come from the
            // server side for this mode, category and group.
            Form.grid.Pager.Refresh(param);
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("文件/基本信息授权", false);
        }

        #endregion       
        #region Form方法

        private void SetDefault()
        {
            Form.ddeBaseType.SelectedIndex = 0;
            // cMode is set directly to 'C' here; it is not read from the drop-down.
            cMode = 'C';
        }

        private void Init()
        {
            // Every system control state is loaded into GlobalStaticParams before the trees load,
            // because IniCheckBox reads them through CheckSysCon. A missing stats value is stored
            // as 0.
            var allStatistics = Service.GetSysConState();
            foreach (IHashObject item in allStatistics)
            {
                GlobalStaticParams.SetOneSysCon(item.GetValue<int>("conid"), item.GetValue<int>("stats",0));
            }
            oldSelectIsGroup = 1;
            oldSelectEtype = "-1";
            IniGrid();
            DisLeftTree();
            DisBaseTree();
        }

        private void DisBaseTree()
        {
            // The handler is detached while DataSource is assigned, so the binding does not run
            // BaseTreeSelectChange on a half-built tree. The first root is then selected through
            // the dispatcher, after the tree has built its nodes. That selection reloads the grid.
            Service.DisBaseTree(cMode, result =>
            {
                Form.BaseTree.SelectionChanged -= BaseTreeSelectChange;
                Form.BaseTree.DataSource = result;
                Form.BaseTree.SelectionChanged += BaseTreeSelectChange;
                Form.BaseTree.Dispatcher.BeginInvoke(() =>
                {
                    Form.BaseTree.SelectedNode = Form.BaseTree.ChildNodes[0];
                });
            });
        }

        private void DisLeftTree()
        {
            // The check box is switched to the new mode's Tag and state before the asynchronous
            // tree request is made.
            IniCheckBox();
            Service.DisLeftTree(cMode, result =>
            {
                Form.LeftTree.SelectionChanged -= LeftTreeSelectChange;
                Form.LeftTree.DataSource = result;
                Form.LeftTree.SelectionChanged += LeftTreeSelectChange;
                // The outer BeginInvoke waits for the nodes to exist before FindSameNode searches
                // them. The inner one applies the selection in a later dispatcher pass. If no node
                // matches, the first root is used. Either way LeftTreeSelectChange runs,
                // overwrites the remembered values and reloads the grid.
                Form.LeftTree.Dispatcher.BeginInvoke(() =>
                                                         {
                                                             var tempNode = FindSameNode(Form.LeftTree.ChildNodes);
                                                             Form.LeftTree.Dispatcher.BeginInvoke(() =>
                                                                                                      {
                                                                                                          if (tempNode !=
                                                                                                              null)
                                                                                                              Form.
                                                                                                                  LeftTree.
                                                                                                                  SelectedNode
                                                                                                                  =
                                                                                                                  tempNode;
                                                                                                          else
                                                                                                              Form.
                                                                                                                  LeftTree.
                                                                                                                  SelectedNode
                                                                                                                  =
                                                                                                                  Form.
                                                                                                                      LeftTree.
                                                                                                                      ChildNodes
                                                                                                                      [0];
                                                                                                      });
                                                         });
            });
        }

        private void IniCheckBox()
        {
            // Maps the mode letter to a system control id kept in cbStat.Tag. DoStatsClick and the
            // delete and set handlers reuse that Tag later.
            switch (cMode)
            {
                case 'C':
                    Form.cbStat.Tag = 134;
                    break;
                case 'S':
                    Form.cbStat.Tag = 135;
                    break;
                case 'K':
                    Form.cbStat.Tag = 136;
                    break;
                case 'P':
                    Form.cbStat.Tag = 137;
                    break;
                case 'D':
                    Form.cbStat.Tag = 138;
                    break;
                case 'A':
                    Form.cbStat.Tag = 150;
                    break;
            }
            // The checked state comes from the GlobalStaticParams copy that Init filled and
            // DoStatsClick updates.
            Form.cbStat.IsChecked = GlobalStaticParams.CheckSysCon((int)Form.cbStat.Tag);
        }

        /// <summary>
        /// Searches depth-first in pre-order and returns the first node whose EtypeID and IsGroup
        /// both match the remembered values. A node with the same EtypeID but a different IsGroup
        /// is passed over. Children are searched only when their parent does not match. Returns
        /// null for a null collection or when nothing matches.
        /// </summary>
        private TreeNode FindSameNode(TreeNodeCollection rootNode)
        {
            if (rootNode != null)
            {
                IHashObject data;
                TreeNode tempFind;
                foreach (var var in rootNode)
                {
                    data = var.Data as IHashObject;
                    if (data.GetValue<string>("EtypeID") == oldSelectEtype && data.GetValue<int>("IsGroup") == oldSelectIsGroup)
                        return var;
                    else
                    {
                        if (var.ChildNodes.Count > 0)
                        {
                            tempFind = FindSameNode(var.ChildNodes);
                            if (tempFind != null)
                                return tempFind;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only grid columns 1 and 2 are retitled, as the code and full name for the record kind.
        /// An unlisted letter gives both empty captions.
        /// </summary>
        private void IniGrid()
        {
            string szCode = "";
            string szName = "";
            switch (cMode)
            {
                case 'C':
                    szCode = "客户编号";
                    szName = "客户全名";
                    break;
                case 'S':
                    szCode = "供应商编号";
                    szName = "供应商全名";
                    break;
                case 'K':
                    szCode = "仓库编号";
                    szName = "仓库全名";
                    break;
                case 'P':
                    szCode = "存货编号";
                    szName = "存货全名";
                    break;
                case 'D':
                    szCode = "部门编号";
                    szName = "部门全名";
                    break;
                case 'A':
                    szCode = "科目编号";
                    szName = "科目全名";
                    break;
            }

            Form.grid.Columns[1].Caption = szCode;
            Form.grid.Columns[2].Caption = szName;
        }

        #region 三个菜单项

        internal void LeftTreeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            var var = (HashObject)e.Node.Data;
            // Nodes with IsGroup 3 get a user icon, or the allmodule icon when IsManager is 1. All
            // other nodes get the group icon. Every node is expanded.
            if (var.GetValue<int>("IsGroup") != 3)
                e.Icon = "/ClientCommonLibrary;component/Images/group.png";
            else
                e.Icon = var.GetValue<int>("IsManager") == 1 ? "/ClientCommonLibrary;component/Images/allmodule.png" : "/ClientCommonLibrary;component/Images/user.png";
            e.Node.IsExpanded = true;
        }

        internal void BaseTreeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            e.Icon = "/ClientCommonLibrary;component/Images/module.png";
            // Only root nodes of the base tree are expanded.
            if (e.Node.ParentNode == null)
                e.Node.IsExpanded = true;
        }

        internal void OnOpening(object sender, EventArgs e)
        {
            var var = (Form.LeftTree.SelectedNode.Data as HashObject);
            // Menu items are shown by position. A group with IsGroup 2 other than EtypeID "1"
            // shows every item except index 3. A non-manager with IsGroup 3 shows only index 3.
            // Every other node shows none.
            if (var.GetValue<int>("IsGroup") == 2 && var.GetValue<string>("EtypeID") != "1")
            {
                //只有自建的权限组才能删除、修改，复制
                for (int i = 0; i < Form.groupMenu.Items.Count; i++)
                {
                    (Form.groupMenu.Items[i] as MenuItem).IsVisible = i != 3;
                }
            }
            else if (var.GetValue<int>("IsGroup") == 3 && var.GetValue<int>("IsManager") != 1)
            {
                for (int i = 0; i < Form.groupMenu.Items.Count; i++)
                {
                    (Form.groupMenu.Items[i] as MenuItem).IsVisible = i == 3;
                }
            }
            else
            {
                for (int i = 0; i < Form.groupMenu.Items.Count; i++)
                {
                    (Form.groupMenu.Items[i] as MenuItem).IsVisible = false;
                } 
            }
        }

        internal void BtnAddGroup(object sender, EventArgs e)
        {
            HashObject loads = new HashObject();
            // The payload's cMode holds the dialog's action letter, 'A' here. The page mode
            // travels as lMode. The modify and copy handlers follow the same split, so 'C' there
            // does not mean the customer type.
            loads["cMode"] = 'A';
            loads["lMode"] = cMode;
            loads["Name"] = "";
            loads["Comment"] = "";
            var form = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/BaseRightsGroupAdd.gaml", "IndustryTrade"), loads);
            // The left tree is reloaded only when the dialog reports Ok. The remembered selection
            // then picks the same node again.
            form.Ok += (ss, ee) => DisLeftTree();
        }

        internal void OnModifyGroup(object sender, EventArgs e)
        {
            HashObject loads = new HashObject();
            loads["cMode"] ='U';
            loads["lMode"] = cMode;
            loads["Name"] = Form.LeftTree.SelectedNode.Text;
            loads["Comment"] = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<string>("Comment");
            loads["Id"] = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<string>("EtypeID");
            // The node text 超级组 is tested against CheckError only after the payload has been
            // built, and before the dialog is shown.
            UIUtils.CheckError(Form.LeftTree.SelectedNode.Text == "超级组", "超级组不能被修改。");
            var form = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/BaseRightsGroupAdd.gaml", "IndustryTrade"), loads);
            form.Ok += (ss, ee) => DisLeftTree();
        }

        internal void OnDeleteGroup(object sender, EventArgs e)
        {
            var szName = Form.LeftTree.SelectedNode.Text;
            UIUtils.CheckError(szName == "超级组", "超级组不能被删除。");
            // szName is captured before the confirmation, so the messages use the name that was
            // shown even if the selection changes later. The service result codes 0, -3, -1 and -2
            // each go to CheckError with their own message.
            MessageBox.ConfirmOk(string.Format("确定要删除权限组“{0}”？删除之后不能恢复。", szName),
                                 () => Service.GroupDelete(szName, (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<string>("Comment"), cMode, (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<int>("EtypeID"), result =>
                                                                                                                                                                                            {
                                                                                                                                                                                                UIUtils.CheckError(result == 0, string.Format("权限组“{0}”删除失败，请重试。", szName));
                                                                                                                                                                                                UIUtils.CheckError(result == -3, string.Format("权限组“{0}”是超级组，删除失败。", szName));
                                                                                                                                                                                                UIUtils.CheckError(result == -1, string.Format("权限组“{0}”已经不存在，删除失败。", szName));
                                                                                                                                                                                                UIUtils.CheckError(result == -2, string.Format("权限组“{0}”已经分配给了操作员，不能删除该权限组。", szName));
                                                                                                                                                                                                DisLeftTree();
                                                                                                                                                                                                // After the reload, the group count for this mode is
                                                                                                                                                                                                // fetched. When it is 0, the statistics box is
                                                                                                                                                                                                // unchecked. DoStatsClick then writes the box state
                                                                                                                                                                                                // to the service and to GlobalStaticParams.
                                                                                                                                                                                                Service.GetGroupCount(cMode, (nCount) =>
                                                                                                                                                                                                {
                                                                                                                                                                                                    if (nCount == 0)
                                                                                                                                                                                                    {
                                                                                                                                                                                                        Form.cbStat.IsChecked = false;                                                                                                                                                                                                    
                                                                                                                                                                                                    }
                                                                                                                                                                                                    DoStatsClick(null,null);
                                                                                                                                                                                                });
                                                                                                                                                                                                                                        }));
        }

        internal void OnCopyGroup(object sender, EventArgs e)
        {
            HashObject loads = new HashObject();
            loads["cMode"] = 'C';
            loads["lMode"] = cMode;
            loads["Name"] = Form.LeftTree.SelectedNode.Text;
            loads["Comment"] = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<string>("Comment");
            loads["Id"] = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<string>("EtypeID");
            UIUtils.CheckError(Form.LeftTree.SelectedNode.Text == "超级组", "超级组不能被复制。");
            var form = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/BaseRightsGroupAdd.gaml", "IndustryTrade"), loads);
            form.Ok += (ss, ee) => DisLeftTree();
        }



        internal void OnSetGroup(object sender, EventArgs e)
        {
            // Opens the page that assigns operators to the selected group, passing its EtypeID and
            // its displayed name. The left tree is reloaded when that page reports Ok.
            HashObject loads = new HashObject();
            loads["cMode"] = cMode;
            loads["EtypeID"] = (Form.LeftTree.SelectedNode.Data as HashObject).GetValue<string>("EtypeID");
            loads["FullName"] = Form.LeftTree.SelectedNode.Text;
            var form = PageManager.ShowModal(string.Format("{0}/SysMaintainManage/BusinessManage/BaseRightsGroupEmployee.gaml", "IndustryTrade"), loads);
            form.Ok += (ss, ee) => DisLeftTree();
        }

        #endregion

        /// <summary>
        /// 权限设置
        /// </summary>
        internal void ChoseChange(object sender, ColumnChangeEventArgs e)
        {
            // Nothing is done when the grid is empty, no left node is selected or the event has no
            // row. The isChange test then swallows one event after a revert.
            if ((Form.grid.RecordCount <= 0) || (Form.LeftTree.SelectedNode == null) || (e.RowData == null))
                return;
            if (isChange)
            {
                isChange = false;
                return;
            }
                
            var leftNodePropeties = Form.LeftTree.SelectedNode.Data as HashObject;
            var rowData = e.RowData as HashObject;
            if (leftNodePropeties.GetValue<int>("IsGroup") != 2)
            {
                // A non-group node cannot hold settings, so the row's checkbox is flipped back to
                // its old value and isChange is set.
                Form.grid.SetRowSelected(e.RowIndex, !(bool)e.Value);
                isChange = true;
                MessageBox.Show("只能对权限组进行权限设置。");
                return;
            }
            var groupType = leftNodePropeties.GetValue<string>("EtypeID");
            // The super group is rejected here and the request below is not sent for it.
            if (groupType == "1")
            {
                Form.grid.SetRowSelected(e.RowIndex, !(bool)e.Value);
                isChange = true;
                MessageBox.Show("不能对超级组进行权限设置。");
                return;
            }
            // Rows with an empty typeid are ignored without reverting their checkbox.
            if (rowData.GetValue<string>("typeid") == "")
                return;
            // groupName holds the EtypeID, which is sent as groupId. groupId holds the node text
            // and is used only in the -1 message.
            var groupName = leftNodePropeties.GetValue<string>("EtypeID");

            var groupId = Form.LeftTree.SelectedNode.Text;
            var basetypeId = rowData.GetValue<string>("typeid");
            var baseName = rowData.GetValue<string>("fullname");
            var param = new HashObject();
            param["cMode"] = cMode;
            param["groupId"] = groupName;
            param["baseTypeId"] = basetypeId;
            param["selected"] = e.Value;
            // isLeaf is 1 here for a single row. BtnSetAllOrSetNull sends 0 for the whole
            // category.
            param["isLeaf"] = 1;
            Service.SetRightGroupToBaseType(param, result =>
            {
                // Result codes 0, -1, -2 and -3 each revert the row, set isChange and show a
                // message. Any other value counts as success and refreshes the statistics state.
                if (result == 0)
                {
                    Form.grid.SetRowSelected(e.RowIndex, !(bool)e.Value);
                    isChange = true;
                    MessageBox.Show("设置失败，请重试。");
                }
                else if (result == -1)
                {
                    Form.grid.SetRowSelected(e.RowIndex, !(bool)e.Value);
                    isChange = true;
                    MessageBox.Show(string.Format("权限组“{0}”已经不存在，设置失败。", groupId));
                }
                else if (result == -2)
                {
                    Form.grid.SetRowSelected(e.RowIndex, !(bool)e.Value);
                    isChange = true;
                    MessageBox.Show(string.Format("基本信息“{0}”已经不存在，设置失败。", baseName));
                }
                else if (result == -3)
                {
                    Form.grid.SetRowSelected(e.RowIndex, !(bool)e.Value);
                    isChange = true;
                    MessageBox.Show("不能对超级组进行权限设置。");
                }
                else
                {
                    Service.RefreshSysConStat(cMode, (stats) =>
                    {
                        // When the service reports true, the box is checked. When it reports
                        // false, the box keeps its current state. DoStatsClick then stores that
                        // state either way.
                        if (stats)
                            Form.cbStat.IsChecked = true;
                        DoStatsClick(null, null);
                    });
                }
            });
        }

        /// <summary>
        /// 权限全设置（包括所有叶子结点）
        /// </summary>
        internal void BtnSetAllOrSetNull(object sender, EventArgs e)
        {
            // Needs records in the grid and a selection in both trees. The target is the whole
            // base-tree category rather than a single row.
            if ((Form.grid.RecordCount <= 0) || (Form.LeftTree.SelectedNode == null) || (Form.BaseTree.SelectedNode == null))
                return;            
           
            var leftNodePropeties = Form.LeftTree.SelectedNode.Data as HashObject;
            var topNodePropeties = Form.BaseTree.SelectedNode.Data as HashObject;

            if (leftNodePropeties.GetValue<int>("IsGroup") != 2)
            {
                MessageBox.Show("请选择权限组进行权限设置。");
                return;
            }
            var groupType = leftNodePropeties.GetValue<string>("EtypeID");
            if (groupType == "1")
            {
                MessageBox.Show("不能对超级组进行权限设置。");
                return;
            }
            var groupName = Form.LeftTree.SelectedNode.Text;
            var basetypeId = topNodePropeties.GetValue<string>("TypeId");            

            var param = new HashObject();
            param["cMode"] = cMode;
            param["groupId"] = groupType;
            param["baseTypeId"] = basetypeId;
            // The sender's Name decides the value: "btnSetAll" sends 1, and any other button sends
            // 0 to clear the category.
            param["selected"] = (sender as Button).Name == "btnSetAll" ? 1 : 0;
            param["isLeaf"] = 0;
            Service.SetRightGroupToBaseType(param, result =>
            {
                if (result == 0)
                    MessageBox.Show(string.Format("权限组“{0}”设置失败，请重试。", groupName));
                else if(result == -1)
                    MessageBox.Show(string.Format("权限组“{0}”已经不存在，设置失败。", groupName));
                else if (result == -2)
                    MessageBox.Show("基本信息已经不存在，设置失败。");
                else
                {
                    // Any result other than 0, -1 or -2 reloads the grid to show the new flags,
                    // then refreshes the statistics box as in ChoseChange.
                    RefreshGridData();
                    Service.RefreshSysConStat(cMode, (stats) =>
                    {
                        if (stats)
                            Form.cbStat.IsChecked = true;
                        DoStatsClick(null, null);
                    });
                }
            });
        }

        internal void DoStatsClick(object sender, EventArgs e)
        {
            // Other handlers call this with null arguments. It sends the Tag id and the checked
            // state to the service. Once that completes, the local GlobalStaticParams entry is
            // updated to the same state, so a later IniCheckBox reads it.
            Service.UpdateSysConStat((int)Form.cbStat.Tag, this.Form.cbStat.IsChecked, () => GlobalStaticParams.SetOneSysCon((int)Form.cbStat.Tag, Form.cbStat.IsChecked.ToInt()));
        }

        #endregion
    }
}
