/*
 * Saves or clears the feedback account setting entered on this form. An empty user name deletes
 * the stored setting, resets the main form's feedback count to zero and closes the form. Otherwise
 * the password is required, and the service builds a request body from the credentials. That body
 * is POSTed asynchronously to a remote feedback endpoint, and the reply is parsed as a reply
 * count: a negative count rejects the credentials, and any other count saves them and is pushed to
 * the main form. HTTP callbacks run off the UI thread, so every UI effect is posted back through
 * the captured synchronization context.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls;
using CommonClient.Common;
using System.Text;
using System.IO;
using IndustryTradeServer.SystemInfo.Proxy;
using System.Threading;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SystemInfo
{
    public class FeedbackSettingAction : PageAction<FeedbackSettingForm, FeedbackSettingServiceProxy>
    {
        /// <summary>
        /// Captured when the action is constructed, so the action must be created on the UI thread;
        /// every HTTP callback below posts through it before touching the form, the waiting
        /// indicator or a message box.
        /// </summary>
        private SynchronizationContext syncContext = SynchronizationContext.Current;

        public override void Initialize()
        {
            base.Initialize();
        }

        internal void BtnOKClick(object sender, EventArgs e)
        {
            // An empty user name means "clear the setting": no request is sent and the password is
            // not checked.
            if (string.IsNullOrEmpty(this.Form.edtUserName.Text)) {
                this.Service.DeleteSetting(() =>
                {
                    (PageManager.MainForm.Action as IMainForm).SetFeedbackCount(0);
                    this.Form.Close();
                });
                return;
            }
            
            UIUtils.CheckError(string.IsNullOrEmpty(this.Form.edtPassWord.Text), "密码不能为空。");
            WebServiceSucceedEventHandler<string> succeedAction;
            // The service callback receives the request body built from the two credentials;
            // everything inside runs only after that call succeeds.
            this.Service.GetFeedbackCountParams(this.Form.edtUserName.Text, this.Form.edtPassWord.Text, succeedAction = (s) =>
            {
                // Each failure branch below calls HideWaiting before showing its message.
                this.Service.ShowWaitingDelay(600);
                byte[] data = Encoding.UTF8.GetBytes(s);
                HttpWebRequest request = WebRequest.Create("https://feedback.example/Front/ProductFeedback/GetReplyCount") as HttpWebRequest;
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // The length comes from the UTF-8 byte array, not the string, so multi-byte
                // characters in the body are counted correctly.
                request.ContentLength = data.Length;
                // The body is written on a callback thread; if opening or writing the stream
                // throws, the error is posted and no response is requested.
                request.BeginGetRequestStream((r1) =>
                {
                    try
                    {
                        Stream stream = request.EndGetRequestStream(r1);
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                    }
                    catch
                    {
                        syncContext.Post((o1) =>
                        {
                            this.Service.HideWaiting();
                            Galbenia.Windows.Common.MessageBox.Show("连接服务器失败，请稍候重试。");
                        }, null);
                        return;
                    }
                    request.BeginGetResponse((r2) =>
                    {
                        try
                        {
                            HttpWebResponse response = request.EndGetResponse(r2) as HttpWebResponse;
                            // Any status other than OK is reported the same way as an exception,
                            // as a connection failure.
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                // The body is read here on the callback thread and parsed with
                                // StrToIntDef, default 0, so a non-numeric reply becomes a count
                                // of 0; the parsed value travels to the UI thread as the post's
                                // state argument.
                                syncContext.Post((c) => 
                                {
                                    // Convert.ToInt16 narrows the value, so a parsed number
                                    // outside -32768..32767 throws here instead of wrapping.
                                    int count = Convert.ToInt16(c); 
                                    // A negative count is treated as rejected credentials, e.g. -1
                                    // shows the error and leaves the form open for another try.
                                    if(count < 0)
                                    {
                                        this.Service.HideWaiting();
                                        Galbenia.Windows.Common.MessageBox.Show("用户名或密码错误，请重新输入。");
                                        return;
                                    }
                                    // Credentials are saved only after the server has accepted
                                    // them, and the count shown on the main form is the one just
                                    // received.
                                    this.Service.SaveSetting(this.Form.edtUserName.Text, this.Form.edtPassWord.Text,() => 
                                    {
                                        (PageManager.MainForm.Action as IMainForm).SetFeedbackCount(count);                                        
                                        this.Form.Close();
                                    });
                                }, BasicFun.StrToIntDef(new StreamReader(response.GetResponseStream()).ReadToEnd(), 0));
                            }
                            else
                            {
                                syncContext.Post((o1) =>
                                    {
                                        this.Service.HideWaiting();
                                        Galbenia.Windows.Common.MessageBox.Show("连接服务器失败，请稍候重试。");
                                    }, null);
                            }
                        }
                        catch
                        {
                            syncContext.Post((o1) =>
                            {
                                this.Service.HideWaiting();
                                Galbenia.Windows.Common.MessageBox.Show("连接服务器失败，请稍候重试。");
                            }, null);
                        }
                    }, null);
                }, null);
            });
        }

        /// <summary>
        /// Closes without saving or deleting anything.
        /// </summary>
        internal void BtnCancelClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        public FeedbackSettingAction(FeedbackSettingForm form)
            : base(form)
        {
        }
        
        public FeedbackSettingAction()
            : base()
        {
        }
        
        protected override FeedbackSettingForm CreateForm()
        {
            return GamlReader.LoadForm<FeedbackSettingForm>("SystemInfo/FeedbackSetting.gaml");
        }
    
    }
}
