using System;
using System.Drawing;
using System.Windows.Forms;

namespace ShadowPanel
{
	/// <summary>
	/// A panel drawn as a card: its area less the shadow width is filled with PanelColor and edged
	/// with BorderColor, and a grey shadow falls along its right and bottom edges. Controls placed
	/// in it sit on the card (the sheet picture, the balance labels).
	/// </summary>
	public class ShadowPanel : Panel
	{
		private const int shadowWidth = 5;

		public Color PanelColor { get; set; } = SystemColors.Window;
		public Color BorderColor { get; set; } = Color.DarkSlateGray;

		public ShadowPanel()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle card = new Rectangle(0, 0, Width - shadowWidth - 1, Height - shadowWidth - 1);
			using (Brush shadow = new SolidBrush(Color.FromArgb(96, Color.Gray)))
			{
				e.Graphics.FillRectangle(shadow, shadowWidth, shadowWidth, card.Width + 1, card.Height + 1);
			}
			using (Brush fill = new SolidBrush(PanelColor))
			{
				e.Graphics.FillRectangle(fill, card);
			}
			using (Pen border = new Pen(BorderColor))
			{
				e.Graphics.DrawRectangle(border, card);
			}
			base.OnPaint(e);
		}
	}
}
