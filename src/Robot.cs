/*
 * Lets parts be tried on a spinning rig. It turns around Y at speedRotate degrees per scaled
 * second. OnGUI draws a button grid; clicking a button instantiates that prefab and rebinds its
 * skinned bones by name onto the boneRoot skeleton. The new part then replaces whatever part held
 * that slot before.
 */
using UnityEngine;

public class Robot : MonoBehaviour {

	GameObject head;
	GameObject arm;
	GameObject leg;
	GameObject body;
	public GameObject boneRoot;
	public float speedRotate;
	public GameObject[] heads;
	public GameObject[] arms;
	public GameObject[] legs;
	public GameObject[] bodys;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(0f,Time.deltaTime * GM.TimeManager.TIMESCALE * speedRotate,0f);
	}

	void OnGUI () {
		int width = 400;
		int height = 100;
		// i runs from 0 to 3, so heads, arms, legs and bodys each need at least four entries.
		// Buttons are 80x60 at x = 400 + 100·i, in rows at y = 100, 180, 260 and 340.
		for (int i = 0 ; i < 4 ; i++)
		{
			if (GUI.Button(new Rect(width + i * 100,height,80,60), "Head " + i.ToString()))
			{
				AddEquipment(heads[i],ref head);
			}
			if (GUI.Button(new Rect(width + i * 100,height+80,80,60), "Arm " + i.ToString()))
			{
				AddEquipment(arms[i],ref arm);
			}
			if (GUI.Button(new Rect(width + i * 100,height+160,80,60), "Leg " + i.ToString()))
			{
				AddEquipment(legs[i],ref leg);
			}
			if (GUI.Button(new Rect(width + i * 100,height+160+80,80,60), "Body " + i.ToString()))
			{
				AddEquipment(bodys[i],ref body);
			}
		}
	}

	/// <summary>
	/// ref lets one method update whichever slot field was passed in. The new part is set up before
	/// the old one is destroyed, and on a slot's first use the old part is null.
	/// </summary>
	void AddEquipment(GameObject prefabObj ,ref GameObject currentObj)
	{
		GameObject parts = Object.Instantiate(prefabObj);
		parts.transform.parent = transform;
		Animation anim = parts.GetComponent<Animation>();
		GameObject.Destroy(anim);

		SkinnedMeshRenderer[] components = parts.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer r in components)
		{
			ProcessBones(r);
		}

		GameObject oldObj = currentObj;
		currentObj = parts;
		if (oldObj != null)
		{
			Destroy(oldObj);
		}
	}

	/// <summary>
	/// Rebinds each bone to the same-named transform under boneRoot; a name with no match leaves a
	/// null bone.
	/// </summary>
	void ProcessBones(SkinnedMeshRenderer ThisRenderer)
	{
		Transform[] newBones = new Transform[ThisRenderer.bones.Length];
		for(int counter = 0; counter < ThisRenderer.bones.Length; counter++)
		{
			Transform bone = FindChildByName(ThisRenderer.bones[counter].name,boneRoot.transform);
			newBones[counter] = bone;
		}
		ThisRenderer.bones = newBones;
	}
	
	/// <summary>
	/// Searches depth first, the node itself before its children, and returns the first match.
	/// </summary>
	Transform FindChildByName(string ThisName, Transform ThisGObj)
	{
		if(ThisGObj.name == ThisName){
			return ThisGObj.transform;
		}
		foreach(Transform child in ThisGObj){
			Transform theObj = FindChildByName(ThisName, child);
			if(theObj != null){
				return theObj;
			}
		}
		return null;
	}
}
