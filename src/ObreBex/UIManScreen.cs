/*
 * A UI base that reports itself as a screen, with inspector-hidden fields for whether to use a
 * background and which type.
 */
using System;
using UnityEngine;
using ObreBex.MVVM;

namespace ObreBex
{
	[DisallowMultipleComponent]
	public class UIManScreen : UIManBase
	{
		[HideInInspector]
		public bool useBackground;
		
		[HideInInspector]
		public string backgroundType = String.Empty;
		
		public override UIBaseType GetUIBaseType()
		{
			return UIBaseType.SCREEN;
		}
	}
}
