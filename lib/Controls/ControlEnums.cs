// The enums and delegates shared by the product's custom controls (lib/Controls).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>Window state of a RoundForm: MINIMIZED rolls the form up to MinimizedHeight.</summary>
	public enum RoundFormState
	{
		NORMAL,
		MINIMIZED,
		Maximized
	}

	public delegate void RoundFormStateChangedHandler(RoundFormState enState);

	/// <summary>Side of a FlexButton's image on which its caption is drawn.</summary>
	public enum CaptionDirection
	{
		Left,
		Right
	}

	/// <summary>What the caption strip of an MDIClientForm shows.</summary>
	public enum MDIClientCaptionProperty
	{
		None,
		ImageText
	}

	/// <summary>How the client region of an MDIClientForm is drawn.</summary>
	public enum MDIClientFormShape
	{
		Normal,
		Rectangular,
		CUSTOM_FORM
	}

	/// <summary>Asks the MDI frame for the bounds (in its MDI client area) an MDIClientForm is to fill.</summary>
	public delegate Rectangle MDIClientGetDimensionsHandler(MDIClientForm client);

	public enum FlexPanelShape
	{
		None,
		Rectangle,
		CUSTOM_SHAPE
	}

	/// <summary>How the FlexComboBox highlights the selected item in its list (TextOnly: only behind the text;
	/// the others: the whole row).</summary>
	public enum FlexListBoxSelMode
	{
		FullRow,
		TextOnly,
		SingleSelection,
		OneBlinkAlways,
		FLIST_SELECT_ONHOVER
	}

	public enum ZMScrollDirection
	{
		None,
		Horizontal,
		SCROLL_UP
	}

	/// <summary>State of the connect buttons of the connectivity window (kept in the button's Tag).
	/// NotConnected: the button offers to connect; Connected: it offers to disconnect.</summary>
	public enum ZMConnectState
	{
		NotConnected,
		Connected,
		Disabled,
		DisableConnect,
		ConnectPaused,
		DisConnectPaused,
		ConnectPausedConnected,
		DisConnectPausedConnected,
		VPN_Stat_NoTunnel,
		VPN_Stat_Available,
		VPN_Stat_Connecting,
		VPN_Stat_Connected
	}

	/// <summary>The button codes setConnectButtonState takes.</summary>
	public enum ConnectNetworkLabelIndex
	{
		ConnectNetwork = 1
	}

	public delegate void FormatCellDelegate(object sender, DataGridFlatTextBoxEventArgs e);
	public delegate void CellIconDelegate(int row, int column, ref Icon icnPaint, ref bool stretch);
	public delegate void ComboFillDelegate(FlexComboBox cmb);
	public delegate void ComboControlSelectDelegate(int intRow, int intCol, out bool blnCtrl, TextBox txtCtrl);
}
