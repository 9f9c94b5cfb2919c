/*
 * Gives the client typed calls to one remote purchase-advice service. The constructor hands the
 * service address to the BaseReportServiceProxy base. Each remote operation then appears twice:
 * once taking a success handler and returning nothing, once returning the result directly. Every
 * method builds a Carpa HashObject from a key array and a value array that line up by position. It
 * passes the operation name and that object, plus the handler in the callback form, to the
 * inherited Invoke. The class holds no fields and imposes no call order of its own.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Browser;
using CommonServer.Report.Proxy;
using Carpa.Net;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    /// <summary>
    /// Adds lookups to what BaseReportServiceProxy provides: user-defined items, settlement
    /// accounts, bill numbers, prices, partner info and quality-check mode.
    /// </summary>
    public class BuyAdviceServiceProxy : BaseReportServiceProxy
    {
        /// <summary>
        /// This is the only service address the class supplies, and every method below names just
        /// an operation. The address must therefore point at the server-side service that defines
        /// all of these operations.
        /// </summary>
        public BuyAdviceServiceProxy()
            : base( "IndustryTradeServer/IndustryTradeServer.BuyManage.Report.BuyAdviceService.ajax" )
        {}

        #region 单据管理接口
        /// <summary>
        /// 查询自定义项
        /// </summary>
        public void GetUserDefined( string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess )
        {
            // In the callback form the result arrives later through onSuccess, not as a return
            // value, and null is passed as the last Invoke argument. For example, ptypeid "P01" is
            // sent as {ptypeid: "P01"}.
            this.Invoke<Carpa.Collections.IHashObject>( "GetUserDefined", new Carpa.Collections.HashObject( new string[]{
        	"ptypeid"}, new object []{
        	ptypeid}), onSuccess, null );
        }

        /// <summary>
        /// Direct-return form: it packs the same one-key object and hands back the IHashObject that
        /// Invoke returns.
        /// </summary>
        public Carpa.Collections.IHashObject GetUserDefined( string ptypeid )
        {
            return this.Invoke<Carpa.Collections.IHashObject>( "GetUserDefined", new Carpa.Collections.HashObject( new string[]{
        	"ptypeid"}, new object []{
        	ptypeid}));
        }

        /// <summary>
        /// 时间内获得往来的结算账户
        /// </summary>
        /// <returns>账户和币别</returns>
        public void GetSettleBtype( string btypeId, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess )
        {
            // The key is spelled btypeId here but btypeid in GetBtypeOtherCode. Each key string is
            // sent exactly as written, so keep the spelling the service operation expects.
            this.Invoke<Carpa.Collections.IHashObject>( "GetSettleBtype", new Carpa.Collections.HashObject( new string[]{
        	"btypeId"}, new object []{
        	btypeId}), onSuccess, null );
        }

        /// <summary>
        /// 时间内获得往来的结算账户
        /// </summary>
        /// <returns>账户和币别</returns>
        public Carpa.Collections.IHashObject GetSettleBtype( string btypeId )
        {
            // The account and currency data come back as one IHashObject, and this proxy does no
            // parsing of it.
            return this.Invoke<Carpa.Collections.IHashObject>( "GetSettleBtype", new Carpa.Collections.HashObject( new string[]{
        	"btypeId"}, new object []{
        	btypeId}));
        }

        /// <summary>
        /// 查询账套结束日期
        /// </summary>
        public void GetLogonDate( Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess )
        {
            // No arguments are needed, but an empty HashObject is still passed, so Invoke gets a
            // parameter object like every other call here.
            this.Invoke<string>( "GetLogonDate", new Carpa.Collections.HashObject(), onSuccess, null );
        }

        /// <summary>
        /// 查询账套结束日期
        /// </summary>
        public string GetLogonDate()
        {
            // The date comes back as a string; any conversion to DateTime is left to the caller.
            return this.Invoke<string>( "GetLogonDate", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// 获取往来单位对应商品的主要代码
        /// </summary>
        public void GetBtypeOtherCode( string btypeid, string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess )
        {
            // The two arrays are matched by index: btypeid pairs with the first value and ptypeid
            // with the second. Reordering one array without the other would swap the arguments
            // sent.
            this.Invoke<string>( "GetBtypeOtherCode", new Carpa.Collections.HashObject( new string[]{
        	"btypeid",
        	"ptypeid"}, new object []{
        	btypeid,
        	ptypeid}), onSuccess, null );
        }

        /// <summary>
        /// 获取往来单位对应商品的主要代码
        /// </summary>
        public string GetBtypeOtherCode( string btypeid, string ptypeid )
        {
            // Returns the code string the service produces for this partner and product pair,
            // unchanged.
            return this.Invoke<string>( "GetBtypeOtherCode", new Carpa.Collections.HashObject( new string[]{
        	"btypeid",
        	"ptypeid"}, new object []{
        	btypeid,
        	ptypeid}));
        }


        /// <summary>
        /// 获取用户系统默认币别
        /// </summary>
        public void GetSysValue( Carpa.Net.WebServiceSucceedEventHandler<double> onSuccess )
        {
            // Typed as double, so the handler receives the service's numeric value directly rather
            // than text.
            this.Invoke<double>( "GetSysValue", new Carpa.Collections.HashObject(), onSuccess, null );
        }

        /// <summary>
        /// 获取用户系统默认币别
        /// </summary>
        public double GetSysValue()
        {
            // The same empty-parameter call as the overload above, returning the double to the
            // caller.
            return this.Invoke<double>( "GetSysValue", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// 获得单据号
        /// </summary>
        /// <returns>单据号</returns>
        public void GetBillNumber( int nVchtype, System.DateTime billDate, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess )
        {
            // The DateTime is put into the value array as is, not formatted to text here. For
            // example, nVchtype 34 and a date are packed as {nVchtype: 34, billDate: that
            // DateTime}.
            this.Invoke<string>( "GetBillNumber", new Carpa.Collections.HashObject( new string[]{
        	"nVchtype",
        	"billDate"}, new object []{
        	nVchtype,
        	billDate}), onSuccess, null );
        }

        /// <summary>
        /// 获得单据号
        /// </summary>
        /// <returns>单据号</returns>
        public string GetBillNumber( int nVchtype, System.DateTime billDate )
        {
            // This only reads a number. IncVchNumber is the separate call that sends the increment
            // request for a bill type.
            return this.Invoke<string>( "GetBillNumber", new Carpa.Collections.HashObject( new string[]{
        	"nVchtype",
        	"billDate"}, new object []{
        	nVchtype,
        	billDate}));
        }

        /// <summary>
        /// 递增单据号
        /// </summary>
        public void IncVchNumber( int vchtype, string datetime, Carpa.Net.WebServiceSucceedEventHandler onSuccess )
        {
            // Uses the non-generic Invoke, so the handler gets no result. Here the date is a
            // string, whereas GetBillNumber takes a DateTime, so the caller supplies the date
            // already as text.
            this.Invoke( "IncVchNumber", new Carpa.Collections.HashObject( new string[]{
        	"vchtype",
        	"datetime"}, new object []{
        	vchtype,
        	datetime}), onSuccess, null );
        }

        /// <summary>
        /// 递增单据号
        /// </summary>
        public void IncVchNumber( int vchtype, string datetime )
        {
            // Returns nothing; the call is made only for its effect on the service side.
            this.Invoke( "IncVchNumber", new Carpa.Collections.HashObject( new string[]{
        	"vchtype",
        	"datetime"}, new object []{
        	vchtype,
        	datetime}));
        }

        /// <summary>
        /// 查询用户Id
        /// </summary>
        public void GetCurrentUserId( Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess )
        {
            // The user id comes back as a string through onSuccess.
            this.Invoke<string>( "GetCurrentUserId", new Carpa.Collections.HashObject(), onSuccess, null );
        }

        /// <summary>
        /// 查询用户Id
        /// </summary>
        public string GetCurrentUserId()
        {
            // Returns the user id string that Invoke gives back.
            return this.Invoke<string>( "GetCurrentUserId", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// 得到部门
        /// </summary>
        public void GetDepartment( Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess )
        {
            // The department comes back as a single string.
            this.Invoke<string>( "GetDepartment", new Carpa.Collections.HashObject(), onSuccess, null );
        }

        /// <summary>
        /// 得到部门
        /// </summary>
        public string GetDepartment()
        {
            return this.Invoke<string>( "GetDepartment", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// 判断往来单位对应的商品别是否存在
        /// </summary>
        /// <returns>1存在0不存在-1没保存往来单位编码和商品编码</returns>
        public void CheckBaseInfoExists( string btypeid, string ptypeid, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess )
        {
            // onSuccess receives an int code, not a bool, so callers compare it against the three
            // documented values.
            this.Invoke<int>( "CheckBaseInfoExists", new Carpa.Collections.HashObject( new string[]{
        	"btypeid",
        	"ptypeid"}, new object []{
        	btypeid,
        	ptypeid}), onSuccess, null );
        }

        /// <summary>
        /// Direct-return form; it returns the same 1, 0 or -1 codes as the callback overload above.
        /// </summary>
        public int CheckBaseInfoExists( string btypeid, string ptypeid )
        {
            return this.Invoke<int>( "CheckBaseInfoExists", new Carpa.Collections.HashObject( new string[]{
        	"btypeid",
        	"ptypeid"}, new object []{
        	btypeid,
        	ptypeid}));
        }

        /// <summary>
        /// 根据仓库ID检查系统初始化是否完成
        /// </summary>
        public void CheckKTypeIdExists( string ktypeid, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess )
        {
            // The result is an int rather than a bool, and this proxy passes it through without
            // mapping it.
            this.Invoke<int>( "CheckKTypeIdExists", new Carpa.Collections.HashObject( new string[]{
        	"ktypeid"}, new object []{
        	ktypeid}), onSuccess, null );
        }

        /// <summary>
        /// Direct-return form of the same check, returning the int unchanged.
        /// </summary>
        public int CheckKTypeIdExists( string ktypeid )
        {
            return this.Invoke<int>( "CheckKTypeIdExists", new Carpa.Collections.HashObject( new string[]{
        	"ktypeid"}, new object []{
        	ktypeid}));
        }

        /// <summary>
        /// 获取最高，最低，最近价
        /// </summary>
        public void GetAllPrice( string ptypeid, string btypeid, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // Both the parameters and the keys run ptypeid then btypeid, the reverse of
            // GetBtypeOtherCode. Mind the order when calling.
            this.Invoke<System.Collections.IList>( "GetAllPrice", new Carpa.Collections.HashObject( new string[]{
        	"ptypeid",
        	"btypeid"}, new object []{
        	ptypeid,
        	btypeid}), onSuccess, null );
        }

        /// <summary>
        /// 获取最高，最低，最近价
        /// </summary>
        public System.Collections.IList GetAllPrice( string ptypeid, string btypeid )
        {
            // Returns an untyped IList; the layout of the highest, lowest and latest prices inside
            // it is set by the service.
            return this.Invoke<System.Collections.IList>( "GetAllPrice", new Carpa.Collections.HashObject( new string[]{
        	"ptypeid",
        	"btypeid"}, new object []{
        	ptypeid,
        	btypeid}));
        }

        /// <summary>
        /// 获取往来单位的信息
        /// </summary>
        /// <returns>1银行帐号、2开户银行3结算方式</returns>
        public void GetBtypeInfo( string typeId, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // The single key is typeId, and the returned IList is handed to onSuccess untouched.
            this.Invoke<System.Collections.IList>( "GetBtypeInfo", new Carpa.Collections.HashObject( new string[]{
        	"typeId"}, new object []{
        	typeId}), onSuccess, null );
        }

        /// <summary>
        /// 获取往来单位的信息
        /// </summary>
        /// <returns>1银行帐号、2开户银行3结算方式</returns>
        public System.Collections.IList GetBtypeInfo( string typeId )
        {
            return this.Invoke<System.Collections.IList>( "GetBtypeInfo", new Carpa.Collections.HashObject( new string[]{
        	"typeId"}, new object []{
        	typeId}));
        }

        /// <summary>
        /// 往来单位是否需要质检
        /// </summary>
        /// <returns>0不需要,1需要检验,2随机检验</returns>
        public void IsBtypeNeedQMCheck( string btypeId, Carpa.Net.WebServiceSucceedEventHandler<int> onSuccess )
        {
            // Returns an int mode code rather than a bool, because three outcomes are possible.
            this.Invoke<int>( "IsBtypeNeedQMCheck", new Carpa.Collections.HashObject( new string[]{
        	"btypeId"}, new object []{
        	btypeId}), onSuccess, null );
        }

        /// <summary>
        /// 往来单位是否需要质检
        /// </summary>
        /// <returns>0不需要,1需要检验,2随机检验</returns>
        public int IsBtypeNeedQMCheck( string btypeId )
        {
            // Direct-return form with the same 0, 1 or 2 codes.
            return this.Invoke<int>( "IsBtypeNeedQMCheck", new Carpa.Collections.HashObject( new string[]{
        	"btypeId"}, new object []{
        	btypeId}));
        }

        #endregion
    }
}
