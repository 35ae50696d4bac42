// Picks a digital certificate from a certificate store ("MY" ...) of the current user or of the machine, for the
// 802.1x dialogs (TLS, TTLS, PEAP). SelectedCertificate is the one picked (or the one given, when cancelled);
// IssuedBy, IssuedTo, ExpiresOn and FriendlyName describe it.
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Callers set SelectedCertificate before showing the dialog so that Load can preselect the
	/// matching row. After the dialog closes, DialogResult tells whether OK was pressed, and the
	/// description properties read whichever certificate is held at that point.
	/// </summary>
	public class FrmDigCerts : RoundForm
	{
		private ZMLabel lblCertificates;
		private System.Windows.Forms.ListView lvwCerts;
		private System.Windows.Forms.ColumnHeader colIssuedTo;
		private System.Windows.Forms.ColumnHeader colIssuedBy;
		private System.Windows.Forms.ColumnHeader colExpiresOn;
		private System.Windows.Forms.ColumnHeader colFriendlyName;
		private ImgButton imgButtonOk;
		private ImgButton imgButtonCancel;

		private string m_strStoreName;
		private StoreLocation m_enLocation;
		/// <summary>
		/// Holds the caller's certificate until OK replaces it with the selected row's Tag. If OK
		/// is pressed with no row selected, it stays unchanged.
		/// </summary>
		private X509Certificate m_objCert;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Without the second argument, the current user's store is opened.
		/// </summary>
		public FrmDigCerts(string strStoreName) : this(strStoreName, true)
		{
		}

		/// <param name="strStoreName">Store name, e.g. "MY".</param>
		/// <param name="blnUser">true: the current user's store; false: the machine's.</param>
		public FrmDigCerts(string strStoreName, bool blnUser)
		{
			InitializeComponent();

			m_strStoreName = strStoreName;
			m_enLocation = blnUser ? StoreLocation.CurrentUser : StoreLocation.LocalMachine;
			// Preset to Cancel; only imgButtonOk_Click sets OK, so any other way of closing
			// reports Cancel.
			DialogResult = DialogResult.Cancel;

			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_DigitalCertificates);
			GUIFuncLib.initDialogImages(this, true, "Security and Authentication", 50, this.Height - 65);
			GUIFuncLib.initImgButton28(imgButtonOk);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption = GUIContext.ActiveLang.getString(Common.Cancel);

			lblCertificates.Text = GUIContext.ActiveLang.getString(Common.UseClientCert);
			colIssuedTo.Text = GUIContext.ActiveLang.getString(Common.IssuedTo);
			colIssuedBy.Text = GUIContext.ActiveLang.getString(Common.IssuedBy);
			colExpiresOn.Text = GUIContext.ActiveLang.getString(Common.ExpiresOn);
			colFriendlyName.Text = GUIContext.ActiveLang.getString(Common.FriendlyName);
			lblCertificates.Font = lvwCerts.Font = GUIContext.ActiveSkin.FONTS_DATA;

			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
		}

		#region Properties
		public X509Certificate SelectedCertificate
		{
			get { return m_objCert; }
			set { m_objCert = value; }
		}

		public string IssuedBy
		{
			// Shows only the CN part, just like the Issued By column. For example, "CN=Example CA,
			// O=Org" gives "Example CA".
			get { return m_objCert == null ? "" : getCN(m_objCert.Issuer); }
		}

		public string IssuedTo
		{
			get { return m_objCert == null ? "" : getCN(m_objCert.Subject); }
		}

		public string ExpiresOn
		{
			// Uses the same text as the Expires On column that Load fills.
			get { return m_objCert == null ? "" : m_objCert.GetExpirationDateString(); }
		}

		public string FriendlyName
		{
			get
			{
				// FriendlyName exists only on X509Certificate2, so a plain X509Certificate given
				// through the setter is wrapped in a new X509Certificate2 on each read.
				X509Certificate2 objCert2 = m_objCert as X509Certificate2;
				if (objCert2 == null && m_objCert != null)
					objCert2 = new X509Certificate2(m_objCert);
				return objCert2 == null ? "" : objCert2.FriendlyName;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblCertificates = new ZMLabel();
			this.lvwCerts = new System.Windows.Forms.ListView();
			this.colIssuedTo = new System.Windows.Forms.ColumnHeader();
			this.colIssuedBy = new System.Windows.Forms.ColumnHeader();
			this.colExpiresOn = new System.Windows.Forms.ColumnHeader();
			this.colFriendlyName = new System.Windows.Forms.ColumnHeader();
			this.imgButtonOk = new ImgButton();
			this.imgButtonCancel = new ImgButton();
			this.SuspendLayout();
			// 
			// lblCertificates
			// 
			this.lblCertificates.Location = new System.Drawing.Point(16, 60);
			this.lblCertificates.Name = "lblCertificates";
			this.lblCertificates.Size = new System.Drawing.Size(488, 20);
			this.lblCertificates.TabIndex = 0;
			// 
			// lvwCerts
			// 
			this.lvwCerts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colIssuedTo,
				this.colIssuedBy,
				this.colExpiresOn,
				this.colFriendlyName});
			this.lvwCerts.FullRowSelect = true;
			this.lvwCerts.HideSelection = false;
			this.lvwCerts.Location = new System.Drawing.Point(16, 84);
			this.lvwCerts.MultiSelect = false;
			this.lvwCerts.Name = "lvwCerts";
			this.lvwCerts.Size = new System.Drawing.Size(488, 200);
			this.lvwCerts.TabIndex = 1;
			this.lvwCerts.View = System.Windows.Forms.View.Details;
			this.lvwCerts.DoubleClick += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// colIssuedTo
			// 
			this.colIssuedTo.Text = "Issued To";
			this.colIssuedTo.Width = 130;
			// 
			// colIssuedBy
			// 
			this.colIssuedBy.Text = "Issued By";
			this.colIssuedBy.Width = 130;
			// 
			// colExpiresOn
			// 
			this.colExpiresOn.Text = "Expires On";
			this.colExpiresOn.Width = 100;
			// 
			// colFriendlyName
			// 
			this.colFriendlyName.Text = "Friendly Name";
			this.colFriendlyName.Width = 120;
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(328, 304);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 2;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(424, 304);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 3;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// FrmDigCerts
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 344);
			this.Controls.Add(this.lblCertificates);
			this.Controls.Add(this.lvwCerts);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.imgButtonCancel);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmDigCerts";
			this.Text = "FrmDigCerts";
			this.Load += new System.EventHandler(this.FrmDigCerts_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The common name (CN=) of a distinguished name, or the whole name when it has none.
		/// </summary>
		private static string getCN(string strName)
		{
			// Splits on commas and trims each part. For example, "O=Org, CN=Alice" yields "O=Org"
			// and "CN=Alice", and the second gives "Alice". The match is case-sensitive, so a
			// lowercase "cn=" is not found.
			foreach (string strPart in strName.Split(','))
			{
				string strTrim = strPart.Trim();
				if (strTrim.StartsWith("CN="))
					return strTrim.Substring(3);
			}
			// With no CN part, the whole name is returned, e.g. "O=Org, C=US" unchanged.
			return strName;
		}

		/// <summary>
		/// Lists the certificates of the store and selects the one already chosen.
		/// </summary>
		private void FrmDigCerts_Load(object sender, System.EventArgs e)
		{
			X509Store objStore = new X509Store(m_strStoreName, m_enLocation);
			try
			{
				// OpenExistingOnly makes a missing store throw instead of being created; the error
				// is logged below and the list stays empty.
				objStore.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
				foreach (X509Certificate2 objCert in objStore.Certificates)
				{
					ListViewItem item = new ListViewItem(new string[] {
						getCN(objCert.Subject), getCN(objCert.Issuer), objCert.GetExpirationDateString(), objCert.FriendlyName });
					// The row keeps its certificate so that imgButtonOk_Click can return it.
					item.Tag = objCert;
					lvwCerts.Items.Add(item);
					// Compares hash strings rather than references, because the held certificate
					// is a different object from the store's copy. Since MultiSelect is off, a
					// later match would replace an earlier selection.
					if (m_objCert != null && objCert.GetCertHashString() == m_objCert.GetCertHashString())
						item.Selected = true;
				}
			}
			catch (Exception err)
			{
				// Rows added before a failure stay, and the dialog still opens.
				GUIContext.AppBugsHandler.Log(err, "CyreZo");
			}
			finally
			{
				objStore.Close();
			}
		}

		/// <summary>
		/// Also wired to the list's DoubleClick, so double-clicking a row acts like OK.
		/// </summary>
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			// With no selection, the previously held certificate is kept, yet the result is still
			// OK.
			if (lvwCerts.SelectedItems.Count > 0)
				m_objCert = (X509Certificate)lvwCerts.SelectedItems[0].Tag;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
