/*
 * Holds a colour that cycles RED, GREEN, BLUE, RED. Entering its trigger advances this light and
 * every linked light in affectObjs, then asks miniGame to check the puzzle.
 */
using UnityEngine;

public class LightComponent : MonoBehaviour {

	public LightComponent[] affectObjs;
	public Renderer rendererObj;
	public Light_Type lightType;
	public MiniGame miniGame;
	// Use this for initialization
	void Start () {
		ChangeType(lightType);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//按叉叉换颜色
	public void SwitchType()
	{
		Next();

		foreach (LightComponent v in affectObjs) {
			// Linked lights only call Next, not SwitchType, so a switch does not chain further.
			v.Next();
		}

		miniGame.Check();
	}
	//换颜色
	public void Next()
	{
		if (lightType == Light_Type.RED)
		{
			lightType = Light_Type.GREEN;
		}
		else if(lightType == Light_Type.GREEN)
		{
			lightType = Light_Type.BLUE;
		}
		else
		{
			lightType = Light_Type.RED;
		}

		ChangeType(lightType);
	}
	//具体设定颜色
	public void ChangeType(Light_Type newType)
	{
		lightType = newType;
	}

	void OnTriggerEnter(Collider other)
	{
		SwitchType();
	}
}
