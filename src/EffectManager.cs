using System.Collections.Generic;
using UnityEngine;
using ObreBex;

[Startup(StartupType.PREFAB, typeof(GM), "")]
public class EffectManager : MonoBehaviour, IManager<EffectManager>
{
    Dictionary<string, EffectViewComponent> listEffect = new Dictionary<string, EffectViewComponent>();

    public bool IsReady { get; set; }

    [Header("Effects for Clone")]
    public GameObject hitEffect;
    public GameObject criticalHitEffect;

    public GameObject xpEffect;
    public GameObject effEnemyDied;
    public GameObject effEnemyRespawn;
    public GameObject effTaikenPower3OnGround;
    public GameObject effTaiken3OnGround;
    public GameObject effTwinAxePower;
    public GameObject effShieldCombo1;
    public GameObject effShieldCombo21;
    public GameObject effShieldCombo22;
    public GameObject effMQEVT0214;
    public GameObject effMQEVT0417;
    public GameObject effMQEVT0508;
    public GameObject effMQEVT0508_1;
    public GameObject effMQEVT0508_2;
    public GameObject effMQEVT0107;
    public GameObject effMQEVT0313;
    public GameObject effMQEVT0502;
    public GameObject effTeleport;
    public GameObject eff9010Black;
    public GameObject effLightGlow;
    public GameObject effTransformation;
    public GameObject katanaAtk1;
    public GameObject katanaAtk2;
    public GameObject katanaAtk3;
    public GameObject greatSwordAtk1;
    public GameObject greatSwordAtk2;
    public GameObject greatSwordAtk3;
    public GameObject twinAxeAtk1;
    public GameObject twinAxeAtk2;
    public GameObject twinAxeAtk3;
    public GameObject katanaPow11;
    public GameObject katanaPow12;
    public GameObject greatSwordPower1PreAttack;
    public GameObject shieldSwordPowerAttack;
    public GameObject badStatus_Stun;
    public GameObject badStatus_Poison;
    public GameObject badStatus_Burn;
    public GameObject badStatus_Sleep;
    public GameObject badStatus_Paralysis;
    public GameObject badStatus_FrostBite;
    public GameObject badStatus_Curse;
    
    Dictionary<string, GameObject> activeEffect = new Dictionary<string, GameObject>();

    public EffectManager Init ()
    {
        if (IsReady) return this;

        IsReady = true;
        return this;
    }

    public void Reset ()
    {
        listEffect = new Dictionary<string, EffectViewComponent>();
    }

    public void RegistryEffect(EffName name, EffectViewComponent effect)
    {
        if (!listEffect.ContainsKey(name.ToString()))
        {
            listEffect.Add(name.ToString(), effect);
        }
        else if (listEffect[name.ToString()] == null)
        {
            listEffect[name.ToString()] = effect;
        }
        else
        {
#if LOGGER
            Logger.Log("The same effect've already exits");
#endif
        }
    }

    public EffectViewComponent Play (EffName effName, bool reset = true, bool instace = false)
    {
        if (listEffect.ContainsKey(effName.ToString()))
        {
            if (reset) listEffect[effName.ToString()].Reset();
            listEffect[effName.ToString()].Play();
            return listEffect[effName.ToString()];
        }

        return null;
    }

    public EffectViewComponent Stop(EffName effName, bool reset = true, bool instace = false)
    {
        if (instace && activeEffect.ContainsKey(effName.ToString()))
        {
            Destroy(activeEffect[effName.ToString()]);
            return null;
        }

        if (listEffect.ContainsKey(effName.ToString()))
        {
            if (reset) listEffect[effName.ToString()].Reset();
            listEffect[effName.ToString()].Stop();
            return listEffect[effName.ToString()];
        }

        return null;
    }

    public GameObject CloneEffect(GameObject refObj, Vector3 pos, Vector3 forward, bool bSetActive = true)
    {
        GameObject go = Instantiate(refObj);

        if (go != null)
        {
            go.transform.position = pos;

            if (forward != Vector3.zero)
            {
                go.transform.forward = forward;
            }

            if (bSetActive)
            {
                go.SetActive(true);
            }

            return go;
        }

        return null;
    }

    public GameObject CloneEffect (EffName effName, Vector3 pos, Vector3 forward, bool bSetActive = true)
    {
        GameObject go = null;

        switch (effName)
        {
            case EffName.eff_XP:
                {
                    go = Instantiate(xpEffect);
                    break;
                }
            case EffName.eff_Hit:
                {
                    go = Instantiate(hitEffect);
                    break;
                }
            case EffName.eff_criticalHit:
                {
                    go = Instantiate(criticalHitEffect);
                    break;
                }
            case EffName.eff_enemyDied:
                {
                    go = Instantiate(effEnemyDied);
                    break;
                }
            case EffName.eff_enemyRespawn:
                {
                    go = Instantiate(effEnemyRespawn);
                    break;
                }
            case EffName.eff_TaikenPower3OnGround:
                {
                    go = Instantiate(effTaikenPower3OnGround);
                    break;
                }

            case EffName.eff_Taiken3OnGround:
                {
                    go = Instantiate(effTaiken3OnGround);
                    break;
                }

            case EffName.eff_MQEVT_0214:
                {
                    go = Instantiate(effMQEVT0214);
                    break;
                }
            case EffName.eff_MQEVT_0417:
                {
                    go = Instantiate(effMQEVT0417);
                    break;
                }
            case EffName.eff_MQEVT_0508:
                {
                    go = Instantiate(effMQEVT0508);
                    break;
                }
            case EffName.eff_MQEVT_0508_1:
                {
                    go = Instantiate(effMQEVT0508_1);
                    break;
                }
            case EffName.eff_MQEVT_0508_2:
                {
                    go = Instantiate(effMQEVT0508_2);
                    break;
                }

            case EffName.eff_TwinAxePower3OnGround:
                {
                    go = Instantiate(effTwinAxePower);
                    break;
                }

            case EffName.eff_MQEVT_0107:
                {
                    go = Instantiate(effMQEVT0107);
                    break;
                }

            case EffName.eff_MQEVT_0313:
                {
                    go = Instantiate(effMQEVT0313);
                    break;
                }

            case EffName.eff_MQEVT_0502:
                {
                    go = Instantiate(effMQEVT0502);
                    break;
                }

            case EffName.eff_ShieldCombo1:
                {
                    go = Instantiate(effShieldCombo1);
                    break;
                }

            case EffName.eff_ShieldCombo21:
                {
                    go = Instantiate(effShieldCombo21);
                    break;
                }

            case EffName.eff_ShieldCombo22:
                {
                    go = Instantiate(effShieldCombo22);
                    break;
                }

            case EffName.eff_Katana1:
                {
                    go = Instantiate(katanaAtk1);
                    break;
                }

            case EffName.eff_Katana2:
                {
                    go = Instantiate(katanaAtk2);
                    break;
                }

            case EffName.eff_Katana3:
                {
                    go = Instantiate(katanaAtk3);
                    break;
                }

            case EffName.eff_GreatSword1:
                {
                    go = Instantiate(greatSwordAtk1);
                    break;
                }

            case EffName.eff_GreatSword2:
                {
                    go = Instantiate(greatSwordAtk2);
                    break;
                }

            case EffName.eff_GreatSword3:
                {
                    go = Instantiate(greatSwordAtk3);
                    break;
                }

            case EffName.eff_TwinAxe1:
                {
                    go = Instantiate(twinAxeAtk1);
                    break;
                }

            case EffName.eff_TwinAxe2:
                {
                    go = Instantiate(twinAxeAtk2);
                    break;
                }

            case EffName.eff_TwinAxe3:
                {
                    go = Instantiate(twinAxeAtk3);
                    break;
                }

            case EffName.eff_KatanaPower11:
                {
                    go = Instantiate(katanaPow11);
                    break;
                }

            case EffName.eff_KatanaPower12:
                {
                    go = Instantiate(katanaPow12);
                    break;
                }

            case EffName.eff_TaikenPower3DustUp:
                {
                    go = Instantiate(greatSwordPower1PreAttack);
                    break;
                }

            case EffName.eff_ShieldSwordPower1:
                {
                    go = Instantiate(shieldSwordPowerAttack);
                    break;
                }

            case EffName.eff_Stun:
                {
                    go = Instantiate(badStatus_Stun);
                    break;
                }

            case EffName.eff_poison:
                {
                    go = Instantiate(badStatus_Poison);
                    break;
                }

            case EffName.eff_burn:
                {
                    go = Instantiate(badStatus_Burn);
                    break;
                }

            case EffName.eff_sleep:
                {
                    go = Instantiate(badStatus_Sleep);
                    break;
                }

            case EffName.eff_paralysis:
                {
                    go = Instantiate(badStatus_Paralysis);
                    break;
                }

            case EffName.eff_frostBite:
                {
                    go = Instantiate(badStatus_FrostBite);
                    break;
                }

            case EffName.eff_cursed:
                {
                    go = Instantiate(badStatus_Curse);
                    break;
                }

            case EffName.eff_Teleport:
                {
                    go = Instantiate(effTeleport);
                    break;
                }

            case EffName.eff_9010Black:
                {
                    go = Instantiate(eff9010Black);
                    break;
                }

            case EffName.eff_LightGlow:
                {
                    go = Instantiate(effLightGlow);
                    break;
                }

            case EffName.eff_Transformation:
                {
                    go = Instantiate(effTransformation);
                    break;
                }
        }

        if (go != null)
        {
            go.transform.position = pos;
            go.transform.forward = forward;

            if(bSetActive) go.SetActive(true);

            if (!activeEffect.ContainsKey(effName.ToString()))
            {
                activeEffect.Add(effName.ToString(), go);
            }
            else
            {
                activeEffect[effName.ToString()] = go;
            }

            return go;
        }
        return null;
    }

    public void PreloadEffectManager()
    {
        Renderer[] renderEffects = gameObject.GetComponentsInChildren<Renderer>(true);
        foreach (Renderer render in renderEffects)
        {
            AssetGPULoader.sharedInstance.PreloadMaterialTextures(render.sharedMaterial);
            AssetGPULoader.sharedInstance.PreloadMaterialTextures(render.sharedMaterials);
        }
    }
}
