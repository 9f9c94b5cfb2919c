/*
 * Writes a goods image straight to the response. A non-empty first query-string value is handed to
 * ImageOperate.GetUploadImageBytes; otherwise ImageOperate.GetBlanknessImage supplies the bytes,
 * which are written unchanged before the content ends.
 */
using System.Web;
using Galbenia.Web.Script;
using Galbenia.Web.UI;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;

namespace GalreLix
{
    ///////////////////////////////////////////////////////////////////////////////////
    // 文 件 名：CModule.cs
    // 功能描述：下载商品图片
    ///////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// 类名：GoodsImage
    /// 功能：下载商品图片
    /// 创建时间：2011年5月9日
    /// </summary>
    public class GoodsImage : BinaryContent
    {
        /// <summary>
        /// 函数：Initialize
        /// 功能：下载文件
        /// 参数：无
        /// 返回：无
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // This fixed type is sent whatever format the returned bytes have.
            base.Response.ContentType = "image/jpeg,gif";
            byte[] bytes;
            int idx = 0;
            // The first parameter is read whatever its key. Only an exact empty string selects the
            // blank image; any other value, null included, goes to GetUploadImageBytes.
            if (base.Request.QueryString.Get(idx) != string.Empty)
                bytes = ImageOperate.GetUploadImageBytes(base.Request.QueryString.Get(idx));
            else
                bytes = ImageOperate.GetBlanknessImage();

            base.Response.OutputStream.Write(bytes, 0, bytes.Length);
            base.End();
        }
    }
}
