/*
 * Drives the licence screen in scene 0 through the shared Play runner. It checks that text which
 * is not a number, or which fails the serial rule, leaves the error text on screen, keeps level 0
 * and writes no licence file, and that pressing Escape quits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LicenceScreenTests
{
	[Fact]
	public void WhatIsNotANumberIsRefused()
	{
		Play play = new Play(0);
		play.Do("type abc", "click Submit");
		Assert.Contains("TextArea: Invalid Serial", GUI.Shown);
		Assert.Contains("Label: Please enter your Serial", GUI.Shown);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void NumbersThatFailTheSerialRuleAreRefused()
	{
		// One number far below what the rule takes and one just past its start.
		foreach (string serial in new[] { "12345", "117650" })
		{
			Play play = new Play(0);
			play.Do("type " + serial, "click Submit", "wait 1");
			Assert.Contains("TextArea: Invalid Serial", GUI.Shown);
			Assert.Equal(0, Application.loadedLevel);
			// A refused serial must leave no licence file behind.
			Assert.False(System.IO.File.Exists("mylicense.dat"));
		}
	}

	[Fact]
	public void EscapeQuits()
	{
		Play play = new Play(0);
		play.Do("press Escape", "wait 1");
		Assert.True(play.Runner.Quit);
		Assert.True(play.Printed("quit"));
	}
}
