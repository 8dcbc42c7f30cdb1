/*
 * Turns scene effects on and off by name: Show and Hide walk the effects list and activate or
 * deactivate every object whose name equals the id; unmatched ids change nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenarioEffectRoot : SystemSingleton<ScenarioEffectRoot>
{
    public List<GameObject> effects;

    public void Show(string id)
    {
        foreach (var item in effects)
        {
            if (item.name == id)
            {
                item.SetActive(true);
            }
        }
    }

    public void Hide(string id)
    {
        foreach (var item in effects)
        {
            if (item.name == id)
            {
                item.SetActive(false);
            }
        }
    }
}
