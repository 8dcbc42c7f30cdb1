/*
 * Inspector data for an effect to clone: its template, a parent transform and an attached flag.
 */
using System;
using UnityEngine;

[Serializable]
public class CloneFXInfo {
	public GameObject 	template;
	public Transform	parent;
	public bool			bAttached;

}
