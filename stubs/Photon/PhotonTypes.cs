// Stand-in for Photon's event data (ExitGames.Client.Photon) and LoadBalancing's parameter and event codes.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		// A missing key gives null.
		public object this[byte key]
		{
			get { object value; Parameters.TryGetValue(key, out value); return value; }
			set { Parameters[key] = value; }
		}
	}
}

namespace ExitGames.Client.Photon.LoadBalancing
{
	public static class ParameterCode
	{
		public const byte CustomEventContent = 245;
		public const byte ActorNr = 254;
	}

	public static class EventCode
	{
		public const byte Leave = 254;
	}
}
