/*
 * Test harness that asks the UIMan singleton for three numbered OK popups in Start; the Load
 * coroutine only waits ten seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObreBex;

public class TestLoading : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        SingletonBehaviour<UIMan>.Instance.ShowPopup("1", "1", "OK");
        SingletonBehaviour<UIMan>.Instance.ShowPopup("2", "2", "OK");
        SingletonBehaviour<UIMan>.Instance.ShowPopup("3", "3","OK");
    }

    IEnumerator Load()
    {
        yield return new WaitForSeconds(10f);
    }
}
