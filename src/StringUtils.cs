using System.Text;

/// <summary>
/// Converts the messages sent through NetworkTransport to and from UTF-8 bytes.
/// </summary>
public static class StringUtils
{
	public static byte[] GetBytes(string s)
	{
		return Encoding.UTF8.GetBytes(s);
	}

	public static string GetString(byte[] bytes, int size)
	{
		return Encoding.UTF8.GetString(bytes, 0, size);
	}
}
