/*
 * Wraps native licensing libraries for a protection key. It declares externs for login,
 * registration, certificate, network test, offline validation and upgrade-code calls. Static
 * helpers fill the marshalled structures, call into the native side, and turn the outcome into a
 * bool, an int, or ref error outputs. The helpers pass the same fixed version string to every
 * native call that takes one.
 */
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace ServerCommonLibrary.Dog
{
	public class DogClass
	{
		#region 加密狗相关方法
		#region dll引入
		/// <summary>
		/// Kept private; callers go through DogLogin, which turns the native integer into a bool.
		/// </summary>
		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "Login")]
		static extern int Login(ref TProductInfo productInfo,string passWord);

		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "Logout")]
		public static extern void Logout();

		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "RegisterUser")]
		public static extern int RegisterUser([In, Out]ref TRegisterInfo
			 registerInfo);

		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "GetLastRegisterResult")]
		public static extern int GetLastRegisterResult([In, Out]ref TRegisterResult
			 registerResult);

		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "TestNetWork")]
		public static extern bool TestNet(string serveName, int port);

		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "GetLastRegisterInfo")]
		public static extern int GetLastRegisterInfo([In, Out]ref TRegisterInfo
			 registerInfo);

		/// <summary>
		/// Bound to the native SecOp entry point. The first argument selects the operation, and
		/// GetCertInfo calls it with a fixed operation code.
		/// </summary>
		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "SecOp")]
		public static extern int CertInfo(int ACode, [In, Out]ref TCertInfo certInfo, [In, Out]ref TErrorInfo errorInfo, int Handle);

		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "GetOfflineValidateInfo")]
		public static extern bool GetOffLineValidateInfo([In, Out]ref TValidateInfo validateInfo);

		[DllImport("gsecurityx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "ValidateUpgradeCode")]
		public static extern bool ValidateUpgradeCode([In, Out]ref TValidateInfo validateInfo);

		[DllImport("dogrwx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "ReadRegisterData2")]
		public static extern int ReadRegisterData([In, Out]ref TRegisterData registerData);

		[DllImport("dogrwx86.dll", CharSet = CharSet.Ansi,
			 ThrowOnUnmappableChar = true, SetLastError = true,
			 EntryPoint = "WriteRegisterData2")]
		public static extern int WriteRegisterData([In]TRegisterData registerData);

		/// <summary>
		/// Private like Login; it is reached through CheckDogUpdateValid, which supplies the
		/// version string.
		/// </summary>
		[DllImport("dogrwx86.dll", CharSet = CharSet.Ansi,
		ThrowOnUnmappableChar = true, SetLastError = true,
		EntryPoint = "CheckUPdateValid")]
		static extern int CheckUPdateValid(string version, ref int ADay);

        [DllImport("dogrwx86.dll", CharSet = CharSet.Ansi,
		ThrowOnUnmappableChar = true, SetLastError = true,
		EntryPoint = "QZUPdateValid")]
        static extern int QZUPdateValid(string version);

        /// <summary>
        /// 验证序列号
        /// </summary>
        [DllImport("Verifier.dll", CharSet = CharSet.Ansi,
        EntryPoint = "VerifySerialCode", CallingConvention = CallingConvention.StdCall)]
        public static extern bool VerifySerialCode(string IncName, string AreaName, string DogNum, string CardNo, string RegCode);
		#endregion
		#region dll调用
		/// <summary>
		/// True only when the native Login returns exactly 1; any other value, including other
		/// positive ones, gives false.
		/// </summary>
		public static bool DogLogin(ref TProductInfo productInfo,string passWord)
		{
			return Login(ref productInfo, passWord) == 1;
		}
		public static int CheckDogUpdateValid(ref int ADay)
		{
			// ADay is passed by reference so the native call can write into it; the native integer
			// is returned unchanged.
			return CheckUPdateValid("180", ref ADay);
		}

        public static int CheckQZUpdateValid()
        {
            return QZUPdateValid("180");
        }

		public static bool GetCertInfo(ref string ACertCode,ref string ASafeCode,ref int AErrCode,ref string AErrMsg)
		{
			TCertInfo CertInfo = new TCertInfo();
			TErrorInfo ErrInfo = new TErrorInfo();
			// Size is set to the structure's marshalled byte count before the call; no size is set
			// on ErrInfo.
			CertInfo.Size = Marshal.SizeOf(CertInfo);
			// The native return value is discarded, and success is judged only from
			// ErrInfo.errorCode after the call.
			ServerCommonLibrary.Dog.DogClass.CertInfo(15, ref CertInfo, ref ErrInfo, 0);
			// Outputs are cleared first, so on failure the caller gets empty codes along with the
			// native error code and message.
			ACertCode = "";
			ASafeCode = "";            
			AErrCode = ErrInfo.errorCode;
			AErrMsg = ErrInfo.errorMessage;
			if (ErrInfo.errorCode == 0)
			{
				ACertCode = CertInfo.CertCode;
				ASafeCode = CertInfo.SafeCode;
				return true;
			}
			else
				return false;
		}
		public static bool TestNetWork()
		{
			try
			{
				// Any exception from the native call, such as the library failing to load, is
				// reported as false rather than thrown.
				return ServerCommonLibrary.Dog.DogClass.TestNet("certificate.vendor.example", 80);
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 获取离线升级信息
		/// </summary>
		public static void GetOffLineValidateFile(string filePath,ref int AErrorCode,ref string AErrorMsg)
		{
			TValidateInfo ValidateInfo=new TValidateInfo();
			// The request carries its marshalled size, a cleared error pair, the version string,
			// and a path built by appending a backslash and a fixed file name to filePath. A
			// filePath that already ends in a backslash yields a doubled separator.
			ValidateInfo.size = Marshal.SizeOf(ValidateInfo);
			ValidateInfo.errorCode = 0;
			ValidateInfo.errorMsg = "";
			ValidateInfo.versionNo = "180";
			ValidateInfo.dogDataFilePath = filePath+"\\gjpyz_上传.upd";
			// The bool result is ignored. The caller learns the outcome only from the errorCode
			// and errorMsg the native side leaves in the struct, which start as 0 and empty.
			ServerCommonLibrary.Dog.DogClass.GetOffLineValidateInfo(ref ValidateInfo);
			AErrorCode=ValidateInfo.errorCode;
			AErrorMsg=ValidateInfo.errorMsg;
		}
		/// <summary>
		/// 用升级码升级
		/// </summary>
		public static void ValidateUpgradeCodeFile(string filePath, ref int AErrorCode, ref string AErrorMsg)
		{
			TValidateInfo ValidateInfo = new TValidateInfo();
			ValidateInfo.size = Marshal.SizeOf(ValidateInfo);
			ValidateInfo.errorCode = 0;
			ValidateInfo.errorMsg = "";
			ValidateInfo.versionNo = "180";
			// Same pattern as GetOffLineValidateFile, except that the fixed file name goes into
			// validateFilePath and the call is ValidateUpgradeCode.
			ValidateInfo.validateFilePath = filePath + "\\gjpyz_结果.vpd";
			ServerCommonLibrary.Dog.DogClass.ValidateUpgradeCode(ref ValidateInfo);
			AErrorCode = ValidateInfo.errorCode;
			AErrorMsg = ValidateInfo.errorMsg;
		}
		#endregion
		#endregion
	}
}
