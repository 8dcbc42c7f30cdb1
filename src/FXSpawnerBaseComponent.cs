/*
 * Keeps a list of effect templates, preloads their material textures on Awake, and clones them on
 * request, optionally parented to a configured transform. Derived components call the protected
 * spawnByRadius, spawnByLine and spawnBasicWithDelegate. Each of these starts a coroutine that
 * clones one effect per step from the same list entry and places it. It also passes the clone and
 * its step number to an optional callback, and may call Throw on the clone's
 * ExplosionProjectViewComponent. Waits between steps count down by frame delta time times
 * GM.TimeManager.TIMESCALE, so the spacing follows that scale rather than plain seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FXSpawnerBaseComponent : MonoBehaviour
{
	/// <summary>
	/// Each entry supplies a template, an optional parent transform whose position and forward give
	/// the spawn pose, and bAttached, which keeps the clone under that parent.
	/// </summary>
	public CloneFXInfo[] cloneFXList;
		
	/// <summary>
	/// Preloading here runs before this component's Start, so textures are requested before a
	/// derived Start can spawn anything.
	/// </summary>
	void Awake()
	{
		preloadFX();
	}

	// Use this for initialization
	void Start () {
		
	}

	void preloadFX()
	{
		
		
		foreach(CloneFXInfo cloneInfo in cloneFXList)
		{
			// Entries without a template are skipped, and an empty list does nothing.
			if( cloneInfo.template == null)	continue;

			// Passing true includes inactive children, so renderers on disabled parts of the
			// template are preloaded too.
			Renderer[]	tRnds = cloneInfo.template.GetComponentsInChildren<Renderer>(true);
					
			foreach(Renderer tRnd in tRnds)
			{
				// Both the single shared material and the whole shared material array of each
				// renderer go to the loader.
				MonoSingleton<AssetGPULoader>.sharedInstance.PreloadMaterialTextures(tRnd.sharedMaterial);
				MonoSingleton<AssetGPULoader>.sharedInstance.PreloadMaterialTextures(tRnd.sharedMaterials);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Compares current HP as a percentage of MaxHp, strictly below. For example, Hp 30 with MaxHp
	/// 120 gives 25, so isHPBelow(30) is true and isHPBelow(25) is false. Without an EnemyView on
	/// this object it returns false.
	/// </summary>
	public bool isHPBelow(int hpPercent)
	{
		EnemyView enemyView = GetComponent<EnemyView>();
		
		if( enemyView == null)
			return false;
				
		return ( enemyView.Model.Hp * 100f / enemyView.Model.MaxHp < hpPercent );
	}
	
	/// <summary>
	/// The callback receives the cloned object and its zero-based step within one spawn run.
	/// </summary>
	public delegate void ReturnSpawningFXObj(GameObject fx, int index);
	
	/// <summary>
	/// Only indexes at or past the list length are rejected, with a warning and a null result.
	/// Without a parent, the clone is created with Vector3.zero for both position and direction.
	/// </summary>
	public virtual GameObject spawnFXatIndex(int index)
	{
		if(index >= cloneFXList.Length)
		{
			Logger.LogWarning("No fx at index " + index);
			return null;
		}

		GameObject fx = GM.Effect.CloneEffect(cloneFXList[index].template, cloneFXList[index].parent == null ?  Vector3.zero : cloneFXList[index].parent.position , cloneFXList[index].parent == null ?  Vector3.zero : cloneFXList[index].parent.forward, true);
		
		// Parenting needs both a parent and bAttached; otherwise the clone stays unparented where
		// CloneEffect put it.
		if(cloneFXList[index].parent != null && cloneFXList[index].bAttached == true)
		{
			fx.transform.parent = cloneFXList[index].parent;
		}

		return fx;
	}
	
	/// <summary>
	/// The index is checked here, before the coroutine starts, so a bad index logs one warning
	/// instead of failing on every step.
	/// </summary>
	protected void spawnByRadius(int index, Vector3 position, int quantity, float radius, float initialAngle, float timeGap, bool bFaceFromPosition, 
	                             EnemyView enemyView, ReturnSpawningFXObj del = null, bool bThrowOnSpawn = true)
	{
		if(index >= cloneFXList.Length)
		{
			Logger.LogWarning("No fx at index " + index);
			return;
		}
		
		StartCoroutine(_spawnByRadius(index, position, quantity, radius, initialAngle, timeGap, bFaceFromPosition, enemyView, del, bThrowOnSpawn));
		
	}
	
	private IEnumerator _spawnByRadius(int index, Vector3 position, int quantity, float radius, float initialAngle, float timeGap, bool bFaceFromPosition,
	                                   EnemyView enemyView, ReturnSpawningFXObj del = null, bool bThrowOnSpawn = true)
	{
		List<GameObject> projtList = new List<GameObject>();
		
		float deg2Rad = (Mathf.PI/180);
		
		for(int i = 0 ; i < quantity ; ++i)
		{
			GameObject projt = spawnFXatIndex(index);
			projtList.Add(projt);
			
			// Clone i sits at angle 360/quantity*i + initialAngle on a horizontal circle around
			// position, keeping its y. For example, with quantity 4, initialAngle 45 and radius 2,
			// step 1 is at 135 degrees, offset about (-1.41, 0, 1.41).
			projt.transform.position = position + new Vector3(radius * Mathf.Cos(((360f / quantity * i) + initialAngle) * deg2Rad) , 0, radius * Mathf.Sin(((360f / quantity * i) + initialAngle ) * deg2Rad));
			// Faces each clone outward along the line from the ring's center.
			if(bFaceFromPosition == true)	projt.transform.forward = projt.transform.position - position;
			
			// The callback runs after placement and before Throw, so any pose it sets is the one
			// the projectile is thrown with.
			if(del != null)
				del(projt, i);
			
			if(projt.GetComponent<ExplosionProjectViewComponent>() != null && bThrowOnSpawn == true)
				projt.GetComponent<ExplosionProjectViewComponent>().Throw(enemyView);
			
			// A timeGap of 0 skips the wait, so the whole ring is spawned within one frame.
			float	cloneTimeGap = timeGap;
			while (cloneTimeGap > 0)
			{
				yield return null;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
			
		yield break;
	}
	
	protected void spawnByLine(int index, Vector3 position, int quantity, Vector3 posGap, float timeGap, EnemyView enemyView, ReturnSpawningFXObj del = null, bool bThrowOnSpawn = true)
	{
		if(index >= cloneFXList.Length)
		{
			Logger.LogWarning("No fx at index " + index);
			return;
		}

		StartCoroutine(_spawnByLine(index, position, quantity, posGap, timeGap, enemyView, del, bThrowOnSpawn));
		
	}
	
	private IEnumerator _spawnByLine(int index, Vector3 position, int quantity, Vector3 posGap, float timeGap, EnemyView enemyView, ReturnSpawningFXObj del = null, bool bThrowOnSpawn = true)
	{
		List<GameObject> projtList = new List<GameObject>();
		
		for(int i = 0 ; i < quantity ; ++i)
		{
			GameObject projt = spawnFXatIndex(index);
			projtList.Add(projt);
			
			// Clone i is placed at position + posGap*i; for example, posGap (1,0,0) with quantity
			// 3 gives offsets 0, 1 and 2 along x.
			projt.transform.position = position + posGap * i;

			if(del != null)
				del(projt, i);
			
			// This one-frame wait before Throw spaces clones at least a frame apart even when
			// timeGap is 0.
			yield return null;
			
			if(projt.GetComponent<ExplosionProjectViewComponent>() != null && bThrowOnSpawn == true)
				projt.GetComponent<ExplosionProjectViewComponent>().Throw(enemyView);
			
			float	cloneTimeGap = timeGap;
			while (cloneTimeGap > 0)
			{
				yield return null;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
			
		}
			
		yield break;
	}
	
	//all other value should be set on delegate method
	protected void spawnBasicWithDelegate(int index, Vector3 position, int quantity, float timeGap, EnemyView enemyView, ReturnSpawningFXObj del)
	{
		StartCoroutine(_spawnBasicWithDelegate(index, position, quantity, timeGap, enemyView, del));
	}
	
	private IEnumerator _spawnBasicWithDelegate(int index, Vector3 position, int quantity, float timeGap, EnemyView enemyView, ReturnSpawningFXObj del)
	{
		List<GameObject> projtList = new List<GameObject>();
		
		for(int i = 0 ; i < quantity ; ++i)
		{
			GameObject projt = spawnFXatIndex(index);
			projtList.Add(projt);
			projt.transform.position = position;

			// Here Throw is called whenever the component exists, with no flag. The callback runs
			// only after the one-frame wait and after Throw, unlike the radius and line paths.
			yield return null;
			
			if(projt.GetComponent<ExplosionProjectViewComponent>() != null)
				projt.GetComponent<ExplosionProjectViewComponent>().Throw(enemyView);
			
			if(del != null)
				del(projt, i);
			
			float	cloneTimeGap = timeGap;
			while (cloneTimeGap > 0)
			{
				yield return null;
				cloneTimeGap -= Time.deltaTime * GM.TimeManager.TIMESCALE;
			}
		}
			
		yield break;
	}
}
