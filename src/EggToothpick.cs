using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Uses every base setting unchanged; only supplies the attack clips.
/// </summary>
public class EggToothpick : BaseEgg
{
    public AudioClip attack_01_audioFX;
    public AudioClip attack_02_audioFX;
    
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
