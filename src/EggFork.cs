/*
 * Tunes the BaseEgg step machine with slower walking, a stronger jump, a longer stab range and
 * double leak damage. At start it copies its two serialized clips into the base sound fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggFork : BaseEgg
{
    public AudioClip attack_01_audioFX;
    public AudioClip attack_02_audioFX;

    #region Settings

    public override float WalkSpeed
    {
        get { return 0.7f; }
    }

    public override int JumpPower
    {
        get { return 230; }
    }

    public override float Attack1Distance
    {
        // Starts the stab within 6.0 units of the wall instead of 4.5.
        get { return 6.0f; }
    }

    public override float Attack1LeakDamage
    {
        get { return 0.016f; }
    }

    /// <summary>
    /// The stab ends 1.7 s after it starts, 0.5 s after its hit at 1.2 s.
    /// </summary>
    public override float Attack1AnimationTotalTime
    {
        get { return 1.7f; }
    }

    public override float Attack1AnimationMaxPointTime
    {
        get { return 1.2f; }
    }

    public override float Attack2CollisionDistance
    {
        get { return 3.45f; } // Distancia de 'Parar'
    }

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        InitValues();
    }

    // Update is called once per frame
    void Update()
    {
        OnUpdate();
    }

    protected override void InitValues()
    {
        base.InitValues();
        attack_01_fx = attack_01_audioFX;
        attack_02_fx = attack_02_audioFX;
    }
}
