/*
 * Builds this robot from part prefabs bound to its own skeleton. Start instantiates the model1
 * parts under the "Parts" child. ChangeModel destroys that group, attaches the model2 parts
 * directly to the root and fires the animator's "ChangeModel" trigger. Each part's skinned
 * renderers have their bones replaced, by name, with the matching transforms under this object.
 */
using UnityEngine;

public class NPCRobot : MonoBehaviour {

	private Transform boneRoot;
	private Transform parts;
	private Animator animator;

	public GameObject[] model1;
	public GameObject[] model2;

	public bool bChanged;
	public GameObject itemPrefab;
	// Use this for initialization
	void Awake () {
		boneRoot = transform;
		// Find returns null if there is no "Parts" child, and both CreateModel1 and ChangeModel
		// use this reference.
		parts = transform.Find("Parts");
		animator = GetComponentInChildren<Animator>();
	}

	void Start () {
		CreateModel1();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {

	}

	void CreateModel1()
	{
		foreach (GameObject go in model1)
		{
			AddEquipment(go,parts);
		}
	}

	public void ChangeModel()
	{
		// Every model1 part was parented under Parts, so destroying it removes them all at once.
		GameObject.Destroy(parts.gameObject);
		foreach (GameObject go in model2)
		{
			AddEquipment(go,null);
		}
		//改变状态 播放动画
		animator.SetTrigger("ChangeModel");

		bChanged = true;
	}

	void AddEquipment(GameObject prefabObj,Transform parent)
	{
		if (parent == null)
		{
			parent = transform;
		}
		GameObject parts = Object.Instantiate(prefabObj);
		parts.transform.parent = parent;
		Animation anim = parts.GetComponent<Animation>();
		GameObject.Destroy(anim);
		
		SkinnedMeshRenderer[] components = parts.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer r in components)
		{
			ProcessBones(r);
		}
		
	}


	/// <summary>
	/// Each bone is replaced by the first transform with the same name found from boneRoot; names
	/// with no match become null. updateWhenOffscreen makes the renderer recompute its bounds every
	/// frame.
	/// </summary>
	void ProcessBones(SkinnedMeshRenderer ThisRenderer)
	{
		Transform[] newBones = new Transform[ThisRenderer.bones.Length];
		for(int counter = 0; counter < ThisRenderer.bones.Length; counter++)
		{
			Transform bone = FindChildByName(ThisRenderer.bones[counter].name,boneRoot);
			newBones[counter] = bone;
		}
		ThisRenderer.updateWhenOffscreen = true;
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

	public void OnDie()
	{
		// Spawns itemPrefab where the robot stands, then destroys the robot.
		GameObject obj = Instantiate(itemPrefab);
		obj.transform.position = transform.position;
		Destroy(gameObject);
	}

	public void OnAttackStart()
	{
	}

	public void OnAttackEnd()
	{
	}
}
