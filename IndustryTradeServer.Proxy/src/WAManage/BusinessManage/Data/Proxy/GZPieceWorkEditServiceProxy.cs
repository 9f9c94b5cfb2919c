/*
 * Proxy for a piece-work edit page that asks for the current CWPeriod, looks up a work process or
 * salary piece, and checks an etypeid and a gxtypeid. It also fetches a date-time string for a
 * period and adds a batch of salary pieces for a period. Most operations have both a callback
 * overload and a blocking overload, while GetNowDateTime is callback-only. Each call builds a
 * fresh HashObject, so overloads of one operation must keep their keys in step.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.WAManage.BusinessManage.Data.Proxy
{
    public class GZPieceWorkEditServiceProxy : PageServiceProxy
    {
        public GZPieceWorkEditServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Data.GZPieceWorkEditService.ajax") { }

        public void GetCWPeriod( WebServiceSucceedEventHandler<int> onSuccess )
        {
            // Takes no arguments; the int it yields has the same type as the nPeriod and period
            // arguments taken further down.
            base.Invoke<int>("GetCWPeriod", new HashObject(), onSuccess, null);
        }

        public int GetCWPeriod(  )
        {
            return base.Invoke<int>("GetCWPeriod", new HashObject());
        }

        public void GetWorkProcessById( string typeid, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
            // The key is lowercase "typeid", matching the one built by the blocking overload
            // below.
            base.Invoke<IHashObject>("GetWorkProcessById", new HashObject( new string[]{ "typeid" },new object[]{ typeid } ), onSuccess, null);
        }

        public IHashObject GetWorkProcessById( string typeid )
        {
            return base.Invoke<IHashObject>("GetWorkProcessById", new HashObject( new string[]{ "typeid" },new object[]{ typeid } ));
        }

        public void CheckEmployee( string etypeid, WebServiceSucceedEventHandler<bool> onSuccess )
        {
            // CheckEmployee and CheckWorkProcess follow one pattern: a single id string in, a bool
            // out.
            base.Invoke<bool>("CheckEmployee", new HashObject( new string[]{ "etypeid" },new object[]{ etypeid } ), onSuccess, null);
        }

        public bool CheckEmployee( string etypeid )
        {
            return base.Invoke<bool>("CheckEmployee", new HashObject( new string[]{ "etypeid" },new object[]{ etypeid } ));
        }

        public void CheckWorkProcess( string gxtypeid, WebServiceSucceedEventHandler<bool> onSuccess )
        {
            // The key here is "gxtypeid", not "typeid", so it differs from the one used by
            // GetWorkProcessById.
            base.Invoke<bool>("CheckWorkProcess", new HashObject( new string[]{ "gxtypeid" },new object[]{ gxtypeid } ), onSuccess, null);
        }

        public bool CheckWorkProcess( string gxtypeid )
        {
            return base.Invoke<bool>("CheckWorkProcess", new HashObject( new string[]{ "gxtypeid" },new object[]{ gxtypeid } ));
        }

        public void GetSalaryPieceByID( int id, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
            // id is an int, boxed into the values array under the key "id".
            base.Invoke<IHashObject>("GetSalaryPieceByID", new HashObject( new string[]{ "id" },new object[]{ id } ), onSuccess, null);
        }

        public IHashObject GetSalaryPieceByID( int id )
        {
            return base.Invoke<IHashObject>("GetSalaryPieceByID", new HashObject( new string[]{ "id" },new object[]{ id } ));
        }

        public void GetNowDateTime( int nPeriod, WebServiceSucceedEventHandler<string> onSuccess )
        {
            // Only a callback form exists for this call; the period goes as an int under
            // "nPeriod".
            base.Invoke<string>("GetNowDateTime", new HashObject( new string[]{ "nPeriod" },new object[]{ nPeriod } ), onSuccess, null);
        }

        public void AddSalaryPiece( System.Collections.IList param, int period, WebServiceSucceedEventHandler<int> onSuccess )
        {
            // The IList and the period travel as two separate values with param first, so the keys
            // and values arrays must stay in the same order.
            base.Invoke<int>("AddSalaryPiece", new HashObject( new string[]{ "param","period" },new object[]{ param,period } ), onSuccess, null);
        }

        public int AddSalaryPiece( System.Collections.IList param, int period )
        {
            // The blocking form sends the same two keys and returns the int from Invoke directly.
            return base.Invoke<int>("AddSalaryPiece", new HashObject( new string[]{ "param","period" },new object[]{ param,period } ));
        }
    }
}
