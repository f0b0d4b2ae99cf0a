/*
 * Converts Unity vectors and int, bool and string arrays to delimited text and parses it back.
 * Vector components and flat array items are comma-separated, while vector arrays put '#' between
 * vectors, so their parsers split on '#' first and pass each piece to the single-vector parser.
 * Every parser casts its object argument to string and returns a zero vector or null for null or
 * empty input.
 */
using UnityEngine;


public static class TPData
{
	/// <summary>
	/// Joins the two components read through the Vector2 indexer with commas, so (1, 2.5) becomes
	/// "1,2.5".
	/// </summary>
	public static string Vec2ToString(Vector2 v)
	{		
		string sv = System.String.Empty;
		for (int i = 0; i < 2; i++) {
			if (i > 0)
				sv += ",";
			sv += v [i];
		}
		return sv;
	}

	public static string Vec3ToString(Vector3 v)
	{		
		string sv = System.String.Empty;
		for (int i = 0; i < 3; i++) {
			if (i > 0)
				sv += ",";
			sv += v [i];
		}
		return sv;
	}

	/// <summary>
	/// Parses at most two comma-separated numbers; extra fields are ignored and missing ones stay
	/// zero, so "3" gives (3, 0) and "1,2,3" gives (1, 2). float.Parse throws on a field that is
	/// not a number.
	/// </summary>
	public static Vector2 StringToVec2(object ostr)
	{		
		Vector2 outv = Vector2.zero;
		string str = (string)ostr;
		
		if (str == null || str.Length == 0)
			return outv;
		
		string[] strs = str.Split (',');
		if (strs != null && strs.Length > 0) {
			int cnt = strs.Length; 
			if (cnt > 2)
				cnt = 2;
			for (int i = 0; i < cnt; i++) {
				outv [i] = float.Parse (strs [i]);
			}	
		}
		return outv;
	}

	/// <summary>
	/// Same rules as StringToVec2 with three components: "4,5" gives (4, 5, 0).
	/// </summary>
	public static Vector3 StringToVec3(object ostr)
	{		
		Vector3 outv = Vector3.zero;
		string str = (string)ostr;
		
		if (str == null || str.Length == 0)
			return outv;
		
		string[] strs = str.Split (',');
		if (strs != null && strs.Length > 0) {
			int cnt = strs.Length; 
			if (cnt > 3)
				cnt = 3;
			for (int i = 0; i < cnt; i++) {
				outv [i] = float.Parse (strs [i]);
			}	
		}
		return outv;
	}

	/// <summary>
	/// Puts '#' between vectors so the commas inside each vector stay unambiguous, e.g.
	/// [(1,2),(3,4)] becomes "1,2#3,4".
	/// </summary>
	public static string Vec2ArrayToString(Vector2[] ary)
	{
		string strs = System.String.Empty;
		if (ary == null || ary.Length == 0)
			return strs;
		
		for (int i = 0; i < ary.Length; i++) {
			if (i > 0)
				strs += "#";
			strs += Vec2ToString (ary [i]);	
		}		
		return strs;	
	}

	/// <summary>
	/// Each '#' piece becomes one element, so an empty piece such as the trailing one in "1,2#"
	/// yields a zero vector rather than being skipped.
	/// </summary>
	public static Vector2[] StringToVec2Array(object ostr)
	{		
		Vector2[] outary = null;
		string str = (string)ostr;
		
		if (str == null || str.Length == 0)
			return outary;
		
		string[] strs = str.Split ('#');
		if (strs != null && strs.Length > 0) {
			outary = new Vector2[strs.Length];
			for (int i = 0; i < strs.Length; i++) {
				outary [i] = StringToVec2 (strs [i]);
			}
		}
		
		return outary;
	}

	public static string Vec3ArrayToString(Vector3[] ary)
	{
		string strs = System.String.Empty;
		if (ary == null || ary.Length == 0)
			return strs;
		
		for (int i = 0; i < ary.Length; i++) {
			if (i > 0)
				strs += "#";
			strs += Vec3ToString (ary [i]);	
		}		
		return strs;	
	}

	public static Vector3[] StringToVec3Array(object ostr)
	{		
		Vector3[] outary = null;
		string str = (string)ostr;
		
		if (str == null || str.Length == 0)
			return outary;
		
		string[] strs = str.Split ('#');
		if (strs != null && strs.Length > 0) {
			outary = new Vector3[strs.Length];
			for (int i = 0; i < strs.Length; i++) {
				outary [i] = StringToVec3 (strs [i]);
			}
		}
		
		return outary;
	}

	public static string IntArrayToString(int[] ary)
	{
		string strs = System.String.Empty;
		if (ary == null || ary.Length == 0)
			return strs;
		
		for (int i = 0; i < ary.Length; i++) {
			if (i > 0)
				strs += ",";
			strs += ary [i].ToString ();	
		}		
		return strs;	
	}

	/// <summary>
	/// int.Parse throws on any empty or non-integer field, such as the middle one in "1,,2".
	/// </summary>
	public static int[] StringToIntArray(object ostr)
	{		
		int[] outary = null;
		string str = (string)ostr;
		
		if (str == null || str.Length == 0)
			return outary;
		
		string[] strs = str.Split (',');
		if (strs != null && strs.Length > 0) {
			outary = new int[strs.Length];
			for (int i = 0; i < strs.Length; i++) {
				outary [i] = int.Parse (strs [i]);
			}
		}
		
		return outary;
	}

	public static string BoolArrayToString(bool[] ary)
	{
		string strs = System.String.Empty;
		if (ary == null || ary.Length == 0)
			return strs;
		
		for (int i = 0; i < ary.Length; i++) {
			if (i > 0)
				strs += ",";
			strs += ary [i] == true ? "1" : "0";	
		}		
		return strs;	
	}

	/// <summary>
	/// Any nonzero integer reads as true, so "2,0" gives [true, false].
	/// </summary>
	public static bool[] StringToBoolArray(object ostr)
	{		
		bool[] outary = null;
		string str = (string)ostr;
		
		if (str == null || str.Length == 0)
			return outary;
		
		string[] strs = str.Split (',');
		if (strs != null && strs.Length > 0) {
			outary = new bool[strs.Length];
			for (int i = 0; i < strs.Length; i++) {
				outary [i] = int.Parse (strs [i]) == 0 ? false : true;
			}
		}
		
		return outary;
	}

	/// <summary>
	/// Items are joined with unescaped commas, so an item that itself contains a comma reads back
	/// as two items.
	/// </summary>
	public static string StringArrayToString(string[] ary)
	{
		string strs = System.String.Empty;
		if (ary == null || ary.Length == 0)
			return strs;

		for (int i = 0; i < ary.Length; i++) {
			if (i > 0)
				strs += ",";
			strs += ary [i];	
		}	
		return strs;	
	}

	/// <summary>
	/// Returns null for null or empty input, so an empty array written by StringArrayToString reads
	/// back as null.
	/// </summary>
	public static string[] StringToStringArray(object ostr)
	{		
		string[] outary = null;
		string str = (string)ostr;
		
		if (str == null || str.Length == 0)
			return outary;
		
		outary = str.Split (',');
		return outary;
	}        
}
