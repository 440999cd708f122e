using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// The postage value list: PostageValueIndentComboBoxItem entries drawn with their price, group
	/// headers in bold, the rates under them indented, and a line where an entry ends its group. A
	/// group header cannot be chosen: choosing one selects the first rate under it, or the entry
	/// above it when the Up key moved onto it.
	/// </summary>
	public class PostageValueIndentComboBox : OwnerDrawComboBox
	{
		private const int separatorHeight = 5;
		private const int indentWidth = 16;
		private bool movingUp = false;

		protected override void OnKeyDown(KeyEventArgs e)
		{
			movingUp = e.KeyCode == Keys.Up || e.KeyCode == Keys.PageUp;
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			movingUp = false;
			base.OnKeyUp(e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			PostageValueIndentComboBoxItem item = SelectedItem as PostageValueIndentComboBoxItem;
			if (item != null && item.IsGroupHeader)
			{
				int next = SelectedIndex + (movingUp ? -1 : 1);
				movingUp = false;
				if (next < 0 || next >= Items.Count || ((PostageValueIndentComboBoxItem)Items[next]).IsGroupHeader)
				{
					next = SelectedIndex + 1;
				}
				if (next < Items.Count)
				{
					SelectedIndex = next;
					return;
				}
			}
			base.OnSelectedIndexChanged(e);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			e.ItemHeight = Font.Height + verticalItemPadding;
			if (e.Index >= 0 && e.Index < Items.Count)
			{
				PostageValueIndentComboBoxItem item = (PostageValueIndentComboBoxItem)Items[e.Index];
				if (item.SeparatorAbove) e.ItemHeight += separatorHeight;
				if (item.SeparatorBelow) e.ItemHeight += separatorHeight;
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0 || e.Index >= Items.Count)
			{
				e.DrawBackground();
				return;
			}
			PostageValueIndentComboBoxItem item = (PostageValueIndentComboBoxItem)Items[e.Index];
			Rectangle r = e.Bounds;
			// The closed box shows the chosen rate alone, without indent or lines.
			bool inList = (e.State & DrawItemState.ComboBoxEdit) == 0;
			using (Brush back = new SolidBrush(BackColor))
			{
				e.Graphics.FillRectangle(back, r);
			}
			if (inList && item.SeparatorAbove)
			{
				e.Graphics.DrawLine(SystemPens.ControlDark, r.Left + 2, r.Top + separatorHeight / 2, r.Right - 2, r.Top + separatorHeight / 2);
				r = new Rectangle(r.Left, r.Top + separatorHeight, r.Width, r.Height - separatorHeight);
			}
			if (inList && item.SeparatorBelow)
			{
				r = new Rectangle(r.Left, r.Top, r.Width, r.Height - separatorHeight);
				e.Graphics.DrawLine(SystemPens.ControlDark, r.Left + 2, r.Bottom + separatorHeight / 2, r.Right - 2, r.Bottom + separatorHeight / 2);
			}

			Color fore = ForeColor;
			if ((e.State & DrawItemState.Selected) != 0 && !item.IsGroupHeader)
			{
				e.Graphics.FillRectangle(SystemBrushes.Highlight, r);
				fore = SystemColors.HighlightText;
			}
			Rectangle textRect = r;
			if (inList && item.Indent)
			{
				textRect = new Rectangle(r.Left + indentWidth, r.Top, r.Width - indentWidth, r.Height);
			}
			if (item.IsGroupHeader && inList)
			{
				using (Font bold = new Font(Font, FontStyle.Bold))
				{
					TextRenderer.DrawText(e.Graphics, item.ToString(), bold, textRect, fore, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				}
			}
			else
			{
				TextRenderer.DrawText(e.Graphics, item.ToString(), Font, textRect, fore, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
		}
	}
}
