/*
 * A UIMan module whose only member is a private UITutorial reference.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using ObreBex;
using UnityEngine.UI;

public class UITutorialModule : UIManModule<UITutorialModule>
{
	#region views
	private UITutorial controller;
	#endregion
	#region variables
	#endregion
}
