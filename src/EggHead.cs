/*
 * Forwards olive hits on the egg's head to the parent BaseEgg as a kill, playing this object's
 * sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EggHead : MonoBehaviour
{
    // Cache
    private BaseEgg egg;

	// Use this for initialization
	void Start ()
    {
        this.egg = transform.parent.gameObject.GetComponent<BaseEgg>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        // Name containment also matches instantiated copies such as "olive_bullet(Clone)".
        if (collision.gameObject.name.Contains("olive_bullet"))
        {
            Olive currentBullet = collision.gameObject.GetComponent<Olive>();
            if (currentBullet.GetIsFreeFalling() && !this.egg.IsDead())
            {
                // Clearing the flag makes later contacts by the same olive fail the check above.
                currentBullet.SetIsFreeFalling(false);
                this.egg.NotifyOliveCollisionWithHead();
                GetComponent<AudioSource>().Play();
            }
        }        
    }
}
