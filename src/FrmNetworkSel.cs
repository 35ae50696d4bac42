/*
 * Shows the networks that the active device plugin can scan for, and lets the user ask the plugin
 * to register on one of them manually. The constructor localizes the captions and binds an empty
 * table to the grid. Load styles the grid and starts a timer, and that timer reads the current
 * selection mode once. Query fills the table from a scan, and clicking the grid stores the Network
 * object from the chosen row in m_objSelNetwork. Select sends that object to the plugin. Every
 * handler that touches the plugin restores the cursor, the status text and the control states in a
 * finally block.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
namespace CyreZo
{
    public class FrmNetworkSel : RoundForm
    {
        /// <summary>
        /// Named "Networks" so that the table style in setGridStyle, whose MappingName is
        /// "Networks", applies to it. Its column names are localized strings, so any column style
        /// must use the same strings to map onto them.
        /// </summary>
        private DataTable m_dtSource;
        private IContainer components;
        private DataGrid dgNetworks;
        private ImgButton imgButtonQuery;
        private ImgButton imgButtonSelect;
        private ImgButton imgButtonOk;
        private Label lblNetSelMode;

        /// <summary>
        /// Null until a grid row is picked, and reset to null by each query. enabledisableAll keeps
        /// Select disabled while this is null.
        /// </summary>
        private Network m_objSelNetwork;
        private bool m_blnShown;
        /// <summary>
        /// Set only by the timer tick. If no plugin is found or reading the mode throws, it keeps
        /// its previous value, which on the first tick is the enum's default.
        /// </summary>
        private NetworkSelectionMode m_enNetSelMode;
        private ImgButton imgButtonCancel;
        private Label lblStatus;
        /// <summary>
        /// Runs once: the tick handler turns the timer off, so the plugin is read 500 ms after Load
        /// rather than inside it.
        /// </summary>
        private System.Windows.Forms.Timer tmrGetDetails;

        /// <summary>
        /// The order of these six columns matters: the query writes cells by index 0 to 5, and
        /// setGridNetwork reads the Network object back from index 5.
        /// </summary>
        private void addNetworkHeader()
        {
            m_dtSource = new DataTable("Networks");
            m_dtSource.Columns.Add(GUIContext.ActiveLang.getString(Common.NTS_NetNm), Type.GetType("System.String"));
            m_dtSource.Columns.Add(GUIContext.ActiveLang.getString(Common.NTS_ShtNm), Type.GetType("System.String"));
            m_dtSource.Columns.Add(GUIContext.ActiveLang.getString(Common.NTS_Status), Type.GetType("System.String"));
            m_dtSource.Columns.Add(GUIContext.ActiveLang.getString(Common.NTS_MCC), Type.GetType("System.UInt32"));
            m_dtSource.Columns.Add(GUIContext.ActiveLang.getString(Common.NTS_MNC), Type.GetType("System.UInt32"));
            m_dtSource.Columns.Add(GUIContext.ActiveLang.getString(Common.NTS_Network), Type.GetType("System.Object"));

            dgNetworks.DataSource = m_dtSource;
        }

        /// <summary>
        /// Returns at once if a style is already attached, so running it again does not stack
        /// duplicate styles.
        /// </summary>
        private void setGridStyle()
        {
            if (dgNetworks.TableStyles.Count > 0)
            { return; }

            DataGridTableStyle dtsStyle = new DataGridTableStyle();
            dtsStyle.MappingName = "Networks";
            dtsStyle.GridLineStyle = DataGridLineStyle.None;
            dtsStyle.RowHeadersVisible = false;
            dtsStyle.BackColor = Color.White;
            dtsStyle.ReadOnly = true;
            dtsStyle.HeaderBackColor = Color.LightBlue;

            DataGridTextBoxColumn txtColumn = new DataGridTextBoxColumn();
            txtColumn.MappingName = GUIContext.ActiveLang.getString(Common.NTS_NetNm);
            txtColumn.HeaderText = GUIContext.ActiveLang.getString(Common.NTS_NetNm);
            // The three visible columns split the grid width: with the designer width of 528 they
            // are 176, 176 and 171 pixels, the last one being 5 narrower.
            txtColumn.Width = dgNetworks.Width / 3;
            txtColumn.TextBox.BackColor = Color.White;
            txtColumn.TextBox.Enabled = false;
            txtColumn.NullText = "";
            dtsStyle.GridColumnStyles.Add(txtColumn);

            txtColumn = new DataGridTextBoxColumn();
            txtColumn.MappingName = GUIContext.ActiveLang.getString(Common.NTS_ShtNm);
            txtColumn.HeaderText = GUIContext.ActiveLang.getString(Common.NTS_ShtNm);
            txtColumn.Width = dgNetworks.Width / 3;
            txtColumn.TextBox.BackColor = Color.White;
            txtColumn.TextBox.Enabled = false;
            txtColumn.NullText = "";
            dtsStyle.GridColumnStyles.Add(txtColumn);

            txtColumn = new DataGridTextBoxColumn();
            txtColumn.MappingName = GUIContext.ActiveLang.getString(Common.NTS_Status);
            txtColumn.HeaderText = GUIContext.ActiveLang.getString(Common.NTS_Status);
            txtColumn.Width = dgNetworks.Width / 3 - 5;
            txtColumn.TextBox.BackColor = Color.White;
            txtColumn.TextBox.Enabled = false;
            txtColumn.NullText = "";
            dtsStyle.GridColumnStyles.Add(txtColumn);

            txtColumn = new DataGridTextBoxColumn();
            txtColumn.MappingName = GUIContext.ActiveLang.getString(Common.NTS_MCC);
            txtColumn.HeaderText = GUIContext.ActiveLang.getString(Common.NTS_MCC);
            // A width of zero keeps the MCC, MNC and object columns out of view while their values
            // stay in the table.
            txtColumn.Width = 0;
            txtColumn.TextBox.BackColor = Color.White;
            txtColumn.NullText = "";
            txtColumn.TextBox.Enabled = false;
            dtsStyle.GridColumnStyles.Add(txtColumn);

            txtColumn = new DataGridTextBoxColumn();
            txtColumn.MappingName = GUIContext.ActiveLang.getString(Common.NTS_MNC);
            txtColumn.HeaderText = GUIContext.ActiveLang.getString(Common.NTS_MNC);
            txtColumn.Width = 0;
            txtColumn.TextBox.BackColor = Color.White;
            txtColumn.NullText = "";
            txtColumn.TextBox.Enabled = false;
            dtsStyle.GridColumnStyles.Add(txtColumn);

            txtColumn = new DataGridTextBoxColumn();
            txtColumn.MappingName = "objNetwork";
            txtColumn.HeaderText = "objNetwork";
            txtColumn.Width = 0;
            txtColumn.TextBox.BackColor = Color.White;
            txtColumn.NullText = "";
            txtColumn.TextBox.Enabled = false;
            dtsStyle.GridColumnStyles.Add(txtColumn);

            dgNetworks.TableStyles.Add(dtsStyle);
        }
        /// <summary>
        /// InitializeComponent must run first because the following lines set properties on the
        /// controls it creates. addNetworkHeader runs last and binds the table to the grid.
        /// </summary>
        public FrmNetworkSel()
        {
            InitializeComponent();

            this.Text = GUIContext.ActiveLang.getString(Common.Network_Selection);
            GUIFuncLib.initDialogImages(this, true, "Network Selection", 50, this.Height - 65);
            dgNetworks.Font = lblNetSelMode.Font = lblStatus.Font = GUIContext.ActiveSkin.FONTS_DATA;
            GUIFuncLib.initImgButton2(imgButtonQuery);
            GUIFuncLib.initImgButton2(imgButtonSelect);
            GUIFuncLib.initImgButton2(imgButtonOk);
            GUIFuncLib.initImgButton2(imgButtonCancel);
            imgButtonSelect.Caption = "&" + GUIContext.ActiveLang.getString(Common.Select);
            imgButtonQuery.Caption = "&" + GUIContext.ActiveLang.getString(Common.Query);
            imgButtonOk.Caption = "&" + GUIContext.ActiveLang.getString(Common.Ok);
            imgButtonCancel.Caption = "&" + GUIContext.ActiveLang.getString(Common.Cancel);
            lblNetSelMode.Text = GUIContext.ActiveLang.getString(Common.NetworkSel_ModeIs) + "...";
            m_blnShown = false;

            addNetworkHeader();
        }

        /// <summary>
        /// The table is disposed after the base form and its components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            m_dtSource.Dispose();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dgNetworks = new System.Windows.Forms.DataGrid();
            this.imgButtonQuery = new ImgButton();
            this.imgButtonSelect = new ImgButton();
            this.imgButtonOk = new ImgButton();
            this.lblNetSelMode = new System.Windows.Forms.Label();
            this.imgButtonCancel = new ImgButton();
            this.lblStatus = new System.Windows.Forms.Label();
            this.tmrGetDetails = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgNetworks)).BeginInit();
            this.SuspendLayout();
            // 
            // dgNetworks
            // 
            this.dgNetworks.BackgroundColor = System.Drawing.Color.White;
            this.dgNetworks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dgNetworks.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(185)))), ((int)(((byte)(217)))));
            this.dgNetworks.CaptionVisible = false;
            this.dgNetworks.DataMember = "";
            this.dgNetworks.FlatMode = true;
            this.dgNetworks.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.dgNetworks.HeaderBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.dgNetworks.HeaderForeColor = System.Drawing.Color.White;
            this.dgNetworks.Location = new System.Drawing.Point(16, 32);
            this.dgNetworks.Name = "dgNetworks";
            this.dgNetworks.Size = new System.Drawing.Size(528, 280);
            this.dgNetworks.TabIndex = 3;
            this.dgNetworks.Click += new System.EventHandler(this.dgNetworks_Click);
            this.dgNetworks.CurrentCellChanged += new System.EventHandler(this.dgNetworks_CurrentCellChanged);
            // 
            // imgButtonQuery
            // 
            this.imgButtonQuery.AutoSize = false;
            this.imgButtonQuery.Caption = "";
            this.imgButtonQuery.CaptionAtBottom = false;
            this.imgButtonQuery.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.imgButtonQuery.ImageOff = null;
            this.imgButtonQuery.ImageOn = null;
            this.imgButtonQuery.Location = new System.Drawing.Point(184, 352);
            this.imgButtonQuery.Name = "imgButtonQuery";
            this.imgButtonQuery.ShowFocusRect = false;
            this.imgButtonQuery.Size = new System.Drawing.Size(81, 24);
            this.imgButtonQuery.TabIndex = 5;
            this.imgButtonQuery.Click += new System.EventHandler(this.imgButtonQuery_Click);
            // 
            // imgButtonSelect
            // 
            this.imgButtonSelect.AutoSize = false;
            this.imgButtonSelect.Caption = "";
            this.imgButtonSelect.CaptionAtBottom = false;
            this.imgButtonSelect.Enabled = false;
            this.imgButtonSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.imgButtonSelect.ImageOff = null;
            this.imgButtonSelect.ImageOn = null;
            this.imgButtonSelect.Location = new System.Drawing.Point(272, 352);
            this.imgButtonSelect.Name = "imgButtonSelect";
            this.imgButtonSelect.ShowFocusRect = false;
            this.imgButtonSelect.Size = new System.Drawing.Size(72, 24);
            this.imgButtonSelect.TabIndex = 6;
            this.imgButtonSelect.Click += new System.EventHandler(this.imgButtonSelect_Click);
            // 
            // imgButtonOk
            // 
            this.imgButtonOk.AutoSize = false;
            this.imgButtonOk.Caption = "";
            this.imgButtonOk.CaptionAtBottom = false;
            this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.imgButtonOk.ImageOff = null;
            this.imgButtonOk.ImageOn = null;
            this.imgButtonOk.Location = new System.Drawing.Point(352, 352);
            this.imgButtonOk.Name = "imgButtonOk";
            this.imgButtonOk.ShowFocusRect = false;
            this.imgButtonOk.Size = new System.Drawing.Size(104, 24);
            this.imgButtonOk.TabIndex = 8;
            this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
            // 
            // lblNetSelMode
            // 
            this.lblNetSelMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblNetSelMode.Location = new System.Drawing.Point(16, 320);
            this.lblNetSelMode.Name = "lblNetSelMode";
            this.lblNetSelMode.Size = new System.Drawing.Size(296, 16);
            this.lblNetSelMode.TabIndex = 4;
            this.lblNetSelMode.Text = GUIContext.ActiveLang.getString(Common.Label_NetworkSelectionMode) + "...";
            // 
            // imgButtonCancel
            // 
            this.imgButtonCancel.AutoSize = false;
            this.imgButtonCancel.Caption = "";
            this.imgButtonCancel.CaptionAtBottom = false;
            this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.imgButtonCancel.ImageOff = null;
            this.imgButtonCancel.ImageOn = null;
            this.imgButtonCancel.Location = new System.Drawing.Point(464, 352);
            this.imgButtonCancel.Name = "imgButtonCancel";
            this.imgButtonCancel.ShowFocusRect = false;
            this.imgButtonCancel.Size = new System.Drawing.Size(88, 24);
            this.imgButtonCancel.TabIndex = 9;
            this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(344, 320);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(200, 16);
            this.lblStatus.TabIndex = 10;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tmrGetDetails
            // 
            this.tmrGetDetails.Interval = 500;
            this.tmrGetDetails.Tick += new System.EventHandler(this.tmrGetDetails_Tick);
            // 
            // FrmNetworkSel
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(560, 400);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.imgButtonCancel);
            this.Controls.Add(this.lblNetSelMode);
            this.Controls.Add(this.imgButtonOk);
            this.Controls.Add(this.imgButtonSelect);
            this.Controls.Add(this.imgButtonQuery);
            this.Controls.Add(this.dgNetworks);
            this.DockPadding.Top = 24;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FrmNetworkSel";
            this.Text = "FrmNetworkSel";
            this.Load += new System.EventHandler(this.FrmNetworkSel_Load);
            this.Closed += new System.EventHandler(this.FrmNetworkSel_Closed);
            this.Controls.SetChildIndex(this.dgNetworks, 0);
            this.Controls.SetChildIndex(this.imgButtonQuery, 0);
            this.Controls.SetChildIndex(this.imgButtonSelect, 0);
            this.Controls.SetChildIndex(this.imgButtonOk, 0);
            this.Controls.SetChildIndex(this.lblNetSelMode, 0);
            this.Controls.SetChildIndex(this.imgButtonCancel, 0);
            this.Controls.SetChildIndex(this.lblStatus, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dgNetworks)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Whenever the table exists, Select is recomputed from the data regardless of blnValue. It
        /// is enabled only when there is at least one row and a network has been picked. For
        /// example, after a query returns rows but before any row is clicked, Select stays
        /// disabled.
        /// </summary>
        private void enabledisableAll(bool blnValue)
        {
            dgNetworks.Enabled = imgButtonQuery.Enabled = imgButtonOk.Enabled = imgButtonCancel.Enabled = blnValue;
            imgButtonSelect.Enabled = blnValue;
            if (m_dtSource != null)
                imgButtonSelect.Enabled = (m_dtSource.Rows.Count > 0 && m_objSelNetwork != null);
        }

        /// <summary>
        /// Does nothing while the grid is disabled. The grid's current row number is looked up
        /// through DefaultView, so a sorted view still yields the matching table row. Any
        /// exception, such as a row index that is out of range, is swallowed and the earlier
        /// selection is kept.
        /// </summary>
        private void setGridNetwork()
        {
            if (dgNetworks.Enabled == true)
            {
                try
                {
                    if (m_dtSource.Rows.Count > 0)
                    {
                        DataRow dtrRow = m_dtSource.DefaultView[dgNetworks.CurrentCell.RowNumber].Row;

                        m_objSelNetwork = (CyreZo.Network)dtrRow.ItemArray[5];

                        enabledisableAll(true);
                    }
                }
                catch (Exception) { }
            }
        }

        private void FrmNetworkSel_Load(object sender, EventArgs e)
        {
            // The grid stays disabled until the timer tick and a query enable it.
            setGridStyle();
            enabledisableAll(false);

            tmrGetDetails.Enabled = true;
            dgNetworks.Enabled = false;
        }

        /// <summary>
        /// Runs only when the plugin implements INetworkSelection; the interface name is matched
        /// case-insensitively. DoEvents lets the status label repaint before the scan blocks the UI
        /// thread. The selection and the rows are cleared first, so a failed scan leaves an empty
        /// list.
        /// </summary>
        private void imgButtonQuery_Click(object sender, EventArgs e)
        {
            DevicePlugin DP = GUIFuncLib.GetActivePlugin(NetworkType.Any);

            if (DP != null && DP.GetType().GetInterface("INetworkSelection", true) != null)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    lblStatus.Text = GUIContext.ActiveLang.getString(Common.QueryingNetworks);
                    Application.DoEvents();

                    enabledisableAll(false);
                    m_objSelNetwork = null;

                    m_dtSource.Clear();
                    m_dtSource.Rows.Clear();

                    Network[] arrNetworks;

                    // The inner finally clears the cursor and status as soon as the scan ends or
                    // throws. The rethrow passes the exception to the outer catch, which shows the
                    // error message.
                    try
                    {
                        Thread.Sleep(1000);
                        arrNetworks = ((INetworkSelection)DP).ScanForNetworks();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        this.Cursor = Cursors.Default;
                        lblStatus.Text = "";
                    }

                    if (arrNetworks != null)
                        if (arrNetworks.Length > 0)
                        {
                            // Null entries and entries with an empty Name are skipped. Every entry
                            // is cast to Gen25Network, so an entry of any other type throws, and
                            // the rows added before it remain. The name fills both name columns,
                            // and the object itself goes in the hidden sixth column.
                            for (int Count = 0; Count < arrNetworks.Length; Count++)
                                if (arrNetworks[Count] != null && (((Gen25Network)arrNetworks[Count]).Name).Length > 0)
                                {
                                    DataRow drNetwork = m_dtSource.NewRow();

                                    drNetwork[0] = ((Gen25Network)arrNetworks[Count]).Name;
                                    drNetwork[1] = ((Gen25Network)arrNetworks[Count]).Name;
                                    drNetwork[2] = ((Gen25Network)arrNetworks[Count]).State.ToString();
                                    drNetwork[3] = ((Gen25Network)arrNetworks[Count]).MCC;
                                    drNetwork[4] = ((Gen25Network)arrNetworks[Count]).MNC;
                                    drNetwork[5] = arrNetworks[Count];

                                    m_dtSource.Rows.Add(drNetwork);
                                }
                            // This is set from the array length, not the number of rows added. The
                            // finally block's enabledisableAll(true) then runs and sets the grid
                            // enabled in every case.
                            dgNetworks.Enabled = true;
                        }
                        else
                            dgNetworks.Enabled = false;
                }
                catch (Exception)
                {
                    CyreZo.DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.NTS_Error_LstNw), this.Text, this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                    lblStatus.Text = "";
                    enabledisableAll(true);
                }
            }
        }
        /// <summary>
        /// Ok and Cancel both only close the form, and neither sets a DialogResult.
        /// </summary>
        private void imgButtonOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Forbidden, Unknown and Weak networks are refused, each with its own message, before the
        /// plugin is touched. The early return still runs the finally block, so the controls are
        /// re-enabled. Otherwise the mode is set to Manual before SelectNetwork is called, and it
        /// is set back to Auto if SelectNetwork returns false. No message is shown in that case.
        /// </summary>
        private void imgButtonSelect_Click(object sender, EventArgs e)
        {
            if (m_objSelNetwork != null)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    lblStatus.Text = GUIContext.ActiveLang.getString(Common.SelectingNetwork);
                    Application.DoEvents();

                    if (m_objSelNetwork.State == NetworkStateType.Forbidden ||
                        m_objSelNetwork.State == NetworkStateType.Unknown ||
                        m_objSelNetwork.State == NetworkStateType.Weak)
                    {
                        this.Cursor = Cursors.Default;
                        lblStatus.Text = "";

                        if (m_objSelNetwork.State == NetworkStateType.Forbidden)
                            CyreZo.DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.NTS_Forbidden), this.Text, this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else if (m_objSelNetwork.State == NetworkStateType.Unknown)
                            CyreZo.DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.NTS_Unknown), this.Text, this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else if (m_objSelNetwork.State == NetworkStateType.Weak)
                            CyreZo.DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.NTS_Weak), this.Text, this, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        Application.DoEvents();
                        return;
                    }

                    enabledisableAll(false);
                    // Needed because enabledisableAll(false) leaves Select enabled while rows
                    // exist and a network is picked.
                    imgButtonSelect.Enabled = false;

                    // The plugin is cast without an interface check, so a plugin lacking
                    // INetworkSelection throws here, and the catch shows the selection error.
                    DevicePlugin DP = GUIFuncLib.GetActivePlugin(NetworkType.Any);

                    if (DP != null)
                    {
                        ((INetworkSelection)DP).ModeOfSelection = NetworkSelectionMode.Manual;

                        if (((INetworkSelection)DP).SelectNetwork(m_objSelNetwork))
                            CyreZo.DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.NTS_Selected), this.Text, this, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        else
                            ((INetworkSelection)DP).ModeOfSelection = NetworkSelectionMode.Auto;
                    }
                }
                catch (Exception)
                {
                    CyreZo.DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.NTS_Error_SelNw), this.Text, this, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                    lblStatus.Text = "";
                    enabledisableAll(true);
                }
            }
            else
                CyreZo.DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.NTS_Error_NoNetworkSelected), this.Text, this, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        private void imgButtonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Both grid handlers highlight the whole current row and then refresh the stored selection
        /// from it.
        /// </summary>
        private void dgNetworks_CurrentCellChanged(object sender, EventArgs e)
        {
            dgNetworks.Select(dgNetworks.CurrentRowIndex);
            setGridNetwork();
        }
        private void dgNetworks_Click(object sender, EventArgs e)
        {
            dgNetworks.Select(dgNetworks.CurrentRowIndex);
            setGridNetwork();
        }
        private void imgButtonAuto_Click(object sender, EventArgs e)
        {
        }

        private void FrmNetworkSel_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns itself off first, so the plugin is read only once. A failure is logged without
        /// showing a message, and the label is then built from whatever m_enNetSelMode holds. The
        /// enum name is used as the key into the language strings.
        /// </summary>
        private void tmrGetDetails_Tick(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            tmrGetDetails.Enabled = false;
            enabledisableAll(true);

            try
            {
                DevicePlugin DP = GUIFuncLib.GetActivePlugin(NetworkType.Any);
                if (DP != null)
                    m_enNetSelMode = ((INetworkSelection)DP).ModeOfSelection;
            }
            catch (Exception exp) { GUIContext.AppBugsHandler.Log(exp, false); }

            lblNetSelMode.Text = GUIContext.ActiveLang.getString(Common.NetworkSel_ModeIs) + " " + GUIContext.ActiveLang.getString(m_enNetSelMode.ToString());
            this.Cursor = Cursors.Default;
        }
    }
}
