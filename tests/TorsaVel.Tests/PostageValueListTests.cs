/*
 * Checks how PostageValueIndentComboBox handles group headers and shown prices, and how
 * PostageValueToolStripMenuItem labels a rate.
 */
using System.Globalization;
using System.Threading;
using Xunit;

namespace TorsaVel.Tests
{
    // The postage value list of MainForm (PostageValueIndentComboBox) and the sheets' right-click rate menu.
    public class PostageValueListTests
    {
        /// <summary>
        /// Builds a First-Class letter rate of weight 10 whose text and price are given. The indent
        /// flag marks an entry under a group header.
        /// </summary>
        static PostageValueIndentComboBoxItem Entry(string text, decimal rate, bool indent)
        {
            return new PostageValueIndentComboBoxItem(new PostageRate(MailService.First, Shape.Letter, 10, text, rate), indent, false);
        }

        [Fact]
        public void AGroupHeaderIsNotChosenButTheFirstRateUnderIt()
        {
            using (PostageValueIndentComboBox list = new PostageValueIndentComboBox())
            {
                PostageValueIndentComboBoxItem blank = new PostageValueIndentComboBoxItem(new PostageRate(MailService.None, Shape.Card, 0, "Blank", 0.00m), false, true);
                PostageValueIndentComboBoxItem header = Entry("First-Class", 0.49m, false);
                PostageValueIndentComboBoxItem oneOunce = Entry("1 oz. ()", 0.49m, true);
                PostageValueIndentComboBoxItem makeYourOwn = new PostageValueIndentComboBoxItem(new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true), false, false, false, true);
                list.Items.AddRange(new object[] { blank, header, oneOunce, makeYourOwn });
                int changes = 0;
                list.SelectedIndexChanged += delegate { changes++; };

                // Choosing the unindented "First-Class" header moves the selection on to the first
                // indented rate below it. SelectedIndexChanged fires only once for that move.
                list.SelectedIndex = list.FindStringExact("First-Class");
                Assert.Same(oneOunce, list.SelectedItem);
                Assert.Equal(1, changes);

                // The blank entry and "Make Your Own..." are not group headers, so they can be
                // chosen directly.
                list.SelectedItem = blank;
                Assert.Same(blank, list.SelectedItem);
                list.SelectedItem = makeYourOwn;
                Assert.Same(makeYourOwn, list.SelectedItem);
            }
        }

        [Fact]
        public void EntriesShowTheirPrice()
        {
            // A fixed en-US culture without user overrides makes the currency text "$0.49" on any
            // machine.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);
            using (PostageValueIndentComboBox list = new PostageValueIndentComboBox())
            {
                list.Items.Add(Entry("1 oz. ()", 0.49m, true));
                // The price fills the empty brackets at the end of the entry text.
                Assert.Equal("1 oz. ($0.49)", list.GetItemText(list.Items[0]));
            }
            PostageValueToolStripMenuItem menuItem = new PostageValueToolStripMenuItem("1 oz. Canada ()",
                new PostageRate(MailService.FirstClassMailInternational, Shape.Letter, 10, "1 oz. Canada/Mexico ()", 1.155m, "CA"));
            // The menu item uses its own text, not the rate's description. The price keeps all
            // three decimals, so 1.155 shows as $1.155.
            Assert.Equal("1 oz. Canada ($1.155)", menuItem.Text);
        }
    }
}
