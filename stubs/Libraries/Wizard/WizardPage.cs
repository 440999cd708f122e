// Stand-in for CristiPotlog.Controls.WizardPage and WizardPageStyle (an outside wizard control, not to
// be had here): a page of the Wizard stand-in. A Welcome or Finish page shows the wizard's welcome
// image at its left with the title and description beside it; other pages get a white header with the
// title, the description and the wizard's header image.
using System.Drawing;
using System.Windows.Forms;

namespace CristiPotlog.Controls
{
    public enum WizardPageStyle
    {
        Standard,
        Welcome,
        Finish
    }

    public class WizardPage : Panel
    {
        private const int HeaderHeight = 64;
        private string title = string.Empty;
        private string description = string.Empty;
        private WizardPageStyle style;

        public WizardPage()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public string Title
        {
            get { return title; }
            set { title = value; Invalidate(); }
        }

        public string Description
        {
            get { return description; }
            set { description = value; Invalidate(); }
        }

        public WizardPageStyle Style
        {
            get { return style; }
            set { style = value; BackColor = (value == WizardPageStyle.Standard) ? SystemColors.Control : Color.White; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Wizard wizard = Parent as Wizard;
            Graphics g = e.Graphics;
            if (wizard == null)
            {
                base.OnPaint(e);
                return;
            }
            if (style == WizardPageStyle.Standard)
            {
                g.FillRectangle(Brushes.White, 0, 0, Width, HeaderHeight);
                g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight, Width, HeaderHeight);
                int textRight = Width - 8;
                if (wizard.HeaderImage != null)
                {
                    textRight = Width - wizard.HeaderImage.Width - 16;
                    g.DrawImage(wizard.HeaderImage, textRight + 8, (HeaderHeight - wizard.HeaderImage.Height) / 2, wizard.HeaderImage.Width, wizard.HeaderImage.Height);
                }
                using (Font titleFont = new Font(Font, FontStyle.Bold))
                {
                    g.DrawString(title, titleFont, SystemBrushes.WindowText, new RectangleF(16, 10, textRight - 16, 18));
                }
                g.DrawString(description, Font, SystemBrushes.WindowText, new RectangleF(32, 30, textRight - 32, HeaderHeight - 32));
            }
            else
            {
                int left = 16;
                if (wizard.WelcomeImage != null)
                {
                    g.DrawImage(wizard.WelcomeImage, 0, 0, wizard.WelcomeImage.Width, Height);
                    left += wizard.WelcomeImage.Width;
                }
                Font titleFont = wizard.WelcomeTitleFont;
                SizeF titleSize = g.MeasureString(title, titleFont, Width - left - 16);
                g.DrawString(title, titleFont, SystemBrushes.WindowText, new RectangleF(left, 16, Width - left - 16, titleSize.Height));
                g.DrawString(description, wizard.WelcomeFont, SystemBrushes.WindowText, new RectangleF(left, 32 + titleSize.Height, Width - left - 16, Height - 48 - titleSize.Height));
            }
            base.OnPaint(e);
        }
    }
}
