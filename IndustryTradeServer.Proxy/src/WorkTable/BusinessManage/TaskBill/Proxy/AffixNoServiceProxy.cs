/*
 * Client proxy for the AffixNoService endpoint, and each call has a callback form and a returning
 * form. GetAffixNo sends an affixNo string with an int vchtype and yields a bool. GetNewAffixNo
 * sends only vchtype and yields a string, which has the same type as the affixNo argument that
 * GetAffixNo takes alongside the same vchtype.
 */
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.WorkTable.BusinessManage.TaskBill.Proxy
{
    public class AffixNoServiceProxy : PageServiceProxy
    {
        public AffixNoServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.TaskBill.AffixNoService.ajax")
        {
            
        }
        /// <summary>
        ///  查询回款任务单是否重复（同一个编号）
        /// </summary>
        /// <param name="affixNo">任务编号</param>
        /// <param name="vchtype">单据类别</param>
        public void GetAffixNo(string affixNo,int vchtype,WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The key order affixNo then vchtype must match the value array, and the bool reply
            // goes to onSuccess.
            Invoke<bool>("GetAffixNo", new HashObject(new string[]{"affixNo","vchtype"},new object[]{affixNo,vchtype}),onSuccess);
        }
        /// <summary>
        ///  查询回款任务单是否重复（同一个编号）
        /// </summary>
        /// <param name="affixNo">任务编号</param>
        /// <param name="vchtype">单据类别</param>
        public bool GetAffixNo(string affixNo,int vchtype)
        {
            return Invoke<bool>("GetAffixNo", new HashObject(new string[]{"affixNo","vchtype"},new object[]{affixNo,vchtype}));
        }
        /// <summary>
        /// 产生新的单据编号
        /// </summary>
        public void GetNewAffixNo(int vchtype,WebServiceSucceedEventHandler<string> onSuccess)
        {
            // Only vchtype is sent, and the string reply is passed to the callback unchanged.
            Invoke<string>("GetNewAffixNo", new HashObject(new string[]{"vchtype"},new object[]{vchtype}),onSuccess);
        }
        /// <summary>
        /// 产生新的单据编号
        /// </summary>
        public string GetNewAffixNo(int vchtype)
        {
            return Invoke<string>("GetNewAffixNo", new HashObject(new string[]{"vchtype"},new object[]{vchtype}));
        }
    }
}
