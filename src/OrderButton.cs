/*
 * Inspector-set ids for a button; UIHistoryEnemy compares Id against a zone limit, and IdParent
 * defaults to -1.
 */
using UnityEngine;

public class OrderButton : MonoBehaviour
{
    public int Id;
    public int IdParent = -1;
}
