using System;
using System.Collections.Generic;
using System.Drawing;

namespace TorsaVel
{
	/// <summary>
	/// One mail piece of the mail piece list (ImageComboBox): its picture (an index into the
	/// list's ImageList), name and size note, and the postage value entries offered for it.
	/// </summary>
	public class ImageComboBoxItem : List<PostageValueIndentComboBoxItem>
	{
		public int ImageIndex { get; set; }
		public string Text { get; set; }
		public string Description { get; set; }
		public Font TextFont { get; set; }
		public Font DescriptionFont { get; set; }
		public int Indent { get; set; }

		public ImageComboBoxItem(int imageIndex, string text, string description, Font textFont, Font descriptionFont, int indent)
		{
			ImageIndex = imageIndex;
			Text = text;
			Description = description;
			TextFont = textFont;
			DescriptionFont = descriptionFont;
			Indent = indent;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
