using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.OAMessage;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.WorkTable.Proxy;

namespace IndustryTradeClient.WorkTable
{
    public class OAGuiderAction : PageAction<OAGuiderForm, OAGuiderServiceProxy>, IOAGuiderForm
    {
        protected string selectNode = string.Empty;
        protected IHashObject param = new HashObject();
        private int mReadMaxId = 0;
        private bool mShowWaiting = true;
        private int callIndex = 0;

        private int[] NoSelectVchtype = new int[] { 117, 127,
                170, 171, 172, 173, 174, 175, 176, 177, 178,
                180, 181, 182, 183, 184, 185, 186, 187,
                190, 191, 192,
                211, 212, 213, 214 };

        public OAGuiderAction(OAGuiderForm form)
            : base(form)
        {
        }

        public OAGuiderAction()
        {
        }

        protected override OAGuiderForm CreateForm()
        {
            return GamlReader.LoadForm<OAGuiderForm>("WorkTable/OAGuider.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            //委托
            Form.messagePanel.OnPageChange += new CMMessagePanel.PageChange(messagePanel_OnPageChange);

            //读取全部弹窗消息
            ReadMessage(null);


            //注册浏览器大小改变事件
            Application.Current.Host.Content.Resized += new EventHandler(Content_Resized);

            //SetContorlMargin
            SetContorlMargin();

            //自动登陆
            Form.LandOpen.IsChecked = GlobalStaticParams.CheckSysCon(126);
            // 
            SetLeftBar();

            Form.messagePanel.UpEnabledImage = string.Format("{0}Images/消息翻页左1.png", "/ClientCommonLibrary;component/");
            Form.messagePanel.UpDisabledImage = string.Format("{0}Images/消息翻页左2.png", "/ClientCommonLibrary;component/");
            Form.messagePanel.DownEnabledImage = string.Format("{0}Images/消息翻页右1.png", "/ClientCommonLibrary;component/");
            Form.messagePanel.DownDisabledImage = string.Format("{0}Images/消息翻页右2.png", "/ClientCommonLibrary;component/");
            Form.messagePanel.LeftImage = CommonFunc.GetSYSImageName("MessageTitle.png", true);

            (PageManager.MainForm.Action as IMainForm).AddMainTimerCall(new MainTimerCall(TimerCall));

            SetMessage();
            Form.LandOpen.IsVisible = true;
        }

        void messagePanel_OnPageChange(object sender)
        {
            // Only the cells of the current page get their icon updated here. Rows on other pages
            // get theirs when that page is shown.
            foreach (CMMessageButton cell in Form.messagePanel.PageData)
            {
                if (cell.DataValue.GetValue<bool>("isread"))
                    cell.Icon = "";
                else
                    cell.Icon = string.Format("{0}Images/未读消息标识.PNG", "/ClientCommonLibrary;component/");
            }
        }

        /// <summary>
        /// 外部定时调用
        /// </summary>
        private void TimerCall(object stateInfo, CallAction callAction)
        {
            ReadMessage(callAction);
        }

        private void ReadMessage(CallAction callAction)
        {
            if (mShowWaiting)
                Service.ShowWaiting(Form, "消息加载中");

            callIndex++;
            // mReadMaxId is the highest message id seen so far, so each poll only asks for newer
            // messages. It stays at its value until a manual refresh resets it to 0.
            Service.GetNoReadMessage(mReadMaxId, callIndex,
                new WebServiceSucceedEventHandler<IHashObject>(delegate(IHashObject result)
                {
                    // Only the reply to the latest request is applied. callIndex is bumped on
                    // every call, so an older reply that arrives late fails this check and is
                    // dropped, and older messages are never shown above newer ones.
                    if (callIndex == result.GetValue<int>("callIndex"))     //处理异步回调会将之后的消息刷新到之前显示的情况
                    {
                        // The waiting indicator is shown only until the first accepted reply.
                        // Later timer polls stay silent unless a manual refresh sets the flag
                        // again.
                        mShowWaiting = false;
                        var tabl = result.GetValue<IList>("dt");
                        if (tabl.Count > 0)
                        {
                            foreach (HashObject row in tabl)
                            {
                                if (row.GetValue<int>("id") > mReadMaxId)
                                    mReadMaxId = row.GetValue<int>("id");

                                // Every newly fetched row starts out unread. The flag is stored on
                                // the row itself, and the double-click, forward, reply and details
                                // handlers set it to true.
                                row["isread"] = false;

                                // Each row is put at the front of the panel. If the reply lists
                                // rows oldest first, the newest one ends up on top.
                                Form.messagePanel.AddDataToFrist(row);
                            }
                            // The panel is redrawn once after all rows are added, not once per
                            // row, and only when the reply held at least one row.
                            Form.messagePanel.Refresh();
                        }
                        // The timer's callback runs only when the reply matches the latest
                        // request. A reply that is dropped as stale never calls it.
                        if (callAction != null)
                            callAction();
                    }
                }));
        }

        /// <summary>
        /// A row stays unread only if it is unread now and its id appears in noReadMessage. Every
        /// other row in the panel is marked read, including rows that are missing from the list.
        /// </summary>
        private void SetMessageStat(IList noReadMessage)
        {
            int id;
            bool readState = false;

            foreach (HashObject row in Form.messagePanel.DataSource)
            {
                id = row.GetValue<int>("id");
                readState = true;
                if (!row.GetValue<bool>("isread"))
                {
                    foreach (HashObject noRead in noReadMessage)
                    {
                        if (noRead.GetValue<int>("id") == id)
                        {
                            readState = false;
                            break;
                        }
                    }
                }
                row["isread"] = readState;
            }

            // After the flags change, the unread icons on the visible page are redrawn to match.
            messagePanel_OnPageChange(null);
        }

        /// <summary>
        /// 判断当前消息是否已在滚动面板中显示
        /// </summary>
        /// <param name="param">消息资料</param>
        /// <returns>True:消息存在 False:消息不存在</returns>
        private bool MessageIsExits(HashObject param)
        {
            int id = param.GetValue<int>("id");
            foreach (HashObject data in Form.messagePanel.DataSource)
            {
                if (id == data.GetValue<int>("id"))
                    return true;
            }
            return false;
        }

        private void SetMessage()
        {
            //消息部分
            #region
            //查看消息详情
            Form.messagePanel.OnDoubleClick += delegate(object s, EventArgs e)
            {
                var msg = (s as CMMessageButton).DataValue;
                (s as CMMessageButton).Icon = "";
                // The message is marked read locally before the detail dialog opens, so the panel
                // shows it as read even if the server call below fails.
                msg["isread"] = true;//阅后即读
                new MessageDetailsAction()
                {
                    PageParams = msg
                }.ExecuteModal();

                //标记为已读
                Service.SetMessageRead(msg.GetValue<int>("id"), delegate() { });
            };

            //转发
            Form.messagePanel.OnForwardClick += delegate(object s, EventArgs e)
            {
                // Forwarding and replying need the same right (2038) as the "发送消息" menu item. If
                // the check fails, the message is not marked read.
                UIUtils.CheckError((!Service.CheckLimit(2038)),
                    "没有使用发送消息的权限。");

                var msg = (s as CMMessageButton).DataValue;
                (s as CMMessageButton).Icon = "";
                msg["isread"] = true;//阅后即读

                var action = new SendMessageAction();
                var parm = new HashObject()
                {
                    { "VchCode", msg.GetValue<int>("vchcode") },
                    { "VchType", msg.GetValue<int>("vchtype") },
                    { "Content", msg.GetValue<string>("content") },
                    { "SendClose", true }
                };

                action.Form.PageParams = parm;
                action.ExecuteModal();
            };

            //回复
            Form.messagePanel.OnReplyClick += delegate(object s, EventArgs e)
            {
                UIUtils.CheckError((!Service.CheckLimit(2038)),
                "没有使用发送消息的权限。");

                var msg = (s as CMMessageButton).DataValue;
                (s as CMMessageButton).Icon = "";
                msg["isread"] = true;//阅后即读

                // Sender "00000" marks a system message, which cannot be replied to. The read flag
                // is set before this check, so even a rejected reply marks the message read.
                UIUtils.CheckError((msg.GetValue<string>("sender") == "00000"), "该消息为系统发送，不能回复。");

                var action = new SendMessageAction();
                var parm = new HashObject()
                {
                    { "VchCode", msg.GetValue<int>("vchcode") },
                    { "VchType", msg.GetValue<int>("vchtype") },
                    { "Receiver", string.Format("'{0}'", msg.GetValue<string>("sender")) },
                    { "SendClose", true }
                };

                action.Form.PageParams = parm;
                action.ExecuteModal();
            };

            //查看消息详情
            Form.messagePanel.OnShowDetails += delegate(object s, EventArgs e)
            {
                var msg = (s as CMMessageButton).DataValue;
                (s as CMMessageButton).Icon = "";
                msg["isread"] = true;//阅后即读
                new MessageDetailsAction()
                {
                    PageParams = msg
                }.ExecuteModal();

                //标记为已读
                Service.SetMessageRead(msg.GetValue<int>("id"), delegate() { });
            };
            #endregion
        }

        private void LoadBill(IHashObject data)
        {
            if (data == null)
                return;

            int vchcode = data.GetValue<int>("vchcode");
            int vchtype = data.GetValue<int>("vchtype");

            if (vchtype != 0)
            {
                FunParams tempBit = new FunParams();
                tempBit.vchcode = vchcode;
                tempBit.vchtype = vchtype;
                BillInterFace billInterFace = new BillInterFace();
                // The checks run in order. Types 501–503 open as OA bills. Types in
                // NoSelectVchtype open nothing. Types 901 and 903 use the online loader. Every
                // other nonzero type goes to AllLoadBill. A type of 0 loads nothing.
                if (vchtype >= 501 && vchtype <= 503)
                {
                    billInterFace.LoadOABill(tempBit);
                }
                else if (vchtype.In(NoSelectVchtype))
                {
                    return;
                }
                else if (vchtype == 901 || vchtype == 903)
                {
                    billInterFace.LoadOnlineVchType(tempBit);
                }
                else
                {
                    billInterFace.AllLoadBill(tempBit);
                }
            }
        }
        private void SetLeftBar()
        {
            Form.leftBar.ClassBottomImage = CommonFunc.GetSYSImageName("GZTFGF.png", true);

            #region 菜单 待办事项
            // The last argument is the button's DataValue. A positive value opens a function
            // window, -2 opens the common-work desktop, and -1 only groups child buttons.
            Form.leftBar.AddParentButton("待办事项", CommonFunc.GetSYSImageName("DBSX.png", true), -1);
            // The first argument of AddChildButton is the parent's position in the order the
            // parents are added. "待办事项" is 0, "任务管理" is 3, "日程管理" is 4 and "消息管理" is 5.
            Form.leftBar.AddChildButton(0, "待审核单据", 1974);
            Form.leftBar.AddChildButton(0, "待完成任务", 2095);
            #endregion
            #region 菜单 常用工作
            Form.leftBar.AddParentButton("常用工作", CommonFunc.GetSYSImageName("CYGZ.png", true), -2);
            #endregion
            #region 菜单 公司公告
            // "公司公告" has no children and carries function id 3002 directly, so a click opens it
            // through OpenFunctionFrom.
            Form.leftBar.AddParentButton("公司公告", CommonFunc.GetSYSImageName("GSGG.png", true), 3002);
            #endregion
            #region 菜单 任务管理
            Form.leftBar.AddParentButton("任务管理", CommonFunc.GetSYSImageName("RWGL.png", true), -1);
            Form.leftBar.AddChildButton(3, "我分配的任务", 2030);                //我分配的任务
            Form.leftBar.AddChildButton(3, "我接收的任务", 2031);                //我接受的任务   
            #endregion
            #region 菜单 日程管理
            Form.leftBar.AddParentButton("日程管理", CommonFunc.GetSYSImageName("RCGL.png", true), -1);
            Form.leftBar.AddChildButton(4, "日程查询", 2033);
            #endregion
            #region 菜单 消息管理
            Form.leftBar.AddParentButton("消息管理", CommonFunc.GetSYSImageName("XXGL.png", true), -1);
            Form.leftBar.AddChildButton(5, "发送消息", 2038);             //发送消息
            Form.leftBar.AddChildButton(5, "消息查询", 2036);          //消息查询
            Form.leftBar.AddChildButton(5, "查看操作员", 2037);              //查看操作员
            Form.leftBar.AddChildButton(5, "消息组设置", 2046);        //消息组设置
            Form.leftBar.AddChildButton(5, "常用接收人", 2039);     //常用接收人
            #endregion

            #region 事件统一处理
            Form.leftBar.OnButtonClick += delegate(object s, MouseButtonEventArgs e)
            {
                var FormType = (int)(s as CMCustomButton1).DataValue;

                if (FormType > 0)      //功能窗口
                {
                    if (FormType == 1974)
                    {
                        UIUtils.CheckError((!Service.CheckLimit(1974)),
                            "没有使用单据审核中心的权限。");
                        var parm = new HashObject()
                        {
                            { "VchType", "0" },
                            { "BTypeId", "00000" },
                            { "ETypeId", "00000" },
                            { "BeginDate", ServerContext["BeginDate"].ToString() },
                            { "EndDate", ServerContext["EndDate"].ToString() }
                        };
                        // QueryParamStr joins the two dates with "--". For example, BeginDate
                        // "2000-01-01" and EndDate "2000-12-31" give "2000-01-01--2000-12-31".
                        parm["QueryParamStr"] = parm.GetValue<string>("BeginDate") + "--" + parm.GetValue<string>("EndDate");
                        // The page opens only after the right's detail is fetched. If the reply
                        // has no detailLimit, powerdetail is set to an empty string.
                        Service.HasLimit(1974,
                                (WebServiceSucceedEventHandler<IHashObject>)delegate(IHashObject limit)
                            {
                                parm["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                                PageManager.ShowPage(string.Format("{0}/AutoPopup/AuditCenter.gaml", "Common"), parm);
                            });
                    }
                    else if (FormType == 2095)
                    {
                        UIUtils.CheckError((!Service.CheckLimit(2095)),
                            "没有使用待完成任务的权限。");
                        var parm = new HashObject()
                        {
                            { "BeginDate", ServerContext["BeginDate"].ToString() },
                            { "EndDate", ServerContext["EndDate"].ToString() },
                            { "Summary", "" },
                            { "ExigenceGrade", "0" },
                            { "SelectIndex", "0" },
                            { "LMode", -1 }
                        };
                        parm["QueryParamStr"] = parm.GetValue<string>("BeginDate") + "--" + parm.GetValue<string>("EndDate") + " " + "查找范围：我提交待完成任务  优先级：全部任务";
                        Service.HasLimit(2095,
                                (WebServiceSucceedEventHandler<IHashObject>)delegate(IHashObject limit)
                        {
                            parm["powerdetail"] = limit.GetValue<string>("detailLimit", "");
                            PageManager.ShowPage(string.Format("{0}/WorkTable/Report/TaskReport.gaml", "IndustryTrade"), parm);
                        });
                    }
                    else
                    {
                        CommonClient.Common.MenuCheckAction.OpenFunctionFrom(FormType);
                    }
                }
                else      //菜单跳转
                {
                    switch (FormType)
                    {
                        case -2:
                            {
                                //常用工作(暂不做权限判定，自动场景中有权限判定)
                                if (!ClientSysInfoCommon.CheckSysInfoActiveXInstall())
                                    return;
                                PageManager.ShowPage(string.Format("{0}/WorkTable/BusinessManage/CustomDeskTop.gaml", "IndustryTrade"));

                            }
                            break;
                    }
                }
            };
            #endregion

        }
        private void ExpandedTreeNode(TreeNodeCollection trc)
        {
            foreach (TreeNode childNode in trc)
            {
                childNode.IsExpanded = true;
                if (childNode.ChildNodes.Count > 0)
                    ExpandedTreeNode(childNode.ChildNodes);
            }
        }

        void Content_Resized(object sender, System.EventArgs e)
        {
            SetContorlMargin();
        }

        private void SetContorlMargin()
        {
            // The panel sizes are scaled from a 671-pixel design height. For h = 671, leftBar is
            // floor(655) - 2 = 653 and messagePanel is floor(637) - 4 = 633. The panel width is
            // the MDI width minus 170, which leaves room for the left bar.
            double w = CommonFunc.MdiWidth - 10;
            double h = CommonFunc.MdiHeight;

            Form.messagePanel.Width = w - 160;

            double initheigh = 671;
            // initheigh is a double, so 655 / initheigh is a floating-point division. With two
            // ints it would be integer division and give 0.
            Form.leftBar.Height = Math.Floor(h * (655 / initheigh)) - 2;

            Form.messagePanel.Height = Math.Floor(h * (637 / initheigh)) - 4;
            // RefreshSize is called after Width and Height are both set, so the panel lays out
            // once with the final size.
            Form.messagePanel.RefreshSize();
        }

        private double Zero(double d)
        {
            return d < 0 ? 0 : d;
        }

        internal void DoCloseClick(object sender, System.EventArgs e)
        {
            Form.DoCancel();
        }

        internal void DoChangeAuto(object sender, System.EventArgs e)
        {
            // The local setting 126 is updated before the server call, so the checkbox and the
            // local setting agree even if the save fails.
            GlobalStaticParams.SetOneSysCon(126, Form.LandOpen.IsChecked ? 1 : 0);
            Service.SetSysCon(Form.LandOpen.IsChecked, delegate() { });
        }

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (PageManager.MainForm.Action as IMainForm).DeleteMainTimerCall(new MainTimerCall(TimerCall));
        }

        internal void DoRefreshMeesage(object sender, System.EventArgs e)
        {
            // Clearing the panel and resetting mReadMaxId to 0 makes the next request fetch every
            // unread message again instead of only newer ones.
            Form.messagePanel.Clear();
            mReadMaxId = 0;
            mShowWaiting = true;
            ReadMessage(null);
        }


        #region IOAGuiderForm 成员

        public void RefreshFormSize()
        {
            SetContorlMargin();
        }

        #endregion
    }
}
