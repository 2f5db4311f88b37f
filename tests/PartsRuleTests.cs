// Rules the other parts rest on: tween curves, font padding and kernings, sprite clips, medal
// tiers and rewards, tracker thresholds and rebuild, the ad break, the Jumps banner texts.
using System;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// Each check resets the scene with PartsTests.Bare or calls a part directly, and compares values
/// worked out by hand.
/// </summary>
public class PartsRuleTests
{
	[Fact]
	public void Transition_EachTypeStartsAt0EndsAt1_EasesMirrorTheEaseIn()
	{
		// The ease-in value at phase 0.5 of each type.
		var half = new[] {
			Tuple.Create(Transition.TYPE_LINEAR, 0.5), Tuple.Create(Transition.TYPE_POW, 1 / 64.0), Tuple.Create(Transition.TYPE_EXPO, 1 / 16.0),
			Tuple.Create(Transition.TYPE_CIRC, 1 - Math.Sqrt(0.75)), Tuple.Create(Transition.TYPE_SINE, 1 - Math.Cos(Math.PI / 4)),
			Tuple.Create(Transition.TYPE_BACK, 0.25 * (2.618 * 0.5 - 1.618)), Tuple.Create(Transition.TYPE_BOUNCE, 0.234375),
			Tuple.Create(Transition.TYPE_ELASTIC, -1 / 64.0), Tuple.Create(Transition.TYPE_QUAD, 0.25), Tuple.Create(Transition.TYPE_CUBIC, 0.125),
			Tuple.Create(Transition.TYPE_QUART, 1 / 16.0), Tuple.Create(Transition.TYPE_QUINT, 1 / 32.0) };
		// The table holds the ease-in curves at one half: quad 0.5² = 0.25, cubic 0.125, quart
		// 1/16, quint 1/32, and POW 1/64 = 0.5⁶.
		foreach (var t in half)
		{
			Transition i = new Transition(t.Item1), o = new Transition(t.Item1, Transition.EASEOUT), io = new Transition(t.Item1, Transition.EASEINOUT);
			double f = t.Item2;
			// Ease-out mirrors ease-in, so at 0.5 it gives 1 - f; ease-in-out runs the ease-in
			// over the first half at double speed, so 0.25 gives f / 2, and the second half
			// mirrors it; for quad that is 0.125, 0.5 and 0.875.
			double[] expected = { 0, f, 1, 0, 1 - f, 1, 0, f / 2, 0.5, 1 - f / 2, 1 };
			double[] actual = { i.GetValue(0), i.GetValue(0.5f), i.GetValue(1), o.GetValue(0), o.GetValue(0.5f), o.GetValue(1),
				io.GetValue(0), io.GetValue(0.25f), io.GetValue(0.5f), io.GetValue(0.75f), io.GetValue(1) };
			// BACK and ELASTIC dip below 0, so only the distance to the expected value counts,
			// within 0.005.
			for (int k = 0; k < expected.Length; k++)
				Assert.True(Math.Abs(expected[k] - actual[k]) < 0.005, "type " + t.Item1 + " value " + k + ": " + actual[k] + ", expected " + expected[k]);
		}
	}

	[Fact]
	public void BitmapFont_ParsesDescriptorPaddingBySideAndKernings_TextKernsThePen()
	{
		PartsTests.Bare();
		BitmapFont font = PartsTests.Obj("Font").AddComponent<BitmapFont>();
		// The descriptor follows the text layout of AngelCode bitmap fonts, with CRLF line ends
		// and one trailing line end.
		font.Descriptor = string.Join("\r\n",
			"info face=\"Test\" size=20 bold=1 italic=0 padding=1,2,3,4 spacing=1,1 outline=0",
			"common lineHeight=24 base=18 scaleW=128 scaleH=64 pages=1 packed=0",
			"page id=0 file=\"test.png\"",
			"chars count=2",
			"char id=65 x=10 y=20 width=12 height=14 xoffset=1 yoffset=2 xadvance=13 page=0",
			"char id=86 x=30 y=20 width=12 height=14 xoffset=0 yoffset=2 xadvance=12 page=0",
			"kernings count=1",
			"kerning first=65 second=86 amount=-3", "");
		font.ParseDescriptor();
		Assert.Equal("Test|20|True|False|24|18|test.png", string.Join("|", font.Name, font.Size, font.Bold, font.Italic, font.LineHeight, font.Base, font.TextureName));
		// padding=up,right,down,left
		Assert.Equal(new[] { 4, 2, 1, 3 }, new[] { font.Padding.left, font.Padding.right, font.Padding.top, font.Padding.bottom });
		Assert.Equal(new Vector2(128, 64), font.TextureSize);
		// Characters are indexed by code: 65 is A, 86 is V, and 66 has no entry.
		BitmapFontCharacter a = font.Characters[65];
		Assert.Equal(new[] { new Vector2(10, 20), new Vector2(12, 14), new Vector2(1, 2) }, new[] { a.Position, a.Size, a.Offset });
		Assert.Equal(13, a.XAdvance);
		Assert.Null(font.Characters[66]);
		// A kerning is kept on its first character, keyed by the second; V starts no pair and so
		// has no table.
		Assert.Equal(-3, a.Kernings[86]);
		Assert.Null(font.Characters[86].Kernings);
		// "\n" line ends, and a last line with none, read the same.
		font.Descriptor = font.Descriptor.Replace("\r\n", "\n").TrimEnd('\n');
		font.ParseDescriptor();
		Assert.Equal(new[] { 13, 12, -3 }, new[] { font.Characters[65].XAdvance, font.Characters[86].XAdvance, font.Characters[65].Kernings[86] });

		// Height 20 at size 20: one unit a pixel; each glyph advances xadvance + left padding.
		font.Material = SceneKit.NewMaterial("Font");
		// Height 20 at size 20 scales the glyphs by 1.
		BitmapText text = SceneKit.AddQuiet<BitmapText>(PartsTests.Obj("Text"), t => { t.Font = font; t.CharHeight = 20; t.horizontalAlignment = 2; t.Text = "VA"; });
		Host.Frame();
		Assert.Equal(33f, text.GetWidth());   // no pair V-A: (12 + 4) + (13 + 4)
		text.Text = "AVA";
		Host.Frame();
		// Each glyph has four vertices, so 0, 4 and 8 are the first corners of A, V and A.
		Vector3[] v = text.GetComponent<MeshFilter>().sharedMesh.vertices;
		// V at 17, kerned by -3; the last A follows it: 14 + 16 + its offset 1.
		Assert.Equal(new[] { 1f, 14f, 31f }, new[] { v[0].x, v[4].x, v[8].x });
		Play.NoExceptions();
	}

	[Fact]
	public void Sprite_ClipYRaisesTheBottomEdge()
	{
		PartsTests.Bare();
		JALRAVEX_Sprite b = SceneKit.Sprite(null, "B", "Level02.png", 0, 0, 0, 2, 1);
		b.HorizontalAlignment = 0;
		b.VerticalAlignment = 0;
		// ClipY cuts a quarter of the height from the bottom: the bottom edge of a quad spanning y
		// 0 to 1 rises to 0.25, the top stays at 1, and x still spans 0 to 2.
		b.ClipY = 0.25f;
		Host.Frame();
		Vector3[] q = PartsTests.Quad(b);   // top left, top right, bottom left, bottom right
		Assert.Equal(new[] { 0f, 1f, 2f, 1f, 0f, 0.25f, 2f, 0.25f }, q.SelectMany(p => new[] { p.x, p.y }).ToArray());
		Play.NoExceptions();
	}

	[Fact]
	public void Medal_TiersPay250_500_750OncePerTier_SoomlaOnAndroid_PlayerDataOnWindows()
	{
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.WindowsPlayer })
		{
			PartsTests.Bare(platform);
			// Tier 1 pays 250.
			Medal.AddMedal("Jumps", 1);
			Medal.AddMedal("Jumps", 1);   // the same tier again pays nothing
			// One of the two balances stays 0 on each platform, so their sum is the reward paid.
			Assert.Equal(250, StoreInventory.GetItemBalance("currency_cash") + PlayerData.GetMoney());
			// Jumping from tier 1 to 3 pays silver and gold, 500 + 750, making 1500; falling back
			// to 2 pays nothing.
			Medal.AddMedal("Jumps", 3);   // silver and gold at once
			Medal.AddMedal("Jumps", 2);
			bool android = platform == RuntimePlatform.Android;
			Assert.Equal(android ? 1500 : 0, StoreInventory.GetItemBalance("currency_cash"));
			Assert.Equal(android ? 0 : 1500, PlayerData.GetMoney());
			Assert.Equal(3, PlayerData.GetMedal("Jumps"));
			// One waiting entry is queued per newly reached tier, in order.
			Assert.Equal(new[] { 1, 2, 3 }, Medal.waiting.Select(w => w.Level));
			Play.NoExceptions();
		}
	}

	[Fact]
	public void AchievementTracker_TierAtThresholdNotBelow_RefreshRebuildsFromSaveData()
	{
		PartsTests.Bare();
		// Each counter sits just under a threshold: 9 jumps under 10, 30 minutes less 0.1 under
		// 1800, and 1999 money found under 2000 yet above bronze.
		AchievementTracker.Jumps = 9;
		AchievementTracker.Time = 60 * 30 - 0.1f;
		AchievementTracker.MoneyFound = 1999;
		AchievementTracker.CheckAchievements();
		Assert.Equal(new[] { 0, 0, 1 }, new[] { PlayerData.GetMedal("Jumps"), PlayerData.GetMedal("Time"), PlayerData.GetMedal("MoneyFound") });
		// At exactly 10, 1800 and 2000 the tier is reached, so a threshold counts once it is met,
		// not only once it is passed.
		AchievementTracker.Jumps = 10;
		AchievementTracker.Time = 60 * 30;
		AchievementTracker.MoneyFound = 2000;   // silver, as its text "2.000$" says
		AchievementTracker.CheckAchievements();
		Assert.Equal(new[] { 1, 1, 2 }, new[] { PlayerData.GetMedal("Jumps"), PlayerData.GetMedal("Time"), PlayerData.GetMedal("MoneyFound") });
		// 24 jumps are still short of the next jump tier.
		AchievementTracker.Jumps = 24;
		AchievementTracker.CheckAchievements();
		Assert.Equal(1, PlayerData.GetMedal("Jumps"));

		PartsTests.Bare();
		// Bus 3 gets all four upgrades to 4; bus 0 gets only its engine to 4.
		PlayerData.BusBought(3);
		for (int i = 0; i < 4; i++)
		{
			PlayerData.AddEngineUpgrade(3); PlayerData.AddSuspensionUpgrade(3); PlayerData.AddResistanceUpgrade(3); PlayerData.AddBrakeUpgrade(3);
			PlayerData.AddEngineUpgrade(0);   // bus 0: engine only, not maxed
		}
		PlayerData.SetMedal("Speed", 2);
		PlayerData.SetMedal("Star", 1);
		PlayerData.SetLevelStars(4, 3);
		PlayerData.SetLevelStars(5, 2);
		PlayerData.AddTrophy(9);
		AchievementTracker.BussesBought = 40;
		// Refresh overwrites the counters from the save data: 2 buses (0 owned from the start,
		// plus 3, so the 40 set above is dropped), 16 + 4 = 20 upgrades, 1 maxed bus, medal tiers
		// 2 + 1 = 3, stars 3 + 2 = 5 and 1 trophy.
		AchievementTracker.Refresh();
		Assert.Equal(new[] { 2, 20, 1, 3, 5, 1 }, new[] { AchievementTracker.BussesBought, AchievementTracker.UpgradesBought, AchievementTracker.UpgradeMaxed,
			AchievementTracker.Achievements, AchievementTracker.Star, AchievementTracker.Trophies });
	}

	[Fact]
	public void Advertisment_NoAdInFirstMinuteOrWithin60sOfLast_ControlAlwaysHandedBack_LateAdShownOnArrival()
	{
		PartsTests.Bare();
		// show clears the text, asks for an ad and reports the displays so far with the text;
		// "AdSHOWN" there means control went back to the caller, whether an ad was displayed or
		// not.
		Func<string> show = () => { Advertisment.GUITEXT = string.Empty; Advertisment.ShowAd(); return AdMob.InterstitialsDisplayed + " " + Advertisment.GUITEXT; };
		Advertisment.LoadAd();   // the ad arrives at once
		// Within the first minute no ad is displayed, though control still returns.
		Assert.Equal("0 AdSHOWN", show());   // first minute after launch
		// After 61 seconds the loaded ad is displayed.
		Host.Run(61);
		Assert.Equal("1 AdSHOWN", show());
		Advertisment.LoadAd();
		// Only 50 seconds have passed since the last ad, inside the 60-second break, so nothing is
		// displayed.
		Host.Run(50);
		Assert.Equal("1 AdSHOWN", show());   // within the break
		Host.Run(11);
		// At 61 seconds since the last one, the second ad is displayed; each LoadAd made one
		// request.
		Assert.Equal("2 AdSHOWN", show());
		Assert.Equal(2, AdMob.InterstitialRequests);
		Host.Run(61);
		// With no ad loaded, the text stays empty and control waits.
		Assert.Equal("2 ", show());   // no ad has arrived: control waits for it
		Host.Run(5);
		((Action)typeof(AdMob).GetField("interstitialReceivedAdEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))();
		Assert.Equal("3 AdSHOWN", AdMob.InterstitialsDisplayed + " " + Advertisment.GUITEXT);
	}

	[Fact]
	public void MedalBanner_JumpsTexts_EnglishAndGerman()
	{
		foreach (var lang in new[] { Tuple.Create(SystemLanguage.English, "Daredevil", "Make 10 jumps"), Tuple.Create(SystemLanguage.German, "Draufgänger", "Mache 10 Sprünge") })
		{
			// Bare with a language picks the banner's texts; the banner is built under a GUI
			// camera and given a frame to start.
			PartsTests.Bare(RuntimePlatform.Android, lang.Item1);
			Medal banner = SceneKit.MedalBanner(SceneKit.GuiCamera(null, "GUICamera"));
			Host.Frame();
			Medal.AddMedal("Jumps", 1);
			// The medal queues its banner; CanShow lets it appear, and two seconds bring in the
			// title, description and 250 reward.
			banner.CanShow = true;
			Host.Run(2);
			Assert.Equal(new[] { lang.Item2, lang.Item3, "250" }, new[] { banner.Title.Text, banner.Description.Text, banner.Money.Text });
			Assert.True(banner.Title.renderer.enabled);
			Play.NoExceptions();
		}
	}
}
