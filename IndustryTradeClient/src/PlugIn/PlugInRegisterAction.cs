/*
 * Drives the plug-in registration page, where a grid lists plug-ins from the service and buttons
 * install, re-register or uninstall the plug-in chosen in a dialog or in the grid. Installing and
 * re-registering both pass through CheckKeyNo, which reads the plug-in's info from the service
 * and, depending on its flags, opens either an online purchase form (PlugInOnlineReg) or a local
 * key-entry form (PlugInReg). Every verification outcome is reported through an
 * AfterCheckPlugInKeyNo callback rather than a return value. Most service calls take callbacks, so
 * each step starts inside the previous step's callback, and a finished change either reloads the
 * browser window or refreshes the grid and the plug-in menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using Carpa.Net;
using ClientCommonLibrary.Common;
using CommonClient.Message;
using CommonClient.PlugIn;
using IndustryTradeServer.PlugIn;
using IndustryTradeServer.PlugIn.Proxy;
using System.Windows.Browser;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.PlugIn
{
    /// <summary>
    /// 插件客户验证结束后的回调：success 为验证是否通过
    /// </summary>
    public delegate void AfterCheckPlugInKeyNo(bool success);

    public class PlugInRegisterAction : PageAction<PlugInRegisterForm, PlugInRegisterServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize ();
            // The grid is filled as soon as the page is initialised.
            RefreshGridData();
        }

        private void RefreshGridData()
        {
            // Used after each install, re-register and uninstall; the grid is replaced with the
            // service result when the callback arrives.
            Service.GetGridData((result) =>
            {
                Form.MainGrid.Refresh(result);
            });
        }

        /// <summary>
        /// Decides whether a plug-in passes customer verification and reports the answer through
        /// OnFinish. An empty file name fails at once with false. The answer is true when
        /// NeedCheckKeyNo is false, when the plug-in is already registered, or when the user
        /// declines the optional registration prompt. False therefore comes only from an empty
        /// name, a wrong key entry, or an online result rejected by PlugInOnlineReg.
        /// </summary>
        private void CheckKeyNo(string PlugFileName, AfterCheckPlugInKeyNo OnFinish)
        {
            if (string.IsNullOrEmpty(PlugFileName))
            {
                if (OnFinish != null)
                    OnFinish(false);
                return;
            }
            //拼插件子公司验证信息
            PlugInRegRet plugInRegRet = new PlugInRegRet();
            // GetPlugInInfo returns its data directly, unlike the callback-based calls elsewhere
            // here, and every flag used below is read from this one object.
            IHashObject obj = Service.GetPlugInInfo(PlugFileName);

            plugInRegRet.DogNo = obj.GetValue<string>("DogNo");
            plugInRegRet.FileName = PlugFileName;
            plugInRegRet.Mobile = obj.GetValue<string>("Mobile");
            // pubKeyNo decides which key PlugInReg compares against. When it is empty, CheckKeyNo
            // becomes true and the entered code is checked against Service.GetKeyNo; otherwise the
            // code must equal pubKeyNo.
            string pubKeyNo = obj.GetValue<string>("PubKeyNo");
            int TrailCount = obj.GetValue<int>("TrailBillCount");
            bool TrialEnded = obj.GetValue<bool>("PlugInCheckTrialEnded");

            //如果无客户验证，则UK为空
            plugInRegRet.CheckKeyNo = string.IsNullOrEmpty(pubKeyNo);
            
            bool NeedCheckKeyNo = obj.GetValue<bool>("NeedCheckKeyNo");
            bool isOnlineReg = obj.GetValue<bool>("PlugInOnlineReg");
            plugInRegRet.PlugInCaption = obj.GetValue<string>("PlugInCaption");
            plugInRegRet.PlugInDeveloper = obj.GetValue<string>("PlugInDeveloper");
            //是否需要进行KeyNo验证
            if (NeedCheckKeyNo)
            {
                //如果为线上注册,则先判断是否已经注册,未注册则进入线上注册
                if (isOnlineReg)
                {
                    //首先判断是否线上已经付款
                    int nPlugInOnlineReg = Service.CheckPlugInHasRegOnLine(PlugFileName);
                    // A result of 1 counts as already registered and finishes with true. A result
                    // of -20 first shows a notice and opens the online form only after it is
                    // dismissed. Any other value opens the online form directly, and the code is
                    // passed on so PlugInOnlineReg can decide how its result is judged.
                    if (nPlugInOnlineReg != 1)
                    {
                        if (nPlugInOnlineReg == -20)
                        { //超出试用次数，跳转到线上应用购买页面
                            string ss = string.Format("应用【{0}】为收费应用，你的试用即将到期，为保证你的正常使用，请与当地代理商联系付费事宜。",
                                    plugInRegRet.PlugInCaption);
                            MessageBox.Show(ss, () =>
                            {
                                PlugInOnlineReg(plugInRegRet,PlugFileName, nPlugInOnlineReg, onlineresult =>
                                {
                                    if (OnFinish != null)
                                        OnFinish(onlineresult);
                                });
                            });
                        }
                        else
                        {
                            PlugInOnlineReg(plugInRegRet, PlugFileName, nPlugInOnlineReg, onlineresult =>
                            {
                                if (OnFinish != null)
                                    OnFinish(onlineresult);
                            });
                        }
                    }
                    else
                    {
                        if (OnFinish != null)
                            OnFinish(true);
                    }
                }
                else
                { //不是在线验证
                    // On the offline path, when CheckHasReg finds no registration, an ended trial
                    // (TrialEnded, or CheckPlugInHasOverDue for TrailBillCount) forces the
                    // key-entry form with no prompt; otherwise the user is asked first and may
                    // decline.
                    bool hashReg = Service.CheckHasReg(plugInRegRet.DogNo, plugInRegRet.Mobile, plugInRegRet.FileName, pubKeyNo);
                    //不管哪种方式重新注册进来，还是输入本地注册信息，都有注册标志，已经验证通过
                    //如果需要进行客户验证，但未建立UK,加密锁信息，进行重新注册
                    if (!hashReg)
                    {
                        //如果试用到期直接强制注册
                        if (TrialEnded || Service.CheckPlugInHasOverDue(TrailCount))
                        {
                            PlugInReg(plugInRegRet,pubKeyNo, result =>
                            {
                                OnFinish(result);
                            });
                        }
                        else
                        {
                            string s = string.Format("应用还没有注册，是否现在进行注册？");
                            // Declining here still finishes with true, so the caller goes on as if
                            // verification had passed.
                            MessageCommonBox.ConfirmYesNo(s, (msgresult) =>
                            {
                                if (msgresult)
                                {
                                    PlugInReg(plugInRegRet, pubKeyNo, result =>
                                    {
                                        OnFinish(result);
                                    });
                                }
                                else
                                   OnFinish(true);
                            });
                        }
                    }
                    else
                    {
                        //否则，已经注册
                        if (OnFinish != null)
                            OnFinish(true);
                    }
                }
            }
            else
            {
                if (OnFinish != null)
                    OnFinish(true);
                    }
            }

        

        /// <summary>
        /// Opens the online registration form and turns its result into OnFinish. Only the codes -3
        /// and -5 make the form's result matter: then 1 or -2 pass and anything else fails, while
        /// for every other code the answer is true whatever the form returns. OnFinish is reached
        /// only through OnSuccessed. The file name, caption and developer are saved through
        /// AddPlugInInfo whenever the form closes, whether or not OnSuccessed was raised.
        /// </summary>
        private void PlugInOnlineReg(PlugInRegRet plugInRegRet, string PlugFileName, int nPlugInOnlineReg, AfterCheckPlugInKeyNo OnFinish)
        {
            PlugInOnlinePubRegAction act = new PlugInOnlinePubRegAction();
            act.PageParams["PlugInFileName"] = PlugFileName;
            act.PageParams["PlugInCaption"] = plugInRegRet.PlugInCaption;
            act.PageParams["PlugInDeveloper"] = plugInRegRet.PlugInDeveloper;
            act.Form.ShowModal();
            
            act.OnSuccessed += result =>
            {
                if (nPlugInOnlineReg == -3 || nPlugInOnlineReg == -5)
                {
                    if (result != 1 && result != -2)
                        OnFinish(false);
                    else
                        OnFinish(true);
                }
                else
                    OnFinish(true);
            };
            //保存购买的应用基本信息
            act.Form.Closed += (ss, ee) =>
            {
                Service.AddPlugInInfo(PlugFileName, plugInRegRet.PlugInCaption, plugInRegRet.PlugInDeveloper, () => { });
            };
        }

        /// <summary>
        /// Opens the key-entry form with the plug-in's details and checks the code it returns. With
        /// CheckKeyNo true, the code must match Service.GetKeyNo for the returned dog number,
        /// mobile and file name, and it is saved with keyType 0. Otherwise the code must equal
        /// pubKeyNo and keyType stays 1. A mismatch shows an error and finishes with false without
        /// saving, while a match is saved through SaveReg before OnFinish(true).
        /// </summary>
        private void PlugInReg(PlugInRegRet plugInRegRet, string pubKeyNo, AfterCheckPlugInKeyNo OnFinish)
        {
            PlugInPubRegAction act = new PlugInPubRegAction();
            act.PageParams["PlugInRegRet"] = plugInRegRet;
            act.Form.ShowModal();
            act.OnSuccessed += result =>
            {
                int keyType = 1;
                if (plugInRegRet.CheckKeyNo)
                {
                    if (!result.KeyNo.Equals(Service.GetKeyNo(result.DogNo, result.Mobile, result.FileName)))
                    {
                        MessageBox.Show("注册码输入错误。");

                        if (OnFinish != null)
                            OnFinish(false);
                        return;
                    }
                    keyType = 0;
                }
                else
                {
                    if (!result.KeyNo.Equals(pubKeyNo))
                    {
                        MessageBox.Show("注册码输入错误。");
                        if (OnFinish != null)
                            OnFinish(false);
                        return;
                    }
                }
                Service.SaveReg(keyType, result.DogNo, result.Mobile, result.FileName, result.KeyNo);
                //服务端添加登录插件标志
                if (OnFinish != null)
                    OnFinish(true);
            };
        }

        /// <summary>
        /// Lets the user pick a plug-in file in a modal; on Ok, an empty file name does nothing.
        /// The install prompt from the service decides the next step: no message installs at once,
        /// a message with canInstall asks first and only the first button (index 0) installs, and a
        /// message without canInstall is just shown.
        /// </summary>
        internal void DobtnRegisterClick(object sender, EventArgs e)
        {
            PlugInUnRegFileAction plugInRegForm = new PlugInUnRegFileAction();
            plugInRegForm.Form.ShowModal();
            plugInRegForm.Form.Ok += (ss, se) =>
                {
                    string pluginFileName = plugInRegForm.PageParams.GetValue<string>("PlugInFileName");
                    if (!string.IsNullOrEmpty(pluginFileName))
                        Service.GetInstallPromptString(pluginFileName, (data) =>
                            {
                                var Msg = data.GetValue<string>("msg");
                                if (string.IsNullOrEmpty(Msg)) InstallPlugIn(pluginFileName);
                                else
                                {
                                    if (data.GetValue<bool>("canInstall"))
                                    {
                                        //先弹出窗口，确认一下  后台返回true的时候
                                       MessageBox.Ask(Msg, new string[] { "是", "否" }, (r) =>
                                       {
                                           if (r == 0)
                                               InstallPlugIn(pluginFileName);
                                       });
                                    }
                                    else
                                        MessageBox.Show(Msg);
                                }
                            });
                };
        }

        //插件安装方法（服务端处理方法）
        private void InstallPlugIn(string plugInFileName)
        {
            // After a successful install, the flow carries on whatever CheckKeyNo reports.
            // GetNeedRefreshPage then chooses between reloading the browser window and refreshing
            // the grid and plug-in menu.
            Service.RegisterPlugIn(plugInFileName, result =>
            {
                if (result.GetValue<bool>("Success"))
                {
                    MessageBox.Show(string.Format("应用【{0}】安装成功。", result.GetValue<string>("PlugInCaption")), () =>
                    {
                        //进行客户验证处理
                        CheckKeyNo(plugInFileName, (success) =>
                        {
                            Service.GetNeedRefreshPage(plugInFileName, (needed) =>
                                {
                                    if (needed)
                                    {
                                        MessageBox.Show("您安装的应用需要重新登录才能正常使用，点击确定刷新。", () =>
                                        {
                                            // Reloading the browser window restarts the whole
                                            // client, so the grid and menu are not refreshed
                                            // separately on this branch.
                                            HtmlPage.Window.Eval("window.location.reload();");
                                        });
                                    }
                                    else
                                    {
                                        RefreshGridData();
                                        CommonFunc.RefreshPlugInMenu();
                                    }
                                });
                        });
                    });
                    
                   
                }
                else
                {
                    //执行失败
                    IList lst = result.GetValue<IList>("errMsg");
                    // Each entry in errMsg becomes one message; when the list is empty, only the
                    // plug-in menu is refreshed.
                    MessageComm mc = new MessageComm();
                    foreach (var str in lst)
                    {
                        mc.AddMsg(str.ToString());
                    }
                    if (mc.HasMsg())
                        mc.ShowErrorMsg();
                    else
                        CommonFunc.RefreshPlugInMenu();
                }
            });
        }

        internal void DobtnReRegisterClick(object sender, EventArgs e)
        {
            //进行重新验证注册
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            // Needs a selected row with a non-empty managename. The existing registration is
            // deleted first, then verification runs, and the plug-in is registered again only when
            // CheckKeyNo reports true; when it reports false, nothing further is done. On success
            // only the grid is refreshed, with no page-reload check.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("managename"))) return;
            string AManageName = rowData.GetValue<string>("managename");

            Service.DeleteRegisteredPlugIn(AManageName, () =>
            {
                //进行客户验证处理
                CheckKeyNo(AManageName, (success) =>
              {
                  if (success)
                  {
                      Service.RegisterPlugIn(AManageName, (result) =>
                      {
                          if (result.GetValue<bool>("Success"))
                          {
                              MessageBox.Show(string.Format("应用【{0}】安装成功。", result.GetValue<string>("PlugInCaption")));
                              RefreshGridData();
                          }
                          else
                          {
                              //执行失败
                              IList lst = result.GetValue<IList>("errMsg");
                              MessageComm mc = new MessageComm();
                              foreach (var str in lst)
                              {
                                  mc.AddMsg(str.ToString());
                              }
                              if (mc.HasMsg())
                                  mc.ShowErrorMsg();
                              else
                                  CommonFunc.RefreshPlugInMenu();
                          }
                      });
                  }
              });
            });
        }
        //删除插件
        internal void DobtnDeRegisterClick(object sender, EventArgs e)
        {
            IHashObject rowData = Form.MainGrid.SelectedRowData;
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("managename"))) return;
            string AManageCaption = rowData.GetValue<string>("managecaption");
            string s = string.Format("是否确定卸载应用【{0}】？", AManageCaption);
            // Button index 0 is the first option; any other answer leaves the plug-in in place. A
            // non-empty uninstall prompt from the service is shown instead of uninstalling.
            MessageBox.Ask(s, new string[] { " 是 ", " 否 " }, (result) =>
            {
                //回调中先获取卸载提示，有提示则不能卸载
                if (result == 0)
                {
                    string AManageName = rowData.GetValue<string>("managename");
                    Service.GetUninstallPromptString(AManageName, prompt => {
                        if (string.IsNullOrEmpty(prompt)) DoDeletePlugin(AManageName);
                        else MessageBox.Show(prompt);
                    });
                }
            });
        }
        private void DoDeletePlugin(string name)
        {
            // GetNeedRefreshPage is asked before the delete, while the plug-in is still
            // registered. Its answer chooses the outcome: either reload the browser window, or
            // show a success message and then refresh the grid and plug-in menu.
            Service.GetNeedRefreshPage(name, needed => Service.DeleteRegisteredPlugIn(name, () =>
            {
                if (needed) MessageBox.Show("卸载后需要重新登录才能正常使用，点击确定刷新。", () => HtmlPage.Window.Eval("window.location.reload();"));
                else MessageBox.Show("卸载应用成功。", () =>
                {
                    RefreshGridData();
                    CommonFunc.RefreshPlugInMenu();
                });
            }));
        }

        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            Form.Close();
        }
        internal void DoPageSelected(object sender, EventArgs e)
        {
            // The uninstall button is shown only while the registered plug-ins tab is selected.
            if (Form.pgRegister.SelectedTab == Form.tpRegisteredPlugIn)
            {
                Form.btnDeRegister.IsVisible = true;
            }
            else
            {
                Form.btnDeRegister.IsVisible = false;
            }
        }

        public PlugInRegisterAction(PlugInRegisterForm form) : base(form)
        {
        }

        public PlugInRegisterAction()
        {
        }


        protected override PlugInRegisterForm CreateForm()
        {
            // Builds the page from the GAML definition at this path.
            return GamlReader.LoadForm<PlugInRegisterForm>("PlugIn/PlugInRegister.gaml");
        }
    }
}
