/*
 * Keeps a UI Text showing the name of user row "1", and blanks it when the row is deleted.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleDataView : MonoBehaviour
{
	public Text text;

	void Start()
	{
		var view = CrudFactory.CreateUserDataView<SampleUserModel>("1", this);
		view.OnChange(obj => {
			if(obj != null)
			{
				text.text = obj.Name;
			}
			else
			{
				text.text = string.Empty;
			}
		});
	}
}
