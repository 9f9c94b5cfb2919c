/*
 * Shows a full-screen lock page that closes through the OK button only once the service accepts
 * the typed password. The background image is sized to the host content, and on each resize the
 * panel and logo are moved against the new background size. The shared lock flag is cleared as the
 * form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

using IndustryTradeServer.SystemInfo.Proxy;
using Carpa.Net;


using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using App = System.Windows.Application;

namespace IndustryTradeClient.SystemInfo
{
    public class LockSoftWareAction : PageAction<LockSoftWareForm, LockSoftWareServiceProxy>
    {
        #region 变量
        /// <summary>
        /// Controls moved on each resize; filled in Initialize.
        /// </summary>
        List<ClientCommonLibrary.Common.ControlMove> moveList = new List<ClientCommonLibrary.Common.ControlMove>();
        #endregion




        #region AOP


        public override void Initialize()
        {
            base.Initialize();

            // Each ControlMove is given a 1440 x 900 reference size and a position within it, and
            // Move later receives the current background size.
            moveList.Add(new ClientCommonLibrary.Common.ControlMove(Form.vpanel1, 1440, 900, 540, 250));
            moveList.Add(new ClientCommonLibrary.Common.ControlMove(Form.gsLogoImage, 1440, 900, 226, 35));
            Form.SizeChanged += new SizeChangedEventHandler(Form_SizeChanged);
            // SizeChanged covers only later changes, so the first size is set here.
            Form.backImage.Width = App.Current.Host.Content.ActualWidth;
            Form.backImage.Height = (App.Current.Host.Content.ActualHeight);
            // Hides the close button and stops the page from being dragged.
            Form.ShowCloseButton = false;
            Form.AllowMove = false;
            if (ClientCommonLibrary.Common.CommonFunc.IsGM())
                Form.productImage.Url = "/ClientCommonLibrary;component/Images/GMImages/产品logo2.png";
        }

        void Form_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Form.backImage.Width = App.Current.Host.Content.ActualWidth;
            Form.backImage.Height = (App.Current.Host.Content.ActualHeight);
            foreach (ClientCommonLibrary.Common.ControlMove move in moveList)
            {
                move.Move(Form.backImage.Width, Form.backImage.Height);
            }
        }

        #endregion


        #region 按钮单击
        /// <summary>
        /// ＯＫ事件响应函数。
        /// </summary>
        internal void btnOKClick(object sender, System.EventArgs e)
        {
            Service.CheckPsw(Form.edtPassword.Text, delegate(int result)
            {
                // A result of -1 raises the error and keeps the form open; any other result closes
                // it through DoOk.
                UIUtils.CheckError(result == -1, "密码输入错误，请检查。");
                Form.DoOk();
            });
        }
        #endregion

        internal void DoCloseing(object sender, CancelEventArgs e)
        {
            // Clears the shared lock flag as the form closes.
            ClientCommonLibrary.Common.SysDef.SoftWareHasLock = false;
        }
        #region 构造函数
        public LockSoftWareAction(LockSoftWareForm form)
            : base(form)
        {

        }

        public LockSoftWareAction()
        {
        }



        protected override LockSoftWareForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<LockSoftWareForm>
                ("SystemInfo/LockSoftWare.gaml");
        }
        #endregion
    }
}
