/*
 * Turns a Data string into a PNG QR code image through QRCoder. It also wraps that code box in two
 * controls: one only holds it, and an image button opens it as the current tip through
 * ToolTipService when clicked.
 */
using System;
using Grasp.IndustryTrade.Controls.ToolTips;
using QRCoder;

namespace Grasp.IndustryTrade.Controls.CMControls
{
	/// <summary>
	/// 弹出框相对按钮的位置
	/// </summary>
	public enum PopupPosition
	{
		BottomLeft,
		RightBottom
	}

	/// <summary>
	/// 显示 Data 的二维码
	/// </summary>
	public class CMQRCodeBox : Galbenia.Windows.Controls.Control
	{
		public string Data { get; set; }

		/// <summary>
		/// 二维码的 PNG 图像
		/// </summary>
		public byte[] GetBytes()
		{
			// Null Data is encoded as an empty string at error-correction level M. The generator
			// and code data are disposed once the image bytes exist.
			using (QRCodeGenerator generator = new QRCodeGenerator())
			using (QRCodeData code = generator.CreateQrCode(Data ?? string.Empty, QRCodeGenerator.ECCLevel.M))
			{
				// Each QR module is drawn 10 pixels wide in the PNG.
				return new PngByteQRCode(code).GetGraphic(10);
			}
		}
	}

	/// <summary>
	/// 带外框的二维码
	/// </summary>
	public class CMAdvQRCodeBox : Galbenia.Windows.Controls.Control
	{
		private readonly CMQRCodeBox qrCode = new CMQRCodeBox();

		public CMQRCodeBox QRCode
		{
			get { return qrCode; }
		}
	}

	/// <summary>
	/// 点击时在 PopupPosition 处弹出 QrCode 的二维码（作为当前提示）
	/// </summary>
	public class CMQRCodeImageButton : CMImageButton
	{
		private readonly CMQRCodeBox qrCode = new CMQRCodeBox();

		public CMQRCodeImageButton()
		{
			// ShowToolTip closes any open tip before this one becomes current; no close callback
			// is passed.
			Click += delegate { ToolTipService.ShowToolTip(qrCode, null); };
		}

		public CMQRCodeBox QrCode
		{
			get { return qrCode; }
		}

		public PopupPosition PopupPosition { get; set; }
	}
}
