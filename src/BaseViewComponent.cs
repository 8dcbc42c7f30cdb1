/*
 * Base for view components: holds the owning BaseObjectView, serialized so it can be set in the
 * inspector, and runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BaseViewComponent : MonoBehaviour {

    [SerializeField]
    BaseObjectView objectView = null;
    public BaseObjectView ObjectView
    {
        get
        {
            return objectView;
        }
        set
        {
            objectView = value;
        }
    }
}
