using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base settings except a slightly shorter stab distance of 4.4.
/// </summary>
public class EggToothpickNoShield : BaseEgg
{
    public AudioClip attack_01_audioFX;
    public AudioClip attack_02_audioFX;

    #region Settings

    public override float Attack1Distance
    {
        get { return 4.4f; }
    }

    #endregion

    // Start is called before the first frame update
    void Start ()
    {
        InitValues();
    }
	
	// Update is called once per frame
	void Update ()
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
