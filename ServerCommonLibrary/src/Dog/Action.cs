/*
 * Declares the interop types for a COM-based hardware key component: fixed-layout structs that
 * cross to native code, a callback delegate, and COM interfaces that exchange values. The structs
 * use sequential layout with Pack = 1 and inline fixed-length strings, so field order and sizes
 * must match the native side byte for byte. IAction reads and writes strings, integers and IParam
 * sets addressed by a type code and a name, while IParam holds values keyed by name alone.
 * Callbacks are wired in two ways: an IActionCallback object passed to IAction.PC, or a
 * PCallbackExecute delegate passed to ICallbackSetting.PF as a function pointer.
 */
using System;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ServerCommonLibrary.Dog
{
    #region Delegate

    /// <summary>
    /// Because it goes to PF as a raw function pointer, this delegate follows platform-invoke
    /// marshalling rules. Under those rules a Boolean defaults to a 4-byte BOOL, so ret needs the
    /// explicit VariantBool (2 bytes, -1 for true). Managed code must keep the delegate object
    /// referenced while native code may still call it. Otherwise the garbage collector can reclaim
    /// it and leave a dangling pointer.
    /// </summary>
    public delegate Int32 PCallbackExecute([In] Int32 action, [In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name, [In] Int32 param,
    [MarshalAs(UnmanagedType.VariantBool)] out Boolean ret);


    #endregion

    #region TCertInfo
    /// <summary>
    /// With the default ANSI string marshalling and Pack = 1 there is no padding: Size sits at
    /// offset 0, then six 128-byte buffers start at offset 4, for 772 bytes in all (Marshal.SizeOf
    /// returns 772). Each ByValTStr reserves one slot for a terminating null, so at most 127
    /// characters of a field survive and longer text is truncated.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TCertInfo
    {
        public Int32 Size;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String Region;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String CompanyName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String CertCode;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String SafeCode;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String Tel;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public String DogNumber;
    }
    #endregion

    #region TDogProductType
    /// <summary>
    /// Values are explicit and run from 0 to 6, so an Int32 from native code maps to a member by a
    /// plain cast. Casting any other integer still succeeds, but the result matches no named
    /// member.
    /// </summary>
    public enum TDogProductType
    {
        /// <summary>Hasp4 CM Net series product</summary>
        HaspCMNet = 0,

        /// <summary>Hasp4 4680</summary>
        Hasp4680 = 1,

        /// <summary>Hasp4 4680 Net Ltd or infinity</summary>
        Hasp4680Net = 2,

        /// <summary>Hasp4 5680</summary>
        Hasp5680 = 3,

        /// <summary>Hasp4 5680 Net Ltd or infinity</summary>
        Hasp5680Net = 4,

        /// <summary>Hasp4 6680</summary>
        Hasp6680 = 5,

        /// <summary>Hasp4 6680 Net Ltd or infinity</summary>
        Hasp6680Net = 6

    }
    #endregion

    #region UpdateValidState

    /// <summary>
    /// 升级有效期检查的结果 (HaspKey.CheckUpdateValid): 1 when the key allows this version.
    /// </summary>
    public enum UpdateValidState
    {
        /// <summary>
        /// Only the value 1 is named. Any other integer cast to this type has no member name and
        /// can only be compared by its raw value.
        /// </summary>
        updateValidRetOK = 1
    }
    #endregion

    #region TErrorInfo

    /// <summary>
    /// A 4-byte code followed by a 255-byte buffer, 259 bytes in all. Messages longer than 254
    /// characters are cut to leave room for the terminating null.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TErrorInfo
    {
        public Int32 errorCode;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String errorMessage;
    }
    #endregion

    #region TProductInfo

    /// <summary>
    /// The three strings take 20 + 20 + 30 = 70 bytes, so with Pack = 1 UserNumber sits unaligned
    /// at offset 70 and AccountNumber at 74, for 78 bytes in all. Under default packing both
    /// integers would shift to 4-byte boundaries.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TProductInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String ProductSeries;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String ProductNo;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
        public String DogNo;

        public Int32 UserNumber;

        public Int32 AccountNumber;
    }
    #endregion

    #region TRegisterData

    /// <summary>
    /// Nine 255-byte strings take 2295 bytes, so the three Int32 fields follow unaligned at offsets
    /// 2295, 2299 and 2303, for 2307 bytes in all. FirstUseDate and RegDate are plain text rather
    /// than DateTime, so their format is whatever the writing side puts there.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TRegisterData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String CompanyName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String Telephone;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String Mobile;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String EMail;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String Area;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String UserCardNo;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String FirstUseDate;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String RegDate;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public String DVersion;

        public Int32 RegFlag;

        public Int32 UseFlag;

        public Int32 IsSubmit;
    }
    #endregion

    #region TRegisterInfo

    /// <summary>
    /// The total comes to 2290 bytes under ANSI marshalling with Pack = 1: 4 for size, 980 for the
    /// eighteen strings through RegUserName, 8 for RegisterType and errorCode, 200 for errorMsg, 20
    /// for the five Int32 fields, then 50 for Fax, 4 for OtherInfoSize and 1024 for OtherInfo.
    /// Marshal.SizeOf therefore returns 2290, and any field change shifts that total and every
    /// later offset. In a double-byte code page each Chinese character uses two bytes, so
    /// CompanyName holds at most 49 of them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TRegisterInfo
    {
        /// <summary>
        /// 本地信息大小（成员占用字节总和）, 必须设定为该结构占用内存字节数，这样便于扩展该结构
        /// </summary>
        public Int32 size;

        /// <summary>
        /// 卡号 50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String CardNumber;
        /// <summary>
        ///  行业类型 50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String Industry;
        /// <summary>
        /// 产品名称	50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String ProductTrade;
        /// <summary>
        /// 销售商编码 20字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String AgentCode;
        /// <summary>
        /// 公司/单位名称 100字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public String CompanyName;
        /// <summary>
        /// 省20
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String Provice;
        /// <summary>
        ///  市20	
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String City;
        /// <summary>
        /// 公司/单位地址200
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
        public String Address;
        /// <summary>
        /// 联系人	50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String ContactPerson;

        /// <summary>
        /// 手机50
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String Mobile;
        /// <summary>
        /// 联系电话1 50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String Tel;
        /// <summary>
        /// 联系电话2 50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String Tel2;
        /// <summary>
        /// 联系电话3 50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String Tel3;
        /// <summary>
        /// 邮编 50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String PostCode;
        /// <summary>
        /// 邮箱50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String Email;
        /// <summary>
        /// 授权商编码 50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String SerialCode;
        /// <summary>
        /// 购买时间 50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String BuyDate;
        /// <summary>
        ///发送人用户名 20字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public String RegUserName;
        /// <summary>
        /// 注册类型
        /// </summary>
        public Int32 RegisterType;
        /// <summary>
        /// 错误代码
        /// </summary>
        public Int32 errorCode;
        /// <summary>
        /// 如果出错返回错误信息 200字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 200)]
        public String errorMsg;

        /// <summary>
        /// 了解本产品的方式 
        /// </summary>
        public Int32 KnownWay;

        /// <summary>
        /// 是否有独立网站 
        /// </summary>
        public Int32 HasWebSite;

        /// <summary>
        /// 电脑台数
        /// </summary>
        public Int32 PcCount;

        /// <summary>
        /// 联系人职务
        /// </summary>
        public Int32 ContactPosition;

        /// <summary>
        /// 是否有下属商户
        /// </summary>
        public Int32 HasChild;

        /// <summary>
        /// 传真TEL	50字节
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public String Fax;

        /// <summary>
        /// 其他信息 大小
        /// </summary>
        public Int32 OtherInfoSize;
        /// <summary>
        /// 其他信息 参考
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public String OtherInfo;

    }
    #endregion

    #region 辅助接口

    /// <summary>
    /// The standard COM Global Interface Table. RegisterInterfaceInGlobal stores a pointer and
    /// returns a cookie, GetInterfaceFromGlobal turns the cookie back into a pointer usable in the
    /// caller's apartment, and RevokeInterfaceFromGlobal drops the registration. It is internal,
    /// and because it is IUnknown-based its methods bind by vtable slot, so their order must not
    /// change.
    /// </summary>
    [ComImport]
    [Guid("00000146-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IGlobalInterfaceTable
    {
        /// <summary>
        /// PreserveSig is not set, so the runtime checks the native HRESULT and throws COMException
        /// on failure. The returned Int32 is the native out cookie.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        Int32 RegisterInterfaceInGlobal(
        [MarshalAs(UnmanagedType.IUnknown)] object pUnk,
        [In] ref Guid riid);

        /// <summary>
        /// After this call the cookie is invalid and must not be passed to GetInterfaceFromGlobal
        /// again.
        /// </summary>
        void RevokeInterfaceFromGlobal([MarshalAs(UnmanagedType.I4), In] int dwCookie);

        /// <summary>
        /// riid names the interface wanted, and the object comes back marshalled for the calling
        /// thread's apartment.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetInterfaceFromGlobal([MarshalAs(UnmanagedType.I4), In] int dwCookie, [In] ref Guid riid);
    }

    #endregion

    #region 加密锁接口

    /// <summary>
    /// Hands a PCallbackExecute and a type code to native code and receives an IAction back.
    /// Because the interface is IUnknown-based, PF is called by vtable position, so any member
    /// declared before it would call the wrong native slot.
    /// </summary>
    [ComImport]
    [Guid("E7BBCCFF-1232-4C85-999C-7D573090785E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICallbackSetting
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        IAction PF([In]Int32 type, [In] [MarshalAs(UnmanagedType.FunctionPtr)] PCallbackExecute callbackExecute);
    }


    /// <summary>
    /// An instance registered through IAction.PC has Execute invoked with an IAction, a type code,
    /// a name and an IParam. Its Boolean result crosses as a VARIANT_BOOL, the COM-interop default,
    /// so it needs no MarshalAs.
    /// </summary>
    [ComImport]
    [Guid("8B6E47A1-9B06-4D70-879B-99380FF18FFE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IActionCallback
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        Boolean Execute([In] [MarshalAs(UnmanagedType.Interface)] IAction action, [In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name, [In] [MarshalAs(UnmanagedType.Interface)] IParam param);
    }

    /// <summary>
    /// As a dual interface, late-bound callers reach members by DispId 1 to 14 and early-bound
    /// callers by vtable slot in declared order after the IDispatch methods, so neither the order
    /// nor the DispIds can change safely. Every member except CEP and PC takes a type code and a
    /// name.
    /// </summary>
    [ComImport]
    [Guid("E7BBCC37-1672-4C85-999C-7D573090785E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4288)]
    public interface IAction
    {
        /// <summary>
        /// The [In] BSTRs are allocated by the marshaller for the call and freed after it returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAction PS([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name, [In] [MarshalAs(UnmanagedType.BStr)] String value);
        /// <summary>
        /// The marshaller copies the returned BSTR into a managed string and frees the native one,
        /// so callers have nothing to release.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        String GS([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name);
        /// <summary>
        /// Same shape as PS, but carries an Int32 value instead of a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAction PL([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name, [In] Int32 value);
        [return: MarshalAs(UnmanagedType.I4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        Int32 GL([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name);
        /// <summary>
        /// Passes the IParam as a COM interface pointer rather than copying its values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAction PP([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name, [In] [MarshalAs(UnmanagedType.Interface)] IParam value);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        IParam GP([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IParam CP([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name);
        /// <summary>
        /// A bool without MarshalAs crosses as a 2-byte VARIANT_BOOL under COM-interop defaults.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        bool ES([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void PC([In][MarshalAs(UnmanagedType.Interface)]IActionCallback actionCallback);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.I4)]
        Int32 TP([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IParam CEP();
        /// <summary>
        /// PS_N, PL_N and PP_N take the same arguments as PS, PL and PP at DispIds 1, 3 and 5, but
        /// return nothing instead of an IAction.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        void PS_N([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name, [In] [MarshalAs(UnmanagedType.BStr)] String value);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void PL_N([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name, [In] Int32 value);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void PP_N([In] Int32 type, [In] [MarshalAs(UnmanagedType.BStr)] String name, [In] [MarshalAs(UnmanagedType.Interface)] IParam value);
    }

    /// <summary>
    /// A named set of values that IAction creates (CP) and hands to the callback. PS and PL return
    /// the same set, so calls can be chained.
    /// </summary>
    [ComImport]
    [Guid("C35C8B59-68DF-407F-9D1E-6C23DD5F2D9C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IParam
    {
        /// <summary>
        /// Unlike IAction, there is no type code here; each value is addressed by its name alone.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IParam PS([In] [MarshalAs(UnmanagedType.BStr)] String name, [In] [MarshalAs(UnmanagedType.BStr)] String value);
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        String GS([In] [MarshalAs(UnmanagedType.BStr)] String name);
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IParam PL([In] [MarshalAs(UnmanagedType.BStr)] String name, [In] Int32 value);
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.I4)]
        Int32 GL([In] [MarshalAs(UnmanagedType.BStr)] String name);
    }
    #endregion
}
