/*
 * Exposes two parameterless reads, period data and year data, each as a callback overload and a
 * direct-return overload. Both forms send the operation name with an empty HashObject through the
 * inherited Invoke.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Browser;
using Carpa.Net;


namespace IndustryTradeServer.FAManage.Analysis.Proxy
{
    public class AnalysebyCondServiceProxy : PageServiceProxy
    {
        public AnalysebyCondServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Analysis.AnalysebyCondService.ajax" )
        {}

        public void GetPeriodData( Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // The list arrives later via onSuccess, with null as the last argument as in the other
            // callback calls.
            this.Invoke<System.Collections.IList>( "GetPeriodData", new Carpa.Collections.HashObject(), onSuccess, null );
        }

        public System.Collections.IList GetPeriodData()
        {
            // Returns the IList from the service unchanged.
            return this.Invoke<System.Collections.IList>( "GetPeriodData", new Carpa.Collections.HashObject());
        }

        public void GetYearData( Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // Same pattern as GetPeriodData, but the result comes from the GetYearData operation.
            this.Invoke<System.Collections.IList>( "GetYearData", new Carpa.Collections.HashObject(), onSuccess, null );
        }

        public System.Collections.IList GetYearData()
        {
            return this.Invoke<System.Collections.IList>( "GetYearData", new Carpa.Collections.HashObject());
        }
    }
}
