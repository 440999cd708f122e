using System;
using System.Windows.Forms;

namespace TorsaVel
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			MainForm form = new MainForm();
			try
			{
				Application.Run(form);
			}
			catch (ObjectDisposedException) when (form.IsDisposed)
			{
				// Mono: a job file's run (MainForm_Load) exits before Run shows the minimized form
			}
		}
	}
}
