/*
 * Copies values into the renderer's material every frame: tiling and offset when their allow flags
 * are set, plus mainColor and the two mask values when the shader has those properties. Nothing is
 * written until Start or Init has found the Renderer.
 */
using UnityEngine;

public class MaterialViewComponent : BaseEffectViewComponent
{
    private Renderer m_renderer;

    [HideInInspector]
    public EffName Key;
    [HideInInspector]
    public Vector2 Tiling;
    [HideInInspector]
    public Vector2 Offset;
    public bool allowed_TextureScaleUpdating;
    public bool allowed_TextureOffsetUpdating;
    [HideInInspector]
    public Vector2 Mask = new Vector2(1, 0);

    public Color mainColor = Color.white;

    void Start()
    {
        if (m_renderer == null)
        {
            m_renderer = GetComponent<Renderer>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_renderer != null)
        {
            if(allowed_TextureScaleUpdating)
            {
                m_renderer.material.mainTextureScale = Tiling;
            }

            if(allowed_TextureOffsetUpdating)
            {
                m_renderer.material.mainTextureOffset = Offset;
            }

            if (m_renderer.material.HasProperty("_Color"))
            {
                m_renderer.material.SetColor("_Color", mainColor);
            }

            if (m_renderer.material.HasProperty("_MaskTop_U"))
            {
                m_renderer.material.SetFloat("_MaskTop_U", Mask.x);
            }

            if (m_renderer.material.HasProperty("_MaskBot_U"))
            {
                m_renderer.material.SetFloat("_MaskBot_U", Mask.y);
            }
        }
    }

    public override void Play()
    {
        base.Play();

    }

    public override void Stop()
    {
        base.Stop();
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void Init()
    {
        base.Init();

        // Init looks the Renderer up again even if Start already set it.
        m_renderer = GetComponent<Renderer>();
    }
}
