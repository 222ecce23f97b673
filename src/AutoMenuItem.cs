/*
 * Keeps a menu part's RectTransform, child parts and a size; ReduceSize shrinks each axis by one
 * per call but never below 1, and ResetSize restores the constructor's values.
 */
using System.Collections.Generic;

using UnityEngine;

public class AutoMenuItem : IAutoMenuPart
{
	public RectTransform RectTr
	{
		get;
		set;
	}
	
	public List<IAutoMenuPart> Children
	{
		get;
		private set;
	} = new List<IAutoMenuPart>();

	int expectedWidth, expectedHeight;


	public AutoMenuItem(RectTransform pRT, int pExpectedWidth, int pExpectedHeight)
	{
		RectTr = pRT;
		realWidth = expectedWidth = pExpectedWidth;
		realHeight = expectedHeight = pExpectedHeight;
	}

	/// <summary>
	/// Stores the given list itself, so the caller's later edits show in Children.
	/// </summary>
	public void SetChildren(List<IAutoMenuPart> items)
	{
		Children = items;
	}

	public int realWidth
	{
		get;
		private set;
	}

	public int realHeight
	{
		get;
		private set;
	}

	public void ResetSize()
	{
		realHeight = expectedHeight;
		realWidth = expectedWidth;
	}

	public void ReduceSize()
	{
		if (realHeight > 1)
		{
			realHeight -= 1;
		}

		if (realWidth > 1)
		{
			realWidth -= 1;
		}
	}
}
