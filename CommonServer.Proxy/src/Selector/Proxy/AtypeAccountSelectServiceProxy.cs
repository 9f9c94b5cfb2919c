/*
 * Proxy for the account subject selection dialog service. Its one operation sends an IList under
 * the key "subjectDiary1" with no typed result, either through a callback or as a plain call.
 */
using System.Collections.Generic;
using System.Collections;

using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Selector.Proxy
{
    /// <summary>
    /// 科目选择对话框服务类
    /// </summary>
    public class AtypeAccountSelectServiceProxy : PageServiceProxy
    {
        public AtypeAccountSelectServiceProxy() : base("CommonServer/CommonServer.Selector.AtypeAccountSelectService.ajax")
        {
        }

        public void GetSubjectDiary(IList subjectDiary1, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("GetSubjectDiary", new HashObject(new string[] { "subjectDiary1" }, new object[] { subjectDiary1 }), onSuccess, null);
        }

        public void GetSubjectDiary(IList subjectDiary1)
        {
            // Sends the same request as the callback form above; since the non-generic Invoke is
            // used, nothing is returned.
            this.Invoke("GetSubjectDiary", new HashObject(new string[] { "subjectDiary1" }, new object[] { subjectDiary1 }));
        }
    }
}
