/*
 * Unity component holding one public Font reference, assignable in the Inspector.
 */
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public Font font;
}
