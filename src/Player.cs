/*
 * Moves the rider forward while IsPlayerStart is set, and runs a one-second sideways drift to the
 * left or right with animator flags and three audio sources for idle, drift and crash. A drift
 * detaches the main camera, records zPos, stops forward travel and sets IsStartPark. Its coroutine
 * then clears the drift flag after one second. Other classes read and write the public flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public float playerSpeed;
    public float parkSpeed;
    private Animator anim;
    private GameObject cam;
    public bool IsPlayerStart;
    public bool IsStartPark;
    public bool isSpawned;
    public bool IsAlive = true;
    public bool IsActive;

    public AudioClip bikeIdleSound;
    public AudioClip bikeDriftSound;
    public AudioClip bikeCrashSound;
    public GameObject crashParticles;

    AudioSource idleSource;
    AudioSource driftSource;
    AudioSource crashSource;
    private Rigidbody rb;
    private float timer;
    [HideInInspector]
    public float zPos;

    private bool isDriftLeft;
    private bool isDriftRight;
    public float damping = 0.03f;

    private void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        // Needs at least three AudioSource components on this object, used in component order as
        // idle, drift and crash.
        idleSource = GetComponents<AudioSource>()[0];
        driftSource = GetComponents<AudioSource>()[1];
        crashSource = GetComponents<AudioSource>()[2];
        cam = Camera.main.gameObject;
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Calls SetPlayerSpeed every 10 seconds, starting 10 seconds in.
        InvokeRepeating("SetPlayerSpeed",10f,10f);
    }

    private void SetPlayerSpeed()
    {
        int randomNum = Random.Range(0,4);
    }

    /// <summary>
    /// Parenting the main camera to the rider makes it follow; both drift methods detach it again.
    /// </summary>
    public void SetCamera()
    {
        cam.transform.SetParent(transform);
    }

    void Update()
    {
        if (IsPlayerStart)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * playerSpeed);
        }
        // Drift movement is in world space, so the rider moves diagonally, at parkSpeed on each
        // axis, whatever its rotation or mirrored scale.
        if (isDriftLeft)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * parkSpeed, Space.World);
            transform.Translate(Vector3.left * Time.deltaTime * parkSpeed, Space.World);
        }
        if (isDriftRight)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * parkSpeed, Space.World);
            transform.Translate(Vector3.right * Time.deltaTime * parkSpeed, Space.World);
        }

    }

    public void PlayStartingAnim()
    {
        
        IsActive = true;
        anim.SetBool("jump",true);
    }

    public void PlayIdleSound()
    {
        idleSource.Play();
    }

    public void StopIdleSound()
    {
        idleSource.Stop();
    }

    public void PlayerDriftLeftAnim()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
        cam.transform.SetParent(null);
        zPos = transform.position.z;
        IsPlayerStart = false;
        IsStartPark = true;
        anim.SetBool("driftLeft", true);
        isDriftLeft = true;
        StopIdleSound();
        driftSource.Play();
        StartCoroutine(DriftLeft());
    }
    IEnumerator DriftLeft()
    {
        // Only the movement stops after one second; the drift animator bool stays true.
        yield return new WaitForSeconds(1.0f);
        isDriftLeft = false;
        StopCoroutine(DriftLeft());
    }

    [HideInInspector]
    public void PlayerDriftRightAnim()
    {
        // A negative x scale mirrors the model for the right drift, and the left drift resets it
        // to 1.
        transform.localScale = new Vector3(-1f, 1f, 1f);
        cam.transform.SetParent(null);
        zPos = transform.position.z;
        IsPlayerStart = false;
        IsStartPark = true;
        anim.SetBool("driftRight", true);
        isDriftRight = true;
        StopIdleSound();
        driftSource.Play();
        StartCoroutine(DriftRight());
    }
    IEnumerator DriftRight()
    {
        yield return new WaitForSeconds(1.0f);
        isDriftRight = false;
        StopCoroutine(DriftRight());
    }


}
