/*
 * Opens bill pages for a voucher type in new, load, OA, modal load, settle, audit, build and copy
 * modes, plus two online order pages. Most entry points first check the operator's bill
 * permission, which admins bypass, and fetch the detail-limit string from the server proxy. They
 * then fill a parameter set with vchtype, realvchtype, BillOpenType and powerdetail and hand it to
 * DoShowPage. DoShowPage resolves the page path from local static settings or the server, opening
 * GAML paths through PageManager and any other path as a named action. Settle and audit attach the
 * caller's callback to the opened action's OnSettled field through reflection.
 */
namespace CommonClient.Bills
{
    using Carpa.Collections;
    using CommonServer.Bills.Proxy;
    using CommonClient.CommonBox;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Common;
    using Carpa.Common;
    using System;
    using System.Linq;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    /// <summary>
    /// 单据接口类
    /// </summary>
    public class BillInterFace
    {
       /// <summary>
       /// One server proxy per BillInterFace instance, used for permissions, limit strings, bill
       /// names, page paths and pre-build checks.
       /// </summary>
       BillInterFaceServiceProxy Service = new BillInterFaceServiceProxy();



       /// <summary>
       /// 处理单据穿透
       /// </summary>
       int GetParVchtype(int vchtype)
       {
           // Integer division keeps the leading part of a composite type: 1510003 gives 151, while
           // values up to 10000 come back unchanged.
           return vchtype > 10000 ? vchtype / 10000 : vchtype;
       }



       public delegate void BillSaveToDraftHandler(IHashObject result);
       /// <summary>
       /// Callback type passed by settle and audit callers; it receives the TBillSettleState
       /// result.
       /// </summary>
       public delegate void BillSettleAuditHandler(TBillSettleState result);





        /// <summary>
        /// 开始单据
        /// </summary>  
        public void AllNewBill(int vchtype)
        {
            FunParams loadParams = new FunParams();
            // The detail-limit string is fetched here so the overload below receives it in
            // loadParams.powerDetailStr.
            loadParams.powerDetailStr = Service.GetDetailLimitString(vchtype);
            AllNewBill(vchtype,loadParams);
        }

        string GetBillName(int vchtype)
        {
            return Service.GetBillName(vchtype);
        }

        string GetBillPage(int vchtype)
        {
            // The local static page table is checked first, and only a null or empty result falls
            // back to the server's plug-in page lookup, so a local entry takes precedence.
            string strRet = GlobalStaticParams.GetBillPage(vchtype);
            if (string.IsNullOrEmpty(strRet))
                strRet = Service.GetPlugInBillPage(vchtype );
            return strRet;
        }

        public void AllNewBill(int vchtype, FunParams loadParams)
        {
            // Admins skip the permission query; other operators are stopped with the message when
            // GetBillLimit returns false.
            UIUtils.CheckError(!GlobalStaticParams.CurrOperatorIsAdmin && !Service.GetBillLimit(vchtype), "你没有这个功能的权限,不能打开。");

            IHashObject baseParams = new HashObject();
            int parVchtype = GetParVchtype(vchtype);
            // Types whose parent type is in InvoiceVchtypes first ask for the invoicing mode in a
            // two-option dialog.
            if (BillBasicConfig.InvoiceVchtypes.Contains(parVchtype))
            {
                MultiRadioBoxAction queryform = new MultiRadioBoxAction(new string[] { "按单据", "按存货" });
                queryform.PageParams["title"] = "请选择开票方式";
                queryform.Form.ShowModal();
                queryform.Form.Ok += (sender, e) =>
                {
                    // The parameter set is built inside the Ok handler, so the page opens only on
                    // Ok and carries the dialog's result as billtypemode.
                    baseParams = new HashObject();
                    baseParams["vchtype"] = vchtype;
                    baseParams["realvchtype"] = vchtype;
                    baseParams["BillOpenType"] = TBillOpenType.btNew;
                    baseParams["powerdetail"] = loadParams.powerDetailStr;
                    baseParams["billtypemode"] = queryform.Form.PageParams.GetValue<int>("result");
                    DoShowPage(vchtype, false, baseParams, null);                            
                };                    
            }
            else
            {
                // Other types open the new bill straight away, without billtypemode.
                baseParams = new HashObject();
                baseParams["vchtype"] = vchtype;
                baseParams["realvchtype"] = vchtype;
                baseParams["BillOpenType"] = TBillOpenType.btNew;
                baseParams["powerdetail"] = loadParams.powerDetailStr;
                DoShowPage(vchtype, false, baseParams, null);
            }
        }

        //打开OA单据
        public void LoadOABill(FunParams param)
        {
            UIUtils.CheckError(!GlobalStaticParams.CurrOperatorIsAdmin && !Service.GetBillLimit(param.vchtype), "你没有这个功能的权限,不能打开。");
            // The OA open check runs before any parameters are built, and the page then opens
            // modal with update and ShowUpdate set.
            Service.CheckOABillCanOpen(param.vchcode);
            IHashObject billParams = new HashObject();
            param.powerDetailStr = Service.GetDetailLimitString(param.vchtype);
            billParams["vchtype"] = param.vchtype;
            billParams["vchcode"] = param.vchcode;
            billParams["powerdetail"] = param.powerDetailStr;
            billParams["update"] = true;
            billParams["ShowUpdate"] = true;
            DoShowPage(param.vchtype, true, billParams, null);
     
        }

        public void AllLoadBill(FunParams param)
        {
            int parVchtype = GetParVchtype(param.vchtype);
            // Parent types in this list return without opening anything or showing a message; for
            // example, 1700003 reduces to 170 and is ignored.
            int[] temp = { 117,127,170, 171, 172, 173, 174, 175, 176, 177, 178, 180, 181, 182, 183, 184, 185, 186, 187, 190, 191,192,211,212,213,214 };
            if (parVchtype.In(temp))
                return;

            // Unlike the other entry points, a missing permission here shows a message box instead
            // of going through CheckError.
            if (GlobalStaticParams.CurrOperatorIsAdmin || Service.GetBillLimit(param.vchtype))
            {
                IHashObject billParams = new HashObject();
                // The fetched limit string is also written back into the caller's FunParams, as in
                // the other load, settle and audit methods.
                param.powerDetailStr = Service.GetDetailLimitString(param.vchtype);
                billParams = new HashObject();
                billParams["vchtype"] = param.vchtype;
                billParams["realvchtype"] = param.vchtype;
                billParams["vchcode"] = param.vchcode;
                billParams["isdraft"] = param.lbDraft;
                billParams["BillOpenType"] = TBillOpenType.btLoad;
                billParams["powerdetail"] = param.powerDetailStr;
                billParams["billtypemode"] = param.billTypeMode;
              
                DoShowPage(param.vchtype, false, billParams, null);
            }
            else
                MessageBox.Show("你没有这个功能的权限,不能打开。");
    
        }

        /// <summary>
        /// 打开树形结构单据
        /// </summary>
        public void AllLoadModalBill(FunParams param, AfterPageCreate afterPageCreate = null, bool loadFromVoucher = false)
        {
            UIUtils.CheckError(!GlobalStaticParams.CurrOperatorIsAdmin && !Service.GetBillLimit(param.vchtype), "你没有这个功能的权限,不能打开。");
            IHashObject billParams = new HashObject();
            param.powerDetailStr = Service.GetDetailLimitString(param.vchtype);
            int parVchtype = GetParVchtype(param.vchtype);
            billParams = new HashObject();
            billParams["vchtype"] = param.vchtype;
            billParams["realvchtype"] = param.vchtype;
            billParams["vchcode"] = param.vchcode;
            billParams["isdraft"] = param.lbDraft;
            billParams["BillOpenType"] = TBillOpenType.btLoad;
            billParams["powerdetail"] = param.powerDetailStr;
            billParams["billtypemode"] = param.billTypeMode;
            // Uses the same load parameters as AllLoadBill plus LoadFromVoucher; the page opens
            // modal, and afterPageCreate receives the created form.
            billParams["LoadFromVoucher"] = loadFromVoucher;
            DoShowPage(param.vchtype, true, billParams, afterPageCreate);
        }

        /// <summary>
        /// 跳转单据
        /// </summary>
        public void LoadOnlineVchType(FunParams param)
        {
            // Only 901 and 903 open a page, each its own online order page given just vchcode; any
            // other type does nothing.
            if (param.vchtype == 901 || param.vchtype == 903)
            {
                IHashObject billParams = new HashObject();
                billParams["vchcode"] = param.vchcode;
                if(param.vchtype == 901)
                    AppUtils.ShowPage("OnLineOrderManage.BillOrder", billParams);
                else
                    AppUtils.ShowPage("OnLineOrderManage.BillBackApply", billParams);
            }
        }

        /// <summary>
        /// 结算单据
        /// </summary>
        /// <param name="autoUpdateDate">是否自动修改单据日期到系统当前业务日期</param>
        public void AllSettleBill(FunParams param, bool autoUpdateDate, BillSettleAuditHandler OnSettleAudited)
        {
            UIUtils.CheckError(!GlobalStaticParams.CurrOperatorIsAdmin && !Service.GetBillLimit(param.vchtype), "你没有这个功能的权限,不能打开。");

            IHashObject billParams = new HashObject();
            param.powerDetailStr = Service.GetDetailLimitString(param.vchtype);
            int parVchtype = GetParVchtype(param.vchtype);

            billParams = new HashObject();
            billParams["vchtype"] = param.vchtype;
            billParams["realvchtype"] = param.vchtype;
            billParams["vchcode"] = param.vchcode;
            billParams["batchType"] = param.batchType;
            billParams["powerdetail"] = param.powerDetailStr;
            billParams["BillOpenType"] = TBillOpenType.btSettle;
            billParams["billtypemode"] = param.billTypeMode;
            // autoUpdateDate is passed through to the settle page unchanged.
            billParams["autoUpdateDate"] = autoUpdateDate;

            //结算审核成功后调用父窗口方法
            DoShowPage(param.vchtype, false, billParams, (form) =>
            {
                // Reflection reads the action's OnSettled field as a BillSettledHandler. The
                // caller's callback becomes the handler when the field is null, or is appended to
                // the existing delegate chain, and the result is written back. A null
                // OnSettleAudited is tolerated because the wrapper checks it at call time.
                var onSettled = form.Action.GetType().GetField("OnSettled");
                var tmpHandler = (BillSettledHandler)onSettled.GetValue(form.Action);
                if (tmpHandler == null)
                    tmpHandler = result => { if (OnSettleAudited != null) OnSettleAudited(result); };
                else
                    tmpHandler += result => { if (OnSettleAudited != null) OnSettleAudited(result); };
                onSettled.SetValue(form.Action, tmpHandler);
            });
        }

        /// <summary>
        /// 审核单据
        /// </summary>
        public void AllAuditingBill(FunParams param, BillSettleAuditHandler OnSettleAudited)
        {
            UIUtils.CheckError(!GlobalStaticParams.CurrOperatorIsAdmin && !Service.GetBillLimit(param.vchtype), "你没有这个功能的权限,不能打开。");
            IHashObject billParams = new HashObject();
            param.powerDetailStr = Service.GetDetailLimitString(param.vchtype);
            int parVchtype = GetParVchtype(param.vchtype);

            billParams = new HashObject();
            billParams["vchtype"] = param.vchtype;
            billParams["realvchtype"] = param.vchtype;
            billParams["vchcode"] = param.vchcode;
            billParams["batchType"] = param.batchType;
            billParams["powerdetail"] = param.powerDetailStr;
            billParams["BillOpenType"] = TBillOpenType.btAuditing;
            billParams["billtypemode"] = param.billTypeMode;

            //结算审核成功后调用父窗口方法
            DoShowPage(param.vchtype, false, billParams, (form) =>
            {
                // Same OnSettled hookup as AllSettleBill, here for the auditing mode.
                var onSettled = form.Action.GetType().GetField("OnSettled");
                var tmpHandler = (BillSettledHandler)onSettled.GetValue(form.Action);
                if (tmpHandler == null)
                    tmpHandler = result => { if (OnSettleAudited != null) OnSettleAudited(result); };
                else
                    tmpHandler += result => { if (OnSettleAudited != null) OnSettleAudited(result); };
                onSettled.SetValue(form.Action, tmpHandler);
            });
        }

        /// <summary>
        /// 生成单据
        /// </summary>
        public void AllBuildBill(int vchtype, IHashObject pageParams)
        {
            UIUtils.CheckError(!GlobalStaticParams.CurrOperatorIsAdmin && !Service.GetBillLimit(vchtype), string.Format("你没有{0}的权限,不能继续。", GetBillName(vchtype)));
            // billParams is the same object as pageParams, so the caller's parameters themselves
            // receive the vchtype, mode and limit entries.
            IHashObject billParams = pageParams;
            string powerDetailStr = Service.GetDetailLimitString(vchtype);
            int parVchtype = GetParVchtype(vchtype);
            billParams["vchtype"] = vchtype;
            billParams["realvchtype"] = vchtype;
            billParams["BillOpenType"] = TBillOpenType.btBuild;
            billParams["powerdetail"] = powerDetailStr;
            DoShowPage(vchtype, false, billParams, null);
        }

        /// <summary>
        /// 校验生成
        /// </summary>
        public void AllBuildBill(IHashObject pageParams)
        {
            // dvchtype is the type to build; sourcevchtype and sourcevchcode identify the bill it
            // is built from.
            int dVchtype = pageParams.GetValue<int>("dvchtype");

            int sVchtype = pageParams.GetValue<int>("sourcevchtype");
            int sVchcode = pageParams.GetValue<int>("sourcevchcode"); 

            // The permission check and page opening run only inside the callback handed to
            // CheckBeforeBuildBill, after the server's pre-build check. The permission message
            // names the target bill twice through {0}.
            Service.CheckBeforeBuildBill(sVchtype, sVchcode, dVchtype, () =>
            {
                UIUtils.CheckError(!GlobalStaticParams.CurrOperatorIsAdmin && !Service.GetBillLimit(dVchtype), string.Format("你没有{0}的权限,不能生成{0}。", GetBillName(dVchtype)));
                IHashObject billParams = pageParams;
                string powerDetailStr =Service.GetDetailLimitString(dVchtype);
                int parVchtype = GetParVchtype(dVchtype);
                billParams["vchtype"] = dVchtype;
                billParams["realvchtype"] = dVchtype;
                billParams["BillOpenType"] = TBillOpenType.btBuild;
                billParams["powerdetail"] = powerDetailStr;
                DoShowPage(dVchtype, false, billParams, null);

               
            });
        }

        /// <summary>
        /// 复制单据
        /// </summary>
        public void AllCopyBill(int vchtype, IHashObject pageParams)
        {
            UIUtils.CheckError(!GlobalStaticParams.CurrOperatorIsAdmin && !Service.GetBillLimit(vchtype), string.Format("你没有{0}的权限,不能复制。", GetBillName(vchtype)));
            // As in AllBuildBill, pageParams itself receives the entries, and the page opens in
            // copy mode.
            IHashObject billParams = pageParams;
            string powerDetailStr = Service.GetDetailLimitString(vchtype);
            int parVchtype = GetParVchtype(vchtype);
            billParams["vchtype"] = vchtype;
            billParams["realvchtype"] = vchtype;
            billParams["BillOpenType"] = TBillOpenType.btCopy;
            billParams["powerdetail"] = powerDetailStr;
            DoShowPage(vchtype, false, billParams, null);
        }

        void ShowAction(string actionName, IHashObject pageParams, bool showModal, AfterPageCreate afterPageCreate)
        {
            AppUtils.ShowPage(actionName, pageParams, form =>
            {
                // Modal mode is set on the action inside the creation callback, before
                // afterPageCreate sees the form.
                if (showModal)
                    form.Action.ExecuteKind = PageActionExecuteKind.Modal;

                if (afterPageCreate != null)
                    afterPageCreate(form);
            });
        }

        private bool IsGaml(string pageName)
        {
            // The match ignores case and position, so any path containing .gaml, such as
            // Bills/X.GAML, counts as a GAML form.
            return pageName.ToLower().Contains(".gaml");
        }

        
        void DoShowPage(int vchtype, bool showModal, IHashObject baseParams, AfterPageCreate afterPageCreate)
        {
            string path = GetBillPage(vchtype);
            // An unresolved page shows a message and returns, so afterPageCreate is not called.
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show("系统找不到指定的文件。");
                return;
            }
            try
            {
                if (IsGaml(path))
                {
                    Form form;
                    if (showModal)
                        form = PageManager.ShowModal(path, baseParams);
                    else
                        form = PageManager.ShowPage(path, baseParams);
                    // For GAML pages, afterPageCreate runs after ShowModal or ShowPage returns the
                    // form; for actions, it runs inside ShowAction's creation callback.
                    if (afterPageCreate != null)
                        afterPageCreate(form);
                }
                else
                {
                    ShowAction(path, baseParams, showModal, afterPageCreate);
                }
            }
            catch (AbortException e)
            {
                // An AbortException while opening the page is shown as a message box instead of
                // propagating; other exceptions pass through.
                MessageBox.Show(e.Message);
            }

        }

    }
}
