// Stand-in for CristiPotlog.Controls.Wizard (an outside wizard control, not to be had here): the pages
// above a Back / Next / Cancel button bar, with only the members LabelWriterWizardForm and
// SheetStampsSetupWizard use. Next on the last page finishes the wizard (its form returns OK);
// Cancel closes it with Cancel.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CristiPotlog.Controls
{
    public class Wizard : UserControl
    {
        public delegate void BeforeSwitchPagesEventHandler(object sender, BeforeSwitchPagesEventArgs e);
        public delegate void AfterSwitchPagesEventHandler(object sender, AfterSwitchPagesEventArgs e);

        public class AfterSwitchPagesEventArgs : EventArgs
        {
            protected int newIndex;
            private readonly int oldIndex;

            internal AfterSwitchPagesEventArgs(int oldIndex, int newIndex)
            {
                this.oldIndex = oldIndex;
                this.newIndex = newIndex;
            }

            public int OldIndex
            {
                get { return oldIndex; }
            }

            public int NewIndex
            {
                get { return newIndex; }
            }
        }

        public class BeforeSwitchPagesEventArgs : AfterSwitchPagesEventArgs
        {
            internal BeforeSwitchPagesEventArgs(int oldIndex, int newIndex) : base(oldIndex, newIndex)
            {
            }

            public bool Cancel { get; set; }

            public new int NewIndex
            {
                get { return newIndex; }
                set { newIndex = value; }
            }
        }

        public class WizardPageCollection : Collection<WizardPage>
        {
            private readonly Wizard owner;

            internal WizardPageCollection(Wizard owner)
            {
                this.owner = owner;
            }

            public void AddRange(WizardPage[] pages)
            {
                foreach (WizardPage page in pages)
                {
                    Add(page);
                }
            }

            protected override void InsertItem(int index, WizardPage item)
            {
                base.InsertItem(index, item);
                if (!owner.Controls.Contains(item))
                {
                    owner.Controls.Add(item);
                }
                owner.ShowPage(owner.selectedIndex);
            }
        }

        private const int ButtonBarHeight = 48;
        private readonly WizardPageCollection pages;
        private readonly Button backButton = new Button();
        private readonly Button nextButton = new Button();
        private readonly Button cancelButton = new Button();
        private int selectedIndex;
        private Image headerImage;
        private Image welcomeImage;
        private Font welcomeFont;
        private Font welcomeTitleFont;

        public event BeforeSwitchPagesEventHandler BeforeSwitchPages;
        public event AfterSwitchPagesEventHandler AfterSwitchPages;
        public event CancelEventHandler Cancel;
        public event EventHandler Finish;

        public Wizard()
        {
            pages = new WizardPageCollection(this);
            backButton.Text = "< &Back";
            nextButton.Text = "&Next >";
            cancelButton.Text = "Cancel";
            backButton.Click += delegate { SwitchTo(selectedIndex - 1); };
            nextButton.Click += delegate { NextClick(); };
            cancelButton.Click += delegate { CancelClick(); };
            Controls.Add(backButton);
            Controls.Add(nextButton);
            Controls.Add(cancelButton);
        }

        public WizardPageCollection Pages
        {
            get { return pages; }
        }

        public bool BackEnabled
        {
            get { return backButton.Enabled; }
            set { backButton.Enabled = value; }
        }

        public bool NextEnabled
        {
            get { return nextButton.Enabled; }
            set { nextButton.Enabled = value; }
        }

        public Image HeaderImage
        {
            get { return headerImage; }
            set { headerImage = value; RepaintPages(); }
        }

        public Image WelcomeImage
        {
            get { return welcomeImage; }
            set { welcomeImage = value; RepaintPages(); }
        }

        public Font WelcomeFont
        {
            get { return welcomeFont ?? Font; }
            set { welcomeFont = value; RepaintPages(); }
        }

        public Font WelcomeTitleFont
        {
            get { return welcomeTitleFont ?? new Font(Font.FontFamily, 15.75F, FontStyle.Bold); }
            set { welcomeTitleFont = value; RepaintPages(); }
        }

        // The wizard keeps the size its form gives it.
        public override Size GetPreferredSize(Size proposedSize)
        {
            return Size;
        }

        private void NextClick()
        {
            if (selectedIndex >= pages.Count - 1)
            {
                if (Finish != null)
                {
                    Finish(this, EventArgs.Empty);
                }
                CloseForm(DialogResult.OK);
                return;
            }
            SwitchTo(selectedIndex + 1);
        }

        private void CancelClick()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (Cancel != null)
            {
                Cancel(this, e);
            }
            if (!e.Cancel)
            {
                CloseForm(DialogResult.Cancel);
            }
        }

        private void CloseForm(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }

        private void SwitchTo(int newIndex)
        {
            int oldIndex = selectedIndex;
            BeforeSwitchPagesEventArgs before = new BeforeSwitchPagesEventArgs(oldIndex, newIndex);
            if (BeforeSwitchPages != null)
            {
                BeforeSwitchPages(this, before);
            }
            if (before.Cancel || before.NewIndex < 0 || before.NewIndex >= pages.Count)
            {
                return;
            }
            ShowPage(before.NewIndex);
            if (AfterSwitchPages != null)
            {
                AfterSwitchPages(this, new AfterSwitchPagesEventArgs(oldIndex, before.NewIndex));
            }
        }

        internal void ShowPage(int index)
        {
            selectedIndex = index;
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].Visible = (i == index);
            }
            backButton.Enabled = index > 0;
            nextButton.Enabled = true;
            nextButton.Text = (index >= pages.Count - 1) ? "OK" : "&Next >";
            PerformLayout();
        }

        private void RepaintPages()
        {
            foreach (WizardPage page in pages)
            {
                page.Invalidate();
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            int barTop = Height - ButtonBarHeight;
            foreach (WizardPage page in pages)
            {
                page.SetBounds(0, 0, Width, barTop);
            }
            cancelButton.SetBounds(Width - 87, barTop + 12, 75, 24);
            nextButton.SetBounds(cancelButton.Left - 83, barTop + 12, 75, 24);
            backButton.SetBounds(nextButton.Left - 75, barTop + 12, 75, 24);
            base.OnLayout(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int barTop = Height - ButtonBarHeight;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, barTop, Width, barTop);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, barTop + 1, Width, barTop + 1);
        }
    }
}
