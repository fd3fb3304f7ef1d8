using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the host's levels as a player does: the camera stays above the origin, so the wall cell
/// (x, z) is under screen pixel (400 + 10x, 300 + 10z). Wave 1's mobs spawn 5 s after Play.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Every test starts one frame after Play is clicked, so the wave timers count from here.
	/// </summary>
	public GameTests()
	{
		Host.RegisterLevels();
		Engine.Begin("Menu");
		Engine.Click(400, 300);
		Engine.Frame();
	}

	[Fact]
	public void MenuPlayLoadsTheBattlefield()
	{
		Engine.Begin("Menu");
		// This click misses the Play button, so the menu is drawn but stays loaded.
		Engine.Click(10, 10);
		Assert.Contains("button \"Play\" (350, 275, 100, 50)", Engine.Drawn);
		Assert.Null(GameObject.Find("GameInfo"));
		// (400, 300) lies inside the Play rect: x 350 to 450, y 275 to 325.
		Engine.Click(400, 300);
		Assert.NotNull(GameObject.Find("GameInfo"));
	}

	[Fact]
	public void WavesCountDownThenSpawnTheirMobsUntilNoneIsLeft()
	{
		Engine.Wait(1.5f);
		Assert.Contains("label \"Wave 1...\"", Engine.Drawn);
		Assert.Contains("label \"3...\"", Engine.Drawn);
		MobIA lm_Mob = FirstMob();
		float lf_Spawn = Time.time;
		Assert.Equal(new Vector3(0, 1, -25), lm_Mob.transform.position);
		Assert.Equal(new[] { 60f, 60f, 2f }, new[] { lm_Mob.GetHealth(), lm_Mob.GetMaxHealth(), lm_Mob.GetComponent<NavMeshAgent>().speed });
		Assert.True(Until(() => All<MobIA>().Count == 2));
		Assert.InRange(Time.time - lf_Spawn, 1.95f, 2.05f);
		// Mobs come 2 s apart, so 9 s more brings the wave to its five mobs.
		Engine.Wait(9);
		Assert.Equal(5, All<MobIA>().Count);
		Assert.True(Until(() => All<MobIA>().Count == 0));
		Engine.Wait(1);
		Assert.Contains("label \"Wave 2...\"", Engine.Drawn);
		Assert.True(Until(() => All<MobIA>().Count == 1));
		Assert.Equal(new[] { 70f, 4f }, new[] { All<MobIA>()[0].GetHealth(), All<MobIA>()[0].GetComponent<NavMeshAgent>().speed });
	}

	[Fact]
	public void HudShowsLifeGoldAndWave()
	{
		Engine.Frame();
		Assert.Equal(new[] { "10", "500", "1" }, new[] { Hud("Life"), Hud("Gold"), Hud("Current wave") });
		Engine.Wait(14);
		Assert.Equal("2", Hud("Current wave"));
	}

	[Fact]
	public void MobsWalkToTheGoalWhichCostsALife()
	{
		MobIA lm_Mob = FirstMob();
		float lf_Start = lm_Mob.transform.position.z;
		Engine.Wait(1);
		Assert.InRange(lm_Mob.transform.position.z - lf_Start, 1.9f, 2.1f);
		Assert.True(Until(() => lm_Mob == null));
		// One life is lost, and gold still ends at 550.
		Assert.Equal(new[] { "9", "550" }, new[] { Hud("Life"), Hud("Gold") });
		// Once destroyed, lm_Mob equals null through Object's ==, yet the reference still reaches
		// its transform.
		Assert.DoesNotContain(lm_Mob.transform, GameObject.Find("GameInfo").GetComponent<TDGameInfo>().GetAllMob());
	}

	[Fact]
	public void HealthBarShowsTheHealthOfEachMobOnTheScreen()
	{
		Place(2, -16);
		MobIA lm_Mob = FirstMob();
		Assert.True(Until(() => lm_Mob.GetHealth() == 50));
		Engine.Frame();
		Vector3 lv_Screen = Camera.main.WorldToScreenPoint(lm_Mob.transform.position);
		// The bar sits 50 px left of and 20 px above the mob, with y flipped from screen to GUI
		// space; its width is 100 * 50/60, about 83.3.
		Rect lr_Bar = new Rect(lv_Screen.x - 50, Screen.height - lv_Screen.y - 20, 100 * (50f / 60f), 10);
		Assert.Contains("texture \"HealthTexture\" " + lr_Bar, Engine.Drawn);
		Assert.Contains(Engine.Drawn, lv_Line => lv_Line.StartsWith("label \"50\""));
		// At the bottom edge the camera scrolls away, so the mob goes off screen and no bar is
		// drawn.
		Engine.Move(400, 590);
		Engine.Wait(1);
		Assert.DoesNotContain(Engine.Drawn, lv_Line => lv_Line.StartsWith("texture"));
	}

	[Fact]
	public void GameOverFreezesTimeAndTryAgainStartsARunningGame()
	{
		Assert.True(Until(() => Hud("Life") == "0", 90));
		Engine.Frame();
		float lf_Frozen = Time.time;
		Engine.Wait(1);
		Assert.Equal(lf_Frozen, Time.time);
		Assert.Contains("label \"Game Over\"", Engine.Drawn);
		Engine.Click(400, 300);
		Engine.Wait(8);
		Assert.Equal(new[] { "10", "500" }, new[] { Hud("Life"), Hud("Gold") });
		Assert.NotEmpty(All<MobIA>());
	}

	[Fact]
	public void CameraScrollsAlongZWithinItsBounds()
	{
		Transform lt_Camera = Camera.main.transform;
		Engine.Move(400, 590);
		Assert.Equal(1, lt_Camera.position.z);
		Engine.Wait(1);
		// Scrolling toward +z stops at 22, and toward -z at -22.
		Assert.Equal(22, lt_Camera.position.z);
		Engine.Move(400, 300);
		Assert.Equal(22, lt_Camera.position.z);
		Engine.Move(400, 10);
		Engine.Wait(1);
		Assert.Equal(new Vector3(0, 30, -22), lt_Camera.position);
	}

	[Fact]
	public void TowersArePlacedOnFreeEvenWallCellsForTheirCost()
	{
		// Pixel (440, 260) is cell (4, -4): 400 + 10 * 4, 300 + 10 * -4.
		Engine.Move(440, 260);
		Assert.Contains(Engine.Drawn, lv_Line => lv_Line.StartsWith("label \"Create tower\""));
		Assert.Contains(Engine.Drawn, lv_Line => lv_Line.StartsWith("label \"Cost 100\""));
		Assert.Equal(new Vector3(4, 2.6f, -4), GameObject.Find("TowerSlot").transform.position);
		Place(4, -4);
		Assert.Equal(new Vector3(4, 3.5f, -4), Assert.Single(All<TowerIA>()).transform.position);
		Assert.Equal("400", Hud("Gold"));

		Engine.Move(370, 350);
		Assert.DoesNotContain(Engine.Drawn, lv_Line => lv_Line.StartsWith("label \"Create tower\""));
		// The odd cell and the taken cell are refused, and only (-4, 4) is built: 400 - 100 leaves
		// 300.
		Place(-3, 5);
		Place(4, -4);
		Place(-4, 4);
		Assert.Equal(new[] { "2", "300" }, new[] { All<TowerIA>().Count.ToString(), Hud("Gold") });

		// 300 gold buys three of these four towers, so the last is refused and gold ends at 0.
		Place(2, 0);
		Place(4, 0);
		Place(2, 2);
		Place(4, 2);
		Assert.Equal(new[] { "5", "0" }, new[] { All<TowerIA>().Count.ToString(), Hud("Gold") });
	}

	[Fact]
	public void TowerMenuUpgradesAndSells()
	{
		Place(4, -4);
		Engine.Click(440, 260);
		Engine.Wait(0.2f);
		Assert.Equal(new[] { "Burning tower \\n(100)", "Slowing Tower \\n(100)", "Level up \\n(100)", "Sell \\n(+25)" }, Buttons());
		// A held press that is then released upgrades once: level 2, and 400 - 100 leaves 300.
		Engine.Press(360, 300);
		Engine.Wait(0.3f);
		Engine.Release(360, 300);
		Engine.Wait(0.2f);
		TowerIA lt_Tower = Assert.Single(All<TowerIA>());
		Assert.Equal(new[] { 2, 300f }, new[] { lt_Tower.GetLevel(), float.Parse(Hud("Gold")) });

		Engine.Click(440, 260);
		Engine.Click(360, 220);
		Engine.Wait(0.2f);
		lt_Tower = Assert.Single(All<TowerIA>());
		Assert.Equal(ETowerType.Burning, lt_Tower.GetTowerType());
		Assert.Equal(new[] { 3, 100f }, new[] { lt_Tower.GetLevel(), float.Parse(Hud("Gold")) });

		Engine.Click(440, 260);
		Engine.Frame();
		// With 100 gold the 300 upgrade is disabled, and clicking it below changes nothing.
		Assert.Equal(new[] { "Level up \\n(300) disabled", "Sell \\n(75)" }, Buttons());
		Engine.Click(440, 310);
		Engine.Wait(0.2f);
		Assert.Equal(3, lt_Tower.GetLevel());
		Assert.NotEmpty(Buttons());
		Engine.Click(50, 300);
		Engine.Wait(0.2f);
		Assert.Empty(Buttons());

		Engine.Click(440, 260);
		// Selling pays 75, so 100 becomes 175.
		Engine.Click(440, 200);
		Engine.Frame();
		Assert.Empty(All<TowerIA>());
		Assert.Equal("175", Hud("Gold"));
	}

	[Fact]
	public void TowersShootMobsInRangeOncePerReloadTime()
	{
		Place(2, -4);
		MobIA lm_Mob = FirstMob();
		Transform lt_Tower = All<TowerIA>()[0].transform;
		Assert.True(Until(() => All<PercingAmmo>().Count > 0));
		// The first shot comes when the mob is about 10 away, the tower's range.
		Assert.InRange(Vector3.Distance(lm_Mob.transform.position, lt_Tower.position), 9.8f, 10);
		Transform lt_Slot = lt_Tower.FindChild("Socle").FindChild("Cannon").FindChild("ShootingSlot");
		Assert.InRange(Vector3.Distance(All<PercingAmmo>()[0].transform.position, lt_Slot.position), 0, 0.5f);
		Assert.True(Until(() => lm_Mob.GetHealth() < 60));
		Assert.Equal(50, lm_Mob.GetHealth());
		float lf_FirstHit = Time.time;
		Assert.True(Until(() => lm_Mob.GetHealth() < 50));
		Assert.InRange(Time.time - lf_FirstHit, 0.8f, 1.2f);
		Assert.True(Until(() => lm_Mob == null));
		// The kill pays 50: 500 - 100 + 50 = 450, with no life lost.
		Assert.Equal(new[] { "10", "450" }, new[] { Hud("Life"), Hud("Gold") });
	}

	[Fact]
	public void TowersTargetTheNearestMob()
	{
		Engine.Wait(10);
		List<MobIA> lv_Mobs = All<MobIA>();
		// At 10 s three mobs are out at speed 2, near z -15, -19 and -23, so the second is nearest
		// the tower at z -18.
		Place(2, -18);
		Assert.True(Until(() => lv_Mobs.Any(lm_Mob => lm_Mob.GetHealth() < 60)));
		Assert.Equal(new[] { 60f, 50f, 60f }, lv_Mobs.Select(lm_Mob => lm_Mob.GetHealth()));
	}

	[Fact]
	public void BurningTowerBurnsOnceAndSkipsBurningMobs()
	{
		Place(2, -22);
		Engine.Click(420, 80);
		Engine.Click(340, 40);
		MobIA lm_Mob = FirstMob();
		Assert.True(Until(() => lm_Mob.CheckStatut("Burning")));
		Assert.Equal(60, lm_Mob.GetHealth());
		float lf_Start = Time.time;
		// The second mob gets burned while this one still burns, so a burning mob is skipped.
		lm_Mob.SetBurning(60);
		Assert.True(Until(() => All<MobIA>().Count == 2 && All<MobIA>()[1].CheckStatut("Burning")));
		Assert.True(lm_Mob.CheckStatut("Burning"));
		Assert.True(Until(() => !lm_Mob.CheckStatut("Burning")));
		Assert.InRange(Time.time - lf_Start, 4.9f, 5.1f);
		Assert.Equal(10, lm_Mob.GetHealth());
	}

	[Fact]
	public void SlowingTowerHalvesSpeedForAWhileAndSkipsSlowedMobs()
	{
		Place(2, -22);
		Engine.Click(420, 80);
		Engine.Click(500, 40);
		MobIA lm_Mob = FirstMob();
		NavMeshAgent la_Agent = lm_Mob.GetComponent<NavMeshAgent>();
		Assert.True(Until(() => lm_Mob.CheckStatut("Slowing")));
		Assert.Equal(new[] { 56f, 1f }, new[] { lm_Mob.GetHealth(), la_Agent.speed });
		float lf_Start = Time.time;
		Assert.True(Until(() => All<MobIA>().Count == 2 && All<MobIA>()[1].CheckStatut("Slowing")));
		Assert.True(lm_Mob.CheckStatut("Slowing"));
		Assert.True(Until(() => !lm_Mob.CheckStatut("Slowing")));
		Assert.InRange(Time.time - lf_Start, 4.9f, 5.1f);
		Assert.Equal(new[] { 56f, 2f }, new[] { lm_Mob.GetHealth(), la_Agent.speed });
	}

	[Fact]
	public void SplashTowerFiresPitchedAtMobsBetweenFiveAndFifteen()
	{
		Transform lt_Prefab = GameObject.Find("GameInfo").GetComponent<TDPlayerController>().mt_SplashTowerTransform;
		Transform lt_Tower = (Transform)UnityEngine.Object.Instantiate(lt_Prefab, new Vector3(2, 3.5f, -14), Quaternion.identity);
		HashSet<Ammo> lv_Shots = new HashSet<Ammo>();
		List<float> lv_Distances = new List<float>();
		List<float> lv_Nearest = new List<float>();
		Until(() =>
		{
			foreach (Ammo la_Shot in All<Ammo>().Where(lv_Shots.Add))
			{
				// A shot's speed is ten times the distance it was aimed at, so dividing by 10
				// gives that distance.
				lv_Distances.Add(la_Shot.rigidbody.velocity.magnitude / 10);
				lv_Nearest.Add(All<MobIA>().Min(lm_Mob => Vector3.Distance(lm_Mob.transform.position, lt_Tower.position)));
				Assert.Equal(-60, lt_Tower.FindChild("Socle").eulerAngles.x);
			}
			return false;
		}, 25);
		Assert.True(lv_Distances.Count >= 3);
		Assert.All(lv_Distances, lf_Distance => Assert.InRange(lf_Distance, 5, 15));
		Assert.True(lv_Distances[0] > 10);
		// A mob nearer than 5 during firing shows that the shots passed over it to one between 5
		// and 15.
		Assert.Contains(lv_Nearest, lf_Distance => lf_Distance < 5);
	}

	[Fact]
	public void GizmosShowTowerRangesAndTheFreeCellUnderTheCursor()
	{
		Place(4, -4);
		UnityEngine.Object.Instantiate(GameObject.Find("GameInfo").GetComponent<TDPlayerController>().mt_SplashTowerTransform, new Vector3(2, 3.5f, 0), Quaternion.identity);
		// Pixel (420, 320) is the free cell (2, 2), so a cube is drawn there.
		Engine.Move(420, 320);
		Assert.Contains("wire sphere (4, 3.5, -4) 10 RGBA(1, 1, 1, 1)", Engine.Drawn);
		Assert.Contains("wire sphere (2, 3.5, 0) 5 RGBA(1, 0, 0, 1)", Engine.Drawn);
		Assert.Contains("wire sphere (2, 3.5, 0) 15 RGBA(0, 1, 0, 1)", Engine.Drawn);
		Assert.Contains("cube (2, 3.5, 2) (1, 1, 1)", Engine.Drawn);
		Engine.Move(440, 260);
		Assert.DoesNotContain(Engine.Drawn, lv_Line => lv_Line.StartsWith("cube"));
	}

	/// <summary>Clicks the wall cell (x, z), then clicks aside to close a tower menu that opened.</summary>
	static void Place(float a_X, float a_Z)
	{
		Engine.Click(400 + 10 * a_X, 300 + 10 * a_Z);
		Engine.Wait(0.2f);
		// (50, 300) is off the towers and closes a menu that is open.
		Engine.Click(50, 300);
		Engine.Wait(0.2f);
	}

	static bool Until(Func<bool> a_Done, float a_Seconds = 60)
	{
		// Runs at most a_Seconds worth of frames and stops early once done; false means the time
		// ran out.
		for (int i = 0; i < a_Seconds / Engine.FrameTime && !a_Done(); i++)
		{
			Engine.Frame();
		}
		return a_Done();
	}

	static MobIA FirstMob()
	{
		Assert.True(Until(() => All<MobIA>().Count > 0));
		return All<MobIA>()[0];
	}

	static List<T> All<T>() where T : Component
	{
		// != null also drops components of destroyed objects, through Object's operator ==.
		return Engine.Objects.Select(lg_Object => lg_Object.GetComponent<T>()).Where(lc_Component => lc_Component != null).ToList();
	}

	static string Hud(string a_Name)
	{
		string lv_Label = "label \"     " + a_Name + " : ";
		return Engine.Drawn.First(lv_Line => lv_Line.StartsWith(lv_Label)).Substring(lv_Label.Length).TrimEnd('"');
	}

	static string[] Buttons()
	{
		// The text starts after 'button "', which is 8 characters, and runs to the next quote.
		return Engine.Drawn.Where(lv_Line => lv_Line.StartsWith("button")).Select(lv_Line => lv_Line.Substring(8, lv_Line.IndexOf('"', 8) - 8) + (lv_Line.EndsWith("disabled") ? " disabled" : "")).ToArray();
	}
}
