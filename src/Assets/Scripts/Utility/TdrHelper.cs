/*
 * Decodes a byte buffer as UTF-8 and trims NUL characters from both ends, so zero bytes padding a
 * fixed-size buffer do not end up in the text.
 */
using System;

public class TdrHelper
{
	public static string ConvertTDRString(byte[] bytes){
		String ret = System.Text.Encoding.UTF8.GetString(bytes);
		return ret.Trim('\0');
	}
}
