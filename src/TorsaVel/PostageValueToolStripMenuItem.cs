using System;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// An entry of the sheet stamps' right-click rate menu: it carries the rate it puts on the
	/// stamps and shows its text with the price written into the "()": "1 oz. ($0.49)".
	/// </summary>
	public class PostageValueToolStripMenuItem : ToolStripMenuItem
	{
		public PostageRate PostageRate { get; set; }

		public PostageValueToolStripMenuItem(string text, PostageRate postageRate)
			: base(postageRate.PriceIn(text))
		{
			PostageRate = postageRate;
		}
	}
}
