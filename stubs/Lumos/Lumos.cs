// Stand-in for the Lumos analytics plugin: the component keeps its secret key; each event is recorded in Lumos.events and printed.
using System.Collections.Generic;
using UnityEngine;

public class Lumos : MonoBehaviour
{
	public string secretKey;

	public static readonly List<string> events = new List<string>();

	public static void RecordEvent(string name, Dictionary<string, string> details, bool timed)
	{
		Record((timed ? "timed event: " : "event: ") + name + (details == null ? "" : " " + MiniJSON.Json.Serialize(details)));
	}

	public static void EndTimedEvent(string name)
	{
		Record("end of timed event: " + name);
	}

	static void Record(string line)
	{
		events.Add(line);
		Debug.Log("Lumos " + line);
	}
}
