/*
 * Holds part of the main form: outbound proxy and public-address helpers, a timer that refreshes
 * the account once a day, the two mirrored ZIP code boxes that drive postage zones, and the zone
 * chart download. A valid destination ZIP is looked up in the ZoneChart field, which GetZoneChart
 * fills from a web service for the origin ZIP. The zone found is pushed into every First-class
 * parcel rate in the package menu, the single stamp and the sheet stamps, and then the displays
 * and balances are redrawn. The ZIP boxes share the caption text, fonts and required-field labels
 * kept on the form.
 */
using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security.Cryptography;

using SYLATRO.Utilities;

using Rebex.Net;



namespace TorsaVel
	{
	public partial class MainForm : System.Windows.Forms.Form
		{
		#region "...PROXY UTILITIES..."
		/// <summary>
		/// Builds the proxy for the non-Win7 request path. With no URL, or the URL "Default", a
		/// plain new Proxy is returned. Otherwise it is an HTTP CONNECT tunnel that carries the
		/// stored user name and password. If reading the settings throws, a dialog is shown and the
		/// proxy built so far is still returned.
		/// </summary>
		public Proxy GetWebProxyXP()
		{
			Proxy proxy = new Proxy();
			try
			{
				if((this.ProxyUrl.Length > 0) && (this.ProxyUrl != "Default"))
				{
					// set up the proxy to tunnel through
					proxy = new Proxy(ProxyType.HttpConnect, this.ProxyUrl, this.ProxyPort);

					// use credentials if needed
					proxy.Credentials = new NetworkCredential(this.ProxyUser, this.ProxyPassword);
				}
			}
			catch (Exception ex)
			{
				DetailMessageBox message = new DetailMessageBox("Could not read proxy server settings." , ex.Message, this.AppTitle, this.Icon);
				message.Owner = this;
				message.ShowDialog();
			}
			return proxy;
		}

		public string GetPublicIP()
		{
			// public address of the machine as seen by the outside world
			string publicIP = string.Empty;
			// Any failure, whether network, a missing colon or a short reply, is caught and yields
			// an empty string, so callers must treat empty as unknown.
			try
			{
				string checkUrl = "http://checkip.dyndns.org";

				System.Net.WebRequest objRequest = System.Net.WebRequest.Create(checkUrl);
				System.Net.WebResponse objResponse = objRequest.GetResponse();

				StreamReader sr = new StreamReader(objResponse.GetResponseStream());
				string htmlSource = sr.ReadToEnd().Trim();
				objResponse.Close();

				// the address follows the colon and ends at the next tag
				string[] colonParts = htmlSource.Split(':');
				// Substring(1) drops the single space after the colon, and the text up to the next
				// '<' is taken as the address.
				string afterColon = colonParts[1].Substring(1);
				string[] tagParts = afterColon.Split('<');
				publicIP = tagParts[0];
			}
			catch
			{
				publicIP = string.Empty;
			}
			return publicIP;
		}
		#endregion
		#region "...NON MULTITHREADED BALANCE REFRESH..."
		/// <summary>
		/// The target is 00:01, and only hours and minutes are compared. The balance check and
		/// control refresh therefore run on each tick that falls within that minute.
		/// </summary>
		private void NewDayTimer_Tick(object sender, System.EventArgs e)
		{
			TimeSpan timeToRetrieveBalance = new TimeSpan(0, 1, 0);
			TimeSpan currentTime = DateTime.Now.TimeOfDay;
			if ((currentTime.Hours == timeToRetrieveBalance.Hours) &&
				(currentTime.Minutes == timeToRetrieveBalance.Minutes))
			{
				this.CheckAccount(true);
				this.RefreshPostageControls();
			}
		}
		#endregion
		#region "...ZIPCodeTB..."
		/// <summary>
		/// Shared by both ZIP boxes. It mirrors the text into the other box and recomputes the
		/// zone. Zone 1 is used when the trimmed text does not match zipCodeRegex, and only the
		/// first five characters of a match are looked up.
		/// </summary>
		private void ZIPCodeTB_TextChanged(object sender, System.EventArgs e)
		{
			TextBox tb = (TextBox)sender;

			int zone = 1;
			bool isValid = this.zipCodeRegex.IsMatch(tb.Text.Trim());
			if (isValid)
			{
				zone = this.ZoneChart.GetZone( tb.Text.Trim().Substring(0, 5), true );
			}
			
			if (tb == this.ZIPCodeTB)
			{
				// Detached while copying so that setting the mirror's Text does not run this
				// handler a second time for the other box.
				this.SheetStampsZIPCodeTB.TextChanged -= new System.EventHandler(this.ZIPCodeTB_TextChanged);
				this.SheetStampsZIPCodeTB.Text = tb.Text;
				this.SheetStampsZIPCodeTB.TextChanged += new System.EventHandler(this.ZIPCodeTB_TextChanged);
				if( this.SheetStampsZIPCodeTB.Text != this.zipCodeCaption )
				{
					this.SheetStampsZIPCodeTB.Font = new System.Drawing.Font(this.SheetStampsZIPCodeTB.Font, System.Drawing.FontStyle.Regular);
					this.SheetStampsZIPCodeTB.ForeColor = SystemColors.WindowText;
				}
				// The required-field label is shown only while this box is visible and its text is
				// not a valid ZIP.
				this.ZIPCodeReqLBL.Visible = tb.Visible && !isValid;
			}
			else
			{
				this.ZIPCodeTB.TextChanged -= new System.EventHandler(this.ZIPCodeTB_TextChanged);
				this.ZIPCodeTB.Text = tb.Text;
				this.ZIPCodeTB.TextChanged += new System.EventHandler(this.ZIPCodeTB_TextChanged);
				if( this.ZIPCodeTB.Text != this.zipCodeCaption )
				{
					this.ZIPCodeTB.Font = new System.Drawing.Font(this.ZIPCodeTB.Font, System.Drawing.FontStyle.Regular);
					this.ZIPCodeTB.ForeColor = SystemColors.WindowText;
				}
				this.SheetStampsZIPCodeReqLBL.Visible = tb.Visible && !isValid;
			}

			// Only First-class parcel rates depend on zone, so other menu items are left
			// unchanged. Invalidate then repaints both postage combo boxes with the new text.
			foreach( PostageValueIndentComboBoxItem item in this.RateCollection_Package)
			{
				if( (item.PostageRate.MailService == MailService.First) &&
					(item.PostageRate.Shape == Shape.Parcel) )
				{
					item.PostageRate.Zone = zone;
					item.PostageRate = new PostageRate(item.PostageRate.MailService, item.PostageRate.Shape, item.PostageRate.WeightTenths, item.PostageRate.MenuText, this.PostageAccount.MeterType, this.PostageAccount.CurrentDateTime, item.PostageRate.Zone);
				}
			}
			this.PostageValueCB.Invalidate();
			this.SheetStampsPostageValueCB.Invalidate();

			if ((this.OneStamp.PostageRate.MailService == MailService.First) &&
				(this.OneStamp.PostageRate.Shape == Shape.Parcel))
			{
				this.OneStamp.PostageRate.Zone = zone;
				// a new PostageRate is created so that its ToString() reflects the new zone
				this.OneStamp.PostageRate = new PostageRate(this.OneStamp.PostageRate.MailService, this.OneStamp.PostageRate.Shape, this.OneStamp.PostageRate.WeightTenths, this.OneStamp.PostageRate.MenuText, this.PostageAccount.MeterType, this.PostageAccount.CurrentDateTime, this.OneStamp.PostageRate.Zone);
				this.OneStampPictureBox.Image = OneStamp.DrawDymoDisplayImage( this.PostageAccount.DeviceID, this.PostageAccount.MailingZip, this.PostageAccount.PieceCount );
			}

			// If any sheet stamp is selected, only selected stamps are rezoned. If none is
			// selected, every eligible stamp is. Stamps with a user-defined rate keep their price
			// either way.
			bool StampSelected = false;
			for( int I = 0; I < this.StampCount; I++ )
			{
				if( this.Stamp[I].Selected )
				{
					StampSelected = true;
					break;
				}
			}

			for( int I = 0; I < this.StampCount; I++ )
			{
				if( (this.Stamp[I].PostageRate.MailService == MailService.First) &&
					(this.Stamp[I].PostageRate.Shape == Shape.Parcel) && (this.Stamp[I].PostageRate.UserDefinedRate == false) )
				{
					// Only select
					// 1) When all stamps are not Selected
					// 2) Stamps that are Selected
					if( !StampSelected || (StampSelected && this.Stamp[I].Selected) )
					{
						this.Stamp[I].PostageRate.Zone = zone;
						this.Stamp[I].PostageRate = new PostageRate(this.Stamp[I].PostageRate.MailService, this.Stamp[I].PostageRate.Shape, this.Stamp[I].PostageRate.WeightTenths, this.Stamp[I].PostageRate.MenuText, this.PostageAccount.MeterType, this.PostageAccount.CurrentDateTime, this.Stamp[I].PostageRate.Zone);
						this.DrawOneSheetStamp( I );
					}
				}
			}
			// Repaints the sheet once, after each changed stamp has been redrawn.
			this.BlankSheet.Refresh();

			// each change in the zip code changes the balances
			this.UpdateBalanceLabels();
			this.UpdateSheetStampsBalanceLabels();

		}

		private void ZIPCodeTB_VisibleChanged(object sender, System.EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			if (tb == this.ZIPCodeTB)
			{
				// At this point the label depends on the caption still being shown, not on regex
				// validity as in the text handler.
				this.ZIPCodeReqLBL.Visible = ((this.ZIPCodeTB.Visible) && (this.ZIPCodeTB.Text == this.zipCodeCaption));
			}
			else
			{
				this.SheetStampsZIPCodeReqLBL.Visible = ((this.SheetStampsZIPCodeTB.Visible) && (this.SheetStampsZIPCodeTB.Text == this.zipCodeCaption));
			}
		}

		/// <summary>
		/// Clears the grey caption when the box gets focus, so typing starts from an empty field in
		/// normal style.
		/// </summary>
		private void ZIPCodeTB_Enter(object sender, System.EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			if (tb.Text == this.zipCodeCaption)
			{
				tb.Text = string.Empty;
				tb.Font = this.normalTextFont;
				tb.ForeColor = SystemColors.WindowText;
			}
		}

		/// <summary>
		/// Puts the caption back in grey when the box is left empty. Any other text is shown in the
		/// normal font and colour.
		/// </summary>
		private void ZIPCodeTB_Leave(object sender, System.EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			if(string.IsNullOrEmpty(tb.Text))
			{
				tb.Text = this.zipCodeCaption;
				tb.Font = this.captionFont;
				tb.ForeColor = Color.DarkGray;
			}
			else
			{
				tb.Font = this.normalTextFont;
				tb.ForeColor = SystemColors.WindowText;
			}

			if (tb.Text == this.zipCodeCaption)
			{
				tb.Font = this.captionFont;
				tb.ForeColor = Color.DarkGray;
			}
		}

		/// <summary>
		/// Backspace is always allowed. Once five characters are present and nothing is selected,
		/// every other key is blocked, digits included. Below that limit only '0' to '9' get
		/// through.
		/// </summary>
		private void ZIPCodeTB_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			TextBox tb = (TextBox)sender;
			// so you can still use Backspace
			if (e.KeyChar == (char)Keys.Back)
			{
				e.Handled = false;
				return;
			}
			if (tb.Text.Trim().Length >= 5 && tb.SelectedText.Length == 0)
			{
				e.Handled = true;
				return;
			}

			// only digits are accepted
			if (e.KeyChar < '0' || e.KeyChar > '9')
			{
				e.Handled = true;
			}
		}

		#endregion
		#region "...GET NEW ZONE CHART, IF NEEDED..."
		/// <summary>
		/// Downloads the zone chart for the origin ZIP and replaces ZoneChart. For example,
		/// "123456789" is cut to "12345", and four characters throw before any request is made.
		/// </summary>
		private void GetZoneChart( string originZip )
		{
			string zoneChart = string.Empty;
			if (originZip.Length > 5)
			{
				originZip = originZip.Substring(0, 5);
			}

			if (originZip.Length != 5)
			{
				throw new Exception("USPS Zone information could not be loaded. Make sure you have entered your ZIP Code on the Account Setup dialog.");
			}

			// For the Origin Zip Code
			if (ServiceUrls.GetZoneTableUrl.Contains("GetZoneChartForOriginZip"))
			{
				// For this endpoint the ZIP is wrapped as an XML query value, so "12345" is sent
				// as "input=<zip>12345</zip>" after the base URL.
				originZip = "input=<zip>" + originZip + "</zip>";
			}
			string requestString = this.ServiceUrls.GetZoneTableUrl + originZip;

			WebRequest webRequest = WebRequest.Create(requestString);
			webRequest.Timeout = 30000;
			webRequest.Headers.Add("Quatalix-Account", this.PostageAccount.AccountNumber);
			webRequest.Headers.Add("Quatalix-Client-Software", "TorsaVel");
			webRequest.Headers.Add("Quatalix-Client-Version", AppVersion.ToString());
			// A fresh GUID is generated for each request, so every call carries its own log
			// identifier.
			webRequest.Headers.Add("Quatalix-Client-LogId", Guid.NewGuid().ToString());
			if (!this.IsWin7())
			{
				HttpRequestCreator requestCreator = new HttpRequestCreator();
				requestCreator.Proxy = this.GetWebProxyXP();
				// The request is made again by this creator, with the certificate check of the start, so
				// that it goes out through the proxy.
				requestCreator.ValidatingCertificate += new EventHandler<SslCertificateValidationEventArgs>(Rebex_ValidatingCertificate);
				WebRequest proxyRequest = requestCreator.Create(webRequest.RequestUri);
				proxyRequest.Timeout = webRequest.Timeout;
				// The replacement request starts with no headers of its own, so the account and
				// client headers are copied across.
				proxyRequest.Headers.Add(webRequest.Headers);
				webRequest = proxyRequest;
			}
			else
				webRequest.Proxy = this.GetWebProxy();
			try
			{
				using (WebResponse webResponse = webRequest.GetResponse())
				{
					StreamReader sr = new StreamReader(webResponse.GetResponseStream());
					zoneChart = sr.ReadToEnd();
				}
			}
			catch
			{
				// Any failure in sending or reading becomes one connection message. ZoneChart is
				// assigned only after a successful read, so the previous chart is kept.
				throw new Exception("USPS Zone information could not be loaded." + Environment.NewLine + "Please check your internet connection.");
			}
			this.ZoneChart = (ZoneData.ZoneChart)XmlHelper.GetObjectFromXml(zoneChart, typeof(ZoneData.ZoneChart));
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Container components are released only on an explicit Dispose, not when called from
			// a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
