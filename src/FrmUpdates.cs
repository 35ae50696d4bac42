// The details of one applied update (FrmUpdateHistory's "View Updates"): UpdateId is its 1-based number among
// the <UpdateHistory> elements of <exe>/UpdateHistory.zbn (AUHistory.strXml); its attributes and the elements
// it holds are listed as property/value rows.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml;

namespace CyreZo
{
	public class FrmUpdates : RoundForm
	{
		private ZMLabel lblCaption;
		private System.Windows.Forms.ListView lvwDetails;
		private System.Windows.Forms.ColumnHeader colProperty;
		private System.Windows.Forms.ColumnHeader colValue;
		private ImgButton imgButtonClose;

		/// <summary>
		/// Starts at 0, which the range check in Load rejects, so nothing is listed unless the
		/// caller sets UpdateId.
		/// </summary>
		private int m_intUpdateId;

		private System.ComponentModel.Container components = null;

		public FrmUpdates()
		{
			InitializeComponent();

			this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_UpdateHistory);
			GUIFuncLib.initDialogImages(this, true);
			GUIFuncLib.initImgButton28(imgButtonClose);
			imgButtonClose.Caption = GUIContext.ActiveLang.getString(Common.Close);
			lblCaption.Font = GUIContext.ActiveSkin.FONTS_DATA_BOLD;
			lvwDetails.Font = GUIContext.ActiveSkin.FONTS_DATA;
			colProperty.Text = GUIContext.ActiveLang.getString(Common.Property);
			colValue.Text = GUIContext.ActiveLang.getString(Common.Value);

			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// The update shown: its 1-based number in the update history.
		/// </summary>
		public int UpdateId
		{
			get { return m_intUpdateId; }
			set { m_intUpdateId = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblCaption = new ZMLabel();
			this.lvwDetails = new System.Windows.Forms.ListView();
			this.colProperty = new System.Windows.Forms.ColumnHeader();
			this.colValue = new System.Windows.Forms.ColumnHeader();
			this.imgButtonClose = new ImgButton();
			this.SuspendLayout();
			// 
			// lblCaption
			// 
			this.lblCaption.Location = new System.Drawing.Point(16, 36);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(424, 20);
			this.lblCaption.TabIndex = 0;
			// 
			// lvwDetails
			// 
			this.lvwDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colProperty,
				this.colValue});
			this.lvwDetails.FullRowSelect = true;
			this.lvwDetails.Location = new System.Drawing.Point(16, 60);
			this.lvwDetails.Name = "lvwDetails";
			this.lvwDetails.Size = new System.Drawing.Size(424, 220);
			this.lvwDetails.TabIndex = 1;
			this.lvwDetails.View = System.Windows.Forms.View.Details;
			// 
			// colProperty
			// 
			this.colProperty.Text = "Property";
			this.colProperty.Width = 140;
			// 
			// colValue
			// 
			this.colValue.Text = "Value";
			this.colValue.Width = 270;
			// 
			// imgButtonClose
			// 
			this.imgButtonClose.AutoSize = false;
			this.imgButtonClose.Caption = "&Close";
			this.imgButtonClose.CaptionAtBottom = false;
			this.imgButtonClose.ImageOff = null;
			this.imgButtonClose.ImageOn = null;
			this.imgButtonClose.Location = new System.Drawing.Point(360, 296);
			this.imgButtonClose.Name = "imgButtonClose";
			this.imgButtonClose.ShowFocusRect = true;
			this.imgButtonClose.Size = new System.Drawing.Size(80, 24);
			this.imgButtonClose.TabIndex = 2;
			this.imgButtonClose.Click += new System.EventHandler(this.imgButtonClose_Click);
			// 
			// FrmUpdates
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(456, 336);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.lvwDetails);
			this.Controls.Add(this.imgButtonClose);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmUpdates";
			this.Text = "FrmUpdates";
			this.Load += new System.EventHandler(this.FrmUpdates_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Reads the update history and lists the details of update UpdateId.
		/// </summary>
		private void FrmUpdates_Load(object sender, System.EventArgs e)
		{
			Stream objStream = null;
			try
			{
				IFormatter objFormatter = new BinaryFormatter();
				// Deserialization goes through HistoryBinder, so any type in the file other than
				// AUHistory or string makes Deserialize throw.
				objFormatter.Binder = new HistoryBinder();
				// Read-only access with FileShare.Read lets other readers open the file at the
				// same time.
				objStream = new FileStream(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "UpdateHistory.zbn"),
					FileMode.Open, FileAccess.Read, FileShare.Read);
				AUHistory objHistory = (AUHistory)objFormatter.Deserialize(objStream);

				XmlDocument xDoc = new XmlDocument();
				xDoc.LoadXml(objHistory.strXml);
				// Takes only the direct children named UpdateHistory of the root element.
				XmlNodeList xnlUpdates = xDoc.DocumentElement.SelectNodes("UpdateHistory");
				// With three updates, ids 1 to 3 are accepted; 0 or 4 return early with the
				// caption unset and the list empty. The finally block still closes the stream.
				if (m_intUpdateId < 1 || m_intUpdateId > xnlUpdates.Count)
					return;

				// Converts the 1-based id to the list's 0-based index, so id 1 is element 0.
				XmlNode xnUpdate = xnlUpdates[m_intUpdateId - 1];
				lblCaption.Text = GUIContext.ActiveLang.getString(Common.FormTitle_UpdateHistory) + " " + m_intUpdateId;
				foreach (XmlAttribute xAttr in xnUpdate.Attributes)
					lvwDetails.Items.Add(new ListViewItem(new string[] { xAttr.Name, xAttr.Value }));
				foreach (XmlNode xnChild in xnUpdate.ChildNodes)
				{
					// Skips text, comments and whitespace nodes so that only elements become rows.
					if (xnChild.NodeType != XmlNodeType.Element)
						continue;
					string strValue = xnChild.InnerText;
					// Appends the child's attributes to its text. For example, <File size="10"
					// ver="2">a.dll</File> gives "a.dll, size=10, ver=2", and <Patch id="7"/>
					// gives "id=7".
					foreach (XmlAttribute xAttr in xnChild.Attributes)
						strValue += (strValue.Length > 0 ? ", " : "") + xAttr.Name + "=" + xAttr.Value;
					lvwDetails.Items.Add(new ListViewItem(new string[] { xnChild.Name, strValue }));
				}
			}
			catch (Exception err)
			{
				// Covers a missing file, unreadable data, a rejected type and bad XML; rows added
				// before the failure remain.
				GUIContext.AppBugsHandler.Log(err, "CyreZo");
			}
			finally
			{
				if (objStream != null)
					objStream.Close();
			}
		}

		private void imgButtonClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Restricts the types read from the update history file to AUHistory and plain values.
		/// </summary>
		private sealed class HistoryBinder : SerializationBinder
		{
			/// <summary>
			/// Ignores assemblyName and matches on the full type name alone. The exception it
			/// throws reaches the catch in FrmUpdates_Load.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(AUHistory).FullName)
					return typeof(AUHistory);
				if (typeName == typeof(string).FullName)
					return typeof(string);
				throw new SerializationException("Unexpected type in update history: " + typeName);
			}
		}
	}
}
