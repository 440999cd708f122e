/*
 * Holds the state of the main stamp-printing window as fields. These cover two sets of Windows
 * Forms controls and menus (one prefixed SheetStamps, one not), print documents, cached postage
 * rates, account and proxy settings, fonts and flags. It also declares Win32 interop through
 * kernel32 CreateFile and gdi32 GetDeviceCaps, with the access, share, printer attribute and
 * printer status constants that go with them. Mode values are bit flags combined with bitwise OR
 * and tested with AND. Each field starts at its initializer or the C# default (null, 0, false)
 * until code assigns it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using ZoneData;

using System.Security.Cryptography;

namespace TorsaVel
{
public partial class MainForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Public, so other forms can reach it; it is null until a WebBrowserForm is assigned.
	/// </summary>
	public WebBrowserForm clientMessageForm;

	/// <summary>
	/// The VersionControlResponse object returned by our Version Control service (if any)
	/// </summary>
	public VersionControlService.VersionControlResponse VersionControlResponse;

	/// <summary>
	/// A non-generic ArrayList, so items are stored as object and must be cast back when read. It
	/// is created along with the form, so it is not null unless reassigned.
	/// </summary>
	private System.Collections.ArrayList PageImageList = new System.Collections.ArrayList();

	public bool bAllowZeroPostagePrint = false;

	public bool bTorsaVelLW400Upgrade = false;
	private bool bPrinterLW4XL = false;

	private bool bProcessingXML = false;

	private int LastErrorCode;

	private System.Drawing.Printing.PrintDocument printSheet;

	private System.Drawing.Printing.PrintDocument printDocDYMO;
	private bool bPrintSelected;
	/// <summary>
	/// Both DPI factors start at 0.0f and carry no scale until assigned.
	/// </summary>
	private float DpiXfactor;
	private float DpiYfactor;

	private int ReferenceIdControlsGroupHeight;
	/// <summary>
	/// Plain bools starting false; each only reflects what code last stored in it.
	/// </summary>
	private bool bCheckForLabelWriterDialogOpen;
	private bool bVersionControlErrorDialogOpen;

	private System.Windows.Forms.ToolStripContainer toolStripContainerSheetStamps;
	private System.Windows.Forms.MenuStrip menuStripSheetStamps;
	private System.Windows.Forms.ToolStrip toolbarSheetStamps;

	// If the user right-clicks on a sheet stamp then this is the index of that stamp
	private int SheetStampClickedIndex = -1;

	private PostageRate LastUsedPostageRate = null;
	/// <summary>
	/// Fully opaque colour (alpha 255) with red 51, green 153 and blue 255; FromArgb takes alpha
	/// first.
	/// </summary>
	private System.Drawing.Color VistaMainInstructionBlue = System.Drawing.Color.FromArgb(255, 51, 153, 255);

	private bool bMouseDown = false;

	/// <summary>
	/// A BackgroundWorker runs DoWork on a thread-pool thread. It raises ProgressChanged and
	/// RunWorkerCompleted on the starting thread when that thread has a Windows Forms
	/// synchronization context, so controls belong in those events, not in DoWork.
	/// </summary>
	private System.ComponentModel.BackgroundWorker CheckAccountWorker;

	/// <summary>
	/// Menu item references for the SheetStamps menu strip; each is null until assigned.
	/// </summary>
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsFile;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsFilePrint;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsFileTestPrint;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsFilePrintSelected;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparatorSheetStamps1;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsFileSwitchToRolls;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparatorSheetStamps3;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsFileExit;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsPostage;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsPostageSelectedStamps;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsPostageAllStamps;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparatorSheetStamps4;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsPostageBuyPostage;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsAccount;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsAccountBuyPostage;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparatorSheetStamps5;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsAccountManage;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsAccountUsage;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsRequestRefund;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparatorSheetStamps6;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsAccountPreferences;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsSupplies;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsSuppliesBuyLabels;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsSuppliesGetUsps;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsSuppliesGetUspsFlatRate;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsSuppliesPriorityMail;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsSuppliesExpressMail;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsSuppliesInternational;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsHelp;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsHelpPip;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsHelpChat;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsHelpWebHelp;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsHelpUpdates;
	private System.Windows.Forms.ToolStripMenuItem toolStripMenuSheetStampsHelpAbout;

	// Declares the sizes that this dialog will expand to or collapse to
	private System.Drawing.Size TorsaVelFormSize;

	/// <summary>
	/// Paired with TorsaVelFormSize; Size is a struct, so both start as 0 by 0 until assigned.
	/// </summary>
	private System.Drawing.Size SheetStampsFormSize;

	/// <summary>
	/// A Stream holds an open resource until it is disposed.
	/// </summary>
	private System.Reflection.Assembly _assembly;
	private System.IO.Stream _imageStream;

	private System.Drawing.Printing.PaperSize DymoPaperSize;

	/// <summary>
	/// Starts at -1 rather than the int default of 0, so an unset value can be told apart from an
	/// ID of 0.
	/// </summary>
	private int ClientNotificationMessageID = -1;

	/// <summary>
	/// DateTime is a struct, so with no initializer this starts at DateTime.MinValue.
	/// </summary>
	private System.DateTime ForcedRateDate;

	/// <summary>
	/// Static, so one value is shared by every MainForm instance. DateTime.Now is read once, when
	/// the type is initialized, and does not advance: a form created an hour later still sees the
	/// earlier time until the field is reassigned.
	/// </summary>
	public static System.DateTime PostageRateDateTime = System.DateTime.Now;

	/// <summary>
	/// Each rate cache starts null, so a reader must check for null before use.
	/// </summary>
	private PostageRates_ObjectCollection RateCollection_QuickStamps = null;
	private ImageComboBoxItem RateCollection_Postcard = null;
	private ImageComboBoxItem RateCollection_Letter = null;
	private ImageComboBoxItem RateCollection_LargeEnvelope = null;
	private ImageComboBoxItem RateCollection_Package = null;
	private ImageComboBoxItem RateCollection_FlatRateEnvelope = null;
	private ImageComboBoxItem RateCollection_FlatRateBox = null;
	private ImageComboBoxItem RateCollection_FlatRateSmallBox = null;
	private ImageComboBoxItem RateCollection_FlatRateLargeBox = null;

	/// <summary>
	/// Proxy settings are public fields read and written directly; the strings start empty and the
	/// port starts at 0.
	/// </summary>
	public string ProxyUrl = "";
	public int ProxyPort = 0;
	public string ProxyUser = "";
	public string ProxyPassword = "";

	public string CurrentDymoPrinter = "";

	/// <summary>
	/// Both arrays start null and get a length only when allocated.
	/// </summary>
	private SingleStamp2[] Stamp;
	private System.Windows.Forms.PictureBox[] StampPictureBox;
	private SingleStamp2 OneStamp;

	private bool bTestPrint = false;
	private bool bCancelPrinting = false;
	private int StampCount = 0;
	private int MaxColumnCount;

	public PostageAccountClass PostageAccount = null;

	/// <summary>
	/// With no access modifier these are private. The amount is decimal, which adds cent values
	/// exactly: 0.49 + 0.34 gives 0.83 with no binary rounding.
	/// </summary>
	int StampPrintedCount = 0;
	decimal StampPrintedAmount = 0;

	public int CurrentMode = 0;    // this indicates whether or not the active stamp format is roll stamps or sheet stamps

	public int CurrentAccountType = 0;    // this indicates whether or not the current ccount is a trial mode account
	public string AppTitle = ""; // this holds the title for the application
	public int CurrentRateSet = 0;
	public bool bDymoPrinterChanged = false;

	private PrintProgressForm PrintProgressDialog;
	private int CurrentPrintPage = 0;
	private int TotalPrintPages = 0;

	public System.Drawing.Icon dymoIcon;
	public System.Drawing.Icon sheetstampsIcon;
	/// <summary>
	/// new Version() yields 0.0, so it compares as older than any real version such as 1.0 until
	/// replaced.
	/// </summary>
	public Version AppVersion = new Version();

	/// <summary>
	/// Created by a field initializer, so the USBSharp instance exists as soon as the form is
	/// constructed, before any constructor body runs.
	/// </summary>
	private USBSharpNS.USBSharp myUSB = new USBSharpNS.USBSharp();

	/// <summary>
	/// Font is IDisposable and holds a GDI handle until disposed; these fields are null until fonts
	/// are created.
	/// </summary>
	private System.Drawing.Font FontArial20Bold;
	private System.Drawing.Font FontArial14Bold;
	private System.Drawing.Font FontArial10Bold;
	private System.Drawing.Font FontArial9Bold;
	private System.Drawing.Font FontArial7Bold;
	private System.Drawing.Font FontArial8Bold;
	private System.Drawing.Font FontArial5Bold;
	private System.Drawing.Font captionFont;
	private System.Drawing.Font normalTextFont;
	/// <summary>
	/// Constants are compiled into each place they are used and cannot change at run time.
	/// </summary>
	private const int separatorHeight = 5;
	private const int verticalItemPadding = 4;
	/// <summary>
	/// GENERIC_READ is 0x80000000, above int.MaxValue, so these access rights are typed UInt32. OR
	/// them to ask for both: GENERIC_READ | GENERIC_WRITE = 0xC0000000.
	/// </summary>
	public const System.UInt32 GENERIC_READ = 0x80000000;
	public const System.UInt32 GENERIC_WRITE = 0x40000000;
	/// <summary>
	/// OPEN_EXISTING makes CreateFile fail when the target does not already exist instead of
	/// creating it. The share flags are bits that combine: FILE_SHARE_READ | FILE_SHARE_WRITE =
	/// 0x3.
	/// </summary>
	public const int OPEN_EXISTING = 3;
	public const int FILE_SHARE_READ = 0x1;
	public const int FILE_SHARE_WRITE = 0x2;

	/// <summary>
	/// Declared without a CharSet, so the string is marshaled as ANSI and the ANSI entry point is
	/// bound. On failure the Win32 function returns INVALID_HANDLE_VALUE, which reads as -1 in this
	/// int return.
	/// </summary>
	[DllImport("kernel32.dll")]
	private static extern int CreateFile
	(
		string lpFileName,
		uint dwDesiredAccess,
		int dwShareMode,
		int lpSecurityAttributes,
		int dwCreationDisposition,
		int dwFlagsAndAttributes,
		int hTemplateFile
	);

	/// <summary>
	/// Returns the capability of device context hdc that capindex selects; for example LOGPIXELSX
	/// (88) gives horizontal dots per inch. hdc must be a live device context handle.
	/// </summary>
	[DllImport("gdi32.dll")]
	static extern int GetDeviceCaps(IntPtr hdc, int capindex);

	/// <summary>
	/// Single-bit flags from the Win32 PRINTER_INFO_2 Attributes field; test one with (attributes
	/// &amp; flag) != 0. For example, 0x44 has both LOCAL (0x40) and DEFAULT (0x4) set.
	/// </summary>
	private const int PRINTER_ATTRIBUTE_DEFAULT = 0x4;
	private const int PRINTER_ATTRIBUTE_DIRECT = 0x2;
	private const int PRINTER_ATTRIBUTE_DO_COMPLETE_FIRST = 0x200;
	private const int PRINTER_ATTRIBUTE_ENABLE_BIDI = 0x800;
	private const int PRINTER_ATTRIBUTE_ENABLE_DEVQ = 0x80;
	private const int PRINTER_ATTRIBUTE_KEEPPRINTEDJOBS = 0x100;
	private const int PRINTER_ATTRIBUTE_QUEUED = 0x1;
	private const int PRINTER_ATTRIBUTE_WORK_OFFLINE = 0x400;
	private const int PRINTER_ATTRIBUTE_PUBLISHED = 0x2000;
	private const int PRINTER_ATTRIBUTE_NETWORK = 0x10;
	private const int PRINTER_ATTRIBUTE_RAW_ONLY = 0x1000;
	private const int PRINTER_ATTRIBUTE_LOCAL = 0x40;
	private const int PRINTER_ATTRIBUTE_SHARED = 0x8;
	private const int PRINTER_ATTRIBUTE_HIDDEN = 0x20;

	/// <summary>
	/// Bits of the Win32 printer Status field, which can hold several at once: 0x90 is OFFLINE
	/// (0x80) plus PAPER_OUT (0x10).
	/// </summary>
	private const int PRINTER_STATUS_BUSY = 0x200;
	private const int PRINTER_STATUS_DOOR_OPEN = 0x400000;
	private const int PRINTER_STATUS_ERROR = 0x2;
	private const int PRINTER_STATUS_INITIALIZING = 0x8000;
	private const int PRINTER_STATUS_IO_ACTIVE = 0x100;
	private const int PRINTER_STATUS_MANUAL_FEED = 0x20;
	private const int PRINTER_STATUS_NO_TONER = 0x40000;
	private const int PRINTER_STATUS_NOT_AVAILABLE = 0x1000;
	private const int PRINTER_STATUS_OFFLINE = 0x80;
	private const int PRINTER_STATUS_OUT_OF_MEMORY = 0x200000;
	private const int PRINTER_STATUS_OUTPUT_BIN_FULL = 0x800;
	private const int PRINTER_STATUS_PAGE_PUNT = 0x80000;
	private const int PRINTER_STATUS_PAPER_JAM = 0x8;
	private const int PRINTER_STATUS_PAPER_OUT = 0x10;
	private const int PRINTER_STATUS_PAPER_PROBLEM = 0x40;
	private const int PRINTER_STATUS_PAUSED = 0x1;
	private const int PRINTER_STATUS_PENDING_DELETION = 0x4;
	private const int PRINTER_STATUS_POWER_SAVE = 0x1000000;
	private const int PRINTER_STATUS_PRINTING = 0x400;
	private const int PRINTER_STATUS_PROCESSING = 0x4000;
	/// <summary>
	/// READY is 0, not a bit, so (status &amp; PRINTER_STATUS_READY) is always 0; readiness needs a
	/// whole-value test, status == 0.
	/// </summary>
	private const int PRINTER_STATUS_READY = 0x0;
	private const int PRINTER_STATUS_SERVER_UNKNOWN = 0x800000;
	private const int PRINTER_STATUS_TONER_LOW = 0x20000;
	private const int PRINTER_STATUS_USER_INTERVENTION = 0x100000;
	private const int PRINTER_STATUS_WAITING = 0x2000;
	private const int PRINTER_STATUS_WARMING_UP = 0x10000;

	/// <summary>
	/// These values act as bit flags: SHEETSTAMPS_356_1 is bit 0, TORSAVEL is bit 1 and
	/// SHEETSTAMPS_356_2 is bit 2.
	/// </summary>
	public const int SHEETSTAMPS_356_1 = 0x01;
	/// <summary>
	/// Bits combine with OR. SHEETSTAMPS_356_1 | SHEETSTAMPS_356_2 is 0x05, and 0x05 &amp; TORSAVEL
	/// is 0, so that value does not carry the TORSAVEL bit.
	/// </summary>
	public const int SHEETSTAMPS_356_2 = 0x04;
	public const int TORSAVEL = 0x02;
	/// <summary>
	/// TORSAVELONLY is 3, which is SHEETSTAMPS_356_1 | TORSAVEL. A mask test against it is
	/// therefore true when either of those two bits is set, not only when both are.
	/// </summary>
	public const int TORSAVELONLY = 0x03;

	/// <summary>
	/// Container for designer components; disposing the container disposes every component added to
	/// it.
	/// </summary>
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// Control references start null and point at controls only once they are created and assigned.
	/// </summary>
	private System.Windows.Forms.ToolStrip toolStrip1;
	private System.Windows.Forms.ToolStripContainer toolStripContainer1;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.ComboBox PrinterCB;
	private System.Windows.Forms.ComboBox PrinterLabelCB;
	private System.Windows.Forms.Button TestPrintButton;
	private System.Windows.Forms.Button PrintButton;
	private System.Windows.Forms.Button WeighButton;
	private System.Windows.Forms.Label PrinterLabel2;
	private System.Windows.Forms.Label PrinterLabel1;
	private ShadowPanel.ShadowPanel SheetStampsAccountPanel;
	private System.Windows.Forms.PictureBox OneStampPictureBox;
	private System.Windows.Forms.Label PrinterPaperLabel1;
	private System.Windows.Forms.Label WeighLabel;
	private System.Windows.Forms.ToolStrip QuickStampsToolStrip;

	private System.Windows.Forms.ToolStripButton quickStampButton1;
	private System.Windows.Forms.MenuStrip menuStrip1;
	private System.Windows.Forms.ToolStripMenuItem fileRollsToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem menuDymoPrint;
	private System.Windows.Forms.ToolStripMenuItem testPrintToolStripMenuItem1;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
	private System.Windows.Forms.ToolStripMenuItem menuSwitchtoSheetStamps;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
	private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem1;
	private System.Windows.Forms.ToolStripMenuItem accountToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem manageAccountToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem viewUsageReportsToolStripMenuItem;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
	private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem suppliesToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem buyToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem buyMailingToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem helpDYMOToolStripMenuItem;

	private System.Windows.Forms.ToolStripMenuItem torsaVelHelpToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem aboutTorsaVelToolStripMenuItem;

	private System.Windows.Forms.ToolStripButton buyPostageButton;
	private System.Windows.Forms.ToolStripButton buySuppliesButton;
	private System.Windows.Forms.ToolStripButton accountButton;
	private System.Windows.Forms.ToolStripButton quickStampsButton;
	private System.Windows.Forms.ToolStripButton quickStampButton2;
	private System.Windows.Forms.ToolStripButton quickStampButton3;
	private System.Windows.Forms.Label BalanceLabel1;
	private System.Windows.Forms.Label PostageTotalLabel1;
	private System.Windows.Forms.Label PostageTotalLabel2;
	private System.Windows.Forms.Label BalanceLabel2;
	private System.Windows.Forms.ToolStripLabel toolStripLabel1;
	private System.Windows.Forms.ContextMenuStrip SheetStampsContextMenu;
	private ImageComboBox MailPieceImageCB;
	private ImageComboBox SheetStampsMailPieceImageCB;
	private System.Windows.Forms.ImageList MailPieceImageList;
	private PostageValueIndentComboBox PostageValueCB;
	private PostageValueIndentComboBox SheetStampsPostageValueCB;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripMenuItem buyPostageToolStripMenuItem;
	private System.Windows.Forms.PictureBox AboutPostageRatesPB;
	private System.Windows.Forms.LinkLabel AboutPostageRatesLinkLabel;
	private System.Windows.Forms.ToolStripMenuItem itemPostcard;
	private System.Windows.Forms.ToolStripMenuItem itemLetterEnvelope;
	private System.Windows.Forms.ToolStripMenuItem itemLargeEnvelope;
	private System.Windows.Forms.ToolStripMenuItem itemPackage;
	private System.Windows.Forms.ToolStripMenuItem itemFlatRateEnvelope;
	private System.Windows.Forms.ToolStripMenuItem itemFlatRateBox;
	private System.Windows.Forms.ToolStripMenuItem itemLetterFirstClass;
	private System.Windows.Forms.ToolStripMenuItem itemLetterIntl;
	private System.Windows.Forms.ToolStripMenuItem itemLargeEnvelopeFirstClass;
	private System.Windows.Forms.ToolStripMenuItem itemLargeEnvelopePriorityMail;
	private System.Windows.Forms.ToolStripMenuItem itemPackageFirstClass;
	private System.Windows.Forms.ToolStripMenuItem itemPackagePriorityMail;
	private System.Windows.Forms.ToolStripMenuItem itemFlatRateEnvelopePriorityMail;
	private System.Windows.Forms.ToolStripMenuItem itemFlatRateEnvelopeExpressMail;
	private System.Windows.Forms.ToolStripMenuItem itemFlatRateBoxPriorityMail;
	private System.Windows.Forms.ToolStripMenuItem itemMakeYourOwn;
	private System.Windows.Forms.ToolStripMenuItem itemBlankStamp;
	private OwnerDrawComboBox SheetStampsNumberPrintCB;
	private System.Windows.Forms.TextBox SheetStampsZIPCodeTB;
	private System.Windows.Forms.Label SheetStampsZIPCodeReqLBL;
	private System.Windows.Forms.ComboBox SheetStampsReferenceIdCB;
	private System.Windows.Forms.Button SelectAllButton;
	private System.Windows.Forms.Button SheetStampsTestPrintButton;
	private System.Windows.Forms.Button SheetStampsPrintButton;
	private System.Windows.Forms.Button SheetStampsMailpieceGuideMeButton;
	private System.Windows.Forms.Label PrintSummaryLBL;
	private System.Windows.Forms.Label PrintSummaryLBL2;
	private System.Windows.Forms.Label CurrentBalanceLBL;
	private System.Windows.Forms.Label TotalPrintCostLBL;
	private System.Windows.Forms.ToolStripMenuItem itemLargeFlatRateBox;
	private System.Windows.Forms.ToolStripMenuItem itemLargeFlatRateBoxPriorityMail;
	private System.Windows.Forms.ToolStripMenuItem itemLargeEnvelopeIntl;
	private System.Windows.Forms.ToolStripMenuItem itemPackageIntl;
	private System.Windows.Forms.Button MailpieceGuideMeButton;
	private System.Windows.Forms.Label MailpieceLBL;
	private System.Windows.Forms.Label PostageValueLBL;
	private System.Windows.Forms.Label NumberPrintLBL;
	private System.Windows.Forms.Label ReviewAndPrintLBL;
	private System.Windows.Forms.PictureBox MailpiecePB;
	private System.Windows.Forms.PictureBox ReviewAndPrintPB;
	private System.Windows.Forms.PictureBox NumberSheetsPB;
	private System.Windows.Forms.PictureBox PostageValuePB;
	private ShadowPanel.ShadowPanel AccountShadowPanel;
	private System.Windows.Forms.ToolStripButton switchToSheetsButton;
	private System.Windows.Forms.ToolStripButton switchToRollsDisabledButton;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	/// <summary>
	/// NumericUpDown keeps a decimal Value within Minimum and Maximum; setting Value outside that
	/// range throws ArgumentOutOfRangeException.
	/// </summary>
	private System.Windows.Forms.NumericUpDown QuantityUpDown;
	private System.Windows.Forms.ToolStripMenuItem itemSmallFlatRateBox;
	private System.Windows.Forms.ToolStripMenuItem itemSmallFlatRateBoxPriorityMail;
	private System.Windows.Forms.ToolStripMenuItem itemPostcardIntl;

	private System.Windows.Forms.ToolStripMenuItem PipTorsaVelToolStripMenuItem;
	/// <summary>
	/// A Windows Forms Timer raises Tick on the UI thread that owns it, so Tick handlers can touch
	/// controls directly, and a long handler holds up the rest of the UI.
	/// </summary>
	private System.Windows.Forms.Timer CheckUspsPriceTimer;
	private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem requestRefundToolStripMenuItem;
	/// <summary>
	/// Like CheckAccountWorker, its DoWork runs off the UI thread, so it should not touch controls.
	/// </summary>
	private System.ComponentModel.BackgroundWorker CheckForUpdatesWorker;
	public bool bAppIsUpToDate = false;
	private System.Windows.Forms.ToolStripMenuItem itemFlatRateBoxExpressMail;
	private System.Windows.Forms.ComboBox ReferenceIdCB;
	private System.Windows.Forms.PictureBox ReferenceIdPB;
	private System.Windows.Forms.Label ReferenceIdLBL;
	private System.Windows.Forms.ToolStripMenuItem chatWithASupportSpecialistToolStripMenuItem;
	/// <summary>
	/// Also a Windows Forms Timer, so its ticks arrive on the UI thread.
	/// </summary>
	private System.Windows.Forms.Timer NewDayTimer;
	private PrintProgressForm Splashform;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
	private System.ComponentModel.BackgroundWorker SafetyPdfWorker;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
	private System.Windows.Forms.TextBox ZIPCodeTB;
	private System.Windows.Forms.Label ZIPCodeReqLBL;

	private WebBrowserForm MailpieceGuidMeForm;
	/// <summary>
	/// The open flag is a separate bool, not derived from MailpieceGuidMeForm, so it only reflects
	/// what code last wrote to it.
	/// </summary>
	public bool MailpieceGuidMeFormIsOpen;

	/// <summary>
	/// The field has the same name as its type, so inside the class the bare name ZoneChart means
	/// this field; ZoneData.ZoneChart names the type without ambiguity.
	/// </summary>
	private ZoneData.ZoneChart ZoneChart;
	private System.Windows.Forms.PictureBox CircleNumberPB4;
	private System.Windows.Forms.Label Step4LBL;
	private System.Windows.Forms.PictureBox CircleNumberPB5;
	private System.Windows.Forms.Label Step5LBL;
}
}
