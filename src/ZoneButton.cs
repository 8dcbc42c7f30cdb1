/*
 * Plain data behind a zone button: zone number, label text and a cleared flag.
 */
using UnityEngine;
using TMPro;

public class ZoneButton
{
    public int Zone;
    public string _text;
    public bool IsClear;
}
