/*
 * Puts a localized message, looked up by idLocalize, into a TextMeshProUGUI and refreshes it when
 * the language changes. Awake finds the text component first, on target if set or else on this
 * object, then subscribes to the change event and applies the text once. OnDestroy unsubscribes
 * only while GM still exists.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
[AddComponentMenu("UIMan/Attach/UIFontPrefab")]
[ExecuteInEditMode]
public class UIFontPrefabPro : MonoBehaviour
{
	public GameObject font;

	private UIFont     uiFont;
	public GameObject  target;
	private TextMeshProUGUI _mText;
	public string idLocalize;

	private void Awake()
	{
		ProcessFont();
		GM.GameConfig.OnChangeLanguage += Localization;
		Localization();
	}

	private void OnDestroy()
	{
		if (GM.Exists) GM.GameConfig.OnChangeLanguage -= Localization;
	}

	public void ProcessFont()
	{
		if (target == null)
		{
			_mText = GetComponent<TextMeshProUGUI>();
		}
		else
		{
			_mText = target.GetComponent<TextMeshProUGUI>();
		}
	}

	private void Localization()
	{
		// An empty or null id leaves the component's current text untouched.
		if (string.IsNullOrEmpty(idLocalize))
		{
			return;
		}

		_mText.text = GM.Service<MessageService>().GetCommonMessageValueById(idLocalize);
	}
}
