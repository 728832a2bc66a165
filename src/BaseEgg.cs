/*
 * Drives an egg enemy through a numbered step machine: it rises onto the plate, walks left, jumps,
 * then alternates random waits and short advances until it reaches an attack position, where it
 * either stabs the milk box wall from range or charges into it, backs off and repeats. OnUpdate
 * moves the egg each frame for the current step. ChangeStep sets the Animator's step value and
 * starts coroutines that later call ChangeStep again. Subclasses must call InitValues from Start
 * and OnUpdate from Update, and may override the Settings values. Olive hits reported by the head
 * and shield scripts switch to step 10 (stun, then resume) or step 11 (death).
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseEgg : MonoBehaviour
{
    /// <summary>
    /// X coordinate where the current short advance of step 4 ends. Step 3 sets it to 2 to 7 whole
    /// units left of the egg.
    /// </summary>
    protected float advanceToPosition;
    /// <summary>
    /// False until step 3 first runs, so the very first wait is zero and later waits last up to 20
    /// seconds.
    /// </summary>
    protected bool advancedFirstTime;
    /// <summary>
    /// Makes step 6 start the stab animation and its two coroutines only once per attack. It is
    /// reset on entering step 6.
    /// </summary>
    protected bool inRangeForAttack1;
    protected bool isDead;

    protected AudioSource audioSource;
    protected AudioClip attack_01_fx;
    protected AudioClip attack_02_fx;

    protected GameObject milkBoxWall;

    /// <summary>
    /// float.MinValue marks that no attack position has been assigned yet. Step 3 asks
    /// EnemiesManager only while it still holds this value.
    /// </summary>
    protected float positionToAttack = float.MinValue;

    // Cache
    private Collider currentColliderToDisable;
    // The delayed advance, attack or end of stab that a shield hit cancels.
    private Coroutine pendingStepChange;

    #region Settings

    public virtual float WalkSpeed
    {
        get { return 1.0f; }
    }

    public virtual int JumpPower
    {
        get { return 200; }
    }

    public virtual float Attack1Distance
    {
        get { return 4.5f; }
    }

    public virtual float Attack1LeakDamage
    {
        get { return 0.008f; }
    }

    public virtual float Attack1AnimationMaxPointTime
    {
        get { return 1.2f; }
    }

    public virtual float Attack1AnimationTotalTime
    {
        get { return 2.2f; }
    }

    public virtual float Attack2CollisionDistance
    {
        get { return 3.43f; }
    }

    public virtual int Attack2Power
    {
        get { return 90; }
    }

    #endregion

    /// <summary>
    /// Read by OnUpdate each frame. LastStep holds the step before the latest ChangeStep, which the
    /// shield recovery uses to resume.
    /// </summary>
    public int CurrentStep { get; set; }
    public int LastStep { get; set; }

    /// <summary>
    /// Must run before the first OnUpdate. The milk_box_wall object must already exist, since steps
    /// 6 and 7 read its position through this cached reference.
    /// </summary>
    protected virtual void InitValues()
    {
        CurrentStep = 0;

        audioSource = GetComponent<AudioSource>();

        milkBoxWall = GameObject.Find("milk_box_wall");
    }

    public bool IsDead()
    {
        return this.isDead;
    }

    protected virtual void OnUpdate()
    {
        switch (CurrentStep)
        {
            case 0: // Aterrizando en el plato
                // Rises 1 unit per second. At 50 frames per second each frame adds 0.02 until y
                // passes 1.8.
                transform.position = new Vector3(transform.position.x, transform.position.y + (Time.deltaTime * 1), transform.position.z);
                if (transform.position.y > 1.8)
                    ChangeStep(1);
                break;
            case 1:
                transform.position = new Vector3(transform.position.x - Time.deltaTime * WalkSpeed, transform.position.y, transform.position.z);
                // Speeds are in units per second. At the base speed of 1.0, an egg at x = 32
                // reaches 30.6 after about 1.4 s and starts the jump.
                if (transform.position.x < 30.6)
                    ChangeStep(2);
                break;
            // Steps 2, 3, 5, 8, 10 and 11 do not move the egg here; coroutines started in
            // ChangeStep time them. The empty step 11 is what keeps a dead egg still.
            case 2:
                break;
            case 3:
                break;
            case 4: // Está realizando la acción de avanzar
                transform.position = new Vector3(transform.position.x - Time.deltaTime * WalkSpeed, transform.position.y, transform.position.z);
                // The attack check comes first, so a frame that crosses both marks goes to attack
                // rather than pausing again. Example: with positionToAttack 20 and
                // advanceToPosition 22, x falling from 22.1 to 21.9 goes to step 3, which picks a
                // new advance.
                if (transform.position.x <= positionToAttack)
                    ChangeStep(5);
                else if (transform.position.x <= advanceToPosition)
                    ChangeStep(3);
                break;
            case 5: // Ha llegado a la posición de ataque y espera un tiempo
                break;
            case 6: // Está realizando el primer tipo de ataque
                // Uses the full 3D distance to the wall, not just the x gap.
                if (Vector3.Distance(transform.position, this.milkBoxWall.transform.position) > Attack1Distance)
                {
                    transform.position = new Vector3(transform.position.x - Time.deltaTime * WalkSpeed, transform.position.y, transform.position.z);
                }
                else
                {
                    if (!this.inRangeForAttack1)
                    {
                        this.inRangeForAttack1 = true;
                        GetComponent<Animator>().SetInteger("step", 3);
                        StartCoroutine(OnMaxPositionAttack1());
                        // Only the end-of-stab coroutine is kept in pendingStepChange, which is
                        // the one a shield hit stops.
                        this.pendingStepChange = StartCoroutine(OnEndAtack1());
                    }
                }
                break;
            case 7: // Está realizando el segundo tipo de ataque (saltar a la leche)                
                // Charges at three times walking speed. With wall x 10 and distance 3.43, it stops
                // at x 13.43.
                transform.position = new Vector3(transform.position.x - Time.deltaTime * WalkSpeed * 3, transform.position.y, transform.position.z);
                if (transform.position.x <= milkBoxWall.transform.position.x + Attack2CollisionDistance)
                    ChangeStep(8);
                break;
            case 8: // Ha llegado y ha impactado ya en la leche
                break;
            case 9:
                // Backs off to the right at a third of walking speed. If the new attack position
                // is already at or left of x, the next frame goes straight to step 5.
                transform.position = new Vector3(transform.position.x + Time.deltaTime * WalkSpeed / 3.0f, transform.position.y, transform.position.z);
                if (transform.position.x >= this.positionToAttack)
                    ChangeStep(5);
                break;
            case 10: // Es impactado por el disparo de la aceituna y recibe el escudo
                break;
            case 11: // Es impactado por el disparo de la aceituna en la cabeza
                break;
        }

        
    }

    /// <summary>
    /// Records the previous step, sets the new one and runs its entry actions once. The Animator's
    /// integer "step" does not follow the machine's step numbers one to one.
    /// </summary>
    public virtual void ChangeStep(int newStep)
    {
        LastStep = CurrentStep;
        CurrentStep = newStep;

        switch (CurrentStep)
        {
            case 0:
                GetComponent<Animator>().SetInteger("step", 0);
                break;
            case 1:
                GetComponent<Animator>().SetInteger("step", 1);
                break;
            case 2:
                GetComponent<Animator>().SetInteger("step", 2);
                // Physics turns on and the jump force is applied after 0.34 s. At 2.0 s physics is
                // turned off again and step 3 begins.
                StartCoroutine(OnMaxPositionBeforeJump());
                StartCoroutine(OnEndJump());
                break;
            case 3:
                GetComponent<Animator>().SetInteger("step", 0);

                // The integer overload of Random.Range excludes its upper bound, so the advance is
                // 2 to 7 whole units.
                this.advanceToPosition = transform.position.x - UnityEngine.Random.Range(2, 8);

                float delayBeforeAdvance = this.advancedFirstTime ? UnityEngine.Random.value * 20 : 0.0f;
                this.advancedFirstTime = true;

                // Only the first attack position is assigned here; later ones come from step 9 and
                // from the end of a stab.
                if (this.positionToAttack == float.MinValue)
                {
                    this.positionToAttack = EnemiesManager.Instance.GenerateNewAttackPosition(transform, positionToAttack);
                }

                // Stored so that a shield hit can stop it before the egg starts walking.
                this.pendingStepChange = StartCoroutine(OnEndDelayBeforeAdvance(delayBeforeAdvance));

                break;
            case 4:
                GetComponent<Animator>().SetInteger("step", 1);
                break;
            case 5:
                GetComponent<Animator>().SetInteger("step", 0);

                // Within this class, step 5 is only entered after step 3 has run, so this wait is
                // 0 to 20 seconds.
                float delayBeforeAttack = this.advancedFirstTime ? UnityEngine.Random.value * 20 : 0.0f;
                // The integer Range(1, 3) yields 1 or 2 with equal chance: 1 leads to the stab
                // (step 6), 2 to the charge (step 7).
                int attackType = UnityEngine.Random.Range(1, 3);

                this.pendingStepChange = StartCoroutine(OnEndDelayBeforeAttack(delayBeforeAttack, attackType));

                break;
            case 6:
                this.inRangeForAttack1 = false;
                GetComponent<Animator>().SetInteger("step", 1);
                break;
            case 7:
                GetComponent<Animator>().SetInteger("step", 7);
                break;
            case 8:
                GetComponent<Animator>().SetInteger("step", 0);
                audioSource.clip = attack_02_fx;
                audioSource.Play();
                // The charge deals Attack2Power in one call, and the egg leaves step 8 within this
                // same call, so OnUpdate never sees step 8.
                GameObject.Find("milk_box_wall").GetComponent<MilkBoxWall>().HitAttack2(Attack2Power);
                ChangeStep(9);
                break;
            case 9:
                // Each retreat gets a fresh attack position, passing the previous one to the
                // manager.
                this.positionToAttack = EnemiesManager.Instance.GenerateNewAttackPosition(transform, positionToAttack);
                GetComponent<Animator>().SetInteger("step", 4);
                break;
            case 10: // Colisión con el escudo
                // Cancels whichever delayed advance, attack or end of stab was last stored.
                if (this.pendingStepChange != null)
                {
                    StopCoroutine(this.pendingStepChange);
                }
                GetComponent<Animator>().SetInteger("step", 5);
                StartCoroutine(OnEndShieldAnimation());
                break;
            case 11: // Colisión con la cabeza
                GetComponent<Animator>().SetInteger("step", 6);
                // isDead is set before the delayed coroutines resume, so pending advance, attack,
                // stab and shield-recovery callbacks see it and do nothing.
                this.isDead = true;
                // The colliders stay on for one second, then are disabled across the whole
                // hierarchy.
                StartCoroutine(DeactiveCollidersWithDelay());
                EnemiesManager.Instance.NotifyDeath(transform);
                break;
        }
    }

    protected virtual IEnumerator OnMaxPositionAttack1()
    {
        yield return new WaitForSeconds(Attack1AnimationMaxPointTime);
        if (!this.isDead)
        {
            GameObject.Find("milk_box_wall").GetComponent<MilkBoxWall>().HitAttack1();
            // Adds to a shared per-second leak rate, so stabs stack: two base stabs raise the rate
            // by 0.016.
            Hud.CurrentMilkLeakPercentPerSecond += Attack1LeakDamage;
            audioSource.clip = attack_01_fx;
            audioSource.Play();
        }
    }

    protected virtual IEnumerator OnEndAtack1()
    {
        yield return new WaitForSeconds(Attack1AnimationTotalTime);
        if (!this.isDead)
        {
            // If the egg died during the stab it stays in step 11; otherwise it retreats through
            // step 9.
            this.positionToAttack = EnemiesManager.Instance.GenerateNewAttackPosition(transform, positionToAttack);
            ChangeStep(9);
        }
    }
    
    protected virtual IEnumerator OnMaxPositionBeforeJump()
    {
        yield return new WaitForSeconds(0.34f);
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.isKinematic = false;
        rb.useGravity = true;
        rb.detectCollisions = true;
        // Velocity is cleared so the jump force does not add to leftover motion.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        // For this angle, cos is about -0.5 and sin about 0.866. With JumpPower 200 the force is
        // about (-100, 173, 0): up and toward negative x.
        float angleInRadians = 2.0943952f;
        Vector3 angleVector = new Vector3((float)Math.Cos(angleInRadians), (float)Math.Sin(angleInRadians), Vector3.zero.z);
        angleVector *= JumpPower;
        rb.AddForce(angleVector);
    }

    protected virtual IEnumerator OnEndJump()
    {
        yield return new WaitForSeconds(2.0f);
        Rigidbody rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        rb.detectCollisions = false;
        rb.isKinematic = true;
        // Kinematic again, so OnUpdate's direct position changes drive the egg. The BoxCollider on
        // this object is disabled, while colliders on child objects keep their own state.
        GetComponent<BoxCollider>().enabled = false;
        ChangeStep(3);
    }

    protected virtual IEnumerator OnEndDelayBeforeAdvance(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (!this.isDead)
        {
            ChangeStep(4);
        }
    }

    protected virtual IEnumerator OnEndDelayBeforeAttack(float delay, int attackType)
    {
        yield return new WaitForSeconds(delay);
        if (!this.isDead)
        {
            ChangeStep(attackType == 1 ? 6 : 7);
        }
    }

    protected virtual IEnumerator OnEndShieldAnimation()
    {
        yield return new WaitForSeconds(1.8f);
        if (this.isDead)
        {
            yield break;
        }
        // LastStep is the step the shield interrupted. Moves in progress resume (0, 1), jumps and
        // advances restart from step 3, an attack wait re-rolls in step 5, and a stab or charge
        // retreats through step 9. Any other value, including 10 from a second shield hit, falls
        // back to step 3.
        switch (this.LastStep)
        {
            case 0:
                ChangeStep(0);
                break;
            case 1:
                ChangeStep(1);
                break;
            case 2:
                ChangeStep(3);
                break;
            case 3:
                ChangeStep(3);
                break;
            case 4:
                ChangeStep(3);
                break;
            case 5:
                ChangeStep(5);
                break;
            case 6:
                ChangeStep(9);
                break;
            case 7:
                ChangeStep(9);
                break;
            default:
                ChangeStep(3);
                break;
        }
    }

    public virtual void NotifyOliveCollisionWithShield()
    {
        // Called by SodaCapShield when a free-falling olive hits a living egg.
        this.ChangeStep(10);
    }

    public virtual void NotifyOliveCollisionWithHead()
    {
        // Called by EggHead when a free-falling olive hits a living egg.
        this.ChangeStep(11);
    }

    protected virtual void DeactiveCollidersRecursively(Transform _transform)
    {
        // Depth-first over this transform and every descendant, including the egg's own object.
        currentColliderToDisable = _transform.gameObject.GetComponent<Collider>();
        if (currentColliderToDisable != null)
        {
            currentColliderToDisable.enabled = false;
        }

        foreach (Transform child in _transform)
        {
            DeactiveCollidersRecursively(child);
        }
    }

    private IEnumerator DeactiveCollidersWithDelay()
    {
        yield return new WaitForSeconds(1.0f);
        DeactiveCollidersRecursively(transform);
    }
}
