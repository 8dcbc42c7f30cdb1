/*
 * Drives a character's flash effect. Play restarts a timer at 0, and while that timer runs from 0
 * to 1, Update sets the animator speed from m_speedCurve and writes mainColor, tintColor and the
 * color-correction flag into the material each frame. PlayEffectWithParam starts such a run and
 * then sets a named animator parameter, and ResetParam clears the Damage bool it may leave set.
 */
using UnityEngine;

public class CharacterMatViewComponent : BaseEffectViewComponent
{
    [HideInInspector]
    public bool enableColorCorrection;

    public Renderer m_renderer;
    public Animator m_animator;

    /// <summary>
    /// -1 means idle. Play sets it to 0 and Update advances it by TIMESCALE-scaled seconds, so with
    /// TIMESCALE 1 a run lasts about one second.
    /// </summary>
    float m_timer = -1.0f;

    [HideInInspector]
    public Color mainColor = Color.white;

    [HideInInspector]
    public Color tintColor = Color.white;

    /// <summary>
    /// The default curve returns 1 everywhere from 0 to 1, so the animator keeps normal speed
    /// unless the curve is edited.
    /// </summary>
    public AnimationCurve m_speedCurve = AnimationCurve.Linear(0, 1, 1, 1);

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

        if (m_timer < 0)
            return;

        // Once past 1, the timer goes back to -1, so following frames take the early return until
        // Play runs again.
        if (m_timer > 1)
        {
            m_timer = -1;
        }

        if (m_renderer != null)
        {

            m_timer += Time.deltaTime * GM.TimeManager.TIMESCALE;

            float speed = m_speedCurve.Evaluate(m_timer);

            m_animator.speed = speed;

            // Renderer.material gives this renderer its own material instance. Each property is
            // written only if the shader declares it.
            if (m_renderer.material.HasProperty("_Color"))
            {
                m_renderer.material.SetColor("_Color", mainColor);
            }

            if (m_renderer.material.HasProperty("_flashColorCorrection"))
            {
                // SetFloat carries the bool as 1 or 0.
                m_renderer.material.SetFloat("_flashColorCorrection", enableColorCorrection ? 1 : 0);
            }

            if (m_renderer.material.HasProperty("_TintColor"))
            {
                m_renderer.material.SetColor("_TintColor", tintColor);
            }
        }
    }

    void ResetAnimatorParam()
    {
    }

    public void PlayEffectWithParam(string param)
    {
        
        // Play runs first so the renderer and animator are looked up and the timer restarts before
        // any parameter is set.
        Play();

        if(m_animator != null)
        {
            switch (param)
            {
                // Damage is a bool that stays true until ResetParam clears it. The other cases
                // fire triggers, and an unrecognised string sets nothing.
                case "Damage":
                    m_animator.SetBool("Damage", true);
                    break;

                case "EnemyDie":
                    m_animator.SetTrigger("EnemyDie");
                    break;

                case "BlackDash":
                    m_animator.SetTrigger("BlackDash");
                    break;

                case "Whitened":
                    m_animator.SetTrigger("Whitened");
                    break;

                case "Normally":
                    m_animator.SetTrigger("Normally");
                    break;
            }
        }
    }

    public override void Play()
    {
        base.Play();

        if (m_renderer == null)
        {
            m_renderer = GetComponent<Renderer>();
        }

        if(m_animator == null)
        {
            m_animator = GetComponent<Animator>();
        }

        m_timer = 0.0f;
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
    }

    public void ResetParam()
    {
        if (m_animator != null)
        {
            m_animator.SetBool("Damage", false);
        }
    }
}
