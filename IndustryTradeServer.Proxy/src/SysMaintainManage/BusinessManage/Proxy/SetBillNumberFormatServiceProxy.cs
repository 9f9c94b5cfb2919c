/*
 * Reads and writes bill-number formatting settings through the service at the given path. Each
 * call packs its arguments by position into a HashObject. Every operation except UpdateAllSysCon
 * is offered only with an onSuccess handler. Results arrive as a string, a bool or an IHashObject,
 * depending on the operation.
 */
using System;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class SetBillNumberFormatServiceProxy : PageServiceProxy
    {
        public SetBillNumberFormatServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SetBillNumberFormatService.ajax")
        { }

        /// <summary>
        /// dtDate is boxed into the object array as a DateTime alongside two ints and a string; for
        /// example, vchtype 1 with nsn 7 sends vchtype=1 and nsn=7 next to szFmt and dtDate.
        /// </summary>
        public void GetVchSN(int vchtype, int nsn, string szFmt, DateTime dtDate, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetVchSN", new HashObject(new string[]{"vchtype", "nsn", "szFmt", "dtDate"}, new object[]{vchtype, nsn, szFmt, dtDate}), onSuccess);
        }

        public void GetFormate(int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetFormate", new HashObject(new string[]{"vchtype"}, new object[]{vchtype}), onSuccess);
        }

        public void GetSysValue(string name, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetSysValue", new HashObject(new string[]{"name"}, new object[]{name}), onSuccess);
        }

        public void UpdateData(string snMax, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("UpdateData", new HashObject(new string[]{"snMax"}, new object[]{snMax}), onSuccess);
        }

        /// <summary>
        /// Five keys pair with five values by index; adding a key without a value in the same slot
        /// would shift every later pair, so isUseAll would go out under the wrong name.
        /// </summary>
        public void SaveFormate(string formate, int vchtype, bool isUseAll, string snLex1, string snLex2, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("SaveFormate", new HashObject(new string[]{"formate", "vchtype", "isUseAll", "snLex1", "snLex2"}, new object[]{formate, vchtype, isUseAll, snLex1, snLex2}), onSuccess);
        }

        public void UpdateSysCon(int stats, int conid, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("UpdateSysCon", new HashObject(new string[]{"stats", "conid"}, new object[]{stats, conid}), onSuccess);
        }

        public void UpdateAllSysCon(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("UpdateAllSysCon", new HashObject(), onSuccess);
        }

		/// <summary>
		/// Sends no arguments and returns Invoke's bool directly instead of passing it to a
		/// handler.
		/// </summary>
		public bool UpdateAllSysCon()
		{
			return this.Invoke<bool>("UpdateAllSysCon", new HashObject());
		}
    }
}
