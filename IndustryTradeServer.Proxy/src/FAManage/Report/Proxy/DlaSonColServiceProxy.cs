/*
 * Client proxy for the account multi-column ledger service. It asks for an account's direction and
 * for the column-ledger detail data. GetSonColAtype and P_XIWA_GetSonColAtype send the same single
 * "param" HashObject and differ only in the operation name, so the caller chooses the server
 * routine by which method it calls. Each operation has a callback form and a blocking form.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    /// <summary>
    /// 作用：科目多栏账服务ServiceProxy类
    /// </summary>
    public class DlaSonColServiceProxy : FAManageServiceProxy
    {
        /// <summary>
        /// Every operation below is sent to DlaSonColService.ajax through this base path.
        /// </summary>
        public DlaSonColServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DlaSonColService.ajax")
        {
        }
        #region IDlaSonColService 成员

        /// <summary>
        /// 获取科目的正负方向
        /// </summary>
        /// <param name="atypeID"></param>
        public void GetDirection(string atypeID,WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The direction comes back as a string, not a number, so callers compare it as text.
            base.Invoke<string>("GetDirection",new HashObject(new string[]{"atypeID"},new object[]{atypeID}),onSuccess);
        }

        /// <summary>
        /// 获取科目的正负方向
        /// </summary>
        /// <param name="atypeID"></param>
        /// <returns></returns>
        public string GetDirection(string atypeID)
        {
            return base.Invoke<string>("GetDirection",new HashObject(new string[]{"atypeID"},new object[]{atypeID}));
        }

		/// <summary>
		/// 获取分栏账明细数据
		/// </summary>
		/// <param name="param"></param>
		public void GetSonColAtype(IHashObject param,WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The whole param object is nested under one key, and the result is a HashObject
			// rather than a list.
			base.Invoke<IHashObject>("GetSonColAtype",new HashObject(new string[]{"param"},new object[]{param}),onSuccess);
		}

		/// <summary>
		/// 获取分栏账明细数据
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public IHashObject GetSonColAtype(IHashObject param)
		{
			return base.Invoke<IHashObject>("GetSonColAtype",new HashObject(new string[]{"param"},new object[]{param}));
		}

        /// <summary>
        /// 获取分栏账明细数据
        /// </summary>
        /// <param name="param"></param>
        public void P_XIWA_GetSonColAtype(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // This has the same argument shape as GetSonColAtype, so switching between the two
            // needs no change to param.
            base.Invoke<IHashObject>("P_XIWA_GetSonColAtype", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess);
        }

        /// <summary>
        /// 获取分栏账明细数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public IHashObject P_XIWA_GetSonColAtype(IHashObject param)
        {
            return base.Invoke<IHashObject>("P_XIWA_GetSonColAtype", new HashObject(new string[] { "param" }, new object[] { param }));
        }

        #endregion
    }
}
