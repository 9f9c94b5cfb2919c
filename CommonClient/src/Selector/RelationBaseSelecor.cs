/*
 * Fetches the related data list for one selected TypeId. The voucher type and source data type
 * come from the constructor, and the service delivers the list to the callback.
 */
using System.Collections.Generic;
using CommonServer.Selector.Proxy;
using Carpa.Net;
using System.Collections;

namespace CommonClient.Selector
{
    public class RelationBaseSelecor
    {
        private int VchType;
        private int SourceDataType;

        private RelationBaseSelecorServiceProxy Service = new RelationBaseSelecorServiceProxy();

        public RelationBaseSelecor(int vchtype, int sourcedatatype)
        {
            this.VchType = vchtype;
            this.SourceDataType = sourcedatatype;
        }

        /// <summary>
        /// The list reaches SelectResult through the service callback, not as a return value.
        /// </summary>
        public void GetSelecorResult(string typeid, WebServiceSucceedEventHandler<IList> SelectResult)
        {
            Service.GetRelationData(VchType, SourceDataType, typeid, SelectResult);
        }
    }
}
