/*
 * Runs the client-side dongle check and registration dialogs, talking to the server only through a
 * DogRegisterServiceProxy. The constructor reads the dongle state into a hash. BeginRegister
 * stores the caller's ok and cancel callbacks and then takes one of two paths: renewing the
 * validity period, or prompting for and performing registration. Each dialog's Ok or Cancel
 * handler picks the next step, and most paths end in DoOk or DoCancel. The shared state is the
 * dongle hash, the re-register flag and the two callbacks.
 */
using System;
using System.Windows.Controls;

using Carpa;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

using CommonServer.Dog.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.Dog
{
    public class DogRegister
    {
        private DogRegisterServiceProxy Service;
        /// <summary>
        /// Read for hasDog, hasReg, checkRet, ADay and DogInfo; BeginRegister replaces it with the
        /// GetHaspKey(false) result before the registration path, so later reads on that path see
        /// the refreshed values.
        /// </summary>
        private IHashObject retDogHash;
        /// <summary>
        /// True only after the user confirms re-registering an already registered copy; it makes
        /// DealLineRegister test connectivity instead of fetching a registration result.
        /// </summary>
        private bool IsReReg;

        /// <summary>
        /// Set only by BeginRegister, so AgainRegister runs with whatever callbacks a previous
        /// BeginRegister left, or none.
        /// </summary>
        private Action OnOk;
        private Action OnCancel;

        public DogRegister()
        {
            // The hash is loaded here, so FindDog can be called as soon as the object exists.
            Service = new DogRegisterServiceProxy();
            retDogHash = Service.GetHaspKey(true);
        }

        public void BeginRegister(bool isContinue, Action onOk, Action onCancel)
        {
            // 记录委托信息
            this.OnOk = onOk;
            this.OnCancel = onCancel;

            // With no dongle found, nothing is shown and neither callback runs.
            if (this.FindDog())
            {
                // Any checkRet other than 1 sends the flow to the validity-renewal dialog, using
                // ADay as the day count.
                if (retDogHash.GetValue<int>("checkRet") != 1)
                {
                    this.ShowUpValidMessage(retDogHash.GetValue<int>("ADay"));
                }
                else
                {
                    retDogHash = Service.GetHaspKey(false);
                    this.AlertRegister(isContinue);
                }
            }
        }

        private void ShowUpValidMessage(int nDay)
        {
            UpValidMessageAction uvm = new UpValidMessageAction();
            uvm.PageParams["nDay"] = nDay;
            uvm.ExecuteModal();
            uvm.Form.Ok += (s, e) =>
            {
                // The dialog's choice: 0 retries the update, -1 declines, -2 opens the offline
                // path; any other value does nothing.
                int nOk = uvm.PageParams.GetValue<int>("nOK");

                if (nOk == 0)
                {
                    this.AgainUpdateValid();
                }
                else if (nOk == -1)
                {
                    this.NotUpdateValid(nDay);
                }
                else if (nOk == -2)
                {
                    this.DealUPOffValid(nDay);
                }
            };
            uvm.Form.Cancel += (s1, e1) =>
            {
                this.DoCancel();
            };
        }

        private void AgainUpdateValid()
        {
            IHashObject retValidInfo = Service.UpdateValid();

            int nValidRet = retValidInfo.GetValue<int>("nValidRet");
            int nDay = retValidInfo.GetValue<int>("nDay");

            // The failure dialog appears for every nValidRet other than 1; for example nValidRet 2
            // with nDay 5 still fails, because it is not 1.
            if (nValidRet == 0 || (nValidRet == 2 && nDay <= 0) || nValidRet != 1)
                this.FailValidMessage(nDay);
        }

        private void NotUpdateValid(int nDay)
        {
            this.FailValidMessage(nDay);
        }

        private void DealUPOffValid(int nDay)
        {
            // If the check returns false, the method exits without calling either callback.
            if (!ClientSysInfoCommon.CheckSysInfoActiveXInstall()) return;

            UpOffValidAction uov = new UpOffValidAction();
            uov.ExecuteModal();
            uov.Form.Ok += (s, e) =>
            {
                // Defaults to 0 when the key is absent, which counts as a failure.
                int nOk = uov.Form.PageParams.GetValue<int>("nOk", 0);
                if (nOk != 1)
                    this.FailValidMessage(nDay);
                else
                    this.DoOk();
            };
            uov.Form.Cancel += (s1, e1) =>
            {
                this.DoCancel();
            };
        }

        private void FailValidMessage(int nDay)
        {
            FailValidMessageAction fvm = new FailValidMessageAction();
            fvm.PageParams["nDay"] = nDay;
            fvm.ExecuteModal();
            fvm.Form.Ok += (s, e) =>
            {
                // Only a positive day count lets Ok continue; with nDay 0, Ok closes the dialog
                // and no callback runs.
                if (nDay > 0)
                    this.DoOk();
            };
            fvm.Form.Cancel += (s1, e1) =>
            {
                this.DoCancel();
            };
        }

        public bool FindDog()
        {
            return retDogHash.GetValue<bool>("hasDog");
        }

        private bool Registered()
        {
            return retDogHash.GetValue<bool>("hasReg");
        }

        private void AlertRegister(bool isContinue)
        {
            // The prompt appears only when a dongle is present, it is not yet registered and the
            // caller is not continuing; in all other cases the flow finishes through DoOk.
            if (this.FindDog() && !this.Registered() && !isContinue)
            {
                AlertRegisterAction ara = new AlertRegisterAction();
                Galbenia.Windows.Controls.Form araForm = ara.Form;
                araForm.Ok += (s, e) =>
                {
                    if (araForm.PageParams.GetValue<bool>("Register"))
                        this.Register();
                    else
                        this.DoOk();
                };
                araForm.Cancel += (s1, e1) =>
                {
                    this.DoCancel();
                };
                ara.ExecuteModal();
            }
            else
                this.DoOk();
        }

        private void DoOk()
        {
            if (this.OnOk != null)
                this.OnOk();
        }

        private void DoCancel()
        {
            if (this.OnCancel != null)
                this.OnCancel();
        }

        /// <summary>
        /// Public entry point that goes straight to registration, skipping the validity check.
        /// </summary>
        public void AgainRegister()
        {
            this.Register();
        }

        private void Register()
        {
            // Cleared first, so a true value left from an earlier run cannot skip fetching the
            // registration result.
            IsReReg = false;

            if (this.Registered())
            {
                string strMessage = "您的软件已经注册过了，是否要重新注册？";
                MessageBox.Confirm(strMessage, (result) =>
                {
                    if (result)
                    {
                        IsReReg = true;
                        this.DealLineRegister();
                    }
                    else
                        this.DoCancel();
                });
            }
            else
            {
                this.DealLineRegister();
            }
        }

        private void DealLineRegister()
        {
            int errorCode = 0;
            string errorMesg = "";
            // Starts as the dongle hash; the normal branch replaces it with the server's
            // registration result.
            IHashObject result = retDogHash;
            if (IsReReg)
            {
                #region 测试是否能连入互联网
                // When re-registering while online, the info form is shown, and its Ok runs this
                // method again with the flag cleared; when offline, the code is set to -4 so the
                // no-network dialog appears.
                if (Service.TestOnline())
                {
                    ShowUPRegInfoForm();
                    return;
                }
                else
                    errorCode = -4; //设定为和获取注册信息失败
                #endregion
            }
            else
            {
                #region 获取注册码，验证注册
                result = Service.GetRegResult();
                errorCode = result.GetValue<int>("errorCode");
                errorMesg = result.GetValue<string>("errorMsg");
                #endregion
            }

            #region 获取注册码成功，验证注册码
            if (errorCode == 0)
            {
                // In the normal branch, this passes the fetched registration result to
                // verification.
                this.CallRegist(result);
            }
            #endregion
            else if (errorCode == -4)
            {
                this.ShowNoNetMess();
            }
            else if (errorCode == -8 || errorCode == -18 || errorCode == -19)
            {
                #region 获取注册码失败[信息不完整或有误]
                // Codes -8 and -18 show the server's error text and ask before reopening the info
                // form; -19 opens the form directly.
                if (errorCode == -8 || errorCode == -18)
                {
                    string strRetMsg = string.Format("{0}\n如需要重新提交注册信息，请点击“确定”，否则，请点击“取消”。", errorMesg);
                    MessageBox.Confirm(strRetMsg, (result2) =>
                    {
                        if (result2)
                            this.ShowUPRegInfoForm();
                        else
                            this.DoCancel();
                    });
                }
                else//errorCode == -19
                {
                    this.ShowUPRegInfoForm();
                }
                #endregion
            }
            else
            {// 抓取或者分析出现错误
                // Any other code is fatal: once the message is acknowledged, the application
                // closes.
                MessageBox.Show(errorMesg, () =>
                {
                    AppUtils.LogonCloseApplication();
                });
            }
        }

        private void ShowUPRegInfoForm()
        {
            UPRegInfoAction upra = new UPRegInfoAction();
            // Falls back to an empty HashObject when DogInfo is absent, so a missing entry does
            // not stop the form from opening.
            upra.PageParams["dogNumber"] = retDogHash.GetValue<IHashObject>("DogInfo", new HashObject()).GetValue<string>("PugDogNo");
            upra.ExecuteModal();
            upra.Form.Ok += (s, e) =>
            {
                // Submitting the form clears the flag, so the retry fetches a new registration
                // result; the flow can loop like this until it succeeds or the user cancels.
                IsReReg = false;
                this.DealLineRegister();
            };
            upra.Form.Cancel += (s1, e1) =>
            {
                this.DoCancel();
            };
        }

        private void ShowNoNetMess()
        {
            NetMessAction netMess = new NetMessAction();
            netMess.ExecuteModal();
            netMess.Form.Ok += (s, e) =>
            {
                int nOk = netMess.PageParams.GetValue<int>("nOk");

                if (nOk == 0)
                {
                    // Retries with the current flag value, so a re-registration tests connectivity
                    // again.
                    this.DealLineRegister();
                }
                else if (nOk == -2)
                {
                    // Expands to the path Common/Dog/PublicRegister.gaml; only that form's Ok is
                    // handled.
                    Galbenia.Windows.Controls.Form regForm = PageManager.ShowModal(string.Format("{0}/Dog/PublicRegister.gaml", "Common"));
                    regForm.Ok += (s1, e1) =>
                    {
                        this.DoOk();
                    };
                }
            };
            netMess.Form.Cancel += (s1, e1) =>
            {
                this.DoCancel();
            };
        }

        private void CallRegist(IHashObject param)
        {
            if (Service.VerifySerialCode(param))
            {
                string successMessage = "注册码验证成功,谢谢您对本公司的支持!";
                // After the success message is acknowledged, the certificate is shown first and
                // the registration info is then saved; a failed verification only shows a message
                // and calls neither callback.
                MessageBox.Show(successMessage, () =>
                {
                    this.GetCertInfo();//获取并显示证书信息
                    Service.SaveRegInfo(param);//保存注册信息到服务器
                });
            }
            else
                MessageBox.Show("注册失败,请检查您插入的狗是否正确，如插入正常，请与厂家联系！");
        }

        /// <summary>
        /// 获取证书信息，验证成功后
        /// </summary>
        private void GetCertInfo()
        {
            IHashObject retCertInfo = Service.GetCertInfo();
            if (retCertInfo.GetValue<int>("ErrCode") == 0)
            {
                CertInfoAction cia = new CertInfoAction();
                cia.PageParams = retCertInfo;
                cia.ExecuteModal();
                // The flow finishes when the certificate dialog closes; when ErrCode is non-zero,
                // neither callback runs.
                cia.Form.Closed += (s, e) =>
                {
                    this.DoOk();
                };
            }
        }
    }
}
