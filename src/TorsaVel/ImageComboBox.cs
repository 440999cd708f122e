/*
 * An owner-drawn combo box whose items are ImageComboBoxItem objects. Each row draws the item's
 * ImageList picture, indented by its Indent, then its name with the description beneath. Row
 * height is fixed at 32 plus verticalItemPadding, set both in the constructor and in
 * OnMeasureItem.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// The mail piece list: each ImageComboBoxItem drawn with its picture from ImageList, its name
	/// and, under the name, its size note.
	/// </summary>
	public class ImageComboBox : OwnerDrawComboBox
	{
		private const int imageSize = 32;
		private const int indentWidth = 16;

		public ImageList ImageList { get; set; }

		public ImageComboBox()
		{
			ItemHeight = imageSize + verticalItemPadding;
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = imageSize + verticalItemPadding;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			// The closed box can be drawn with no selection (Index -1), and then only the
			// background is painted.
			if (e.Index < 0 || e.Index >= Items.Count)
			{
				return;
			}
			// Every item must be an ImageComboBoxItem, because any other item type makes this cast
			// throw.
			ImageComboBoxItem item = (ImageComboBoxItem)Items[e.Index];
			Rectangle r = e.Bounds;
			// A closed box lower than a list row shows a smaller picture and the name alone.
			int side = Math.Min(imageSize, r.Height - 2);
			// Each indent level shifts the row right by 16 pixels, so Indent 2 starts the picture
			// at Left + 34.
			int x = r.Left + 2 + item.Indent * indentWidth;
			// A missing ImageList or an out-of-range ImageIndex leaves a blank gap, and the text
			// still starts past it.
			if (ImageList != null && item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
			{
				e.Graphics.DrawImage(ImageList.Images[item.ImageIndex], x, r.Top + (r.Height - side) / 2, side, side);
			}
			x += side + 4;
			Font textFont = item.TextFont ?? Font;
			Font descriptionFont = item.DescriptionFont ?? Font;
			if (r.Height < textFont.Height + descriptionFont.Height)
			{
				TextRenderer.DrawText(e.Graphics, item.Text, textFont, new Rectangle(x, r.Top, r.Right - x, r.Height), e.ForeColor,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
			else
			{
				Color descriptionColor = (e.State & DrawItemState.Selected) != 0 ? e.ForeColor : SystemColors.GrayText;
				// The two lines are centred as a pair, so a 40-pixel row with 15-pixel fonts
				// starts the name at Top + 5.
				int top = r.Top + (r.Height - textFont.Height - descriptionFont.Height) / 2;
				TextRenderer.DrawText(e.Graphics, item.Text, textFont, new Rectangle(x, top, r.Right - x, textFont.Height), e.ForeColor,
					TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
				TextRenderer.DrawText(e.Graphics, item.Description, descriptionFont, new Rectangle(x, top + textFont.Height, r.Right - x, descriptionFont.Height), descriptionColor,
					TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			}
			e.DrawFocusRectangle();
		}
	}
}
