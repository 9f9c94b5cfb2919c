/*
 * Dialog action that saves a serial-number record from its code and name boxes. OK requires both
 * boxes to be non-empty. It writes the trimmed values into the object PageParams returns, sends
 * that to the server, and treats a return of -1 as a duplicate. Any other code goes to the
 * OnReturn callback before the dialog closes with OK. Closing the window cancels without saving.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 序列号的编辑界面Action
    /// </summary>
    public class SerialNumEditAction : PageAction<SerialNumEditForm, SerialNumEditServiceProxy>
    {
        /// <summary>
        /// Callback shape that hands the server's save result code to whoever opened the dialog.
        /// </summary>
        public delegate void ReturnEventHandler(int iReturn);

        /// <summary>
        /// Set by the opener; it is invoked only after the save result has passed the duplicate
        /// check.
        /// </summary>
        public ReturnEventHandler OnReturn;

        /// <summary>
        /// 页面初始化事件
        /// </summary>
        public override void Initialize()
        {
            //调用基类的页面初始化事件
            base.Initialize();
        }

        //保存一个编辑框信息
        internal void btnOKClick(object sender, EventArgs e)
        {
            // The emptiness check looks at the untrimmed text, and the values are trimmed only
            // when stored.
            UIUtils.CheckError(string.IsNullOrEmpty(Form.edtCode.Text) || string.IsNullOrEmpty(Form.edtName.Text), "编码和名称都不能为空。");
            //传入服务器的PageParams
            IHashObject pageParams = PageParams;
            // Code and FullName are added to the object PageParams returns, which is then sent
            // whole to the server.
            pageParams["Code"] = Form.edtCode.Text.Trim();
            pageParams["FullName"] = Form.edtName.Text.Trim();
            Service.SaveSerialNumber(pageParams, (iReturn) =>
            {
                // A result of -1 means the code or name duplicates an existing record, and the
                // message is raised before OnReturn and DoOk.
                UIUtils.CheckError(iReturn == -1, "编码和名称与已有记录重复，不能保存。");
                if (OnReturn != null) OnReturn(iReturn);
                Form.DoOk();
            });
        }

        //关闭窗口前检查用户是否要保存
        internal void DoCloseCheck(object sender, EventArgs e)
        {
            // Closing just cancels the dialog; nothing is saved.
            Form.DoCancel();
        }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form"></param>
        public SerialNumEditAction(SerialNumEditForm form)
            : base(form)
        {
        }
        public SerialNumEditAction() : base() { }
        #endregion 构造函数

        /// <summary>
        /// 编辑窗口工厂方法
        /// </summary>
        /// <returns></returns>
        protected override SerialNumEditForm CreateForm()
        {
            // The form is built from the gaml layout at this relative path.
            return GamlReader.LoadForm<SerialNumEditForm>("SysMaintainManage/BusinessManage/SerialNumEdit.gaml");
        }
    }
}
