/*
 * Wraps two remote services as client-side proxies. Each constructor hands a fixed service path to
 * PageServiceProxy. Each method packs its arguments into a HashObject keyed by literal names and
 * passes them, with a literal operation name, to the inherited Invoke. Neither class keeps state
 * of its own, and neither method returns a value, so results reach the caller only through
 * onSuccess.
 */
namespace CommonServer.BaseTypeInfo.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;


    public class SetRightGroupServiceProxy : PageServiceProxy
    {

        /// <summary>
        /// 初始化 SetRightGroupServiceProxy 的新实例。
        /// </summary>
        public SetRightGroupServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.SetRightGroupService.ajax")
        {
        }

        public void SetBaseRight(string cMode, string typeId, WebServiceSucceedEventHandler onSuccess)
        {
            // The keys "cMode" and "typeId" are literals, so renaming the C# parameters leaves the
            // names sent unchanged.
            this.Invoke(
                "SetBaseRight"
                , new HashObject(new string[] { "cMode", "typeId" }
                    , new object[] { cMode, typeId })
                , onSuccess
                , null);
        }
    }


    public class CustomEditCaptionServiceProxy : PageServiceProxy
    {

        /// <summary>
        /// 初始化 CustomEditCaptionServiceProxy 的新实例。
        /// </summary>
        public CustomEditCaptionServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.CustomEditCaptionService.ajax")
        {
        }

        public void SaveData(System.Collections.IList DataSource, WebServiceSucceedEventHandler onSuccess)
        {
            // The whole list goes in as one value under the single key "DataSource".
            this.Invoke(
                "SaveData"
                , new HashObject(new string[] { "DataSource" }
                    , new object[] { DataSource })
                , onSuccess
                , null);
        }
    }
}
