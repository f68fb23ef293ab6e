/*
 * Converts between strings and UTF-8 bytes. StringToByte returns null when a positive checkLengh
 * is exceeded; for example, "abc" with a limit of 2 gives 3 bytes and so null.
 */
using System.Text;

public class Utility
{
	public static byte[] StringToByte(string str, int checkLengh = -1) 
	{
		byte[] arr = Encoding.UTF8.GetBytes(str);

		// 고정 버퍼를 준수하는지 체크한다.
		if (checkLengh > 0 && arr.Length > checkLengh)
		{
			// 길이 초과
			return null;
		}
		
		return arr;
	}
	
	public static string ByteToString(byte[] str, int checkLengh = -1)
	{	
		char[] chars = Encoding.UTF8.GetChars(str);

		int i=0;
		for (i=0; i<chars.Length; i++)
		{
			// Stops at the first NUL character, so a fixed buffer such as 'A','B',0,0 yields "AB".
			if (chars[i] == 0x00)
			{
				break;
			}
		}
		
		return new string(chars,0,i);
	}

}
