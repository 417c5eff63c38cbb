/*
 * Checks the main menu's settings, controls, info and quit flow, and that the settings come back
 * in a later start that reads the same prefs file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void SettingsControlsInfoAndQuit()
	{
		var game = new GameSession();
		// The "On" buttons are the ones shown while music and sound play: a tap on them mutes.
		game.Run("wait 5", "click OnMainSettingsClicked", "wait 1",
			"set sldSettingsSound 0.25", "click OnSettingsSoundSliderChange",
			"click OnSettingsMusicOnClicked", "click OnSettingsSoundOnClicked",
			"click OnSettingsGraphicsClicked", "set cbSettingsGraphics Low", "click OnSettingsGraphicsValueChanged",
			"click OnSettingsControlsClicked", "wait 2", "click OnControlsCalibrateClicked", "wait 1",
			"tilt 0.9 -0.3", "click OnCalibrationCalibrateClicked", "wait 1", "click OnControlsCloseClicked", "wait 1");
		// The quality level in use is the integer value of the chosen GraphicsQuality.
		Assert.Equal((int)GraphicsQuality.Low, QualitySettings.GetQualityLevel());

		// A second session on game.prefsPath sees only what was saved: both mutes, the 0.25 sound
		// volume, Low graphics and the calibration.
		var next = new GameSession(game.prefsPath);
		next.Run("wait 5");
		Assert.True(Globals.musicMute && Globals.sfxMute);
		Assert.True(GameObject.Find("Audio Manager").GetComponents<AudioSource>().All(s => s.mute));
		Assert.Equal(0.25f, Globals.sfxVolume);
		Assert.Equal(GraphicsQuality.Low, Globals.graphicsQuality);
		Assert.Equal((int)GraphicsQuality.Low, QualitySettings.GetQualityLevel());
		Assert.Equal(0.7f, Globals.controlSettings.calibrationOffsetX);
		Assert.Equal(-0.3f, Globals.controlSettings.calibrationOffsetY);

		// OpenURL prints to the console.
		TextWriter console = Console.Out;
		// OpenURL output is caught by pointing Console at a StringWriter. The old writer is put
		// back before the asserts.
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		next.Run("click OnMainSettingsClicked", "wait 1", "click OnMainInfoClicked", "wait 2", "click OnInfoVisitWebClicked",
			"click OnInfoCloseClicked", "wait 1", "key Escape");
		Console.SetOut(console);
		Assert.Contains("OpenURL: http://www.studio.example", printed.ToString());
		// Escape on the bare main menu asks to quit, and OK on that box sets Engine.QuitRequested.
		Assert.Equal(LanguageHelper.GetQuitMessageText(), next.Label("lblMessageBoxMessage"));
		next.Run("click OnMessageBoxOKClicked");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void EscapeClosesAnOpenPanelBeforeAskingToQuit()
	{
		var game = new GameSession();
		// The first Escape only closes the open settings panel, with no quit box. The second opens
		// the box, and the third closes it without quitting.
		game.Run("wait 5", "click OnMainSettingsClicked", "wait 1", "key Escape", "wait 1");
		MessageBoxManager messageBox = GameObject.Find("Menu Manager").GetComponent<MessageBoxManager>();
		Assert.False(MenuGlobals.isPanelSettingsActive);
		Assert.False(messageBox.IsActive());

		game.Run("key Escape", "wait 1");
		Assert.True(messageBox.IsActive());
		game.Run("key Escape", "wait 1");
		Assert.False(messageBox.IsActive());
		Assert.False(Engine.QuitRequested);
	}
}
