// The host program, in the engine's place: it builds the levels "Menu" and "TD" (no scene files are
// written), loads "Menu", then reads commands from standard input and prints what each last frame drew:
//   move X Y    puts the cursor at screen pixel X,Y (origin at the bottom left) and runs a frame
//   click X Y   moves there and presses and releases the left button in one frame
//   press X Y   moves there and presses the left button, which stays held
//   release X Y moves there and releases the left button
//   wait S      runs S seconds of frames
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
	public static void Main()
	{
		RegisterLevels();
		Engine.Begin("Menu");
		Engine.Frame();
		Print();
		string lv_Line;
		while ((lv_Line = Console.ReadLine()) != null)
		{
			string[] lv_Words = lv_Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (lv_Words.Length > 0 && Play(lv_Words))
			{
				Print();
			}
		}
	}

	public static void RegisterLevels()
	{
		Engine.RegisterLevel("Menu", () => new GameObject("Menu").AddComponent<TDMenu>());
		Engine.RegisterLevel("TD", BuildBattlefield);
	}

	static bool Play(string[] a_Words)
	{
		float[] lf_Numbers = Array.ConvertAll(a_Words[1..], lv_Word => float.Parse(lv_Word, CultureInfo.InvariantCulture));
		switch (a_Words[0])
		{
			case "move": Engine.Move(lf_Numbers[0], lf_Numbers[1]); return true;
			case "click": Engine.Click(lf_Numbers[0], lf_Numbers[1]); return true;
			case "press": Engine.Press(lf_Numbers[0], lf_Numbers[1]); return true;
			case "release": Engine.Release(lf_Numbers[0], lf_Numbers[1]); return true;
			case "wait": Engine.Wait(lf_Numbers[0]); return true;
		}
		Console.WriteLine("unknown command: " + a_Words[0] + " (move X Y, click X Y, press X Y, release X Y, wait S)");
		return false;
	}

	static void Print()
	{
		Console.WriteLine("== time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (string lv_Drawn in Engine.Drawn)
		{
			Console.WriteLine(lv_Drawn);
		}
	}

	/// <summary>A lane along z through x = 0 from the Spawner to the Goal, with a wall on each side.</summary>
	static void BuildBattlefield()
	{
		GameObject lg_Camera = new GameObject("Main Camera");
		lg_Camera.transform.position = new Vector3(0, 30, 0);
		lg_Camera.AddComponent<Camera>();
		lg_Camera.AddComponent<CameraTPS>();

		Transform lt_Spawner = new GameObject("Spawner").transform;
		lt_Spawner.position = new Vector3(0, 1, -25);
		GameObject lg_Goal = Box("Goal", "Goal", new Vector3(0, 1, 25), new Vector3(4, 2, 1));
		lg_Goal.GetComponent<Collider>().isTrigger = true;
		Box("Wall", "Untagged", new Vector3(-3.5f, 1.5f, 0), new Vector3(4, 3, 50));
		Box("Wall", "Untagged", new Vector3(3.5f, 1.5f, 0), new Vector3(4, 3, 50));

		GameObject lg_GameInfo = new GameObject("GameInfo");
		lg_GameInfo.tag = "GameInfo";
		TDGameInfo lt_GameInfo = lg_GameInfo.AddComponent<TDGameInfo>();
		lt_GameInfo.mt_MobPrefab = Mob();
		lt_GameInfo.mt_Spawner = lt_Spawner;
		lt_GameInfo.mt_GoalTransform = lg_Goal.transform;

		TDPlayerController lt_Player = lg_GameInfo.AddComponent<TDPlayerController>();
		lt_Player.mt_TowerSlotTransform = new GameObject("TowerSlot").transform;
		lt_Player.mt_NormalTowerTransform = Tower("NormalTower", ETowerType.Normal, 1, Shot<PercingAmmo>("PercingAmmo"));
		lt_Player.mt_BurningTowerTransform = Tower("BurningTower", ETowerType.Burning, 1, Shot<BurningAmmo>("BurningAmmo"));
		lt_Player.mt_SlowingTowerTransform = Tower("SlowingTower", ETowerType.Slowing, 1, Shot<SlowingAmmo>("SlowingAmmo"));
		lt_Player.mt_SplashTowerTransform = Tower("SplashTower", ETowerType.Splash, 2, Shot<Ammo>("SplashAmmo"));
	}

	static GameObject Box(string a_Name, string a_Tag, Vector3 a_Position, Vector3 a_Size)
	{
		GameObject lg_Box = new GameObject(a_Name);
		lg_Box.tag = a_Tag;
		lg_Box.transform.position = a_Position;
		lg_Box.AddComponent<Collider>().size = a_Size;
		return lg_Box;
	}

	static Transform Mob()
	{
		GameObject lg_Mob = Box("Mob", "Untagged", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		lg_Mob.AddComponent<MobIA>();
		lg_Mob.AddComponent<NavMeshAgent>();
		lg_Mob.AddComponent<Rigidbody>();
		Engine.MakePrefab(lg_Mob);
		return lg_Mob.transform;
	}

	/// <summary>A tower on a wall cell, with its children Socle > Cannon > ShootingSlot.</summary>
	static Transform Tower(string a_Name, ETowerType a_Type, float a_ReloadTime, Transform a_Shot)
	{
		GameObject lg_Tower = Box(a_Name, "Tower", new Vector3(0, 3.5f, 0), Vector3.one);
		TowerIA lt_Tower = lg_Tower.AddComponent<TowerIA>();
		lt_Tower.m_TowerType = a_Type;
		lt_Tower.mf_ReloadingSpeed = a_ReloadTime;
		lt_Tower.mt_Ammo = a_Shot;
		Transform lt_Parent = lg_Tower.transform;
		foreach (string lv_Child in new[] { "Socle", "Cannon", "ShootingSlot" })
		{
			Transform lt_Child = new GameObject(lv_Child).transform;
			lt_Child.position = lt_Parent.position + new Vector3(0, 0.5f, 0);
			lt_Child.parent = lt_Parent;
			lt_Parent = lt_Child;
		}
		Engine.MakePrefab(lg_Tower);
		return lg_Tower.transform;
	}

	static Transform Shot<T>(string a_Name) where T : Ammo, new()
	{
		GameObject lg_Shot = Box(a_Name, "Ammo", Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
		lg_Shot.AddComponent<Rigidbody>();
		lg_Shot.AddComponent<T>();
		Engine.MakePrefab(lg_Shot);
		return lg_Shot.transform;
	}
}
