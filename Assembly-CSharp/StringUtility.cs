/*
 * Adds line breaks around braces and after commas to make JSON text easier to read.
 */
using System;
using UnityEngine;

public class StringUtility
{
	public static string formatJSON(string src)
	{
		src = src.Replace("{", "\n{\n");
		src = src.Replace(",", ",\n");
		src = src.Replace("}", "\n}\n");
		return src;
	}
}
