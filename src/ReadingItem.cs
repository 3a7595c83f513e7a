/*
 * One board item: slot index, kind, and whether clicking it is right.
 */
using System;

public class ReadingItem
{
	public int Index;

	public int Type;

	public bool RightClick;
}
