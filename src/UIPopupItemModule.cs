/*
 * Popup row module that, whenever a model is assigned, shows the row only if the model's Amount
 * text is non-empty.
 */
using UnityEngine;

public class UIPopupItemModule : ObreBex.UIManModule<PopUpItemModel>
{
    public override PopUpItemModel DataInstance
    {
        get
        {
            return base.DataInstance;
        }

        set
        {
            base.DataInstance = value;
            if (DataInstance != null)
            {
                // Checked only on assignment; later changes to Amount do not toggle the row.
                if (DataInstance.Amount.Length == 0)
                {
                    this.gameObject.SetActive(false);
                }
                else {
					this.gameObject.SetActive(true);
                }
            }
        }
    }
}
