using System;

namespace TorsaVel
{
	/// <summary>
	/// One entry of the postage value list (PostageValueIndentComboBox). An indented entry is a rate
	/// that can be chosen; an entry that is not indented is the header of the rates under it and
	/// carries the rate of its first one, except the blank rate (no mail service) and the Make Your
	/// Own entry, which open the editor for a rate of the user's own.
	/// </summary>
	public class PostageValueIndentComboBoxItem
	{
		public PostageRate PostageRate { get; set; }
		public bool Indent { get; set; }
		// A line drawn under the entry (in the dropdown only) to end its group.
		public bool SeparatorBelow { get; set; }
		public bool SeparatorAbove { get; set; }
		public bool OpenCustomPostageEditor { get; set; }

		public PostageValueIndentComboBoxItem(PostageRate postageRate, bool indent, bool separatorBelow)
			: this(postageRate, indent, separatorBelow, false, false)
		{
		}

		public PostageValueIndentComboBoxItem(PostageRate postageRate, bool indent, bool separatorBelow, bool separatorAbove, bool openCustomPostageEditor)
		{
			PostageRate = postageRate;
			Indent = indent;
			SeparatorBelow = separatorBelow;
			SeparatorAbove = separatorAbove;
			OpenCustomPostageEditor = openCustomPostageEditor;
		}

		/// <summary>
		/// A group header ("First-Class", "Priority Mail") names the rates under it and cannot be
		/// chosen itself.
		/// </summary>
		public bool IsGroupHeader
		{
			get { return !Indent && !OpenCustomPostageEditor && PostageRate.MailService != MailService.None; }
		}

		/// <summary>
		/// The rate's menu text with its price: "1 oz. ($0.49)".
		/// </summary>
		public override string ToString()
		{
			return PostageRate.ToString();
		}
	}
}
