/*
 * Edits serial-number rules. A tree lists the rules, and the selected rule's format string is
 * shown across ten dropdowns, dp1 to dp10, plus a radio index read with GetSNLex. RefreshData
 * splits a stored format on carriage returns into the dropdowns. GetSZSN joins them back and maps
 * display text to stored names, and each dropdown change sends the result to GetVchSN for a sample
 * number. Add and modify open an edit page with cMode A or U, while delete, default and save send
 * cMode D, M or S to ModifySerialNumber; each then reloads the tree and selects a node again.
 */
using System;
using System.ComponentModel;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class SerialNumRulesAction : PageAction<SerialNumRulesForm, SerialNumRulesServiceProxy>
    {
        public SerialNumRulesAction(SerialNumRulesForm form)
            : base(form)
        {
        }

        public SerialNumRulesAction()
            : base()
        { }

        /// <summary>
        /// Id of the rule whose format is on screen. OnTreeNodeClick compares against it so that
        /// clicking the same node again does not reload, and LocateTreeNode and DoFormLoaded keep
        /// it in step with the selection.
        /// </summary>
        int SelectNodeId = 0; 

        public static int Vchtype = 0;

        protected override SerialNumRulesForm CreateForm()
        {
            return GamlReader.LoadForm<SerialNumRulesForm>("SysMaintainManage/BusinessManage/SerialNumRules.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        #region 私有方法

        /// <summary>
        /// Looks only among top-level tree nodes. An id of 0 selects the first node, and an id that
        /// matches no node leaves the selection as it was. The selection is queued with
        /// Dispatcher.BeginInvoke and runs after the current handler, while SelectNodeId is set at
        /// once.
        /// </summary>
        void LocateTreeNode(int id)
        {
            if (Form.tvTree.ChildNodes.Count > 0)
            {
                SelectNodeId = id;
                Form.Dispatcher.BeginInvoke(() =>
                {
                    if (id == 0)
                        Form.tvTree.SelectedNode = Form.tvTree.ChildNodes[0];
                    else
                    {
                        foreach (TreeNode node in Form.tvTree.ChildNodes)
                        {
                            if (id == (node.Data as HashObject).GetValue<int>("id"))
                                Form.tvTree.SelectedNode = node;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// With isEnable false, all ten dropdowns become read-only, the radio list is disabled and
        /// reset to index 0, and the sample label is hidden. With true, the read-only and enabled
        /// states are reversed, but the radio index is left as it is.
        /// </summary>
        void SetControlState(bool isEnable)
        {
            for (int i = 1; i <= 10; i++)
            {
                DropDownEdit dp = Form.FindControl(string.Format("dp{0}", i)) as DropDownEdit;
                dp.IsReadOnly = !isEnable;
            }
            Form.radioList2.IsEnabled = isEnable;
            if (!isEnable)
                Form.radioList2.SelectedIndex = 0;
            Form.lblSimple.IsVisible = isEnable;
        }

        #region Form Event
        /// <summary>
        /// On load, the first rule is selected and shown, or editing is disabled when the tree is
        /// empty. The 20-character limit is then set on all ten dropdowns in either case.
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e)
        {
            if (Form.tvTree.ChildNodes.Count > 0)
            {
                Form.tvTree.SelectedNode = Form.tvTree.ChildNodes[0];
                SelectNodeId = (Form.tvTree.SelectedNode.Data as HashObject).GetValue<int>("id");
                
                RefreshData(SelectNodeId);
            }
            else
                SetControlState(false);

            //限制长度
            for (int i = 1; i <= 10; i++)
            {
                DropDownEdit dp = Form.FindControl(string.Format("dp{0}", i)) as DropDownEdit;
                dp.MaxLength = 20;
            }
        }

        internal void DoCkbListModeOnchange(object sender, EventArgs e)
        {
        }

        #endregion Form Event

        /// <summary>
        /// The radio index is read synchronously, but the format arrives in the GetSeriaNumber
        /// callback, so the dropdowns are cleared first and stay empty until it returns.
        /// </summary>
        void RefreshData(int id)
        {
            string sn = "";
            //读取主表，基本资料
            int index = Service.GetSNLex(id);
            Form.radioList2.SelectedIndex = index;
            //读取流水规则
            for (int i = 0; i < 10; i++)
            {
                DropDownEdit dp = Form.FindControl(string.Format("dp{0}", (i + 1).ToString())) as DropDownEdit;
                dp.SelectedIndex = -1;
            }

            Service.GetSeriaNumber(id, delegate(IHashObject result)
            {
                // Double quotes are removed, and the string is split on carriage returns into one
                // piece per dropdown, in order. For example, AB\r-\r[00000] fills dp1 with AB, dp2
                // with - and dp3 with [00000], while dp4 to dp10 stay empty because the loop below
                // cleared them.
                sn = result.GetValue<string>("snformat", "").Replace("\"", "");

                string[] text = sn.Split('\r');
                for (int i = 1; i <= 10; i++)
                {
                    DropDownEdit dp = Form.FindControl(string.Format("dp{0}", i)) as DropDownEdit;
                    dp.SelectedIndex = -1;
                }

                for (int j = 0; j < text.Length; j++)
                {
                    DropDownEdit dp = Form.FindControl(string.Format("dp{0}", (j + 1).ToString())) as DropDownEdit;
                    dp.Value = text[j];
                    // A piece that matches no list item leaves SelectedIndex at -1, so it is set
                    // as typed text instead, which keeps custom literals visible.
                    if (-1 == dp.SelectedIndex)
                    {
                        dp.SelectedText = text[j];
                    }
                }
                
                MakeSample();
            });
        }

        bool IsSampleFirst()
        {
            if (Form.dp1.Text == "单据前缀" &&
                   Form.dp2.Text == "-" &&
                   Form.dp3.Text == "yyyy" && Form.dp4.Text == "-" && Form.dp5.Text == "mm" && Form.dp6.Text == "-" && Form.dp7.Text == "dd" && Form.dp8.Text == "-" &&
                   Form.dp9.Text == "[00000]"
                )
                return true;
            else
                return false;
        }
        
        bool IsSampleSecond()
        {
            if (Form.dp1.Text == "单据前缀" &&
                   Form.dp2.Text == "-" &&
                   Form.dp3.Text == "yyyy" && Form.dp4.Text == "-" && 
                   Form.dp5.Text == "[00000]"
                )
                return true;
            else
                return false;
        }
        
        bool IsSampleThird()
        {
            if (Form.dp1.Text == "单据前缀" &&
                   Form.dp2.Text == "-" &&
                    Form.dp3.Text == "mm" && Form.dp4.Text == "-" && Form.dp5.Text == "dd" && Form.dp6.Text == "-" &&
                   Form.dp7.Text == "[00000]"
                )
                return true;
            else
                return false;
        }
        
        bool IsSampleFour()
        {
            if (Form.dp1.Text == "单据前缀" &&
                   Form.dp2.Text == "-" &&
                   Form.dp3.Text == "yyyy" && Form.dp4.Text == "mm" && Form.dp5.Text == "dd" && Form.dp6.Text == "-" &&
                   Form.dp7.Text == "[00000]"
                )
                return true;
            else
                return false;
        }

        bool IsSampleFive()
        {
            if (Form.dp1.Text == "机器名" &&
                Form.dp2.Text == "单据前缀" &&
                   Form.dp3.Text == "-" &&
                   Form.dp4.Text == "yyyy" && Form.dp5.Text == "-" && Form.dp6.Text == "mm" && Form.dp7.Text == "-" && Form.dp8.Text == "dd" && Form.dp9.Text == "-" &&
                   Form.dp10.Text == "[00000]"
                )
                return true;
            else
                return false;
        }

        internal void DPOnchange(object sender, EventArgs e)
        {
            MakeSample();
        }

        /// <summary>
        /// Sends the joined format, the current time and 0 to GetVchSN, and shows the returned
        /// number in the sample label once the call completes.
        /// </summary>
        private void MakeSample()
        {
            Service.GetVchSN(GetSZSN(), DateTime.Now, 0, delegate(string result)
            {
                Form.lblSimple.Text = string.Format("样例：{0}", result);
            });
        }
        /// <summary>
        /// Maps a dropdown's display text to its stored name using the GetDDPList entries in
        /// ServerContext. Text with no matching entry is returned as it is, so typed literals pass
        /// through unchanged. GetSZSN uses this list for the odd-numbered dropdowns.
        /// </summary>
        private string GetSampleValue1(string text)
        {
            object[] list = this.ServerContext["GetDDPList"] as object[];
            foreach (IHashObject dp in list)
            {
                if (text == dp.GetValue<string>("text"))
                    return dp.GetValue<string>("name");
            }
            return text;
        }

        /// <summary>
        /// Same lookup against GetDDPList2, used for the even-numbered dropdowns dp2 to dp10.
        /// </summary>
        private string GetSampleValue2(string text)
        {
            object[] list = this.ServerContext["GetDDPList2"] as object[];
            foreach (IHashObject dp in list)
            {
                if (text == dp.GetValue<string>("text"))
                    return dp.GetValue<string>("name");
            }
            return text;
        }

        //返回定制SN
        private string GetSZSN()
        {
            string s1, s2, s3, s4, s5, s6, s7, s8, s9, s10;
            s1 = GetSampleValue1(Form.dp1.Text);
            s2 = GetSampleValue2(Form.dp2.Text);
            s3 = GetSampleValue1(Form.dp3.Text);
            s4 = GetSampleValue2(Form.dp4.Text);
            s5 = GetSampleValue1(Form.dp5.Text);
            s6 = GetSampleValue2(Form.dp6.Text);
            s7 = GetSampleValue1(Form.dp7.Text);
            s8 = GetSampleValue2(Form.dp8.Text);
            s9 = GetSampleValue1(Form.dp9.Text);
            s10 = GetSampleValue2(Form.dp10.Text);
            // The ten parts are always joined with nine carriage returns, even when some are
            // empty, which is the layout RefreshData splits back apart. If dp1 holds AB, dp2 holds
            // - and nothing matches a list entry, the result is AB, -, and eight empty parts.
            return s1 + "\r" + s2 + "\r" + s3 + "\r" + s4 + "\r" + s5 + "\r" + s6 + "\r" + s7 + "\r" + s8 + "\r" + s9 + "\r" + s10;
        }

        /// <summary>
        /// The joined format is trimmed before checking, and carriage returns count as white space,
        /// so empty trailing parts drop out: AB, -, then eight empty parts trims to AB\r-. The
        /// trimmed string is checked against the 200-character limit, against the special-character
        /// list, and for at least one bracketed zero token.
        /// </summary>
        bool CheckMark()
        {
            int length = 200;
            string speciallist = "&,',\"";

            string abc = GetSZSN().Trim();

            UIUtils.CheckError(abc.Length > length, "规则配置录入过长，不能保存。");

            UIUtils.CheckError(CommonFunc.CheckSpecialChar(speciallist, abc), string.Format("规则配置不能包含以下特殊字符：{0}", speciallist));

            // Tokens of one to five zeros are tested.
            UIUtils.CheckError(abc.IndexOf("[0]") < 0 && abc.IndexOf("[00]") < 0 && abc.IndexOf("[000]") < 0 && abc.IndexOf("[0000]") < 0 && abc.IndexOf("[00000]") < 0, "规则配置至少需要包含一种流水号。");

            return true;
        }

        bool CheckSpecialChar(string aspeciallist, string acustomname)
        {
            for (int i = 0; i < acustomname.Length; i++)
            {
                if (aspeciallist.IndexOf(acustomname.Substring(i, 1)) >= 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Rebinds the tree from LoadTreeData, queues selecting the first node through the
        /// dispatcher, and enables or disables the editors according to whether any node exists. It
        /// does not reload the dropdowns itself, so callers follow it with LocateTreeNode and,
        /// where needed, RefreshData.
        /// </summary>
        void LoadTree()
        {
            Form.tvTree.DataSource = Service.LoadTreeData();
            if (Form.tvTree.ChildNodes.Count > 0)
            {
                Form.Dispatcher.BeginInvoke(() =>
                {
                    Form.tvTree.SelectedNode = Form.tvTree.ChildNodes[0];
                });
                SetControlState(true);
            }
            else
            {
                SetControlState(false);
            }
        }
        #endregion 私有方法

        #region 页面事件处理
        /// <summary>
        /// Opens the edit page in add mode with empty base data. A positive result from OnReturn is
        /// taken as the new rule's id, which is then reloaded, selected and shown; zero or less
        /// changes nothing.
        /// </summary>
        internal void DoAddClick(object sender, EventArgs e)
        {
            SerialNumEditAction action = new SerialNumEditAction();
            action.PageParams["cMode"] = "A";
            action.PageParams["BaseData"] = new HashObject();
            action.ExecuteModal();
            action.OnReturn += new SerialNumEditAction.ReturnEventHandler(delegate(int result)
            {
                if (result > 0)
                {
                    LoadTree();
                    LocateTreeNode(result);
                    RefreshData(result);
                }
            });
        }

        /// <summary>
        /// The edit page opens only inside CheckSNDeleted's callback, in update mode with the
        /// node's id and data. After Ok, the tree is rebound and the same id is selected again.
        /// </summary>
        internal void DoModifyClick(object sender, EventArgs e)
        {
            if (Form.tvTree.SelectedNode == null)
                return;

            int id = (Form.tvTree.SelectedNode.Data as HashObject).GetValue<int>("id");
            Service.CheckSNDeleted(id, delegate()
            {
                SerialNumEditAction action = new SerialNumEditAction();
                action.PageParams["cMode"] = "U";
                action.PageParams["ID"] = id;
                action.PageParams["BaseData"] = Form.tvTree.SelectedNode.Data;
                action.ExecuteModal();
                action.Form.Ok += new EventHandler<CancelEventArgs>(delegate(object se, CancelEventArgs sa)
                {
                    LoadTree();
                    LocateTreeNode(id);
                });
            });
        }

        internal void DoDeleteClick(object sender, EventArgs e)
        {
            if (Form.tvTree.SelectedNode == null)
                return;

            int id = (Form.tvTree.SelectedNode.Data as HashObject).GetValue<int>("id");
            // Asks for confirmation using the rule's fullname, then sends cMode D with the id.
            // Once deleted, the first remaining node is selected, loaded and focused on the
            // dispatcher queue; with no rules left, RefreshData(0) asks the server for id 0.
            Galbenia.Windows.Common.MessageBox.ConfirmOk(string.Format("确定删除规则【{0}】吗？", (Form.tvTree.SelectedNode.Data as HashObject).GetValue<string>("fullname", "")), delegate()
            {
                IHashObject queryParams = new HashObject();
                queryParams["cMode"] = "D";
                queryParams["ID"] = id;
                Service.ModifySerialNumber(queryParams, delegate()
                {
                    LoadTree();
                    if (Form.tvTree.ChildNodes.Count > 0)
                    {
                        Form.Dispatcher.BeginInvoke(() =>
                        {
                            Form.tvTree.SelectedNode = Form.tvTree.ChildNodes[0];
                            RefreshData((Form.tvTree.SelectedNode.Data as HashObject).GetValue<int>("id"));
                            Form.tvTree.Focus();
                        });
                    }
                    else
                        RefreshData(0);
                });
            });
        }

        /// <summary>
        /// Inside the CheckSNDeleted callback, the format is validated with CheckMark and then sent
        /// with cMode S as the joined ten-part string, with the radio index as SNLex.
        /// </summary>
        internal void DoSaveClick(object sender, EventArgs e)
        {
            if (Form.tvTree.SelectedNode == null)
                return;

            int id = (Form.tvTree.SelectedNode.Data as HashObject).GetValue<int>("id");
            Service.CheckSNDeleted(id, delegate()
            {
                if (!CheckMark())
                    return;

                IHashObject queryParams = new HashObject();
                queryParams["cMode"] = "S";
                queryParams["ID"] = id;
                queryParams["SNFormat"] = GetSZSN();
                queryParams["SNLex"] = Form.radioList2.SelectedIndex;
                Service.ModifySerialNumber(queryParams, delegate()
                {
                    MessageBox.Show("保存成功。");
                    LocateTreeNode(id);
                });
            });
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        /// <summary>
        /// A default field equal to 1 is passed to the already-default check. Otherwise, after
        /// confirmation, cMode M is sent, and the tree is reloaded with the same id selected.
        /// </summary>
        internal void DoDefaultClick(object sender, EventArgs e)
        {
            if (Form.tvTree.SelectedNode == null)
                return;

            HashObject node = Form.tvTree.SelectedNode.Data as HashObject;
            int id = node.GetValue<int>("id");
            Service.CheckSNDeleted(id, delegate()
            {
                UIUtils.CheckError(node.GetValue<int>("default") == 1, string.Format("规则【{0}】已为默认。", node.GetValue<string>("fullname")));

                Galbenia.Windows.Common.MessageBox.ConfirmOk(string.Format("确定将规则【{0}】设为默认吗？", node.GetValue<string>("fullname")), delegate()
                {
                    IHashObject queryParams = new HashObject();
                    queryParams["cMode"] = "M";
                    queryParams["ID"] = id;
                    Service.ModifySerialNumber(queryParams, delegate()
                    {
                        LoadTree();
                        LocateTreeNode(id);
                    });
                });
            });
        }

        /// <summary>
        /// Reloads the dropdowns only when the clicked node's id differs from SelectNodeId, then
        /// records the new id.
        /// </summary>
        internal void OnTreeNodeClick(object sender, EventArgs e)
        {
            if (Form.tvTree.SelectedNode == null)
                return;
            
            int id = (Form.tvTree.SelectedNode.Data as HashObject).GetValue<int>("id");
            if (SelectNodeId != id)
            {
                RefreshData(id);
                SelectNodeId = id;
            }
        }
        #endregion 页面事件处理
    }
}
