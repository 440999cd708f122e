using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Drop-down list that draws its own items, each as high as the font plus a little padding
	/// (the sheet count list). ImageComboBox and PostageValueIndentComboBox draw theirs on top of it.
	/// </summary>
	public class OwnerDrawComboBox : ComboBox
	{
		protected const int verticalItemPadding = 4;

		public OwnerDrawComboBox()
		{
			DrawMode = DrawMode.OwnerDrawVariable;
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = Font.Height + verticalItemPadding;
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, e.ForeColor,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}
