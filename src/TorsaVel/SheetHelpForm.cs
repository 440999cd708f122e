/*
 * Empty fixed-border dialog, centred on its parent, with no controls.
 */
using System.Windows.Forms;

namespace TorsaVel
{
    public partial class SheetHelpForm : Form
    {
        public SheetHelpForm()
        {
            InitializeComponent();
        }
    }
}
