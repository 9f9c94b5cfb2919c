/*
 * Gives client code four account-balance operations, each as a callback overload and a
 * direct-return overload. Each of the eight methods first calls _AddClassMessage with the same
 * path literal. It then calls Invoke with the operation name and a one-key HashObject, and the
 * callback forms add onSuccess and a null final argument. The class keeps no state and imposes no
 * call order.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Browser;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Common.Proxy;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class AtypeBalanceServiceProxy : FAManageServiceProxy
    {
        public AtypeBalanceServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.FAManage.Report.AtypeBalanceService.ajax" )
        {}


        public void GetAtypeBalance( Carpa.Collections.IHashObject conditions, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // This path literal is repeated in all eight methods, so edit every copy together.
            _AddClassMessage("FAManage/Report/AtypeBalanceStatement/AtypeBalanceService.cs");
            // conditions is nested whole under the conditions key, and the balance rows come back
            // as an untyped IList.
            this.Invoke<System.Collections.IList>( "GetAtypeBalance", new Carpa.Collections.HashObject( new string[]{
        	"conditions"}, new object []{
        	conditions}), onSuccess, null );
        }

        /// <summary>
        /// Direct-return form of the balance query; the IList is returned unchanged.
        /// </summary>
        public System.Collections.IList GetAtypeBalance( Carpa.Collections.IHashObject conditions )
        {
            _AddClassMessage("FAManage/Report/AtypeBalanceStatement/AtypeBalanceService.cs");
            return this.Invoke<System.Collections.IList>( "GetAtypeBalance", new Carpa.Collections.HashObject( new string[]{
        	"conditions"}, new object []{
        	conditions}));
        }

        /// <summary>
        /// The baseType string is sent unchecked, and the service decides which list it maps to.
        /// </summary>
        public void GetBaseInfoByType( string baseType, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            _AddClassMessage("FAManage/Report/AtypeBalanceStatement/AtypeBalanceService.cs");
            this.Invoke<System.Collections.IList>( "GetBaseInfoByType", new Carpa.Collections.HashObject( new string[]{
        	"baseType"}, new object []{
        	baseType}), onSuccess, null );
        }

        public System.Collections.IList GetBaseInfoByType( string baseType )
        {
            _AddClassMessage("FAManage/Report/AtypeBalanceStatement/AtypeBalanceService.cs");
            return this.Invoke<System.Collections.IList>( "GetBaseInfoByType", new Carpa.Collections.HashObject( new string[]{
        	"baseType"}, new object []{
        	baseType}));
        }

        /// <summary>
        /// The key is spelled Typeid with a capital T, matching the parameter. The full name comes
        /// back inside an IList rather than as a plain string.
        /// </summary>
        public void GetFullNameByTypeid( string Typeid, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            _AddClassMessage("FAManage/Report/AtypeBalanceStatement/AtypeBalanceService.cs");
            this.Invoke<System.Collections.IList>( "GetFullNameByTypeid", new Carpa.Collections.HashObject( new string[]{
        	"Typeid"}, new object []{
        	Typeid}), onSuccess, null );
        }

        public System.Collections.IList GetFullNameByTypeid( string Typeid )
        {
            _AddClassMessage("FAManage/Report/AtypeBalanceStatement/AtypeBalanceService.cs");
            return this.Invoke<System.Collections.IList>( "GetFullNameByTypeid", new Carpa.Collections.HashObject( new string[]{
        	"Typeid"}, new object []{
        	Typeid}));
        }

        /// <summary>
        /// nFunctionNo is sent as an int without validation, and the bool answer arrives through
        /// onSuccess.
        /// </summary>
        public void GetLimit( int nFunctionNo, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess )
        {
            _AddClassMessage("FAManage/Report/AtypeBalanceStatement/AtypeBalanceService.cs");
            this.Invoke<bool>( "GetLimit", new Carpa.Collections.HashObject( new string[]{
        	"nFunctionNo"}, new object []{
        	nFunctionNo}), onSuccess, null );
        }

        /// <summary>
        /// Direct-return form; it returns the bool the service gives for that function number.
        /// </summary>
        public bool GetLimit( int nFunctionNo )
        {
            _AddClassMessage("FAManage/Report/AtypeBalanceStatement/AtypeBalanceService.cs");
            return this.Invoke<bool>( "GetLimit", new Carpa.Collections.HashObject( new string[]{
        	"nFunctionNo"}, new object []{
        	nFunctionNo}));
        }
    }
}
