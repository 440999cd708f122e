using NLog;

namespace TorsaVel
{
	/// <summary>
	/// MainForm.Model - the members of MainForm that are not controls: the log, the account
	/// types and the device capability indexes.
	/// </summary>
	public partial class MainForm
	{
		public static Logger logger = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Values of CurrentAccountType, as the account flags set them.
		/// </summary>
		public const int ACCOUNT_TYPE_NOT_DYMO = 1;
		public const int ACCOUNT_TYPE_DYMO_2D = 2;
		public const int ACCOUNT_TYPE_DYMO = 3;

		/// <summary>
		/// GetDeviceCaps indexes (wingdi.h).
		/// </summary>
		private enum DeviceCap
		{
			PHYSICALOFFSETX = 112,
			PHYSICALOFFSETY = 113,
		}
	}
}
