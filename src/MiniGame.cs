/*
 * Solves a light puzzle. When the first three lights (type 1), or the first four (any other type),
 * show the same colour, it fires a game event and lifts Door.
 */
using UnityEngine;

public class MiniGame : MonoBehaviour {

	public LightComponent[] game1Components;

	public GameObject Door;
	//1 means 谜底是3种颜色的，2 means 谜底是4种颜色的
	public int type;

	bool check1 = false;
	bool check2 = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Check()
	{
		if(type == 1)
		{
			Check1();
		}
		else
		{
			Check2();
		}
	}

	//游戏1根据是否三个颜色一样检查
	public void Check1()
	{
		// The flag makes each puzzle complete only once, so later colour changes do nothing.
		if(check1) return;

		if(game1Components[0].lightType == game1Components[1].lightType && game1Components[0].lightType == game1Components[2].lightType)
		{
            GM.GameEvent.StartEvent("6", null);
			MoveDoor();
			check1 = true;
		}
	}

	//游戏2根据是否四个个颜色一样检查
	public void Check2()
	{
		if (check2) return;
		if (game1Components[0].lightType == game1Components[1].lightType && game1Components[0].lightType == game1Components[2].lightType && game1Components[0].lightType == game1Components[3].lightType)
		{
            GM.GameEvent.StartEvent("8", null);
			MoveDoor();
			check2 = true;
		}
	}
	//移开门
	void MoveDoor()
	{
        // Moves Door to an absolute y of 100 over 2 seconds.
        LeanTween.moveY(Door, 100, 2f);
	}
}
