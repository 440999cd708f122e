/*
 * Reads and changes Windows printer settings by queue name through the spooler, GDI and
 * global-memory APIs. Most methods follow one pattern: OpenPrinter with a PRINTER_DEFAULTSA access
 * mask, then GetPrinter with a zero buffer to learn the size, then AllocCoTaskMem, a second
 * GetPrinter, and PtrToStructure into a PRINTER_INFO class. The method then edits fields, writes
 * them back with StructureToPtr and SetPrinter, and frees the buffer before ClosePrinter. Level 5
 * carries port, name and attribute edits, and level 2 gives driver name, status and the DEVMODE.
 * The paper-size methods find a paper id with three DeviceCapabilities calls and then either store
 * the DEVMODE on the printer or pass it to PrinterSettings, PageSettings or PrintDocument through
 * global memory handles. No fields hold state between calls.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace PrinterHelper
{
	/// <summary>
	/// All members are static; each printer method opens its own handle and closes it before it
	/// returns normally.
	/// </summary>
	public class PrinterAttributeHelper
	{
		#region Win32 Structures

		/// <summary>
		/// Mirrors the ANSI level 2 printer record in sequential order, so PtrToStructure can read
		/// the block that GetPrinter fills. Strings are LPStr pointers into that same block, and
		/// the field order must match the native layout exactly or every later field is read at the
		/// wrong offset.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class PRINTER_INFO_2A 
		{
			[MarshalAs(UnmanagedType.LPStr)] public String    szServerName;
			[MarshalAs(UnmanagedType.LPStr)] public String    szPrinterName;            
			[MarshalAs(UnmanagedType.LPStr)] public String    szShareName;              
			[MarshalAs(UnmanagedType.LPStr)] public String    szPortName;               
			[MarshalAs(UnmanagedType.LPStr)] public String    szDriverName;             
			[MarshalAs(UnmanagedType.LPStr)] public String    szComment;                
			[MarshalAs(UnmanagedType.LPStr)] public String    szLocation;               
			/// <summary>
			/// Left as a raw pointer so the DEVMODE it points to, inside the GetPrinter buffer, can
			/// be read and rewritten in place by the DEVMODE methods.
			/// </summary>
			public IntPtr pDEVMODE;
			[MarshalAs(UnmanagedType.LPStr)] public String    szSepFile;                
			[MarshalAs(UnmanagedType.LPStr)] public String    szPrintProcessor;         
			[MarshalAs(UnmanagedType.LPStr)] public String    szDatatype;               
			[MarshalAs(UnmanagedType.LPStr)] public String    szParameters;             
			public IntPtr pSecurityDescriptor;
			/// <summary>
			/// Bit flags; GetPrinterDriverName tests PRINTER_ATTRIBUTE_NETWORK here.
			/// </summary>
			[MarshalAs(UnmanagedType.I4)] public Int32     dwAttributes;             
			[MarshalAs(UnmanagedType.I4)] public Int32    dwPriority;
			[MarshalAs(UnmanagedType.I4)] public Int32    dwDefaultPriority;             
			[MarshalAs(UnmanagedType.I4)] public Int32    dwStartTime;             
			[MarshalAs(UnmanagedType.I4)] public Int32    dwUntilTime;             
			/// <summary>
			/// Returned unchanged by GetPrinterStatus.
			/// </summary>
			[MarshalAs(UnmanagedType.I4)] public Int32    dwStatus;
			[MarshalAs(UnmanagedType.I4)] public Int32    dwJobs;                   
			[MarshalAs(UnmanagedType.I4)] public Int32    dwAveragePPM;             
		} 

		/// <summary>
		/// Level 9 record: one pointer to the current user's default DEVMODE, sent with SetPrinter
		/// level 9.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class PRINTER_INFO_9A 
		{
			public IntPtr             pDEVMODE;                  // LPDEVMODE
		} 

		/// <summary>
		/// Level 5 record with name, port and attributes only; used by SetPrinterPort,
		/// RenamePrinter and the two attribute methods.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class PRINTER_INFO_5A 
		{
			[MarshalAs(UnmanagedType.LPStr)] public String              szPrinterName;
			[MarshalAs(UnmanagedType.LPStr)] public String              szPortName;
			[MarshalAs(UnmanagedType.I4)] public Int32               dwAttributes;
			[MarshalAs(UnmanagedType.I4)] public Int32               dwDeviceNotSelectedTimeout;
			[MarshalAs(UnmanagedType.I4)] public Int32               dwTransmissionRetryTimeout;
		}

		/// <summary>
		/// The pointers are pointer-sized and left zero, so only dwAccessMask is passed
		/// to OpenPrinter.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)] 
		public class PRINTER_DEFAULTSA
		{ 
			public IntPtr szDataType; // LPTSTR 
			public IntPtr pDEVMODE; // LPDEVMODE 
			/// <summary>
			/// Callers set this to PRINTER_ALL_ACCESS or PRINTER_ACCESS_USE before OpenPrinter; the
			/// constructor leaves it 0.
			/// </summary>
			public Int32 dwAccessMask; 

			public PRINTER_DEFAULTSA() 
			{ 
				szDataType = IntPtr.Zero; 
				pDEVMODE = IntPtr.Zero; 
				dwAccessMask = 0; 
			} 
		} 
		#endregion

		#region Win32 Structures 


		/// <summary>
		/// No StructLayout attribute, but a C# struct is sequential by default. With the default
		/// ANSI marshaling each ByValTStr name takes 32 bytes. The struct covers only the public
		/// DEVMODE fields; the driver's private bytes that follow (dmDriverExtra) are not part of
		/// it.
		/// </summary>
		public struct DEVMODE 
		{ 
			 

			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)] 
			public string dmDeviceName; 
			public short dmSpecVersion; 
			public short dmDriverVersion; 
			/// <summary>
			/// dmSize plus dmDriverExtra is the full length of the native block; GlobalDevMode
			/// copies exactly that many bytes.
			/// </summary>
			public short dmSize; 
			public short dmDriverExtra; 
			/// <summary>
			/// Bit mask of which fields the driver honours; several methods test or rewrite bits
			/// here before handing the DEVMODE back.
			/// </summary>
			public int dmFields; 
			public short dmOrientation; 
			public short dmPaperSize; 
			public short dmPaperLength; 
			public short dmPaperWidth; 
			public short dmScale; 
			public short dmCopies; 
			public short dmDefaultSource; 
			public short dmPrintQuality; 
			public short dmColor; 
			public short dmDuplex; 
			public short dmYResolution; 
			public short dmTTOption; 
			public short dmCollate; 
			 
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)] 
			public string dmFormName; 
			public short dmLogPixels; 
			public short dmBitsPerPel; 
			public int dmPelsWidth; 
			public int dmPelsHeight; 
			public int dmDisplayFlags; 
			public int dmDisplayFrequency; 
			public int dmICMMethod; 
			public int dmICMIntent; 
			public int dmMediaType; 
			public int dmDitherType; 
			public int dmReserved1; 
			public int dmReserved2; 
			public int dmPanningWidth; 
			public int dmPanningHeight; 
		} 

		#endregion

		#region Win32 API defines

		/// <summary>
		/// DeviceCapabilities query indexes. DC_PAPERS also serves as a plain bit value ORed into
		/// dmFields in the PI9 methods and OpenClosePrinter.
		/// </summary>
		private const int DC_PAPERS = 2;
		private const int DC_PAPERNAMES = 16;
		private const int DMORIENT_PORTRAIT = 1;

		// EnumPrinters() Flags
		private const int PRINTER_ENUM_CONNECTIONS = 4;
		/// <summary>
		/// EnumPrinters flags for local and connected printers.
		/// </summary>
		private const int PRINTER_ENUM_LOCAL = 2;

		// GetPrinter() flags
		private const int PRINTER_ATTRIBUTE_NETWORK = 0x00000010;

		//Access control
		private const int PRINTER_ACCESS_ADMINISTER	=	0x00000004;
		private const int PRINTER_ACCESS_USE = 0x00000008;
		private const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;
		/// <summary>
		/// 0x000F0000 | 0x4 | 0x8 gives 0x000F000C, the mask most methods request from OpenPrinter.
		/// </summary>
		private const int PRINTER_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED |PRINTER_ACCESS_ADMINISTER |PRINTER_ACCESS_USE);
		
		//Devicemode
		private const int DM_IN_BUFFER		=		8;
		/// <summary>
		/// DocumentProperties modes: DM_OUT_BUFFER fills the output buffer, and DM_IN_BUFFER |
		/// DM_OUT_BUFFER (value 10) merges the input DEVMODE and writes the result. DM_IN_BUFFER is
		/// also cleared from dmFields as a bit value.
		/// </summary>
		private const int DM_OUT_BUFFER	=		2;

		//Global memory
		private const int GMEM_MOVEABLE = 0x0002;

		#endregion

		#region Win32 API declares

		/// <summary>
		/// Global memory calls used to build and release the HGLOBAL DEVMODE handles that
		/// PrinterSettings.GetHdevmode and SetHdevmode work with.
		/// </summary>
		[DllImport("kernel32.dll" )] 
		private static extern IntPtr GlobalAlloc( int uFlags, IntPtr dwBytes);

		[DllImport("kernel32.dll" )] 
		private static extern IntPtr GlobalLock( IntPtr hMem);

		[DllImport("kernel32.dll" )] 
		private static extern IntPtr GlobalUnlock( IntPtr hMem);

		[DllImport("kernel32.dll" )] 
		private extern static int GlobalFree( IntPtr hMem);

		/// <summary>
		/// ref byte passes the address of the caller's first buffer byte; pcbNeeded and pcReturned
		/// report the required size and the entry count.
		/// </summary>
		[DllImport("winspool.drv", EntryPoint="EnumPrinters")]
		public static extern int EnumPrintersA(int flags, string name, int Level, ref byte pPrinterEnum, int cdBuf, 
			ref int pcbNeeded, ref int pcReturned);

		/// <summary>
		/// Three declarations share one export and differ only in the output argument: a null
		/// string to get the count, ref short for the paper id array, and a raw IntPtr for the name
		/// buffer.
		/// </summary>
		[DllImport ("winspool.drv", EntryPoint="DeviceCapabilities")] 
		public static extern int DeviceCapabilitiesA(string lpDeviceName, string lpPort, int iIndex, 
			string lpOutput, ref DEVMODE lpDevMode);
		
		[DllImport ("winspool.drv", EntryPoint="DeviceCapabilities")] 
		public static extern int DeviceCapabilitiesB(string lpDeviceName,string lpPort,int iIndex,ref short outputBuffer,ref DEVMODE lpDevMode);

		[DllImport ("winspool.drv", EntryPoint="DeviceCapabilities")] 
		public static extern int DeviceCapabilitiesC(string lpDeviceName,string lpPort,int iIndex,IntPtr pNames,ref DEVMODE lpDevMode);

		/// <summary>
		/// Bound explicitly to the ANSI export; the defaults block is passed as an input-only
		/// pointer, and only its access mask is filled.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="OpenPrinterA", SetLastError=true, CharSet=CharSet.Auto, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool OpenPrinter
			(
			[MarshalAs(UnmanagedType.LPStr)]string szPrinter, 
			ref IntPtr hPrinter, 
			[In,MarshalAs(UnmanagedType.LPStruct)]PRINTER_DEFAULTSA pd
			);

		[DllImport("winspool.Drv", EntryPoint="ClosePrinter", SetLastError=true, CharSet=CharSet.Auto, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool ClosePrinter(IntPtr hPrinter);
		
		[DllImport("kernel32.dll", ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern int GetLastError();
		
		/// <summary>
		/// ANSI variant, which is why the PRINTER_INFO classes marshal strings as LPStr. Called
		/// with IntPtr.Zero and 0 to receive the required size in dwNeeded, then again with a
		/// buffer of that size; nonzero means success.
		/// </summary>
		[DllImport("winspool.drv", EntryPoint = "GetPrinterA", CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetPrinter(IntPtr hPrinter,
			int dwLevel, IntPtr pPrinter , int dwBuf,	ref int dwNeeded );

		/// <summary>
		/// dwCommand 0 applies the info block without a printer control command; nonzero return
		/// means success.
		/// </summary>
		[DllImport("winspool.drv", EntryPoint = "SetPrinterA", CharSet = CharSet.Auto, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		public static extern int SetPrinter(IntPtr hPrinter, int dwLevel, IntPtr pPrinter, int dwCommand );

		/// <summary>
		/// fMode 0 returns the byte size of the full DEVMODE including driver bytes; other modes
		/// return a negative value on failure.
		/// </summary>
		[DllImport("WinSpool.drv", EntryPoint="DocumentProperties",SetLastError=true)]
		public static extern int DocumentProperties(IntPtr hWnd,IntPtr hPrinter,string pDeviceName,IntPtr pDevModeOutput,IntPtr pDevModeInput,int fMode);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateDC(string lpszDriver,string lpszDevice,string lpszOutput,IntPtr lpInitData);

		#endregion

		/// <summary>
		/// Replaces only the port of a queue. Returns true only when OpenPrinter, the second
		/// GetPrinter and SetPrinter all succeed; any earlier failure gives false.
		/// </summary>
		public static bool SetPrinterPort( string szPrinterName, string szPort ) 
		{
			bool blnRet = false;
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS; 
			IntPtr hPrinter;
			hPrinter = new IntPtr();
			if ( OpenPrinter ( szPrinterName , ref hPrinter, defaults ) ) 
			{
				int iNeeded = 0;
				// This sizing call is expected to fail for lack of a buffer; its return value is
				// ignored and only iNeeded is used.
				GetPrinter( hPrinter, 5, IntPtr.Zero,  0, ref iNeeded  );
				// iNeeded stays 0 when the printer reports no size, and then nothing is read or
				// written.
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 5, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_5 structure.
						PRINTER_INFO_5A printerinfo =(PRINTER_INFO_5A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_5A));
						// set the Port name
						printerinfo.szPortName = szPort ;
						// Only the port string changes. StructureToPtr writes a new string pointer
						// into the buffer, which SetPrinter then reads. The old string pointers point inside
						// the GetPrinter buffer itself, so they are not freed (fDeleteOld false).
						System.Runtime.InteropServices.Marshal.StructureToPtr(printerinfo, ptrPrinterInfo,false );

						// write the modified PrinterInfo_5 structure to the printer.
						if (  SetPrinter( hPrinter, 5, ptrPrinterInfo,  0)!=0) 
						{
							blnRet = true;	
						}
					}
					// Freed whether or not the read and write succeeded; the printer handle is
					// closed afterwards.
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter( hPrinter );
			}
			return blnRet ;
		}

		/// <summary>
		/// Same level 5 read, edit and write as SetPrinterPort, changing the queue name instead of
		/// the port; true only if SetPrinter succeeds.
		/// </summary>
		public static bool RenamePrinter( string szPrinterName , string szNewName )
		{
			bool blnRet = false;
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS; 
			IntPtr hPrinter;
			hPrinter = new IntPtr();
			if ( OpenPrinter ( szPrinterName , ref hPrinter, defaults ) ) 
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 5, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 5, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_5 structure.
						PRINTER_INFO_5A printerinfo =(PRINTER_INFO_5A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_5A));
						// set the printer name
						printerinfo.szPrinterName = szNewName; 
						// fDeleteOld is false for the same reason as in SetPrinterPort: the old
						// strings live inside this buffer.
						System.Runtime.InteropServices.Marshal.StructureToPtr(printerinfo, ptrPrinterInfo,false );

						// write the modified PrinterInfo_5 structure to the printer.
						if (  SetPrinter( hPrinter, 5, ptrPrinterInfo,  0 )!=0) 
						{
							blnRet = true;	
						}
					}
						System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter( hPrinter );
			}
			return blnRet ;
		}

		/// <summary>
		/// Sets or clears attribute bits on a queue. When bSet is true the mask is ORed in; when it
		/// is false the bits are removed only if all of them are present. The record is written
		/// back in both cases, so the result reflects SetPrinter success, not whether anything
		/// changed.
		/// </summary>
		public static bool SetPrinterAttribute( string szPrinterName , int dwAttribute , bool bSet)
		{
			bool blnRet = false;
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS; 
			IntPtr hPrinter;
			hPrinter = new IntPtr();
			if ( OpenPrinter ( szPrinterName , ref hPrinter, defaults ) ) 
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 5, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 5, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_5 structure.
						PRINTER_INFO_5A printerinfo =(PRINTER_INFO_5A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_5A));
						
						// set the printer attribute
						if ( bSet )
							printerinfo.dwAttributes |= dwAttribute;
						else 
						{
							// Example: attributes 0x0A and mask 0x08 give 0x0A & 0x08 == 0x08, and
							// 0x0A ^ 0x08 leaves 0x02. With mask 0x18 and only 0x08 set the test
							// fails, so the XOR never turns on the absent 0x10 bit.
							if ( ( printerinfo.dwAttributes & dwAttribute ) == dwAttribute )
								printerinfo.dwAttributes ^= dwAttribute;
						}

						System.Runtime.InteropServices.Marshal.StructureToPtr( printerinfo,  ptrPrinterInfo,  false );

						// write the modified PrinterInfo_5 structure to the printer.
						if (  SetPrinter( hPrinter, 5, ptrPrinterInfo,  0 )!=0) 
						{
							blnRet = true;
						}
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter( hPrinter );

			}
			return blnRet ;
		}

		/// <summary>
		/// True only when every bit of dwAttribute is set; a mask of 0 is true whenever the record
		/// is read. False also covers an unopenable or unreadable printer, so callers cannot tell
		/// those cases apart.
		/// </summary>
		public static bool GetPrinterAttribute(	string szPrinterName , int dwAttribute )
		{
			bool blnRet = false;
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS; 
			IntPtr hPrinter;
			hPrinter = new IntPtr();
			if ( OpenPrinter ( szPrinterName , ref hPrinter, defaults ) ) 
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 5, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 5, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_5 structure.
						PRINTER_INFO_5A printerinfo =(PRINTER_INFO_5A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_5A));
						// check the printer attribute
						if ( ( printerinfo.dwAttributes & dwAttribute ) ==dwAttribute )
							blnRet = true ;
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter( hPrinter );
			}
			return blnRet ;
		}

		/// <summary>
		/// Returns the level 2 driver name, a registry lookup for network queues, or an empty
		/// string when the printer cannot be opened or read.
		/// </summary>
		public static string GetPrinterDriverName( string szPrinterName )
		{
			string szRet = ""; 
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS; 
			IntPtr hPrinter;
			hPrinter = new IntPtr();
			if ( OpenPrinter ( szPrinterName , ref hPrinter, defaults ) ) 
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if ( GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0 )
					{
						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A) System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo,  typeof( PRINTER_INFO_2A));					

						// For network printers the driver name is read from the registry instead
						// of from PRINTER_INFO_2.
						if ( ( printerinfo.dwAttributes & PRINTER_ATTRIBUTE_NETWORK) == PRINTER_ATTRIBUTE_NETWORK)
							szRet = GetDriverNameFromRegistry( szPrinterName );
						else
							szRet = printerinfo.szDriverName;
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter( hPrinter );
			}
			return szRet ;
		}

		/// <summary>
		/// Returns the raw level 2 status bits; 0 is returned both for a failed read and for a
		/// printer reporting no status bits.
		/// </summary>
		public static int GetPrinterStatus( string szPrinterName )
		{
			int iRet = 0 ; 
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS; 
			IntPtr hPrinter;
			hPrinter = new IntPtr();
			if ( OpenPrinter ( szPrinterName , ref hPrinter, defaults ) ) 
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if ( GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0 )
					{
						// create PrinterInfo_2 structure.
						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_2A));
                        iRet = printerinfo.dwStatus ;
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter( hPrinter );
			}
			return iRet ;
        }

		/// <summary>
		/// Looks up a queue's driver name under HKEY_LOCAL_MACHINE, using a key path that depends
		/// on the platform and Windows version. Returns an empty string when no key or value is
		/// found.
		/// </summary>
		public static string GetDriverNameFromRegistry( string PrinterName ) 
		{
			Microsoft.Win32.RegistryKey rkRoot = Microsoft.Win32.Registry.LocalMachine;
			Microsoft.Win32.RegistryKey rk;
			string strPrintServer = "";
			string strPrintQueueName = "";
			string strRetVal ="";	
				
			try 
			{ 
				
				// Determine the correct key for a printer queue
				if ( System.Environment.OSVersion.Platform == System.PlatformID.Win32Windows) 
				{ 
					// Win32Windows platforms keep per-queue data under the control set's Printers
					// key.
					rk = rkRoot.OpenSubKey( "SYSTEM\\CurrentControlSet\\Control\\Print\\Printers\\" + PrinterName + "\\DsSpooler");
					if (rk != null)
					{					
						strRetVal = (string) rk.GetValue( "driverName", "" );
					}
				} 
				else if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT || System.Environment.OSVersion.Platform == System.PlatformID.Unix) 
				{
						
				
					// For a UNC name such as \\srv\q, Split('\\') yields "", "", "srv", "q", so
					// index 2 is the server and index 3 the queue.
					if (PrinterName.StartsWith("\\\\")) {
						strPrintServer = PrinterName.Split('\\')[2];
						strPrintQueueName = PrinterName.Split('\\')[3];
						// Major version below 6 uses the LanMan provider key; newer versions list
						// client-side rendering subkeys and match the queue name.
						if (System.Environment.OSVersion.Version.Major < 6)
						{
							rk= rkRoot.OpenSubKey( "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Print\\Providers\\LanMan Print Services\\Servers\\"+ strPrintServer +"\\Printers\\" + strPrintQueueName  + "\\DsSpooler");
						}
						else
						{						
							rk = rkRoot.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Print\\Providers\\Client Side Rendering Print Provider\\Servers\\"+strPrintServer +"\\Printers");
							// A missing Servers key ends in the empty catch below, so the method
							// returns an empty string.
							string[] subKeys = rk.GetSubKeyNames();
							// rk is set again on each pass. If no PrinterName matches, rk ends up
							// null, and no driver name is returned.
							foreach (string subKey in subKeys) {
								rk= rkRoot.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Print\\Providers\\Client Side Rendering Print Provider\\Servers\\"+strPrintServer +"\\Printers\\" + subKey  + "\\DsSpooler");
								
								// Each subkey's DsSpooler value PrinterName is compared with the
								// queue part of the UNC name; the first match stops the loop with
								// rk still open on it.
								string printerName =(string)rk.GetValue("PrinterName");
								if( printerName == strPrintQueueName)
								{
									break;
								}
								rk = null;
							}
						}
					}
					else				
						rk = rkRoot.OpenSubKey( "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Print\\Printers\\" + PrinterName + "\\DsSpooler");
					if (rk != null)
					{					
						strRetVal = (string) rk.GetValue( "driverName", "" );
					}
				} 			
			}
			catch{}		

			return strRetVal; 			
		}

		/// <summary>
		/// Returns the tail from the last backslash on, keeping that backslash. For \srv\q (length
		/// 6) the scan starts at 6, checks 5 ('q') and 4 ('\'), and returns "\q". With no
		/// backslash, or an empty string, iPos reaches 0 and the whole name is returned.
		/// </summary>
		public static String StripUNCName( String Name ) 
		{ 
			int iPos = Name.Length; 
			while( iPos > 0 ) 
			{ 
				// The iPos < Name.Length test skips the first pass, where iPos equals the length
				// and would be out of range.
				if( iPos < Name.Length && Name[iPos] == '\\' )
					break; 
				iPos -- ; 
			} 
			return Name.Substring( iPos); 
		} 

		/// <summary>
		/// Edits the printer's current DEVMODE, obtained through DocumentProperties, then stores it
		/// as this user's default with SetPrinter level 9. Returns 1 on success and 0 on any
		/// failure.
		/// </summary>
		public static  int SetDymoPaperSize6(string szPrinterName, int papersource)
		{
			int iRet = 0; 

			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS ;
			IntPtr hPrinter=new IntPtr();

			if ( OpenPrinter(szPrinterName,ref hPrinter,defaults) )
            {
				// fMode 0 returns the full size including driver bytes, so pTemp holds the whole
				// DEVMODE and not just the managed struct.
				int lbytesneeded = DocumentProperties(IntPtr.Zero,hPrinter,szPrinterName,IntPtr.Zero,IntPtr.Zero,0);
				IntPtr pTemp = Marshal.AllocCoTaskMem(lbytesneeded);
				int retval;
				
				retval=DocumentProperties(IntPtr.Zero,hPrinter,szPrinterName,pTemp,IntPtr.Zero,DM_OUT_BUFFER);
				// On failure both the buffer and the handle are released before returning.
				if (retval<0)
				{
					Marshal.FreeCoTaskMem(pTemp);
					ClosePrinter(hPrinter);
					return 0;
				}

				DEVMODE dm = (DEVMODE)Marshal.PtrToStructure(pTemp,typeof(DEVMODE));
				// Each field is written only when its bit is set in dmFields, so fields the driver
				// does not report stay untouched.
				if ((dm.dmFields & 8)!=0) 
				{
					dm.dmPaperWidth=400;
				}
				if( (dm.dmFields & 512) != 0 )
				{
					dm.dmDefaultSource = (short)papersource;
				}
				Marshal.StructureToPtr(dm,pTemp,false);                
				// The merged DEVMODE is stored as this user's default for the printer (level 9).
				// Success is reported only when the merge and SetPrinter both succeed.
				retval=DocumentProperties(IntPtr.Zero,hPrinter,szPrinterName,pTemp,pTemp,DM_IN_BUFFER | DM_OUT_BUFFER);
				// The level 9 record only points at pTemp; it is marshaled into its own buffer for
				// SetPrinter.
				PRINTER_INFO_9A printerinfo9 = new PRINTER_INFO_9A();
				printerinfo9.pDEVMODE = pTemp;
				IntPtr ptrPrinterInfo9 = Marshal.AllocCoTaskMem(Marshal.SizeOf(printerinfo9));
				Marshal.StructureToPtr(printerinfo9, ptrPrinterInfo9, false);
				// Short-circuit: SetPrinter is skipped when the merge returned a negative value.
				iRet = (retval >= 0 && SetPrinter(hPrinter, 9, ptrPrinterInfo9, 0) != 0) ? 1 : 0;
				Marshal.FreeCoTaskMem(ptrPrinterInfo9);
				// pTemp is freed only after SetPrinter, because the level 9 record points into it.
				Marshal.FreeCoTaskMem(pTemp);
				ClosePrinter(hPrinter);
			}
			else
				iRet = 0;
			return iRet;
		}

		/// <summary>
		/// Changes the printer's stored level 2 defaults. It finds a paper whose name starts with a
		/// fixed prefix, sets its id, one copy, a fixed width and, for one driver name, the tray,
		/// then writes back with SetPrinter. Returns 1 whenever it finishes, including when open,
		/// read or SetPrinter fail.
		/// </summary>
		public static int SetDymoPaperSize(string szPrinterName, int papersource) 
		{
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS ;
			IntPtr hPrinter=new IntPtr();

			if (OpenPrinter(szPrinterName,ref hPrinter,defaults))
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_2 structure.
						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_2A));

						// The DEVMODE is copied out of the level 2 buffer, edited as a struct and
						// written back to the same address before SetPrinter.
						DEVMODE lpDevMode = (DEVMODE)
							System.Runtime.InteropServices.Marshal.PtrToStructure(printerinfo.pDEVMODE, 
							typeof( DEVMODE));

						// get the total number of papers
						int iNumberOfPapers = DeviceCapabilitiesA(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, null , ref lpDevMode );

						// enough space for papers
						short[] pPapers = new short[iNumberOfPapers ];

						// to get the actual papers
						iNumberOfPapers = DeviceCapabilitiesB(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, ref pPapers[0], ref lpDevMode);

                        // String names for papers are of 64 characters long
                        IntPtr userBuffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(  64 *  iNumberOfPapers);

                        // to get the actual names
                        iNumberOfPapers = DeviceCapabilitiesC(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERNAMES, userBuffer, ref lpDevMode );
                        // DC_PAPERNAMES fills fixed 64-character slots, read here as one ANSI
                        // string; slot i is Substring(i * 64, 64). With three papers the string is
                        // 192 characters and slot 1 covers 64 to 127.
                        string names = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(userBuffer, iNumberOfPapers * 64);
						// The bound count - 1 tests slots 0 through count - 2, for example 0 and 1
						// with three papers; the first match wins.
						for(int i=0;i<iNumberOfPapers-1;i++)
						{ 
							if((names.Substring(i * 64,64)).StartsWith("30334")) 
							{
								// The id at the same index is used, relying on DC_PAPERS and
								// DC_PAPERNAMES listing papers in the same order.
								lpDevMode.dmPaperSize = pPapers[i];
								break;
							}
						}

						lpDevMode.dmCopies = 1;
						// A negative papersource, or any other driver name, leaves the tray as it
						// was; the name must match exactly.
						if((papersource >= 0) && (printerinfo.szDriverName == "DYMO LabelWriter Twin Turbo"))	
						{
							lpDevMode.dmDefaultSource =(short) papersource;
						}
						lpDevMode.dmPaperWidth = 400;
						// Writes only the struct's fields back into the level 2 buffer, so the
						// driver bytes after them are untouched.
						Marshal.StructureToPtr(lpDevMode,printerinfo.pDEVMODE, true );

						// Zero out security information for Win95/98                        
						printerinfo.pSecurityDescriptor = IntPtr.Zero;
				
						System.Runtime.InteropServices.Marshal.StructureToPtr(printerinfo, ptrPrinterInfo,false );
				
						// write the modified PrinterInfo_2 structure to the printer.
						SetPrinter(hPrinter, 2, ptrPrinterInfo,  0 );

						System.Runtime.InteropServices.Marshal.FreeCoTaskMem(userBuffer);
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter(hPrinter);
			}
			return (1);
		}

		/// <summary>
		/// Opens with use access, adjusts dmFields in the level 2 DEVMODE, then sends that DEVMODE
		/// as the user default through level 9. Returns 1 only if SetPrinter succeeds.
		/// </summary>
		public static int SetDymoPaperSizePI9(string szPrinterName) 
		{
			int iRet = 0; 

			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ACCESS_USE;
			IntPtr hPrinter=new IntPtr();

			if (OpenPrinter(szPrinterName,ref hPrinter,defaults))
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{

						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, typeof( PRINTER_INFO_2A));

						DEVMODE lpDevMode = (DEVMODE)System.Runtime.InteropServices.Marshal.PtrToStructure(printerinfo.pDEVMODE, typeof( DEVMODE));

						// Example: dmFields 0x0F becomes 0x0F | 2 = 0x0F, then & ~4 gives 0x0B,
						// then & ~8 gives 0x03.
						lpDevMode.dmFields = lpDevMode.dmFields | DC_PAPERS;
						lpDevMode.dmFields = lpDevMode.dmFields & ~4; 
						lpDevMode.dmFields = lpDevMode.dmFields & ~DM_IN_BUFFER;

						Marshal.StructureToPtr(lpDevMode,printerinfo.pDEVMODE, true );
	
						Marshal.StructureToPtr(printerinfo, ptrPrinterInfo,false );
						IntPtr ptrPrinterInfo9 = (System.IntPtr)0;
						// iNeeded is reused for the level 9 size. If it stays 0, ptrPrinterInfo9
						// remains zero and that is what SetPrinter receives.
						GetPrinter(hPrinter,9,IntPtr.Zero, 0,ref iNeeded);
						if (iNeeded > 0 ) 
						{
							ptrPrinterInfo9 = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
							PRINTER_INFO_9A printerinfop1 =(PRINTER_INFO_9A)
								System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo9, 
								typeof( PRINTER_INFO_9A));
							// The level 9 record's only field is set to the DEVMODE inside the
							// level 2 buffer, so the user default takes the edited copy.
							printerinfop1.pDEVMODE = printerinfo.pDEVMODE;
							Marshal.StructureToPtr(printerinfop1, ptrPrinterInfo9,false );
                        }

						if (SetPrinter(hPrinter, 9, ptrPrinterInfo9,  0) != 0) 
						{
							iRet = 1;
						}
						else
						{
							iRet = 0;
						}
 						System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptrPrinterInfo9);
					}
					// The level 2 buffer is freed only after SetPrinter, because the level 9
					// record pointed into it.
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter(hPrinter);

			}
			return iRet;
		}
		
		/// <summary>
		/// Same steps as SetDymoPaperSizePI9; iRet stays 0 unless SetPrinter succeeds.
		/// </summary>
		public static int SetDymoPaperSizePI9xxx(string szPrinterName) 
		{
			int iRet = 0; 

			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ACCESS_USE;
			IntPtr hPrinter=new IntPtr();

			if (OpenPrinter(szPrinterName,ref hPrinter,defaults))
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_2 structure.
						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_2A));

						DEVMODE lpDevMode = (DEVMODE)System.Runtime.InteropServices.Marshal.PtrToStructure(printerinfo.pDEVMODE, typeof( DEVMODE));

						lpDevMode.dmFields = lpDevMode.dmFields | DC_PAPERS;
						lpDevMode.dmFields = lpDevMode.dmFields & ~4; 
						lpDevMode.dmFields = lpDevMode.dmFields & ~DM_IN_BUFFER;

						Marshal.StructureToPtr(lpDevMode,printerinfo.pDEVMODE, true );
						Marshal.StructureToPtr(printerinfo,ptrPrinterInfo,false );

						IntPtr ptrPrinterInfo9 = (System.IntPtr)0;
						GetPrinter(hPrinter,9,IntPtr.Zero, 0,ref iNeeded);
						if (iNeeded > 0 ) 
						{
							ptrPrinterInfo9 = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
							PRINTER_INFO_9A printerinfop1 =(PRINTER_INFO_9A) System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo9, typeof( PRINTER_INFO_9A));
							printerinfop1.pDEVMODE = printerinfo.pDEVMODE;
							Marshal.StructureToPtr(printerinfop1, ptrPrinterInfo9,false );
						}

						if (SetPrinter(hPrinter, 9, ptrPrinterInfo9,  0) != 0) 
						{
							iRet = 1;
						}

						System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ptrPrinterInfo9);
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter(hPrinter);

			}
			return iRet;
      }

		/// <summary>
		/// Copies a DEVMODE and its driver data into a new movable global memory block, the handle
		/// that SetHdevmode takes. The caller frees it with GlobalFree.
		/// </summary>
		private static IntPtr GlobalDevMode(IntPtr pDevMode, DEVMODE dm)
		{
			// Example: dmSize 220 and dmDriverExtra 1024 give a 1244-byte copy. pDevMode must
			// point at a block at least that long.
			int iSize = dm.dmSize + dm.dmDriverExtra;
			byte[] bytDevMode = new byte[iSize];
			Marshal.Copy(pDevMode, bytDevMode, 0, iSize);
			IntPtr hDevMode = GlobalAlloc(GMEM_MOVEABLE, (IntPtr)iSize);
			Marshal.Copy(bytDevMode, 0, GlobalLock(hDevMode), iSize);
			// Unlocked before returning so the receiver can lock the handle itself; it stays valid
			// until GlobalFree.
			GlobalUnlock(hDevMode);
			return hDevMode;
		}

		/// <summary>
		/// Applies the same paper, copies, tray and width edits as SetDymoPaperSize, but delivers
		/// the result to the caller's PrinterSettings. Returns 1 whenever it finishes.
		/// </summary>
		public static int SetDymoPaperSize3(string szPrinterName, int papersource, PrinterSettings ps) 
		{
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ACCESS_USE;
			IntPtr hPrinter=new IntPtr();

			if (OpenPrinter(szPrinterName,ref hPrinter,defaults))
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_2 structure.
						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_2A));

						DEVMODE lpDevMode = (DEVMODE)
							System.Runtime.InteropServices.Marshal.PtrToStructure(printerinfo.pDEVMODE, 
							typeof( DEVMODE));


						// get the total number of papers
						int iNumberOfPapers = DeviceCapabilitiesA(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, null , ref lpDevMode );

						// enough space for papers
						short[] pPapers = new short[iNumberOfPapers ];

						// to get the actual papers
						iNumberOfPapers = DeviceCapabilitiesB(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, ref pPapers[0], ref lpDevMode);

						
						// String names for papers are of 64 characters long
						IntPtr userBuffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(64 * iNumberOfPapers);

						// to get the actual names
						iNumberOfPapers = DeviceCapabilitiesC(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERNAMES, userBuffer, ref lpDevMode );
						string names = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(userBuffer, iNumberOfPapers * 64);
						for(int i=0;i<iNumberOfPapers-1;i++)
						{ 
							if((names.Substring(i * 64,64)).StartsWith("30334")) 
							{
								lpDevMode.dmPaperSize = pPapers[i];
								break;
							}
						}
						lpDevMode.dmCopies = 1;
						if((papersource >= 0) && (printerinfo.szDriverName == "DYMO LabelWriter Twin Turbo"))	
						{
							lpDevMode.dmDefaultSource =(short) papersource;
						}
						lpDevMode.dmPaperWidth = 400;
						// The edited struct must be back in the level 2 buffer before
						// GlobalDevMode, which copies raw bytes from there.
						Marshal.StructureToPtr(lpDevMode,printerinfo.pDEVMODE, true );
						// SetHdevmode receives the edited DEVMODE, copied into a global memory handle,
						// so the caller's PrinterSettings picks up the label size and tray. The level 2
						// block is only changed locally and is never sent with SetPrinter.
						IntPtr hDevMode = GlobalDevMode(printerinfo.pDEVMODE, lpDevMode);
						ps.SetHdevmode(hDevMode);
						// SetHdevmode copies from the handle, so the handle can be freed right
						// after.
						GlobalFree(hDevMode);

						// Zero out security information for Win95/98                        
						printerinfo.pSecurityDescriptor = IntPtr.Zero;
						Marshal.StructureToPtr(printerinfo, ptrPrinterInfo,false );
						System.Runtime.InteropServices.Marshal.FreeCoTaskMem(userBuffer);
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo );
				}
				ClosePrinter(hPrinter);
			}
			return (1);
		}

		/// <summary>
		/// Same edits, delivered to a PageSettings through a global memory handle. Returns 1 after
		/// SetHdevmode, and 0 when the printer cannot be opened or read.
		/// </summary>
		public static int SetDymoPaperSize2CK(string szPrinterName, int papersource, PageSettings ps) 
		{
			int iRet = 0; 

			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ACCESS_USE;
			IntPtr hPrinter=new IntPtr();

			if (OpenPrinter(szPrinterName,ref hPrinter,defaults))
			{
				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_2 structure.
						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A)System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, typeof( PRINTER_INFO_2A));

						DEVMODE lpDevMode = (DEVMODE)System.Runtime.InteropServices.Marshal.PtrToStructure(printerinfo.pDEVMODE, typeof( DEVMODE));

						// get the total number of papers
						int iNumberOfPapers = DeviceCapabilitiesA(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, null , ref lpDevMode );

						// enough space for papers
						short[] pPapers = new short[iNumberOfPapers ];

						// to get the actual papers
						iNumberOfPapers = DeviceCapabilitiesB(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, ref pPapers[0], ref lpDevMode);

						
						// String names for papers are of 64 characters long
						IntPtr userBuffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(64 * iNumberOfPapers);

						// to get the actual names
						iNumberOfPapers = DeviceCapabilitiesC(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERNAMES, userBuffer, ref lpDevMode );
						string names = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(userBuffer, iNumberOfPapers * 64);
						for(int i=0;i<iNumberOfPapers-1;i++)
						{ 
							if((names.Substring(i * 64,64)).StartsWith("30334")) 
							{
								lpDevMode.dmPaperSize = pPapers[i];
								break;
							}
						}

						lpDevMode.dmCopies = 1;
						if((papersource >= 0) && (printerinfo.szDriverName == "DYMO LabelWriter Twin Turbo"))	
						{
							lpDevMode.dmDefaultSource =(short) papersource;
						}
						lpDevMode.dmPaperWidth = 400;
						Marshal.StructureToPtr(lpDevMode,printerinfo.pDEVMODE, true );
						// The DEVMODE is handed to the caller's PageSettings here, in a global memory
						// handle. Nothing is written back to the printer, so the shared printer
						// defaults stay as they were.
						IntPtr hDevMode = GlobalDevMode(printerinfo.pDEVMODE, lpDevMode);
						ps.SetHdevmode(hDevMode);
						GlobalFree(hDevMode);
						iRet = 1;
					
						System.Runtime.InteropServices.Marshal.FreeCoTaskMem(userBuffer);						
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter(hPrinter);
			}
			return (iRet);
		}

		/// <summary>
		/// Works on the PrintDocument's own DEVMODE. Returns 0 when OpenPrinter fails, -1 when it
		/// opens but the level 2 read fails, and 1 after SetHdevmode.
		/// </summary>
		public static int SetDymoPaperSize2(string szPrinterName, int papersource, PrintDocument printdoc) 
		{
			int iRet = 0; 

			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS ;
			IntPtr hPrinter=new IntPtr();

			if (OpenPrinter(szPrinterName,ref hPrinter,defaults))
			{
				iRet = -1; 
				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_2 structure.
						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A)System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, typeof( PRINTER_INFO_2A));

						// This works on the document's own DEVMODE copy, not the printer's stored
						// default, so only this PrintDocument gets the label size and tray.
						// GetHdevmode returns a global memory handle, locked here for a pointer.
						IntPtr hDevMode = printdoc.PrinterSettings.GetHdevmode();
						// The pointer stays valid until GlobalUnlock below; the edits are written
						// straight into this block.
						IntPtr lpDevMode = GlobalLock(hDevMode);
						DEVMODE lpDevMode1 = (DEVMODE)System.Runtime.InteropServices.Marshal.PtrToStructure(lpDevMode, typeof( DEVMODE));

						// get the total number of papers
						int iNumberOfPapers = DeviceCapabilitiesA(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, null , ref lpDevMode1 );

						// enough space for papers
						short[] pPapers = new short[iNumberOfPapers ];

						// to get the actual papers
						iNumberOfPapers = DeviceCapabilitiesB(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, ref pPapers[0], ref lpDevMode1);

                        
						// String names for papers are of 64 characters long
						IntPtr userBuffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(  64 * iNumberOfPapers);

						// to get the actual names
						iNumberOfPapers = DeviceCapabilitiesC(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERNAMES, userBuffer, ref lpDevMode1 );
						string names = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(userBuffer, iNumberOfPapers * 64);
						for(int i=0;i<iNumberOfPapers-1;i++)
						{ 
							if((names.Substring(i * 64,64)).StartsWith("30334")) 
							{
								lpDevMode1.dmPaperSize = pPapers[i];
								break;
							}
						}

						lpDevMode1.dmCopies = 1;
						if((papersource >= 0) && (printerinfo.szDriverName == "DYMO LabelWriter Twin Turbo"))	
						{
							lpDevMode1.dmDefaultSource =(short) papersource;
						}
						lpDevMode1.dmPaperWidth = 400;
						Marshal.StructureToPtr(lpDevMode1,lpDevMode, true );
						GlobalUnlock(hDevMode);
						// Called after unlock so PrinterSettings reads the edited block back from
						// the same handle.
						printdoc.PrinterSettings.SetHdevmode(hDevMode);
						iRet = 1;
						System.Runtime.InteropServices.Marshal.FreeCoTaskMem(userBuffer);						
					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter(hPrinter);
			}
			return (iRet);
		}
		/// <summary>
		/// Sets a fixed paper id and width on the settings' DEVMODE, merges it with the driver
		/// through DocumentProperties in place, and copies the result back into ps. Returns the
		/// DocumentProperties result, which is negative on failure. The OpenPrinter result is not
		/// checked.
		/// </summary>
		public static  int SetDymoPaperSize5(string szPrinterName, int papersource, PrinterSettings ps)
		{
			IntPtr hDevMode = ps.GetHdevmode();
			IntPtr lpDevMode = GlobalLock( hDevMode);
			DEVMODE lpdevmode = (DEVMODE)System.Runtime.InteropServices.Marshal.PtrToStructure(lpDevMode, typeof( DEVMODE));
			lpdevmode.dmPaperSize = 147;
			lpdevmode.dmPaperWidth = 400;
			Marshal.StructureToPtr(lpdevmode,lpDevMode, true );
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS ;
			IntPtr hPrinter=new IntPtr();
			OpenPrinter(szPrinterName,ref hPrinter,defaults);
			// The same locked block serves as input and output, so the merged DEVMODE replaces the
			// edited one.
			int i = DocumentProperties( IntPtr.Zero , hPrinter , szPrinterName , lpDevMode , lpDevMode , (DM_IN_BUFFER | DM_OUT_BUFFER));
			ClosePrinter(hPrinter);
			// Applied while the block is still locked; the handle is then unlocked and freed,
			// since SetHdevmode copies its contents.
			ps.SetHdevmode(hDevMode);
			GlobalUnlock(hDevMode);
			GlobalFree(hDevMode);  
			return i;
		}
		/// <summary>
		/// Finds the prefixed paper, adjusts dmFields, and writes the DEVMODE to the user's
		/// DevModePerUser registry value and to the printer's level 2 defaults. Returns true
		/// whenever OpenPrinter succeeds, whatever the later steps do; false only when it cannot be
		/// opened.
		/// </summary>
		public static bool OpenClosePrinter(string szPrinterName)
		{
			PRINTER_DEFAULTSA defaults = new PRINTER_DEFAULTSA(); 
			defaults.dwAccessMask = PRINTER_ALL_ACCESS ;
			IntPtr hPrinter=new IntPtr();
			if ( OpenPrinter(szPrinterName,ref hPrinter,defaults) )
			{

				int iNeeded = 0;
				GetPrinter( hPrinter, 2, IntPtr.Zero,  0, ref iNeeded  );
				if ( iNeeded > 0 ) 
				{
					IntPtr ptrPrinterInfo = System.Runtime.InteropServices.Marshal.AllocCoTaskMem( iNeeded );
					if (GetPrinter( hPrinter, 2, ptrPrinterInfo,  iNeeded, ref iNeeded ) != 0) 
					{
						// create PrinterInfo_2 structure.
						PRINTER_INFO_2A printerinfo =(PRINTER_INFO_2A)
							System.Runtime.InteropServices.Marshal.PtrToStructure(ptrPrinterInfo, 
							typeof( PRINTER_INFO_2A));

						DEVMODE lpDevMode = (DEVMODE)
							System.Runtime.InteropServices.Marshal.PtrToStructure(printerinfo.pDEVMODE, 
							typeof( DEVMODE));

						int iNumberOfPapers = DeviceCapabilitiesA(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, null , ref lpDevMode );
						lpDevMode.dmCopies = 1;

						// enough space for papers
						short[] pPapers = new short[iNumberOfPapers ];

						// to get the actual papers
						iNumberOfPapers = DeviceCapabilitiesB(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERS, ref pPapers[0], ref lpDevMode);

						// String names for papers are of 64 characters long
						IntPtr userBuffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(64 * iNumberOfPapers);

						// to get the actual names
						iNumberOfPapers = DeviceCapabilitiesC(printerinfo.szPrinterName, printerinfo.szPortName, DC_PAPERNAMES, userBuffer, ref lpDevMode );
						string names = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(userBuffer, iNumberOfPapers * 64);
						for(int i=0;i<iNumberOfPapers-1;i++)
						{ 
							if((names.Substring(i * 64,64)).StartsWith("30334")) 
							{
								lpDevMode.dmPaperSize = pPapers[i];
								break;
							}
						}
						// Same dmFields changes as the PI9 methods: OR in 2, then clear 4 and 8.
						lpDevMode.dmFields = lpDevMode.dmFields | DC_PAPERS;
						lpDevMode.dmFields = lpDevMode.dmFields & ~4; 
						lpDevMode.dmFields = lpDevMode.dmFields & ~DM_IN_BUFFER;

						Marshal.StructureToPtr(lpDevMode,printerinfo.pDEVMODE, true );

						//set the whole structure as one blob = in a byte array
						IntPtr lpBytes3 = Marshal.AllocCoTaskMem(Marshal.SizeOf(lpDevMode));
						Marshal.StructureToPtr(lpDevMode,lpBytes3, false);
						byte[] bytDevMode = new byte[Marshal.SizeOf(lpDevMode)];
						Marshal.Copy(lpBytes3, bytDevMode, 0, Marshal.SizeOf(lpDevMode));

						//set the printer data in the registry
						Microsoft.Win32.RegistryKey rkRoot = Microsoft.Win32.Registry.CurrentUser;
						Microsoft.Win32.RegistryKey rk;

						rk = rkRoot.OpenSubKey(@"Printers\DevModePerUser",true);
						// A byte array is stored as a binary value named after the queue;
						// OpenSubKey returns null if the key is absent.
						rk.SetValue(szPrinterName, bytDevMode);

						// Zero out security information for Win95/98                        
						printerinfo.pSecurityDescriptor = IntPtr.Zero;
				
						System.Runtime.InteropServices.Marshal.StructureToPtr(printerinfo, ptrPrinterInfo,false );
						// Merges the edited DEVMODE in place inside the level 2 buffer, so
						// SetPrinter stores the driver-merged version.
						DocumentProperties( IntPtr.Zero , hPrinter , szPrinterName , printerinfo.pDEVMODE , printerinfo.pDEVMODE , DM_IN_BUFFER |  DM_OUT_BUFFER );
						
						// write the modified PrinterInfo_2 structure to the printer.
						SetPrinter(hPrinter, 2, ptrPrinterInfo,  0 );

						System.Runtime.InteropServices.Marshal.FreeCoTaskMem(userBuffer);

					}
					System.Runtime.InteropServices.Marshal.FreeCoTaskMem( ptrPrinterInfo  	);
				}
				ClosePrinter(hPrinter);	
				// Reached after any inner failure too, since only OpenPrinter decides the result.
				return true;
			}
			return false;
		}		
	}
}
