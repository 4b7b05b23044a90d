using System.Security.Cryptography;
using System.Text;

public class EncodingUtils
{
	// MD5 of the UTF-8 text, as 32 lower-case hex digits.
	public static string Md5Sum(string strToEncrypt)
	{
		return System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt))).ToLowerInvariant();
	}
}
