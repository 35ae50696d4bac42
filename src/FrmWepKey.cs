/*
 * Collects a WEP key and its settings in a modal dialog. The constructor localizes the labels and
 * buttons, fills three combo boxes from the WLANKeySize, WLANKeyIndex and WLANKeyType enums, and
 * presets DialogResult to Cancel. Clicking OK copies the text box, parses each combo's selected
 * item back into an enum field, sets DialogResult to OK and closes. The caller then reads the four
 * read-only properties.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Summary Description for FrmWepKey.
	/// </summary>
	public class FrmWepKey : RoundForm                      
    {
		private string m_Wepkey;
		private WLANKeyIndex m_KeyIndex;
		private WLANKeySize m_KeySize;
		private WLANKeyType m_KeyType;
		private System.Windows.Forms.PictureBox picBox;
		private ImgButton imgButtonOk;
		private ImgButton imgButtonCancel;
		private ZMLabel lblKeyType;
		private ZMTextBox txtEncKey;
		private ZMLabel lblEncKey;
		private ZMLabel lblKeyIndex;
		private ZMLabel lblEncLevel;
		private ZMLabel lblWepkey;
		private FlexComboBox flexComboBoxEncLevel;
		private FlexComboBox flexComboBoxKeyIndex;
		private FlexComboBox flexComboBoxKeyType;
        
		private System.ComponentModel.Container components = null; 
		public FrmWepKey()
		{
		
			InitializeComponent();

			// Starting from an empty string means WepKeyValue returns "" rather than null when the
			// dialog ends without OK.
			m_Wepkey = "";

			//default value
			m_KeySize = WLANKeySize.wepKeySize_64;
			m_KeyType = WLANKeyType.passphrase;
			m_KeyIndex = WLANKeyIndex.index1;


			txtEncKey.Text = "";
			// Presetting Cancel means any close that skips the OK handler, such as the title bar
			// button, reports Cancel to the caller.
			this.DialogResult = DialogResult.Cancel;

			lblWepkey.Font = GUIContext.ActiveSkin.FONTS_DATA;
			lblEncKey.Font = lblEncLevel.Font = lblKeyIndex.Font = lblKeyType.Font = GUIFuncLib.ActiveSkin.FONTS_DATA;

			lblWepkey.Text = GUIFuncLib.ActiveLang.getString(Common.WEPKeyRequired);
			lblEncLevel.Text = GUIFuncLib.ActiveLang.getString(Common.WEP_EncLength);
			lblKeyIndex.Text = GUIFuncLib.ActiveLang.getString(Common.KeyIndex);
			lblKeyType.Text = GUIFuncLib.ActiveLang.getString(Common.KeyType); 
			lblEncKey.Text = GUIFuncLib.ActiveLang.getString(Common.EnterKey);

			GUIFuncLib.initCombo(flexComboBoxEncLevel);
			GUIFuncLib.initCombo(flexComboBoxKeyIndex);
			GUIFuncLib.initCombo(flexComboBoxKeyType);

			GUIFuncLib.initImgButton2(imgButtonOk);
			GUIFuncLib.initImgButton2(imgButtonCancel);
			imgButtonOk.Caption = GUIFuncLib.ActiveLang.getString(Common.Ok);
			imgButtonCancel.Caption = GUIFuncLib.ActiveLang.getString(Common.Cancel);

			GUIFuncLib.FillComboWithEnum( flexComboBoxEncLevel,typeof(WLANKeySize) );
			GUIFuncLib.FillComboWithEnum( flexComboBoxKeyIndex,typeof(WLANKeyIndex) );
			GUIFuncLib.FillComboWithEnum( flexComboBoxKeyType,typeof(WLANKeyType) );

			// These indexes must fall within the entries FillComboWithEnum added; the size combo
			// needs at least two. Until OK is pressed they do not drive the fields.
			flexComboBoxKeyType.SelectedIndex = 0;
			flexComboBoxEncLevel.SelectedIndex = 1;
			flexComboBoxKeyIndex.SelectedIndex = 0;
			
			picBox.Image = GUIContext.ActiveSkin.IMAGES_EXCLAMATION;
            this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_WEPKeyRequired);
			GUIFuncLib.initDialogImages(this, true, "WEP Key Required", 50, this.Height - 65);
		}

		public string WepKeyValue
		{
			get{ return m_Wepkey; }
		}

		public WLANKeyIndex WepKeyIndex
		{
			get{ return m_KeyIndex; }
		}

		public WLANKeyType WepKeyType
		{
			get{ return m_KeyType; }
		}

		public WLANKeySize WepKeySize
		{
			get{ return m_KeySize; }
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.imgButtonCancel = new ImgButton();
            this.imgButtonOk = new ImgButton();
            this.lblWepkey = new ZMLabel();
            this.picBox = new System.Windows.Forms.PictureBox();
            this.lblKeyType = new ZMLabel();
            this.txtEncKey = new ZMTextBox();
            this.lblEncKey = new ZMLabel();
            this.lblKeyIndex = new ZMLabel();
            this.lblEncLevel = new ZMLabel();
            this.flexComboBoxKeyType = new FlexComboBox();
            this.flexComboBoxKeyIndex = new FlexComboBox();
            this.flexComboBoxEncLevel = new FlexComboBox();
            this.SuspendLayout();
            // 
            // imgButtonCancel
            // 
            this.imgButtonCancel.AutoSize = false;
            this.imgButtonCancel.Caption = "";
            this.imgButtonCancel.CaptionAtBottom = false;
            this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imgButtonCancel.ImageOff = null;
            this.imgButtonCancel.ImageOn = null;
            this.imgButtonCancel.Location = new System.Drawing.Point(321, 367);
            this.imgButtonCancel.Name = "imgButtonCancel";
            this.imgButtonCancel.ShowFocusRect = false;
            this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
            this.imgButtonCancel.TabIndex = 42;
            this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
            // 
            // imgButtonOk
            // 
            this.imgButtonOk.AutoSize = false;
            this.imgButtonOk.Caption = "";
            this.imgButtonOk.CaptionAtBottom = false;
            this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imgButtonOk.ImageOff = null;
            this.imgButtonOk.ImageOn = null;
            this.imgButtonOk.Location = new System.Drawing.Point(217, 367);
            this.imgButtonOk.Name = "imgButtonOk";
            this.imgButtonOk.ShowFocusRect = false;
            this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
            this.imgButtonOk.TabIndex = 41;
            this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
            // 
            // lblWepkey
            // 
            this.lblWepkey.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWepkey.Location = new System.Drawing.Point(104, 24);
            this.lblWepkey.Name = "lblWepkey";
            this.lblWepkey.Size = new System.Drawing.Size(272, 48);
            this.lblWepkey.TabIndex = 44;
            this.lblWepkey.Text = GUIContext.ActiveLang.getString(Common.WEPKeyRequired);
            // 
            // picBox
            // 
            this.picBox.Location = new System.Drawing.Point(16, 16);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(72, 50);
            this.picBox.TabIndex = 46;
            this.picBox.TabStop = false;
            // 
            // lblKeyType
            // 
            this.lblKeyType.Location = new System.Drawing.Point(64, 230);
            this.lblKeyType.Name = "lblKeyType";
            this.lblKeyType.Size = new System.Drawing.Size(104, 24);
            this.lblKeyType.TabIndex = 49;
            this.lblKeyType.Text = GUIContext.ActiveLang.getString(Common.WEP_KeyType);
            // 
            // txtEncKey
            // 
            this.txtEncKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtEncKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEncKey.Location = new System.Drawing.Point(176, 277);
            this.txtEncKey.MaxLength = 50;
            this.txtEncKey.Name = "txtEncKey";
            this.txtEncKey.PasswordChar = '*';
            this.txtEncKey.Size = new System.Drawing.Size(200, 22);
            this.txtEncKey.TabIndex = 51;
            this.txtEncKey.Text = "";
            // 
            // lblEncKey
            // 
            this.lblEncKey.Location = new System.Drawing.Point(64, 279);
            this.lblEncKey.Name = "lblEncKey";
            this.lblEncKey.Size = new System.Drawing.Size(104, 24);
            this.lblEncKey.TabIndex = 50;
            this.lblEncKey.Text = GUIContext.ActiveLang.getString(Common.EnterKey);
            // 
            // lblKeyIndex
            // 
            this.lblKeyIndex.Location = new System.Drawing.Point(64, 181);
            this.lblKeyIndex.Name = "lblKeyIndex";
            this.lblKeyIndex.Size = new System.Drawing.Size(104, 24);
            this.lblKeyIndex.TabIndex = 48;
            this.lblKeyIndex.Text = GUIContext.ActiveLang.getString(Common.WEP_KeyIndex);
            // 
            // lblEncLevel
            // 
            this.lblEncLevel.Location = new System.Drawing.Point(64, 132);
            this.lblEncLevel.Name = "lblEncLevel";
            this.lblEncLevel.Size = new System.Drawing.Size(104, 24);
            this.lblEncLevel.TabIndex = 47;
            this.lblEncLevel.Text = GUIContext.ActiveLang.getString(Common.EncryptionLength);
            // 
            // flexComboBoxKeyType
            //
            this.flexComboBoxKeyType.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
            this.flexComboBoxKeyType.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
            this.flexComboBoxKeyType.BorderColor = System.Drawing.Color.Black;
            this.flexComboBoxKeyType.CaptionImage = null;
            this.flexComboBoxKeyType.DefaultBGColor = System.Drawing.Color.White;
            this.flexComboBoxKeyType.DefaultSelColor = System.Drawing.Color.Cyan;
            this.flexComboBoxKeyType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.flexComboBoxKeyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flexComboBoxKeyType.ForeSelColor = System.Drawing.Color.Black;
            this.flexComboBoxKeyType.HorizontalItemMargin = 0;
            this.flexComboBoxKeyType.ImageWidth = 0;
            this.flexComboBoxKeyType.IndicatorColor = System.Drawing.Color.Black;
            this.flexComboBoxKeyType.ItemSelectionMode = ((FlexListBoxSelMode)(1));
            this.flexComboBoxKeyType.Location = new System.Drawing.Point(176, 228);
            this.flexComboBoxKeyType.Name = "flexComboBoxKeyType";
            this.flexComboBoxKeyType.Size = new System.Drawing.Size(200, 21);
            this.flexComboBoxKeyType.TabIndex = 54;
            this.flexComboBoxKeyType.VerticalItemMargin = 0;
            // 
            // flexComboBoxKeyIndex
            //
            this.flexComboBoxKeyIndex.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
            this.flexComboBoxKeyIndex.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
            this.flexComboBoxKeyIndex.BorderColor = System.Drawing.Color.Black;
            this.flexComboBoxKeyIndex.CaptionImage = null;
            this.flexComboBoxKeyIndex.DefaultBGColor = System.Drawing.Color.White;
            this.flexComboBoxKeyIndex.DefaultSelColor = System.Drawing.Color.Cyan;
            this.flexComboBoxKeyIndex.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.flexComboBoxKeyIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flexComboBoxKeyIndex.ForeSelColor = System.Drawing.Color.Black;
            this.flexComboBoxKeyIndex.HorizontalItemMargin = 0;
            this.flexComboBoxKeyIndex.ImageWidth = 0;
            this.flexComboBoxKeyIndex.IndicatorColor = System.Drawing.Color.Black;
            this.flexComboBoxKeyIndex.ItemSelectionMode = ((FlexListBoxSelMode)(1));
            this.flexComboBoxKeyIndex.Location = new System.Drawing.Point(176, 179);
            this.flexComboBoxKeyIndex.Name = "flexComboBoxKeyIndex";
            this.flexComboBoxKeyIndex.Size = new System.Drawing.Size(200, 21);
            this.flexComboBoxKeyIndex.TabIndex = 53;
            this.flexComboBoxKeyIndex.VerticalItemMargin = 0;
            // 
            // flexComboBoxEncLevel
            //
            this.flexComboBoxEncLevel.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
            this.flexComboBoxEncLevel.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
            this.flexComboBoxEncLevel.BorderColor = System.Drawing.Color.Black;
            this.flexComboBoxEncLevel.CaptionImage = null;
            this.flexComboBoxEncLevel.DefaultBGColor = System.Drawing.Color.White;
            this.flexComboBoxEncLevel.DefaultSelColor = System.Drawing.Color.Cyan;
            this.flexComboBoxEncLevel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.flexComboBoxEncLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flexComboBoxEncLevel.ForeSelColor = System.Drawing.Color.Black;
            this.flexComboBoxEncLevel.HorizontalItemMargin = 0;
            this.flexComboBoxEncLevel.ImageWidth = 0;
            this.flexComboBoxEncLevel.IndicatorColor = System.Drawing.Color.Black;
            this.flexComboBoxEncLevel.ItemSelectionMode = ((FlexListBoxSelMode)(1));
            this.flexComboBoxEncLevel.Location = new System.Drawing.Point(176, 130);
            this.flexComboBoxEncLevel.Name = "flexComboBoxEncLevel";
            this.flexComboBoxEncLevel.Size = new System.Drawing.Size(200, 21);
            this.flexComboBoxEncLevel.TabIndex = 52;
            this.flexComboBoxEncLevel.VerticalItemMargin = 0;
            // 
            // FrmWepKey
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(410, 400);
            this.Controls.Add(this.flexComboBoxKeyType);
            this.Controls.Add(this.flexComboBoxKeyIndex);
            this.Controls.Add(this.flexComboBoxEncLevel);
            this.Controls.Add(this.lblKeyType);
            this.Controls.Add(this.txtEncKey);
            this.Controls.Add(this.lblEncKey);
            this.Controls.Add(this.lblKeyIndex);
            this.Controls.Add(this.lblEncLevel);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.lblWepkey);
            this.Controls.Add(this.imgButtonCancel);
            this.Controls.Add(this.imgButtonOk);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "FrmWepKey";
            this.Text = "FrmWepKey";
            this.ResumeLayout(false);
        }
		#endregion
		

		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			m_Wepkey = txtEncKey.Text;

			// Enum.Parse with ignoreCase true turns the item's ItemValue string back into the enum
			// member. This requires a selected FlexListItem whose value names a member, otherwise
			// it throws before the dialog closes.
			m_KeyIndex = (WLANKeyIndex)Enum.Parse( typeof(WLANKeyIndex), 
				( (FlexListItem)( flexComboBoxKeyIndex.SelectedItem ) ).ItemValue, true );

			m_KeyType = (WLANKeyType)Enum.Parse( typeof(WLANKeyType), 
				( (FlexListItem)( flexComboBoxKeyType.SelectedItem ) ).ItemValue, true );

			m_KeySize = (WLANKeySize)Enum.Parse( typeof(WLANKeySize), 
				( (FlexListItem)( flexComboBoxEncLevel.SelectedItem ) ).ItemValue, true );

			// DialogResult is set before Close so ShowDialog returns OK.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
