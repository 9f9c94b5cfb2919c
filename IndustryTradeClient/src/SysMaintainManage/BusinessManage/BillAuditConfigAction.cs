/*
 * Drives a screen for setting up multi-level audit per bill type, with a tree of groups and bill
 * types on one side and a grid of the selected bill type's audit levels on the other. Every
 * handler reads the selected tree node's data hash ("isGroup", "isAudit", "vchtype", "text").
 * Changing the selection asks the service for the bill's audit status, updates the node's icon and
 * "isAudit" flag, and reloads the grid through LoadGridData. LoadGridData also calls
 * RefStartButton. Add, modify, delete, special-reviewer and copy actions open modal pages or
 * confirmations, then write back into the node data and reload the grid.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Carpa.Net;

using CommonClient.Message;
using CommonClient.Selector;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// Page controller pairing BillAuditConfigForm with the bill audit config service proxy; Form
    /// and Service come from the PageAction base and are used throughout.
    /// </summary>
    public class BillAuditConfigAction : PageAction<BillAuditConfigForm, IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy.BillAuditConfigServiceProxy>
    {
        /// <summary>
        /// Set by tvList_BeforeSelectionChange just before each selection change; OnTvLeftChanged
        /// puts the tree back on this node when a change happens while the form is not active.
        /// </summary>
        private TreeNode OldNode = null;

        #region "初始化"
        public BillAuditConfigAction() : base() { }
        public BillAuditConfigAction(BillAuditConfigForm form) : base(form) { }

        public override void Initialize()
        {
            base.Initialize();


       
            PowerDetailRelations powerFilter;
            // Permission flags come from the "powerdetail" page parameter, defaulting to an empty
            // string. Button visibility set here also steers behaviour later: DoModifyClick stops
            // when btnModify is hidden, btnBarcodeConfig visibility decides grid routing for level
            // -1 and is sent to CopyAudit, and btnCopy shares the New permission.
            powerFilter = powerFilter = CommonFunc.GetDetailLimit(this.PageParams.GetValue<string>("powerdetail", ""));
            // 修改按钮
            Form.btnModify.IsVisible = (powerFilter.Detail[FuncDetailPowers.Modify] ? true : false);

            // 删除按钮
            Form.btnDelete.IsVisible = (powerFilter.Detail[FuncDetailPowers.Delete] ? true : false);

            // 新增按钮
            Form.btnNew.IsVisible = (powerFilter.Detail[FuncDetailPowers.New] ? true : false);

            //条形码规则按钮
            Form.btnBarcodeConfig.IsVisible = (powerFilter.Detail[FuncDetailPowers.BarcodeConfig] ? true : false);

            //复制按钮
            Form.btnCopy.IsVisible = (powerFilter.Detail[FuncDetailPowers.New] ? true : false);
        
            // Registered so that OldNode already holds the previous node by the time
            // SelectionChanged runs OnTvLeftChanged.
            Form.tvList.BeforeSelectionChange += new EventHandler<SelectionBeforeChangeEventArgs>(tvList_BeforeSelectionChange);
        }


        void tvList_BeforeSelectionChange(object sender, SelectionBeforeChangeEventArgs e)
        {
            OldNode = Form.tvList.SelectedNode;
        }

        #endregion

        #region "初始化画面(登录部分)事件"
        #region "点击关闭按钮"
        internal void OnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        #endregion

        internal void HClick(object sender, System.EventArgs e)
        {
            // Opens the help topic for the bill multi-level audit settings page.
            AppUtils.ExecHelp("文件/单据多级审核设置", false);
        }


        #region "新增审核级次"
        /// <summary>
        /// Acts only on a selected non-group node. It opens the level editor in add mode with
        /// "leveal" 0, and its Ok handler marks the node as audited with the start icon and reloads
        /// the grid with row 0 selected.
        /// </summary>
        internal void DoNewClick(object sender, System.EventArgs e)
        {
            TreeNode selectTN = Form.tvList.SelectedNode;
            if (selectTN == null)
                return;
            Carpa.Collections.IHashObject param = selectTN.Data as Carpa.Collections.IHashObject;
            if (param.GetValue<bool>("isGroup"))
                return;
            int vchtype = param.GetValue<int>("vchtype");

            BillAuditConfigSetAction action = new BillAuditConfigSetAction();
            action.PageParams["isAdd"] = true;
            action.PageParams["vchtype"] = vchtype;
            action.PageParams["leveal"] = 0;
            action.ExecuteModal();
            action.Form.Ok += (s1, e1) =>
            {
                param["isAudit"] = true;
                // The Ok handler writes to whichever node is selected when Ok fires, reusing the
                // param hash captured at click time.
                Form.tvList.SelectedNode.Data = param;
                Form.tvList.SelectedNode.Icon = "/ClientCommonLibrary;component/Images/start.png";
                LoadGridData(vchtype, 0);
            };
            


        }
        #endregion

        #region "修改级次"
        /// <summary>
        /// Shared by the modify button and the grid, which is told apart by comparing sender with
        /// Form.grid. Rows with leveal 0 are ignored. For leveal -1, a grid event with
        /// barcode-config permission opens DoBCClick, and any other caller returns. For example, a
        /// grid event on a -1 row with btnBarcodeConfig visible goes to DoBCClick, while the button
        /// on that row does nothing.
        /// </summary>
        internal void DoModifyClick(object sender, System.EventArgs e)
        {
            TreeNode selectTN = Form.tvList.SelectedNode;
            IHashObject selectRowData = Form.grid.SelectedRowData;
            if (selectTN == null || selectRowData == null)
                return;
            Carpa.Collections.IHashObject param = selectTN.Data as Carpa.Collections.IHashObject;
            if (param.GetValue<bool>("isGroup"))
                return;
            int vchtype = param.GetValue<int>("vchtype");
            int leveal = selectRowData.GetValue<int>("leveal");
            if (leveal == 0)
                return;
            if (leveal == -1 && sender == Form.grid && Form.btnBarcodeConfig.IsVisible)
            {
                DoBCClick(sender, e);
                return;
            }
            if (leveal == -1)
                return;
            // The check comes after the -1 routing, so the special-reviewer path still works for
            // users who lack modify permission.
            if (!Form.btnModify.IsVisible)
                return;
            // The editor is created first so its CheckLevealIsExists can confirm the level still
            // exists. If it is gone, the grid reloads from row 0 once the message box closes.
            BillAuditConfigSetAction action = new BillAuditConfigSetAction();

            // 检查级次是否已被删除
            if (!action.CheckLevealIsExists(vchtype, leveal))
            {
                string message = "该级次不存在或已被删除，请重新选择。";
                MessageBox.Show(message, new MessageBoxShowClosedHandler(() =>
                {
                    LoadGridData(vchtype, 0);
                }));
                return;
            }

            action.PageParams["isAdd"] = false;
            action.PageParams["vchtype"] = vchtype;
            action.PageParams["leveal"] = leveal;
            action.ExecuteModal();
            action.Form.Ok += (s1, e1) =>
            {
                // After editing, the reload keeps the grid row that was selected.
                LoadGridData(vchtype, Form.grid.SelectedRowIndex);
            };
        }
        #endregion

        #region "删除级次"
        /// <summary>
        /// Deletes the selected level. Rows with leveal 0 are ignored. The bill's audit flag and
        /// level count decide whether the deletion also turns off the bill's audit.
        /// </summary>
        internal void DoDeleteClick(object sender, System.EventArgs e)
        {
            TreeNode selectTN = Form.tvList.SelectedNode;
            IHashObject selectRowData = Form.grid.SelectedRowData;
            if (selectTN == null || selectRowData == null)
                return;
            Carpa.Collections.IHashObject param = selectTN.Data as Carpa.Collections.IHashObject;
            if (param.GetValue<bool>("isGroup"))
                return;
            int vchtype = param.GetValue<int>("vchtype");
            int leveal = selectRowData.GetValue<int>("leveal");
            if (leveal == 0)
                return;
            // If audit is on and removing one level leaves none, the bill stops being audited. For
            // example, GetVchtypeSonleveal returning 1 gives 1 - 1 = 0. In that case bills of this
            // type, and the plug-in bill, must have nothing still in an audit flow.
            bool isAudit = Service.GetVchtypeIsAudit(vchtype) == 1;

            // 已启用审核且删除后不再有审核级次
            if (isAudit && Service.GetVchtypeSonleveal(vchtype) - 1 <= 0)
            {
                // 判断单据是否还有未审核单据，若有则不能停用审核
                if (Service.CheckBillAudited(vchtype))
                {
                    MessageBox.Show(string.Format("{0}还有单据在审核流程中，不能删除该种单据的审核设置。", GlobalStaticParams.GetBillName(vchtype)));
                    return;
                }

                // Same check for plug-in bills, reported under the name from GetPlugInBillName.
                if (Service.CheckPlugInBillAudited(vchtype))
                {
                    MessageBox.Show(string.Format("{0}还有单据在审核流程中，不能删除该种单据的审核设置。", Service.GetPlugInBillName(vchtype)));
                    return;
                }


                string message = "删除后将会停用本单据的审核流程，是否继续？";
                MessageCommonBox.ConfirmYesNo(message, (isOk) =>
                {
                    if (!isOk)
                        return;
                  
                    // retCode -1 means the record was already gone and -2 means bills in approval
                    // block disabling. Any other value counts as success: the node flag is
                    // cleared, the stop icon is shown and the grid reloads from row 0.
                    Service.DeleteVchtypeLeveal(vchtype, leveal, retCode =>
                    {
                        if (retCode == -1)
                            MessageBox.Show("删除失败，该记录可能已被删除。");
                        else if (retCode == -2)
                            MessageBox.Show(string.Format("删除失败，{0}中有单据在审批流程中，不能停用该审批流程。", GlobalStaticParams.GetBillName(vchtype)));
                        else
                        {
                            param["isAudit"] = 0;
                            Form.tvList.SelectedNode.Data = param;
                            Form.tvList.SelectedNode.Icon = "/ClientCommonLibrary;component/Images/stop.png";
                            LoadGridData(vchtype, 0);
                        }
                       
                    });

                   
                });
            }
            else
            {
                // Here the audit status is untouched. Only -1 is reported as a failure, and every
                // other result reloads the grid.
                string message = "数据删除后不能恢复，是否继续？";
                MessageCommonBox.ConfirmYesNo(message, (isOk) =>
                {
                    if (!isOk)
                        return;
                   
                    Service.DeleteVchtypeLeveal(vchtype, leveal, retCode =>
                    {
                        if (retCode == -1)
                            MessageBox.Show("删除失败，该记录可能已被删除。");
                        else
                        {
                            LoadGridData(vchtype, 0);
                        }
                       
                    });

                   
                });
            }
        }
        #endregion

        #region "设置条形码规则"
        /// <summary>
        /// Loads the bill type's special reviewers and copies them into a HashObjectList for the
        /// selector page. On Ok, the list chosen in the selector is saved through InsertTsEtypes.
        /// The node is then marked audited and the grid reloads with the current row kept.
        /// </summary>
        internal void DoBCClick(object sender, System.EventArgs e)
        {
            TreeNode selectTN = Form.tvList.SelectedNode;
            if (selectTN == null)
                return;
            Carpa.Collections.IHashObject param = selectTN.Data as Carpa.Collections.IHashObject;
            if (param.GetValue<bool>("isGroup"))
                return;

            int vchtype = param.GetValue<int>("vchtype");
            // 查询特审人集合
            Service.GetTsEtypes(vchtype, result =>
            {
                IHashObjectList etypes = new HashObjectList();
                foreach (Carpa.Collections.HashObject ho in result)
                {
                    etypes.Add(ho);
                }

                MultiLevelSelectorAction mls = new MultiLevelSelectorAction();
                mls.PageParams["etypes"] = etypes;
                mls.PageParams["caption"] = "特审人";
                mls.PageParams["VchType"] = vchtype;
                mls.ExecuteModal();
                mls.Form.Ok += new EventHandler<CancelEventArgs>((s1, e1) =>
                {
                    etypes = mls.PageParams.GetValue<IHashObjectList>("etypes");
                    Service.InsertTsEtypes(vchtype, mls.PageParams.GetValue<System.Collections.IList>("etypes"), () =>
                    {
                        param["isAudit"] = true;
                        Form.tvList.SelectedNode.Data = param;
                        Form.tvList.SelectedNode.Icon = "/ClientCommonLibrary;component/Images/start.png";
                        LoadGridData(vchtype, Form.grid.SelectedRowIndex);
                    });

                });
            });
            
        }
        #endregion

        /// <summary>
        /// 绘画树节点
        /// </summary>
        internal void OnUserTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
        {
            // Bill nodes get the start or stop icon from "isAudit", while group nodes keep their
            // default icon. Every node is expanded as it renders.
            HashObject data = (HashObject)e.Node.Data;
            if (!data.GetValue<bool>("isGroup"))
            {
                if (data.GetValue<bool>("isAudit"))
                    e.Icon = "/ClientCommonLibrary;component/Images/start.png";
                else
                    e.Icon = "/ClientCommonLibrary;component/Images/stop.png";
            }

            e.Node.IsExpanded = true;
        }


        /// <summary>
        /// 切换左边树
        /// </summary>
        internal void OnTvLeftChanged(object sender, EventArgs e)
        {
            // While the form is inactive, a change away from OldNode is reversed. If the selection
            // already equals OldNode, nothing happens.
            if (!Form.IsActive && Form.tvList.SelectedNode == OldNode)
                return;

            if (!Form.IsActive)
            {
                // The handler is detached while OldNode is restored, so setting SelectedNode does
                // not run this method again.
                Form.tvList.SelectionChanged -= new EventHandler(OnTvLeftChanged);

                Form.tvList.SelectedNode = OldNode;

                Form.tvList.SelectionChanged += new EventHandler(OnTvLeftChanged);

                return;
            }
            // 清空查询条件
            Form.lblCondition.Text = "";
            if (Form.tvList.SelectedNode == null)
                return;

            IHashObject data = Form.tvList.SelectedNode.Data as IHashObject;
            if (data.GetValue<bool>("isGroup"))
            {
                // Passing null to Refresh empties the grid for group nodes.
                Form.grid.Refresh(null);
                return;
            }

            // Captured so the async callback updates the node that was selected when the request
            // went out, even if the selection moves before the reply.
            TreeNode tempNode = Form.tvList.SelectedNode;

            // 修改启用标志
            Service.GetVchtypeIsAudit(data.GetValue<int>("vchtype"),isAudit =>
            {
                if (isAudit == 1)
                    tempNode.Icon = "/ClientCommonLibrary;component/Images/start.png";
                else
                    tempNode.Icon = "/ClientCommonLibrary;component/Images/stop.png";
                // Stored as a bool, with 1 meaning enabled; RefStartButton reads it to label the
                // toggle button.
                data["isAudit"] = isAudit == 1;
                RefStartButton();
            });

            Form.lblCondition.Text = "选择单据：" + data.GetValue<string>("text");
            // The grid load starts without waiting for the status request, so each callback may
            // finish first and both refresh the start button.
            LoadGridData(data.GetValue<int>("vchtype"),0);
        }
        
        /// <summary>
        /// Grid rows arrive in the callback, and the given row index is selected after the refresh.
        /// RefStartButton runs right away, before the rows arrive, using the node's current
        /// "isAudit" flag.
        /// </summary>
        private void LoadGridData(int vchtype, int rowIndex)
        {
            Service.GetGridData(vchtype,result=>
            {
                Form.grid.Refresh(result);
                Form.grid.SelectedRowIndex = rowIndex;
            });

            RefStartButton();
        }
        /// <summary>
        /// 启用
        /// </summary>
        internal void OnStartClick(object sender, System.EventArgs e)
        {
            TreeNode selectTN = Form.tvList.SelectedNode;
            if (selectTN == null)
                return;
            Carpa.Collections.IHashObject param = selectTN.Data as Carpa.Collections.IHashObject;
            if (param.GetValue<bool>("isGroup"))
                return;

            int vchtype = param.GetValue<int>("vchtype");

            // Asks the service to enable audit. Result 0 marks the node enabled. Any other result
            // means no audit flow is set yet, and the user is told to set one first.
            Service.SetBillIsAudit(vchtype, 1, result =>
            {
                if (result == 0)
                {
                    param["isAudit"] = true;
                    Form.tvList.SelectedNode.Data = param;
                    Form.tvList.SelectedNode.Icon = "/ClientCommonLibrary;component/Images/start.png";
                    RefStartButton();
                }
                else
                    MessageBox.Show("必须先设置审核流程才能启用。");
            });
        }

        /// <summary>
        /// 停用
        /// </summary>
        internal void OnStopClick(object sender, System.EventArgs e)
        {
            TreeNode selectTN = Form.tvList.SelectedNode;
            if (selectTN == null)
                return;
            Carpa.Collections.IHashObject param = selectTN.Data as Carpa.Collections.IHashObject;
            if (param.GetValue<bool>("isGroup"))
                return;
            int vchtype = param.GetValue<int>("vchtype");

            // Asks the service to disable audit. -1 and -2 both mean bills are still in approval
            // and differ only in the bill name shown. Any other result marks the node stopped.
            Service.SetBillIsAudit(vchtype, 0, result =>
            {
                if (result == -1)
                {
                    MessageBox.Show(string.Format("{0}中有单据在审批流程中，不能停用该审批流程。", GlobalStaticParams.GetBillName(vchtype)));
                }
                else if (result == -2)
                {
                    MessageBox.Show(string.Format("{0}中有单据在审批流程中，不能停用该审批流程。", Service.GetPlugInBillName(vchtype)));
                }
                else
                {
                    param["isAudit"] = false;
                    Form.tvList.SelectedNode.Data = param;
                    Form.tvList.SelectedNode.Icon = "/ClientCommonLibrary;component/Images/stop.png";
                    RefStartButton();
                }
            });
        }

        /// <summary>
        /// btnStart is a single toggle, disabled for group nodes. Its text is "停用" (stop) when
        /// "isAudit" is true and "启用" (start) otherwise. Clicks reach it through DoStartClick,
        /// which picks start or stop from the same flag.
        /// </summary>
        private void RefStartButton()
        {
            if (Form.tvList.SelectedNode == null)
                return;

            IHashObject data = Form.tvList.SelectedNode.Data as IHashObject;

            // 是组，不能启用、停用
            if (data.GetValue<bool>("isGroup"))
            {
                Form.btnStart.IsEnabled = false;
            }
            else
            {
                Form.btnStart.IsEnabled = true;

                if (data.GetValue<bool>("isAudit"))
                    Form.btnStart.Text = "停用";
                else
                    Form.btnStart.Text = "启用";

            }
        }
        #endregion

        internal void DoClose(object sender, System.EventArgs e)
        {
            Form.Close();
        }

        #region "初始化画面(登录部分)事件"
        internal void DoFormLoaded(object sender, System.EventArgs e)
        {
           
            // Selects the first child of the first root node, so the tree must have at least one
            // root with a child. This selection change is what loads the first bill's grid through
            // OnTvLeftChanged.
            Form.tvList.SelectedNode = Form.tvList.ChildNodes[0].ChildNodes[0];

        }
        #endregion
        internal void DoOpening(object sender, System.EventArgs e)
        {
            HashObject selectTN = (HashObject)Form.tvList.SelectedNode.Data;
            // The local named isGroup is the negation of the "isGroup" flag, so it is true for
            // bill nodes. Group menu items show only for bills, and exactly one of miStart or
            // miStop shows, chosen by "isAudit".
            bool isGroup = !selectTN.GetValue<bool>("isGroup");// isbill
            for (int i = 0; i < Form.groupMenu.Items.Count; i++)
            {

                (Form.groupMenu.Items[i] as MenuItem).IsVisible =  isGroup ?  true : false;

            }
            Form.miStart.IsVisible = isGroup && !selectTN.GetValue<bool>("isAudit");
            Form.miStop.IsVisible = isGroup && selectTN.GetValue<bool>("isAudit");

        }

        /// <summary>
        /// Double-clicking a bill node toggles its audit between enabled and disabled; group nodes
        /// are ignored.
        /// </summary>
        internal void OnUserTreeNodeDoubleClick(object sender, System.EventArgs e)
        {
            HashObject selectTN = (HashObject)Form.tvList.SelectedNode.Data;
            if (selectTN.GetValue<bool>("isGroup"))
            {
                return;
            }


            if (selectTN.GetValue<bool>("isAudit"))
                OnStopClick(sender, e);
            else
                OnStartClick(sender, e);
        }

        #region "复制"

        /// <summary>
        /// Copies the selected bill's audit flow to another bill type. The grid must have at least
        /// one level, checked through UIUtils.CheckError. The target cannot be the source and must
        /// appear in the tree. A target that already has audit details needs confirmation before it
        /// is overwritten.
        /// </summary>
        internal void DoCopyClick(object sender, System.EventArgs e)
        {
            TreeNode selectTN = Form.tvList.SelectedNode;
            if (selectTN == null)
                return;
            HashObject data = (HashObject)selectTN.Data;
            if (data.GetValue<bool>("isGroup"))
                return;

            // 检查本单据是否设置了审核流程
            UIUtils.CheckError(Form.grid.RecordCount == 0, string.Format("【{0}】没有审核流程，不能复制。", Form.tvList.SelectedNode.Text));

            // 调用单据选择器
            CommonClient.Selector.SelectorIntf.SelectBilltype(null, null, info =>
            {
                // Only the first entry returned by the selector is used as the copy target.
                int oVchtype = info[0].Rec;
                string oFullname = info[0].FullName;

                if (data.GetValue<int>("vchtype") == oVchtype)
                {
                    MessageBox.Show("不能将审核流程复制给自己。");
                    return;
                }
                if (!ExitsVchtype(oVchtype))
                {
                    MessageBox.Show(string.Format("不能将【{0}】的审核流程复制给【{1}】。", Form.tvList.SelectedNode.Text, oFullname));
                    return;
                }

                if (Service.GetVchtypeAuditDetailCount(oVchtype) > 0)
                {
                    string message = string.Format("【{0}】已设置审核流程，是否覆盖？", oFullname);
                    MessageCommonBox.ConfirmYesNo(message, (isYes) =>
                    {
                        if (isYes)
                            CopyAudit(data.GetValue<int>("vchtype"), Form.tvList.SelectedNode.Text, oVchtype, oFullname);
                    });
                    return;
                }

                CopyAudit(data.GetValue<int>("vchtype"), Form.tvList.SelectedNode.Text, oVchtype, oFullname);
            });
            
        }

        /// <summary>
        /// Sends source and target to the service with the barcode-config visibility turned into an
        /// int by ExtendFuc.ToInt. Every "msg" in "MsgTable" is collected. MsgCode -1 shows the
        /// messages as errors; any other code shows them normally and moves the tree to the target
        /// bill.
        /// </summary>
        private void CopyAudit(int sVchtype, string sFullname, int dVchtype, string dFullname)
        {

            // 复制(-1表示部分或全部被覆盖,0表示全部未覆盖或都没有覆盖)
            Service.CopyAudit(sVchtype, dVchtype,ExtendFuc.ToInt(Form.btnBarcodeConfig.IsVisible), result =>
            {
                

                CommonClient.Message.MessageComm messageComm;

                if (result.GetValue<int>("MsgCode") == -1)
                {
                    messageComm = new CommonClient.Message.MessageComm();
                    foreach (var item in result.GetValue<IList>("MsgTable"))
                    {
                        IHashObject obj = (IHashObject)item;
                        messageComm.AddMsg(obj.GetValue<string>("msg"));
                    }

                    messageComm.ShowErrorMsg();
                }
                else
                {

                    messageComm = new CommonClient.Message.MessageComm();
                    foreach (var item in result.GetValue<IList>("MsgTable"))
                    {
                        IHashObject obj = (IHashObject)item;
                        messageComm.AddMsg(obj.GetValue<string>("msg"));
                    }
                    messageComm.ShowMsg();
                    // 设置选择的树节点
                    SetSelectedNode(dVchtype);
                }
            });
        }

        /// <summary>
        /// Flattens the whole tree with ExtendFuc.ToAllList and returns true if any node, group or
        /// bill, has a matching "vchtype".
        /// </summary>
        private bool ExitsVchtype(int vchtype)
        {
            List<TreeNode> list = ExtendFuc.ToAllList(Form.tvList.ChildNodes);
            foreach (TreeNode node in list)
            {
                if ((node.Data as IHashObject).GetValue<int>("vchtype") == vchtype)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the first non-group node with the given vchtype, keeping the current selection if
        /// none matches. Dispatcher.BeginInvoke runs the expand-and-select later on the dispatcher.
        /// The new selection then goes through OnTvLeftChanged, which reloads the grid for that
        /// bill.
        /// </summary>
        private void SetSelectedNode(int vchtype)
        {
            List<TreeNode> list = ExtendFuc.ToAllList(Form.tvList.ChildNodes);
            TreeNode selectNode = Form.tvList.SelectedNode;
            foreach (TreeNode node in list)
            {
                if ((node.Data as IHashObject).GetValue<int>("vchtype") == vchtype
                    && !(node.Data as IHashObject).GetValue<bool>("isGroup") )
                {
                    selectNode = node;
                    break;
                }
            }

            Form.Dispatcher.BeginInvoke(() =>
            {
                selectNode.ParentNode.IsExpanded = true;
                Form.tvList.SelectedNode = selectNode;
            }
            );

            
        }

        #endregion

        internal void DoStartClick(object sender, System.EventArgs e)
        {
            // The start/stop button reuses the double-click logic, so it toggles by the node's
            // "isAudit" flag and ignores group nodes.
            OnUserTreeNodeDoubleClick(sender, e);
        }


        #region "BillAuditConfigForm"
        protected override BillAuditConfigForm CreateForm()
        {
            // Builds the form from its GAML layout file.
            return GamlReader.LoadForm<BillAuditConfigForm>("SysMaintainManage/BusinessManage/BillAuditConfig.gaml");
        }
        #endregion
    }
}
