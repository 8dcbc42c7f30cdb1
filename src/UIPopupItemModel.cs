/// <summary>
/// Binds a PopUpItemModel to a UI module and adds no behaviour of its own.
/// </summary>
public class UIPopupItemModel : ObreBex.UIManModule<PopUpItemModel> { }
