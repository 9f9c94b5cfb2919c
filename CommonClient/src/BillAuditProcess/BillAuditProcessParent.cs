/*
 * Client-side driver for a bill's audit workflow that forwards checks to a remote audit service
 * for the bill identified by VchType and VchCode. Audit and reject first ask the service whether
 * an opinion prompt is needed, then collect the opinion through a modal input, then call
 * service.Audit in mode "A" or "R". Unaudit skips the prompt and calls mode "U" directly. Each
 * flow reports its outcome once through the caller's AuditProcessHandler as an AuditRetData.
 * VchType and VchCode must be set before any call, because every service request reads them.
 */
using Carpa.Collections;
using CommonClient.CommonBox;
using CommonServer.BillAuditProcess.Proxy;
using Galbenia.Windows.Common;

namespace CommonClient.BillAuditProcess
{
    /// <summary>
    /// Outcome passed to AuditProcessHandler callbacks: retCode 0 means the service call succeeded,
    /// -2 means service.Audit returned bRet false, -4 means the operator cancelled the input, and
    /// any other value is the service's own retCode.
    /// </summary>
    public class AuditRetData
    {
        public string auditMessage;
        public string errMessage;
        public int retCode;
    }

    /// <summary>
    /// 单据审核流程通用类
    /// </summary>
    public class BillAuditProcessParent
    {
        private bool _IsBatch;
        private int _VchType;
        private int _VchCode;

        private BillAuditProcessParentServiceProxy service = new BillAuditProcessParentServiceProxy();
        /// <summary>
        /// VchType and VchCode stay 0 here, so the caller must assign them before using any service
        /// method.
        /// </summary>
        public BillAuditProcessParent() { Initialize(); }
        public BillAuditProcessParent(int vchtype, int vchcode)
        {
            this.VchType = vchtype;
            this.VchCode = vchcode;
            Initialize();
        }

        /// <summary>
        /// Called from both constructors after the bill fields are set; by C# rules an override
        /// runs before the body of a derived constructor.
        /// </summary>
        protected virtual void Initialize()
        {
            IsBatch = false;
        }
       
        /// <summary>
        /// 是否需要审核
        /// </summary>
        public bool AuditOrNot()
        {
            return service.AuditOrNot(VchType);
        }

        /// <summary>
        /// 单据是否审核过
        /// </summary>
        public bool BillIsAudit()
        {
            return service.BillIsAudit(VchType, VchCode);
        }

        /// <summary>
        /// 检查全部条件是否满足
        /// </summary>
        /// <param name="errMsg">错误提示信息</param>
        /// <returns>true:条件满足</returns>
        public bool CheckAllCondition(ref string errMsg)
        {
            // Only 1 counts as satisfied; -1 also fills errMsg, and any other value returns false
            // with errMsg left unchanged.
            int ret = service.CheckAllCondition(VchType, VchCode);
            if (ret == -1)
                errMsg = "单据没有设置审核流程，不需要审核。";

            return ret == 1;
        }

        /// <summary>
        /// 检查单据条件是否满足
        /// </summary>
        public bool CheckBillIsCondition(int vchtype, int vchcode)
        {
            return service.CheckBillIsCondition(vchtype, vchcode);
        }

        /// <summary>
        /// 获取当前单据的审核人
        /// </summary>
        /// <returns></returns>
        public string GetAuditor()
        {
            return service.GetAuditor(VchType, VchCode);
        }

        /// <summary>
        /// 验证不通过专用方法
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        public bool CheckLevealExistsNull(int vchtype)
        {
            // Inverts the service answer: a level with an empty auditor shows a message box and
            // yields false, otherwise true means the flow may continue.
            if(service.CheckLevealExistsNull(vchtype))
            {
                MessageBox.Show("审核流程中存在审核人为空的级次，不能继续。");
                return false;
            }
            return true;
        }

        private AuditRetData CreateAuditData(string errMsg, string audMsg, int retCode)
        {
            return new AuditRetData { auditMessage = audMsg, errMessage = errMsg, retCode = retCode };
        }

        /// <summary>
        /// The callback may run after this method returns, because it is invoked from the
        /// opinion-input handler unless batch mode short-circuits the prompt.
        /// </summary>
        public void AuditCheck(AuditProcessHandler onAudit)
        {
            IHashObject result = service.AuditCheck(VchType, VchCode);
            // When no prompt is needed, the service's errMessage and retCode go straight to the
            // caller without any audit attempt.
            if (result.GetValue<bool>("showInput"))
            {
                string cMode = "A";
                //进行审核
                CommonClient.CommonBox.InputOpinionAction.InputOpinionHandler ret = delegate(bool isOk, string msg)
                {
                    // isOk false means the operator cancelled, reported as -4 with an empty
                    // opinion.
                    if (isOk)
                    {
                        // isAudit is only consulted after the opinion is entered; when false, the
                        // service's error and code pass through with the typed opinion attached.
                        if (result.GetValue<bool>("isAudit"))
                        {
                            IHashObject ret2 = service.Audit(VchType, VchCode, "A", msg);
                            if (ret2.GetValue<bool>("bRet"))
                                onAudit(CreateAuditData("单据审核成功。", msg, 0));
                            else
                            {
                                // A service message such as "X" is wrapped as 单据审核失败（X）。; an empty
                                // or missing one gives the plain failure text.
                                string errMsg2 = ret2.GetValue<string>("errMsg");
                                if (!string.IsNullOrEmpty(errMsg2))
                                    errMsg2 = string.Format("单据审核失败（{0}）。", errMsg2);
                                else
                                    errMsg2 = "单据审核失败。";
                                onAudit(CreateAuditData(errMsg2, msg, -2));
                            }
                        }
                        else
                            onAudit(CreateAuditData(result.GetValue<string>("errMessage"), msg, result.GetValue<int>("retCode")));
                    }
                    else
                        onAudit(CreateAuditData("当前操作员已取消审核。", "", -4));
                };
                //输入审核意见
                ShowInput(cMode, ret);
            }
            else
                onAudit(CreateAuditData(result.GetValue<string>("errMessage"), "", result.GetValue<int>("retCode")));
        }

        /// <summary>
        /// Unaudit never prompts and sends mode "U" with an empty opinion; the result mapping
        /// matches the audit flow.
        /// </summary>
        public void UnAuditCheck(AuditProcessHandler onAudit)
        {
            IHashObject ret = service.UnAuditCheck(VchType, VchCode);
            if (ret.GetValue<bool>("isAudit"))
            {
                IHashObject ret2 = service.Audit(VchType, VchCode, "U", "");
                if (ret2.GetValue<bool>("bRet"))
                    onAudit(CreateAuditData("单据反审核成功。", "", 0));
                else
                {
                    string errMsg2 = ret2.GetValue<string>("errMsg");
                    if (!string.IsNullOrEmpty(errMsg2))
                        errMsg2 = string.Format("单据反审核失败（{0}）。", errMsg2);
                    else
                        errMsg2 = "单据反审核失败。";
                    onAudit(CreateAuditData(errMsg2, "", -2));
                }
            }
            else
                onAudit(CreateAuditData(ret.GetValue<string>("errMessage"), "", ret.GetValue<int>("retCode")));
        }

        /// <summary>
        /// Mirrors AuditCheck with mode "R", but the reject prompt is shown even in batch mode,
        /// since ShowInput bypasses only mode "A".
        /// </summary>
        public void ReAuditCheck(AuditProcessHandler onAudit)
        {
            IHashObject result = service.ReAuditCheck(VchType, VchCode);
            if (result.GetValue<bool>("showInput"))
            {
                string cMode = "R";
                //进行驳回
                CommonClient.CommonBox.InputOpinionAction.InputOpinionHandler ret = delegate(bool isOk, string msg)
                {
                    if (isOk)
                    {
                        if (result.GetValue<bool>("isAudit"))
                        {
                            IHashObject ret2 = service.Audit(VchType, VchCode, "R", msg);
                            if (ret2.GetValue<bool>("bRet"))
                                onAudit(CreateAuditData("单据驳回成功。", msg, 0));
                            else
                            {
                                string errMsg2 = ret2.GetValue<string>("errMsg");
                                if (!string.IsNullOrEmpty(errMsg2))
                                    errMsg2 = string.Format("单据驳回失败（{0}）。", errMsg2);
                                else
                                    errMsg2 = "单据驳回失败。";
                                onAudit(CreateAuditData(errMsg2, msg, -2));
                            }
                        }
                        else
                            onAudit(CreateAuditData(result.GetValue<string>("errMessage"), msg, result.GetValue<int>("retCode")));
                    }
                    else
                        onAudit(CreateAuditData("当前操作员已取消驳回。", "", -4));
                };
                //输入驳回意见
                ShowInput(cMode, ret);
            }
            else
                onAudit(CreateAuditData(result.GetValue<string>("errMessage"), "", result.GetValue<int>("retCode")));
        }

        /// <summary>
        /// In batch audit mode the handler is called synchronously with (true, "") and no dialog
        /// opens; a mode other than "A" or "R" opens the dialog with an empty parameter set.
        /// </summary>
        private void ShowInput(string cMode, InputOpinionAction.InputOpinionHandler onInputed)
        {
            IHashObject param = new HashObject();
            if (cMode == "A")
            {
                param["title"] = "审核意见";
                param["value"] = "";
                if (IsBatch)
                {
                    onInputed(true, "");
                    return;
                }
            }
            if (cMode == "R")
            {
                param["title"] = "驳回意见";
                param["value"] = "";
            }
            InputOpinionAction pageAction = new InputOpinionAction { PageParams = param, OnInputed = onInputed };
            pageAction.ExecuteModal();
        }
        #region 属性
        public bool IsBatch
        {
            get { return _IsBatch; }
            set { _IsBatch = value; }
        }
        public int VchType
        {
            get { return _VchType; }
            set { _VchType = value; }
        }
        public int VchCode
        {
            get { return _VchCode; }
            set { _VchCode = value; }
        }
        #endregion
    }
}
