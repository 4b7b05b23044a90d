// What a player does, as the host feeds it to the engine stand-in: press buttons, hold a launcher,
// type, press keys, and the collisions that Unity's physics would report.
using System;
using UnityEngine;

public static class Play
{
	public const float Frame = 1f / 30f;

	public static GameObject Need(string name)
	{
		GameObject go = Scenes.Find(name);
		if (go == null) throw new ArgumentException("no object named " + name);
		return go;
	}

	// An MJUIButton: mouse down and up at its point on the interface camera (MJInput picks it
	// up); anything else is an NGUI object that gets a click.
	public static void Press(string name)
	{
		GameObject go = Need(name);
		if (go.GetComponent<MJUIButton>() == null)
		{
			UICamera.Click(go);
			return;
		}
		Camera cam = Need("InterfaceCamera").GetComponent<Camera>();
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		if (!go.active || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height)
			throw new ArgumentException(name + " is not on screen");
		Input.mousePosition = p;
		Input.SetMouseButton(0, true);
		EngineHost.Step(Frame);
		Input.SetMouseButton(0, false);
		EngineHost.Step(Frame);
	}

	// A finger down on the player's part of the screen (split as the launchers read it).
	public static void Hold(int player)
	{
		float x = 0.25f, y = 0.25f;
		if (Global.gameType == GameController.GameType.RAPIDO_MULTI_OFF)
		{
			float[][] spots = Global.numberOfPlayers == 2 ? new[] { new[] { .25f, .25f }, new[] { .75f, .25f } }
				: Global.numberOfPlayers == 3 ? new[] { new[] { .25f, .25f }, new[] { .5f, .75f }, new[] { .75f, .25f } }
				: new[] { new[] { .75f, .75f }, new[] { .25f, .75f }, new[] { .25f, .25f }, new[] { .75f, .25f } };
			x = spots[player][0];
			y = spots[player][1];
		}
		Input.mousePosition = new Vector3(Screen.width * x, Screen.height * y, 0);
		Input.SetMouseButton(0, true);
	}

	public static void Release()
	{
		Input.SetMouseButton(0, false);
	}

	public static void Type(string field, string text)
	{
		UIInput input = Need(field).GetComponent<UIInput>();
		if (input == null) throw new ArgumentException(field + " is not a text field");
		input.text = text;
	}

	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		EngineHost.Step(Frame);
		Input.SetKey(key, false);
		EngineHost.Step(Frame);
	}

	// "monkey<p>" is the last monkey that player <p> launched.
	public static Collider ColliderOf(string name)
	{
		if (name.StartsWith("monkey") && name.Length > 6 && char.IsDigit(name[6]))
		{
			Launcher launcher = GameController.instance.arrLauncher[int.Parse(name.Substring(6))];
			for (int i = launcher.arrMonkeys.Count - 1; i >= 0; i--)
				if (launcher.arrMonkeys[i].GetActualState() != Monkey.State.IDLE) return launcher.arrMonkeys[i].collider;
			throw new ArgumentException("player " + name.Substring(6) + " has launched no monkey");
		}
		Collider c = Need(name).GetComponent<Collider>();
		if (c == null) throw new ArgumentException(name + " has no collider");
		return c;
	}

	public static void Hit(string a, string b)
	{
		EngineHost.ReportCollision(ColliderOf(a), ColliderOf(b));
	}
}
