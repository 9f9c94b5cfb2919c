/*
 * Wraps calls to one server service whose path is fixed in the constructor. Each method packs its
 * arguments into a HashObject, with the key strings and values listed in matching order. It then
 * calls base.Invoke with a literal operation name, the onSuccess handler and a null last argument.
 * None of these methods returns a value to its caller.
 */
namespace CommonServer.BaseTypeInfo.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using System.Collections;
    using System.Runtime.CompilerServices;

    public class WGtypeInfoServiceProxy : PageServiceProxy
    {
        public WGtypeInfoServiceProxy() : base("CommonServer/CommonServer.BaseTypeInfo.WGtypeInfoService.ajax")
        {
        }

        public void GetGridData(string gztypeid, string cMode, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetGridData", new HashObject(new string[] { "gztypeid", "cMode" }, new object[] { gztypeid, cMode }), onSuccess, null);
        }

        public void GetNextUserCode(string parTypeId, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetNextUserCode", new HashObject(new string[] { "parTypeId" }, new object[] { parTypeId }), onSuccess, null);
        }

        /// <summary>
        /// All four inputs go into one HashObject, so reordering the keys without also reordering
        /// the values would pair each value with the wrong key.
        /// </summary>
        public void InsertWGtypeInfo(IHashObject hashObject, IList list, string parid, string cMode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            base.Invoke<IHashObject>("InsertWGtypeInfo", new HashObject(new string[] { "hashObject", "list", "parid", "cMode" }, new object[] { hashObject, list, parid, cMode }), onSuccess, null);
        }
    }
}
