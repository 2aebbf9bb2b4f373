/*
 * Returns a copy sorted ordinally, ignoring case; the input stays unchanged.
 */
using System;

public class SortArray {

	public string[] SortInputArray( string[] input )
	{
		string[] sorted = (string[])input.Clone();
		Array.Sort(sorted, StringComparer.OrdinalIgnoreCase);
		return sorted;
	}
}
