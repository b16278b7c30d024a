/*
 * Reacts to the rider's collisions by tag. A vehicle hit ends the run with a fall animation,
 * police and crash effects. A parking or stunt zone finishes the run and spawns the next player.
 * Path triggers ask PathGenerator for more path. isParked lets only the first of the vehicle,
 * parking or stunt outcomes happen.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCollisionHandler : MonoBehaviour
{
    public Animator anim;
    public bool isParked;
    public GameObject player;
    int rand;
    Queue<GameObject> pathTriggers = new Queue<GameObject>();

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Vehicles" && !isParked)
        {
            GetComponent<BoxCollider>().enabled = false;
            player.GetComponent<Player>().IsAlive = false;
            FallAnim();
            GameManager.Instance.SpawnPolice();
            GetComponent<AudioSource>().Play();
            GameManager.Instance.PlayCrashParticles();
            isParked = true;
        }
        else if (col.gameObject.tag == "Parking" && !isParked)
        {
            GameManager.Instance.SpawnPlayer();
            GameManager.Instance.PlayParkParticles();
            Destroy(player, 4.0f);
            isParked = true;
        }
        else if (col.gameObject.tag == "Stunt" && !isParked)
        {
            GameManager.Instance.SpawnPlayer();
            GameManager.Instance.PlayParkParticles();
            GameManager.Instance.EnableStuntButton();
            Destroy(player, 4.0f);
            isParked = true;
        }
        else if (col.gameObject.tag == "PathTrigger")
        {
            // Each trigger is queued and hidden, then shown again 3 seconds later. Every Invoke
            // dequeues one entry, so triggers come back in the order they were hit.
            pathTriggers.Enqueue(col.gameObject);
            col.gameObject.SetActive(false);            
            PathGenerator.Instance.SetPath();
            Invoke("EnablePathTrigger",3.0f);           
        }
    }
    void EnablePathTrigger()
    {        
        pathTriggers.Dequeue().SetActive(true);
    }

    void FallAnim()
    {
        // Random.Range with int arguments excludes the maximum, so rand is 0 or 1 and picks one of
        // the two fall animations.
        rand = Random.Range(0, 2);
        if (rand == 0)
        {
            anim.SetBool("fall1", true);
        }
        else
        {
            anim.SetBool("fall2", true);
        }
    }
}
