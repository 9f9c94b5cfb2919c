/*
 * Produces JPEG byte arrays for images: a lazily built blank placeholder and re-encoded files read
 * from disk. It also keeps a static name-to-bytes store of uploaded images that callers add to,
 * read from and remove by name. A read for an unknown name falls back to the blank placeholder.
 * All state is static and shared by every caller in the process.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 常用图片方法
    /// </summary>
    public class ImageOperate
    {
        /// <summary>
        /// 全空白的图片的字节流
        /// </summary>
        private static byte[] BlanknessImage;

        /// <summary>
        /// 获取低清空白图片
        /// </summary>
        /// <returns></returns>
        public static byte[] GetBlanknessImage()
        {
            // The blank image is built on the first request and cached in the static field; later
            // calls return the same array.
            if (BlanknessImage == null)
            {
                using (MemoryStream fileb = new MemoryStream())
                {
                    using (Bitmap smallImage = new Bitmap(10, 10))
                    {
                        using (Graphics t = Graphics.FromImage(smallImage))
                        {
                            // Without this clear, the new bitmap's empty pixels would not encode
                            // as white.
                            t.Clear(Color.White);
                            smallImage.Save(fileb, System.Drawing.Imaging.ImageFormat.Jpeg);
                            BlanknessImage = fileb.ToArray();
                        }
                    }
                }
            }

            return BlanknessImage;
        }

        /// <summary>
        /// 获取本地图片的字节流
        /// </summary>
        /// <param name="imagePath">本地图片的路径</param>
        /// <returns>本地图片的字节流</returns>
        public static byte[] GetPathImageBytes(string imagePath)
        {
            byte[] imageBytes;
            using (MemoryStream fileb = new MemoryStream())
            {
                using (Image image1 = new Bitmap(imagePath))
                {
                    // Whatever the source format, the image is re-encoded as JPEG, so the bytes
                    // differ from the file's own.
                    image1.Save(fileb, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imageBytes = fileb.ToArray();
                }
            }

            return imageBytes;
        }

        /// <summary>
        /// 用户备注图片的集合
        /// </summary>
        private static Galbenia.Web.Script.IHashObject UploadGoodsImage = new Galbenia.Web.Script.HashObject();

        /// <summary>
        /// 向用户上传图片的集合中添加图片
        /// </summary>
        /// <param name="imageName">图片名称</param>
        /// <param name="imageByte">图片字节流</param>
        public static void AddUploadGoodsImage(string imageName, byte[] imageByte)
        {
            // Indexer assignment overwrites any earlier image stored under the same name.
            UploadGoodsImage[imageName] = imageByte;
        }

        /// <summary>
        /// 获取用户上传图片的字节流
        /// </summary>
        /// <param name="imageName">图片名称</param>
        /// <returns>图片的字节流</returns>
        public static byte[] GetUploadImageBytes(string imageName)
        {
            // A missing name yields the cached blank JPEG instead of null.
            return (byte[])UploadGoodsImage.GetValue<byte[]>(imageName, GetBlanknessImage());
        }

        /// <summary>
        /// 从用户上传的图片的集合中移除已上传的图片
        /// </summary>
        /// <param name="imageName">图片的名称</param>
        public static void DelUploadImageBytes(string imageName)
        {
            UploadGoodsImage.Remove(imageName);
        }
    }
}
