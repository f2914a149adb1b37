// Replacement for the Photon client library: the listener interface, codes and the response/event/Hashtable types the game reads.
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
	public enum DebugLevel { ERROR, ALL }

	/// <summary>
	/// Only four members, numbered from 0; Photon's StatusCode has many more, with other numeric
	/// values.
	/// </summary>
	public enum StatusCode { Connect, Disconnect, ExceptionOnConnect, Exception }

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class Hashtable : System.Collections.Hashtable
	{
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode]
		{
			get { object v; Parameters.TryGetValue(parameterCode, out v); return v; }
		}

		public override string ToString()
		{
			return "OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + ".";
		}

		public string ToStringFull()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<byte, object> p in Parameters) sb.Append(sb.Length > 0 ? ", " : "").Append(p.Key).Append('=').Append(p.Value);
			return "OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + " (" + DebugMessage + "). Parameters: {" + sb + "}";
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}
}

namespace Photon
{
	// Only `using Photon;` refers to this namespace.
	internal static class NamespaceMarker
	{
	}
}
