/*
 * Empty marker component; selecting any child in the scene selects it.
 */
using UnityEngine;

[SelectionBase]
[ExecuteInEditMode]
public class MeshObject : MonoBehaviour {

}
