/*
 * A bird that flies a looping waypoint route until it is hit, then plays a death sequence, drops
 * under gravity and lands, after which it hides and resets for reuse. Update moves it forward each
 * frame and turns it toward routes[next]. A bullet contact or a FncApplyDamage call holds the body
 * kinematic for 0.15 seconds and then calls Die, which may add time, coins and score and schedules
 * Falling. Landing on terrain or water runs Fallen, which schedules Deactivate, and that either
 * restores the spawn pose through Reset or destroys the object when detachToWorld is set.
 */
using UnityEngine;

public class Duck : MonoBehaviour
{
    Animation anim;
    AudioSource audi;

    public bool update = true;

    public AnimationClip flyAnim;
    public AnimationClip deathAnim;
    public AnimationClip glideAnim;
    public AnimationClip fallingAnim;
    public AnimationClip fallenAnim;

    public AudioClip deathAudio;

    bool isAlive = true;

    public bool IsAlive
    {
        get { return isAlive; }
    }

    /// <summary>
    /// Spawn pose captured in Awake, which Reset restores before moving the bird onto the first
    /// waypoint.
    /// </summary>
    Vector3 position;
    Quaternion rotation;

    public GameObject[] routes;
    /// <summary>
    /// Index into routes of the waypoint being flown toward; with editorPosition false, Start
    /// places the bird on routes[0] and then faces routes[1], so routes needs at least two entries.
    /// </summary>
    int next = 0;

    public float speed;
    /// <summary>
    /// When true, the bird keeps its scene position and heads for routes[0] instead of being moved
    /// onto it.
    /// </summary>
    public bool editorPosition;
    /// <summary>
    /// Only stops forward motion; steering toward waypoints still runs while the bird is alive.
    /// </summary>
    bool freeze;

    public int coin;
    public int score;

    public bool updateCoin;
    public bool updateScore;

    public GameObject FallenGroundEffect;
    public GameObject FallenWaterEffect;

    /// <summary>
    /// When set, the bird leaves its parent on death and is destroyed instead of being reused.
    /// </summary>
    public bool detachToWorld;

    void Awake()
    {
        position = transform.position;
        rotation = transform.rotation;
        anim = GetComponent<Animation>();
        audi = GetComponent<AudioSource>();
    }

    void Start()
    {
        if (update)
        {
            if (!editorPosition)
            {
                transform.position = routes[next].transform.position;
                next++;
            }

            transform.LookAt(routes[next].transform);
        }

        anim.Play(flyAnim.name);
    }

    /// <summary>
    /// Puts the route index and pose back, then undoes what Fallen did to the body so a reactivated
    /// bird flies again.
    /// </summary>
    void Reset()
    {
        if (update)
        {
            transform.position = position;
            transform.rotation = rotation;

            next = 0;

            if (!editorPosition)
            {
                transform.position = routes[next].transform.position;
                next++;
            }

            transform.LookAt(routes[next].transform);
        }

        anim.Play(flyAnim.name);
        GetComponent<SphereCollider>().enabled = true;
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().isKinematic = false;

        freeze = false;
        isAlive = true;
    }

    void Update()
    {
        if (update)
        {
            if (freeze == false && ScreenManager.Started == true)
            {
                // Motion follows the facing direction: at speed 10 and a 0.02 second frame the
                // bird moves 0.2 units.
                transform.position += transform.forward * speed * Time.deltaTime;
            }

            if (isAlive == true)
            {
                float distance = Vector3.Distance(transform.position, routes[next].transform.position);

                // Within 2 units counts as reached; with four waypoints next goes 3, then 4, which
                // wraps to 0, so the route loops.
                if (distance < 2)
                {
                    next++;

                    if (next > routes.Length - 1)
                        next = 0;

                    transform.LookAt(routes[next].transform);
                }
            }
        }
    }

    public void Freeze()
    {
        freeze = true;
    }

    public void UnFreeze()
    {
        freeze = false;
    }

    public void Die()
    {
        // This guard means hits arriving after death add no further rewards or kills.
        if (isAlive == true)
        {
            if (detachToWorld == true)
            {
                transform.parent = null;
            }

            if (GameObject.FindWithTag("Player").GetComponent<Player>().isWaveMode == false)
            {
                GameObject.FindWithTag("Player").GetComponent<Player>().AddTime(75);
            }

            anim.Play(deathAnim.name);

            audi.clip = deathAudio;
            audi.Play();

            // PlayerPrefs.GetInt returns 0 for a missing key, so the first reward starts the total
            // from zero.
            if (updateCoin)
                PlayerPrefs.SetInt("CURRENT_COINS_KEY", PlayerPrefs.GetInt("CURRENT_COINS_KEY") + coin);

            if (updateScore)
                PlayerPrefs.SetInt("CURRENT_SCORE_KEY", PlayerPrefs.GetInt("CURRENT_SCORE_KEY") + score);

            // Falling starts only once the death clip has played through.
            Invoke("Falling", deathAnim.length);
            Variable.Killed += 1;

            isAlive = false;
        }
    }

    /// <summary>
    /// Plays the glide clip with a small forward push, then starts Falling after that clip's
    /// length.
    /// </summary>
    void Glide()
    {
        anim.Play(glideAnim.name);
        GetComponent<Rigidbody>().AddForce(transform.forward * 5);
        Invoke("Falling", glideAnim.length);
    }

    void Falling()
    {
        anim.Play(fallingAnim.name);
        // With gravity on, the body drops until OnCollisionEnter sees terrain or water.
        GetComponent<Rigidbody>().useGravity = true;
    }

    /// <summary>
    /// Stops and pins the body and turns off its collider so it takes no more contacts, then hides
    /// it 2 seconds after the landing clip ends.
    /// </summary>
    void Fallen()
    {
        anim.Play(fallenAnim.name);

        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<SphereCollider>().enabled = false;

        Invoke("Deactivate", fallenAnim.length + 2);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
        Reset();

        if (detachToWorld == true)
        {
            Destroy(gameObject);
        }
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    void EnableSphereCollider()
    {
        GetComponent<SphereCollider>().isTrigger = false;
    }

    /// <summary>
    /// Second half of a bullet hit: returns the body to physics, then runs Die.
    /// </summary>
    void DisableKinematic()
    {
        GetComponent<Rigidbody>().isKinematic = false;
        Die();
    }

    void OnCollisionEnter(Collision surface)
    {
        if (surface.transform.tag == "Duck")
        {
            // Two ducks pass through each other for 0.7 seconds, and their velocities are cleared
            // so the push does not knock the bird off its route.
            GetComponent<SphereCollider>().isTrigger = true;
            Invoke("EnableSphereCollider", 0.7f);

            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        else if (surface.collider.tag == "Bullet")
        {
            if (isAlive == true)
            {
                print("Bullet is hit");
                // Holding the body kinematic keeps the bird in place until DisableKinematic runs
                // 0.15 seconds later.
                GetComponent<Rigidbody>().isKinematic = true;
                Invoke("DisableKinematic", 0.15f);
            }
        }
        // A living bird is brought down only by the ground or the water.
        else if (isAlive == false || surface.transform.tag == "Terrain" || surface.transform.tag == "Water")
        {
            print("Else is called");
            Freeze();
            Fallen();

            if (surface.transform.tag == "Terrain")
            {
                Instantiate(FallenGroundEffect, transform.position, Quaternion.identity);

                // A living bird that lands here never went through Die, so the kill is counted
                // here in wave mode, and unless it is detached it shows again 4 seconds after the
                // landing clip's length.
                if (isAlive == true)
                {
                    Deactivate();

                    if (GameObject.FindWithTag("Player").GetComponent<Player>().isWaveMode == true)
                    {
                        Variable.Killed += 1;
                    }
                    if (detachToWorld == false)
                    {
                        Invoke("Activate", fallenAnim.length + 4);
                    }
                }
            }

            else if (surface.transform.tag == "Water")
            {
                Instantiate(FallenWaterEffect, transform.position, Quaternion.identity);

                if (isAlive == true)
                {
                    Deactivate();

                    if (GameObject.FindWithTag("Player").GetComponent<Player>().isWaveMode == true)
                    {
                        Variable.Killed += 1;
                    }
                    if (detachToWorld == false)
                    {
                        Invoke("Activate", fallenAnim.length + 4);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Catches bullets while the collider is a trigger, as during the 0.7 second window after two
    /// ducks collide.
    /// </summary>
    void OnTriggerEnter(Collider surface)
    {
        if (surface.transform.tag == "Bullet")
        {
            if (isAlive == true)
            {
                GetComponent<Rigidbody>().isKinematic = true;
                Invoke("DisableKinematic", 0.15f);
            }
        }
    }

    /// <summary>
    /// Lets other code hit the bird by the same kinematic pause and Die sequence that a bullet
    /// contact uses.
    /// </summary>
    public void FncApplyDamage()
    {
        if (isAlive == true)
        {
            print("Bullet is hit");

            GetComponent<Rigidbody>().isKinematic = true;
            Invoke("DisableKinematic", 0.15f);
        }
    }
}
