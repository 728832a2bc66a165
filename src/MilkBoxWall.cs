/*
 * Drives a milk box that leaks when hit and tips when swung: HitAttack1 starts or enlarges a
 * particle effect, HitAttack2 spins the box with physics, and a coroutine freezes it once it is
 * upright again. Update loads the "Death" scene on too large a tilt, and isEmpty blocks further
 * leaking.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class MilkBoxWall : MonoBehaviour
{

    Rigidbody rb;

    bool swinging = false;
    bool isEmpty = false;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Update()
    {
        if (transform.eulerAngles.z != 0)
        {
            // Tilts of roughly 50 to 95 degrees either way count as falling; for example z = 300
            // passes the 265 to 310 test and ends the game.
            if ((transform.eulerAngles.z < -50 && transform.eulerAngles.z > -95) ||
             (transform.eulerAngles.z > 50 && transform.eulerAngles.z < 95) ||
              (transform.eulerAngles.z < 310 && transform.eulerAngles.z > 265))
            {
                SceneManager.LoadScene("Death");
            }
        }
    }
    public void HitAttack1()
    {
        if (isEmpty == false)
        {
            ParticleSystem particle = GameObject.Find("milkPSWrapper").GetComponent<ParticleSystem>();
            if (particle.isPlaying)
            {
                // Each hit while the leak is already running makes new particles 0.005 larger.
                particle.startSize = particle.startSize + 0.005f;
            }
            else
            {
                particle.Play();
            }
        }
    }
    public void HitAttack2(int power)
    {
        rb.useGravity = true;
        rb.isKinematic = false;
        rb.AddTorque(new Vector3(0, 0, power));
        swinging = true;
				StartCoroutine(CheckSwingEnd());
    }
public void StopLeakingParticleSystem()
    {
        SetIsEmpty(true);
        ParticleSystem particle = GameObject.Find("milkPSWrapper").GetComponent<ParticleSystem>();
        if (particle.isPlaying == true)
        {
            particle.Stop();
        }
    }

    IEnumerator CheckSwingEnd()
    {
        // The 2 second wait lets the box leave the upright pose first; otherwise the first check
        // could freeze it at once.
        yield return new WaitForSeconds(2f);
        while (true)
        {
            if (swinging==true)
            {
                // Near 0, or just under 360, means upright again; freezing the body holds it
                // there, and the loop breaks on the next pass.
                if (transform.eulerAngles.z > -0.001 && transform.eulerAngles.z < 0.009
                  || transform.eulerAngles.z > 359.9 && transform.eulerAngles.z <= 360)
                {
                    rb.useGravity = false;
                    rb.isKinematic = true;
                    swinging = false;
                }
                yield return new WaitForSeconds(0.2f);
            }
            // everithing done
            else
                break;
        }
    }
    public bool GetIsEmpty()
    {
        return isEmpty;
    }
    public void SetIsEmpty(bool _isEmpty)
    {
        isEmpty = _isEmpty;
    }


}
