/*
 * Starts overlapping LeanTween calls: a move and a scale on this object, two identical moves on
 * separate LTRects, then after 0.2 seconds a further 2-second move of this object to the origin.
 */
using UnityEngine;
using System.Collections;

public class TestDupTween : MonoBehaviour
{
	void Start()
	{
		
		LeanTween.move( gameObject, Vector3.zero, 0.1f);
		LeanTween.scale( gameObject, Vector3.one, 1f);
		LeanTween.move( new LTRect(100,100,100,100), Vector3.zero,0.2f);
		LeanTween.move( new LTRect(100,100,100,100), Vector3.zero,0.2f);
		StartCoroutine (Check ());

	}

	IEnumerator Check()
	{
		yield return new WaitForSeconds (0.2f);
		LeanTween.move( gameObject, Vector3.zero, 2f);
		yield return new WaitForSeconds (0.2f);
	}
    // Update is called once per frame
    void Update()
    {

    }
}
