/*
 * Disposes every item in the list, then empties the list.
 */
using System;
using System.Collections.Generic;

public static class DisposableExt
{
	public static void Dispose(this List<IDisposable> disponsables)
	{
		disponsables.ForEach(d => d.Dispose());
		disponsables.Clear();
	}
}
