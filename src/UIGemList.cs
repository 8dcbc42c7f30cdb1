/*
 * A dialog with no behaviour of its own: each show and hide hook only calls the base UIManDialog
 * implementation.
 */
using UnityEngine;
using InControl;
using DG.Tweening;

public class UIGemList : ObreBex.UIManDialog {
	public override void OnShow (params object[] args)
	{
        base.OnShow(args);
    }

    public override void OnShowComplete ()
    {
        base.OnShowComplete();
      
    }

    public override void OnHide ()
    {
        base.OnHide();		
	}
			
	public override void OnHideComplete ()
	{
		base.OnHideComplete();      
	}	
}
