// SkinResources members the screens read: one property per entry of the skin file (Skin.xml).
// Generated list; to add a member add its property here and its entry (and file) to every skin.
using System.Drawing;

namespace CyreZo
{
	public partial class SkinResources
	{
		/// <summary>
		/// Each getter looks up items with a key identical to its own name and casts the stored
		/// object. The skin must hold that exact type under the key, or the cast throws
		/// InvalidCastException.
		/// </summary>
		public Image IMAGES_ABOUTUS { get { return (Image)items["IMAGES_ABOUTUS"]; } }
		public Image IMAGES_AMR_BLUE { get { return (Image)items["IMAGES_AMR_BLUE"]; } }
		public Image IMAGES_ASSOCIATED_TEXT { get { return (Image)items["IMAGES_ASSOCIATED_TEXT"]; } }
		public Image IMAGES_AVAILABLE_CONNECTIONS { get { return (Image)items["IMAGES_AVAILABLE_CONNECTIONS"]; } }
		public Image IMAGES_AVAILABLE_VPN_CONNECTIONS { get { return (Image)items["IMAGES_AVAILABLE_VPN_CONNECTIONS"]; } }
		/// <summary>
		/// Nothing is cached in these getters. Every read goes back to items, so it returns
		/// whatever the entry holds at the moment of the call.
		/// </summary>
		public Image IMAGES_BACK_FORM { get { return (Image)items["IMAGES_BACK_FORM"]; } }
		public Image IMAGES_BACK_STATUSBAR { get { return (Image)items["IMAGES_BACK_STATUSBAR"]; } }
		public Image IMAGES_BACK_SUBTOOLBAR { get { return (Image)items["IMAGES_BACK_SUBTOOLBAR"]; } }
		public Image IMAGES_BACK_TITLEBAR { get { return (Image)items["IMAGES_BACK_TITLEBAR"]; } }
		public Image IMAGES_BLANK { get { return (Image)items["IMAGES_BLANK"]; } }
		public Image IMAGES_BLUE_BULLET { get { return (Image)items["IMAGES_BLUE_BULLET"]; } }
		public Image IMAGES_CONNECTED_TEXT { get { return (Image)items["IMAGES_CONNECTED_TEXT"]; } }
		public Image IMAGES_CONNECTING_TEXT { get { return (Image)items["IMAGES_CONNECTING_TEXT"]; } }
		/// <summary>
		/// CONNECTOFF and CONNECTON are separate entries read independently, so a skin needs both.
		/// </summary>
		public Image IMAGES_CONNECTOFF { get { return (Image)items["IMAGES_CONNECTOFF"]; } }
		public Image IMAGES_CONNECTON { get { return (Image)items["IMAGES_CONNECTON"]; } }
		public Image IMAGES_EDGE { get { return (Image)items["IMAGES_EDGE"]; } }
		/// <summary>
		/// This Image entry is distinct from IMAGES_EMPTY_ICON further down, which the skin must
		/// store as an Icon.
		/// </summary>
		public Image IMAGES_EMPTY { get { return (Image)items["IMAGES_EMPTY"]; } }
		public Image IMAGES_EVDO { get { return (Image)items["IMAGES_EVDO"]; } }
		public Image IMAGES_EXCLAMATION { get { return (Image)items["IMAGES_EXCLAMATION"]; } }
		public Image IMAGES_GAR_BLUE { get { return (Image)items["IMAGES_GAR_BLUE"]; } }
		public Image IMAGES_GER_BLUE { get { return (Image)items["IMAGES_GER_BLUE"]; } }
		public Image IMAGES_GREEN_YES { get { return (Image)items["IMAGES_GREEN_YES"]; } }
		public Image IMAGES_IDLE { get { return (Image)items["IMAGES_IDLE"]; } }
		public Image IMAGES_IPASS_ACCOUNT_HEADER { get { return (Image)items["IMAGES_IPASS_ACCOUNT_HEADER"]; } }
		public Image IMAGES_IPASS_ACCOUNT_HOLDER { get { return (Image)items["IMAGES_IPASS_ACCOUNT_HOLDER"]; } }
		public Image IMAGES_IPASS_NON_ACCOUNT_HEADER { get { return (Image)items["IMAGES_IPASS_NON_ACCOUNT_HEADER"]; } }
		public Image IMAGES_IPASS_RESET_PASSWORD { get { return (Image)items["IMAGES_IPASS_RESET_PASSWORD"]; } }
		public Image IMAGES_IPASS_SIGNUP { get { return (Image)items["IMAGES_IPASS_SIGNUP"]; } }
		public Image IMAGES_IPASS_TIPS { get { return (Image)items["IMAGES_IPASS_TIPS"]; } }
		public Image IMAGES_LOG { get { return (Image)items["IMAGES_LOG"]; } }
		public Image IMAGES_LOG_QUIT { get { return (Image)items["IMAGES_LOG_QUIT"]; } }
		public Image IMAGES_LOTUS_UPDATES { get { return (Image)items["IMAGES_LOTUS_UPDATES"]; } }
		public Image IMAGES_MAIN_BACKGROUND { get { return (Image)items["IMAGES_MAIN_BACKGROUND"]; } }
		public Image IMAGES_MESSAGE_STAR1 { get { return (Image)items["IMAGES_MESSAGE_STAR1"]; } }
		public Image IMAGES_MESSAGE_STAR5 { get { return (Image)items["IMAGES_MESSAGE_STAR5"]; } }
		/// <summary>
		/// Keys are matched exactly as written, case included. This mixed-case name is a key of its
		/// own, and an upper-case spelling in the skin would not match it.
		/// </summary>
		public Image IMAGES_NetworkConnect { get { return (Image)items["IMAGES_NetworkConnect"]; } }
		public Image IMAGES_NetworkConnectDisable { get { return (Image)items["IMAGES_NetworkConnectDisable"]; } }
		/// <summary>
		/// Each button image comes in three entries (plain, Disable, Hover) that are looked up
		/// separately. A skin missing one still loads the others.
		/// </summary>
		public Image IMAGES_NetworkConnectHover { get { return (Image)items["IMAGES_NetworkConnectHover"]; } }
		public Image IMAGES_NetworkDisconnect { get { return (Image)items["IMAGES_NetworkDisconnect"]; } }
		public Image IMAGES_NetworkDisconnectDisable { get { return (Image)items["IMAGES_NetworkDisconnectDisable"]; } }
		public Image IMAGES_NetworkDisconnectHover { get { return (Image)items["IMAGES_NetworkDisconnectHover"]; } }
		public Image IMAGES_NOTIFICATION_IMAGE { get { return (Image)items["IMAGES_NOTIFICATION_IMAGE"]; } }
		public Image IMAGES_ORANGECHECK { get { return (Image)items["IMAGES_ORANGECHECK"]; } }
		public Image IMAGES_OTHER_LOGO { get { return (Image)items["IMAGES_OTHER_LOGO"]; } }
		public Image IMAGES_OUTLOOK_UPDATES { get { return (Image)items["IMAGES_OUTLOOK_UPDATES"]; } }
		public Image IMAGES_PROFILES_MANAGER { get { return (Image)items["IMAGES_PROFILES_MANAGER"]; } }
		public Image IMAGES_RED_NO { get { return (Image)items["IMAGES_RED_NO"]; } }
		/// <summary>
		/// These six Images, SIG0 to SIG5, are a separate set from the six Icons IMAGES_SIGNAL_0 to
		/// IMAGES_SIGNAL_5, with different spelling and type. A skin supplies both sets.
		/// </summary>
		public Image IMAGES_SIG0 { get { return (Image)items["IMAGES_SIG0"]; } }
		public Image IMAGES_SIG1 { get { return (Image)items["IMAGES_SIG1"]; } }
		public Image IMAGES_SIG2 { get { return (Image)items["IMAGES_SIG2"]; } }
		public Image IMAGES_SIG3 { get { return (Image)items["IMAGES_SIG3"]; } }
		public Image IMAGES_SIG4 { get { return (Image)items["IMAGES_SIG4"]; } }
		public Image IMAGES_SIG5 { get { return (Image)items["IMAGES_SIG5"]; } }
		public Image IMAGES_SIM_UPDATES { get { return (Image)items["IMAGES_SIM_UPDATES"]; } }
		public Image IMAGES_SKYPE_OFF { get { return (Image)items["IMAGES_SKYPE_OFF"]; } }
		public Image IMAGES_SKYPE_ON { get { return (Image)items["IMAGES_SKYPE_ON"]; } }
		public Image IMAGES_SMALL_LOGO { get { return (Image)items["IMAGES_SMALL_LOGO"]; } }
		public Image IMAGES_SMS { get { return (Image)items["IMAGES_SMS"]; } }
		/// <summary>
		/// STAR_1 to STAR_5 are one series. The MESSAGE_STAR entries above exist only for 1 and 5,
		/// under a different spelling.
		/// </summary>
		public Image IMAGES_STAR_1 { get { return (Image)items["IMAGES_STAR_1"]; } }
		public Image IMAGES_STAR_2 { get { return (Image)items["IMAGES_STAR_2"]; } }
		public Image IMAGES_STAR_3 { get { return (Image)items["IMAGES_STAR_3"]; } }
		public Image IMAGES_STAR_4 { get { return (Image)items["IMAGES_STAR_4"]; } }
		public Image IMAGES_STAR_5 { get { return (Image)items["IMAGES_STAR_5"]; } }
		/// <summary>
		/// The STATUS_ images are read one by one like the rest. Nothing here picks between them,
		/// so choosing one is up to the caller.
		/// </summary>
		public Image IMAGES_STATUS_INTEDISCONNECT { get { return (Image)items["IMAGES_STATUS_INTEDISCONNECT"]; } }
		public Image IMAGES_STATUS_NETWORKCONNECT { get { return (Image)items["IMAGES_STATUS_NETWORKCONNECT"]; } }
		public Image IMAGES_STATUS_NETWORKDISCONNECT { get { return (Image)items["IMAGES_STATUS_NETWORKDISCONNECT"]; } }
		public Image IMAGES_STATUS_NOTIFICATION { get { return (Image)items["IMAGES_STATUS_NOTIFICATION"]; } }
		public Image IMAGES_STATUS_ZMCONNECT { get { return (Image)items["IMAGES_STATUS_ZMCONNECT"]; } }
		public Image IMAGES_SUPPORT_ARROW { get { return (Image)items["IMAGES_SUPPORT_ARROW"]; } }
		public Image IMAGES_SUPPORT_OFF { get { return (Image)items["IMAGES_SUPPORT_OFF"]; } }
		public Image IMAGES_SUPPORT_ON { get { return (Image)items["IMAGES_SUPPORT_ON"]; } }
		public Image IMAGES_TOLLFREE_BLUE { get { return (Image)items["IMAGES_TOLLFREE_BLUE"]; } }
		public Image IMAGES_UMTS { get { return (Image)items["IMAGES_UMTS"]; } }
		public Image IMAGES_WIFI1 { get { return (Image)items["IMAGES_WIFI1"]; } }
		public Image IMAGES_ZM_LOCATOROFF { get { return (Image)items["IMAGES_ZM_LOCATOROFF"]; } }
		public Image IMAGES_ZM_LOCATORON { get { return (Image)items["IMAGES_ZM_LOCATORON"]; } }
		public Image IMAGES_ZMConnect { get { return (Image)items["IMAGES_ZMConnect"]; } }
		public Image IMAGES_ZMConnectDisable { get { return (Image)items["IMAGES_ZMConnectDisable"]; } }
		public Image IMAGES_ZMConnectHover { get { return (Image)items["IMAGES_ZMConnectHover"]; } }

		/// <summary>
		/// From here the getters cast to Icon. ICON_MESSAGE_STAR is the only key with the ICON_
		/// prefix; the others keep the IMAGES_ prefix.
		/// </summary>
		public Icon ICON_MESSAGE_STAR { get { return (Icon)items["ICON_MESSAGE_STAR"]; } }
		/// <summary>
		/// The key starts with IMAGES_ but the property casts to Icon. The skin must store an Icon
		/// here; an Image stored under this key fails at the cast.
		/// </summary>
		public Icon IMAGES_ADHOC { get { return (Icon)items["IMAGES_ADHOC"]; } }
		public Icon IMAGES_CONNECTED { get { return (Icon)items["IMAGES_CONNECTED"]; } }
		public Icon IMAGES_EMPTY_ICON { get { return (Icon)items["IMAGES_EMPTY_ICON"]; } }
		public Icon IMAGES_ICON { get { return (Icon)items["IMAGES_ICON"]; } }
		public Icon IMAGES_INFRASTRUCTURE { get { return (Icon)items["IMAGES_INFRASTRUCTURE"]; } }
		public Icon IMAGES_NOT_CONNECTED { get { return (Icon)items["IMAGES_NOT_CONNECTED"]; } }
		/// <summary>
		/// Six signal icons, numbered 0 to 5, each read independently.
		/// </summary>
		public Icon IMAGES_SIGNAL_0 { get { return (Icon)items["IMAGES_SIGNAL_0"]; } }
		public Icon IMAGES_SIGNAL_1 { get { return (Icon)items["IMAGES_SIGNAL_1"]; } }
		public Icon IMAGES_SIGNAL_2 { get { return (Icon)items["IMAGES_SIGNAL_2"]; } }
		public Icon IMAGES_SIGNAL_3 { get { return (Icon)items["IMAGES_SIGNAL_3"]; } }
		public Icon IMAGES_SIGNAL_4 { get { return (Icon)items["IMAGES_SIGNAL_4"]; } }
		public Icon IMAGES_SIGNAL_5 { get { return (Icon)items["IMAGES_SIGNAL_5"]; } }
		/// <summary>
		/// WLAN_A, WLAN_B and WLAN_G are three separate icons, and WLAN_LOCK is a fourth that the
		/// getters do not tie to them.
		/// </summary>
		public Icon IMAGES_WLAN_A { get { return (Icon)items["IMAGES_WLAN_A"]; } }
		public Icon IMAGES_WLAN_B { get { return (Icon)items["IMAGES_WLAN_B"]; } }
		public Icon IMAGES_WLAN_G { get { return (Icon)items["IMAGES_WLAN_G"]; } }
		public Icon IMAGES_WLAN_LOCK { get { return (Icon)items["IMAGES_WLAN_LOCK"]; } }

		/// <summary>
		/// From here the getters cast to Font. Each read returns the same stored object, so a
		/// caller that changes or disposes it affects every screen that reads it.
		/// </summary>
		public Font FONTS_BUTTON { get { return (Font)items["FONTS_BUTTON"]; } }
		public Font FONTS_BUTTON_BOLD { get { return (Font)items["FONTS_BUTTON_BOLD"]; } }
		public Font FONTS_CAPTION { get { return (Font)items["FONTS_CAPTION"]; } }
		public Font FONTS_CAPTION_BOLD { get { return (Font)items["FONTS_CAPTION_BOLD"]; } }
		public Font FONTS_DATA { get { return (Font)items["FONTS_DATA"]; } }
		public Font FONTS_DATA_BOLD { get { return (Font)items["FONTS_DATA_BOLD"]; } }
		public Font FONTS_HEADER { get { return (Font)items["FONTS_HEADER"]; } }
		public Font FONTS_HEADER_BOLD { get { return (Font)items["FONTS_HEADER_BOLD"]; } }
		public Font FONTS_MENU_BOLD { get { return (Font)items["FONTS_MENU_BOLD"]; } }

		/// <summary>
		/// Color is a struct, so this cast unboxes. If the entry is null the getter throws
		/// NullReferenceException instead of returning null, and each read hands back its own copy
		/// of the value.
		/// </summary>
		public Color COLORS_BACK_CONTROL { get { return (Color)items["COLORS_BACK_CONTROL"]; } }
		public Color COLORS_BACK_GRID { get { return (Color)items["COLORS_BACK_GRID"]; } }
		public Color COLORS_BACK_MENUITEM { get { return (Color)items["COLORS_BACK_MENUITEM"]; } }
		public Color COLORS_BACK_MENU_SELECTLEFT { get { return (Color)items["COLORS_BACK_MENU_SELECTLEFT"]; } }
		public Color COLORS_BACK_SUBCONTROL { get { return (Color)items["COLORS_BACK_SUBCONTROL"]; } }
		public Color COLORS_BORDER_CONTROL { get { return (Color)items["COLORS_BORDER_CONTROL"]; } }
		public Color COLORS_BORDER_FORM { get { return (Color)items["COLORS_BORDER_FORM"]; } }
		public Color COLORS_FILL_MENU_LEFTBAR { get { return (Color)items["COLORS_FILL_MENU_LEFTBAR"]; } }
		public Color COLORS_FILL_NEW_PANEL_BACKGROUND { get { return (Color)items["COLORS_FILL_NEW_PANEL_BACKGROUND"]; } }
		public Color COLORS_FILL_PANEL_HEADER_BACKGROUND { get { return (Color)items["COLORS_FILL_PANEL_HEADER_BACKGROUND"]; } }
		/// <summary>
		/// The last Color getter. A new skin entry needs both a property in this list and a
		/// matching key in the skin, spelled the same.
		/// </summary>
		public Color COLORS_FORE_MESSAGE_TEXT { get { return (Color)items["COLORS_FORE_MESSAGE_TEXT"]; } }
	}
}
