using UnityEngine;
using UnityEngine.UI;

public class AnimationCombineWeaponButton : MonoBehaviour
{
    public Text actionText;
    public Image image;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Select(string content, Color color)
    {
        this.actionText.text = content;
        this.actionText.color = color;
        // The button is disabled so the weapon already assigned to a slot can't be picked again.
        this.GetComponent<Button>().interactable = false;
    }
}
