// The rule the screens rest on: the shipped string table (src/Language) and the Default skin
// (src/Skins/Default), read the way the program reads them from its own folder, give the texts,
// images, fonts and colours a screen asks for. The test project copies both folders beside the
// test assembly, so AppDomain.BaseDirectory plays the part of the program folder.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using CyreZo;
using Xunit;

namespace CyreZo.Tests
{
	public class SkinAndLanguageTests
	{
		[Fact]
		public void ShippedStringTableAndDefaultSkinGiveWhatAScreenAsksFor()
		{
			// BaseDirectory is the test output folder, where the copied Language and Skins folders
			// sit as they would beside the program.
			string appFolder = AppDomain.CurrentDomain.BaseDirectory;

			// Texts of FrmCallingCard and a dial-up error message, in English; another culture
			// without its own table falls back to English.
			LanguageHandler lang = LanguageHandler.Instance;
			lang.SelectedCulture = new CultureInfo("en-US");
			Assert.Equal("Calling Card", lang.getString(Common.FormTitle_CallingCards));
			Assert.Equal("PIN:", lang.getString(Common.Label_PIN));
			Assert.Equal("OK", lang.getString(Common.Ok));
			// DUNError.getString gives a string-table key for the dial-up error number, not the
			// text, so it goes through the language handler too.
			Assert.Equal("Access was denied because the user name or password is not valid.",
				lang.getString(DUNError.getString(691)));
			lang.SelectedCulture = new CultureInfo("fr-FR");
			Assert.Equal("Please enter the dial sequence.", lang.getString(Common.EnterDialSequence));
			// LanguageHandler.Instance is shared by every test, so English is put back for the
			// tests that follow.
			lang.SelectedCulture = new CultureInfo("en-US");

			// The Default skin as GUIContext reads it: every member is there, with the log strip
			// image of FrmLogs at the size of that window.
			SkinResources.ReadSkin(Path.Combine(Path.Combine(appFolder, "Skins"), "Default"));
			SkinResources skin = SkinResources.GetSkin();
			Assert.NotNull(skin);
			// Every public instance property is checked, so a member added to SkinResources that
			// the Default skin does not supply fails here.
			foreach (PropertyInfo prop in typeof(SkinResources).GetProperties(BindingFlags.Public | BindingFlags.Instance))
				Assert.NotNull(prop.GetValue(skin, null));
			Assert.Equal(new Size(784, 120), skin.IMAGES_LOG.Size);
			Assert.Equal(new Size(16, 16), skin.IMAGES_CONNECTED.Size);
			Assert.Equal(8.25f, skin.FONTS_DATA.Size);
			Assert.Equal(ColorTranslator.FromHtml("#7F9DB9").ToArgb(), skin.COLORS_BORDER_CONTROL.ToArgb());
			skin.DisposeSkin();
			// DisposeSkin also clears the current skin, so another ReadSkin is needed before any
			// screen asks for it.
			Assert.Null(SkinResources.GetSkin());
		}
	}
}
