/*
 * Drives one first-person weapon. A shot is allowed only after a cooldown; it raycasts for Duck
 * hits, spawns a bullet object and spends ammo, and ammo is split between chamber and bag and
 * mirrored to PlayerPrefs. A ray from the main camera locks on to a duck after it rests there for
 * lockDelay seconds. SpecialFire freezes the locked duck, fires, drops the time scale almost to
 * zero and lets a detached camera follow the bullet until ExitPrediction restores everything and
 * kills the duck if it still lives. When Fire empties the gun it schedules Reload or BeginReload
 * through Invoke, and those routines refill ammo and show the HUD buttons again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gun : MonoBehaviour
{

	Animation anim;
	AudioSource audi;

	public AnimationClip idleAnim;
	public AnimationClip fireAnim;
	public AnimationClip reloadAnim;
	public AnimationClip pickAnim;
	public AnimationClip holdAnim;

	public AudioClip fireAudio;
	public AudioClip reloadAudio;

	public Transform firingPosition;
	public GameObject primaryBullet;
	public GameObject specialBullet;
	public GameObject specialFireButton;
	public GameObject fireEffect;

	public float fireDelay = 0.5f;
	float reloadDelay = 1f;
	/// <summary>
	/// canFire starts false, so even the first shot waits until Update has counted fireTimer past
	/// fireDelay.
	/// </summary>
	bool canFire;
	float fireTimer;
	public float range = 100f;

	public int bagCapacity;
	public int bag;
	public int chamber;
	public int ammo;
	public bool multipleReload;

	public bool showCrosshair;
	public Texture2D crosshair;
	Color crosshairColor;
	public Texture2D scope;
	bool zoom;
	public int[] fovs;
	int zoomIndex;

	[Header("-----Melvavex-----")]
	public float GunShootRange = 200f;

	public float lockDelay = 2f;
	/// <summary>
	/// locked only drives the crosshair colour; lockTarget is a pending request from SpecialFire
	/// that Update consumes on the first locked frame.
	/// </summary>
	bool locked;
	bool lockTarget;
	float lockTime;

	public GameObject specialCam;
	bool prediction;
	/// <summary>
	/// 0 means idle, 1 is the slow-motion ramp after the special shot, and 2 is the bullet chase at
	/// normal speed.
	/// </summary>
	int status;
	GameObject source;
	GameObject target;

	public float jerkPitch = 10f;
	public bool useJerk;
	public float quickness = 0.3f;

	GameObject lastPosition;

	void Awake ()
	{
		anim = GetComponent<Animation>();
		audi = GetComponent<AudioSource>();
	}

	void Start ()
	{
		bagCapacity = PlayerPrefs.GetInt("BagCapacity");
		bag = PlayerPrefs.GetInt("Bag");
		ammo = PlayerPrefs.GetInt("Ammo");

		// A saved count of zero fills the chamber from the bag right away instead of starting the
		// scene empty.
		if (ammo == 0)
		{
			ReloadChamber();
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.F))
		{
			Fire();
		}

		if (!canFire)
		{
			fireTimer += Time.deltaTime;
			// With fireDelay 0.5 the next shot opens about half a second after the last attempt.
			if (fireTimer > fireDelay)
			{
				canFire = true;
				fireTimer = 0f;
			}
		}

		RaycastHit hit;

		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, range))
		{
			GameObject otherPart = hit.transform.gameObject;

			if (otherPart.tag == "Duck")
			{
				lockTime += Time.deltaTime;
				if (lockTime >= lockDelay)
				{
					// Locking onto a dead duck leaves locked false, so the crosshair stays white.
					locked = otherPart.GetComponent<Duck>().IsAlive;
					if (lockTarget)
					{
						target = otherPart;
						target.GetComponent<Duck>().Freeze();
						lockTarget = false;
					}
				}
			} 
			else 
			{
				locked = false;
				lockTime = 0f;
			}
		}
		else
		{
			lockTime = 0f;
			locked = false;
		}

		Debug.DrawRay(Camera.main.transform.position, Camera.main.transform.forward * range, Color.red);
		Debug.DrawRay(firingPosition.position, firingPosition.forward * range, Color.red);
	
		if (prediction)
		{
			// Until both the bullet and the locked duck exist, this returns early and skips the
			// crosshair colour update below. Once the shot is fired without them, it ends.
			if (!source || !target)
			{
				if (status > 0)
				{
					ExitPrediction();
				}
				return;
			}
			if (status == 1)
			{
				// The step uses the scaled deltaTime, so near timeScale 0.001 the climb starts
				// very slowly and then speeds up.
				Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, Time.deltaTime * 2f);
				specialCam.transform.LookAt(source.transform.position);
				source.transform.LookAt(target.transform);
				specialCam.transform.position += specialCam.transform.forward * 5f * Time.deltaTime;

				// Above 0.3 the ramp snaps to full speed and the chase stage begins.
				if (Time.timeScale > 0.3f)
				{
					Time.timeScale = 1f;
					status = 2;
				}
			}

			if (status == 2)
			{
				source.transform.LookAt(target.transform);

				specialCam.transform.position += specialCam.transform.forward * 5f * Time.deltaTime;

				float distance = Vector3.Distance(source.transform.position, target.transform.position);

				if (distance < 1f)
				{
					ExitPrediction();
				}
			}
		}

		if (locked)
		{
			crosshairColor = Color.red;
		}
		else
		{
			crosshairColor = Color.white;
		}
	}

	public void SpecialFire ()
	{
		// The gate matches Fire, so a special shot is never started when a normal shot would be
		// refused.
		if (canFire && ammo > 0 && !anim.IsPlaying(reloadAnim.name))
		{
			LockTarget();
			// Unparenting lets the camera fly after the bullet while the gun stays put.
			specialCam.transform.parent = null;
			specialCam.SetActive(true);
			prediction = true;
			showCrosshair = false;
			Invoke("Stage1", 0.5f);
		}
	}

	void Stage1 ()
	{
		Fire();
		Time.timeScale = 0.001f;
		status = 1;
	}
	
	public void ExitPrediction ()
	{
		prediction = false;
		lockTarget = false;
		status = 0;
		Time.timeScale = 1f;
		specialCam.SetActive(false);
		specialCam.transform.parent = transform.parent;
		// The camera goes back to the pose of the third child of the gun's parent.
		specialCam.transform.position = transform.parent.GetChild(2).position;
		specialCam.transform.rotation = transform.parent.GetChild(2).rotation;
		showCrosshair = true;
		// Removing the bullet here also stops a later frame from seeing a source and chasing it
		// again.
		Destroy(source);

		if (target)
		{
			if (target.GetComponent<Duck>().IsAlive)
			{
				target.GetComponent<Duck>().Die();
			}
		}
	}

	void OnGUI ()
	{
		if (!zoom)
		{
			if (showCrosshair && ScreenManager.Started && crosshair)
			{
				GUI.color = crosshairColor;
				GUI.DrawTexture(new Rect(Screen.width * 0.5f - crosshair.width * 0.5f, Screen.height * 0.5f - crosshair.height * 0.5f, 
					crosshair.width, crosshair.height), crosshair);
				// The colour is reset so later GUI drawing this frame is not tinted.
				GUI.color = Color.white;
			}
		}

		// This runs on every GUI call, so the field of view keeps easing toward fovs[zoomIndex]
		// even when no zoom button is pressed.
		ZoomAdjustment(zoomIndex);
	}

	public void Fire ()
	{
		if (canFire && ammo > 0 && !anim.IsPlaying(reloadAnim.name))
		{
			if (fireEffect)
			{
				Instantiate(fireEffect, firingPosition.position, firingPosition.rotation);
			}

			RaycastHit hitTarget;
			Vector3 gunForward = firingPosition.forward;
			Ray castRay = new Ray(firingPosition.position, gunForward);

			// Damage is a hit-scan limited by GunShootRange; the spawned bullet below only carries
			// the visual and its impact effects.
			if (Physics.Raycast(castRay, out hitTarget, GunShootRange))
			{
				if (hitTarget.collider.CompareTag("Duck"))
				{
					hitTarget.collider.GetComponent<Duck>().FncApplyDamage();
				}
			}

			anim.Play(fireAnim.name);
			audi.clip = fireAudio;
			audi.Play();
			DecreaseAmmo();

			if (ammo <= 0)
			{
				ScreenManager.GetChild("HudPanel", "PauseButton").SetActive(false);
				ScreenManager.GetChild("HudPanel", "FireButton").SetActive(false);
				// The reload waits reloadDelay beyond the fire animation; HUD fire and pause
				// buttons stay hidden until a reload routine turns them back on.
				Invoke(multipleReload == true ? "BeginReload" : "Reload", fireAnim.length + reloadDelay);
			}

			// source is kept so the prediction stage can steer and track this bullet.
			source = Instantiate(prediction ? specialBullet : primaryBullet, firingPosition.position, firingPosition.rotation);
			// The lifetime is range divided by speed; for example, range 100 at speed 50 removes
			// the bullet after 2 seconds.
			Destroy(source, range / source.GetComponent<Bullet>().speed);

			if (useJerk)
			{
				GetComponentInParent<Player>().Jerk();
			}
		}
		// Any call clears canFire, even a refused one, so the cooldown in Update starts again.
		canFire = false;
	}

	public void DecreaseAmmo ()
	{
		ammo -= 1;
		
		if (ammo <= 0)
		{
			ammo = 0;
		}

		PlayerPrefs.SetInt("Ammo", ammo);
	}

	public void Reload ()
	{
		if (bag > 0)
		{
			anim.Play(reloadAnim.name);
			audi.clip = reloadAudio;
			audi.Play();
			Invoke("ReloadChamber", reloadAnim.length);

			// The zoom state is saved so ReloadChamber can restore the scope after the reload
			// animation.
			PlayerPrefs.SetInt("WasZooming", zoom ? 1 : 0);
			if (zoom) { UnZoom(); }
		}

		if (ammo <= 0 && bag <= 0)
		{
			isBagEmpty = true;
		}
	}

	public void ReloadChamber ()
	{
		// For example, bag 10 with chamber 6 gives bag 4 and adds 6 to ammo, while bag 4 sets ammo
		// to 4 and empties the bag.
		if (bag >= chamber)
		{
			bag -= chamber;
			ammo += chamber;
		}
		else
		{
			ammo = bag;
			bag = 0;
		}
		PlayerPrefs.SetInt("Bag", bag);
		PlayerPrefs.SetInt("Ammo", ammo);
		isBagEmpty = false;

		ScreenManager.GetChild("HudPanel", "FireButton").SetActive(true);
		ScreenManager.GetChild("HudPanel", "PauseButton").SetActive(true);
		// Zoom is restored only from the flag that Reload saved.
		if (PlayerPrefs.GetInt("WasZooming") == 1)
		{
			Zoom();
		}
	}

	public void MultipleReload ()
	{
		if (bag > 0)
		{
			// For example, 3 rounds with a 0.5 s clip play sounds at 0, 0.5 and 1 s and add ammo
			// at 0.5, 1 and 1.5 s.
			int rounds = bag < chamber ? bag : chamber;
			for (int i = 0; i < rounds; i++)
			{
				if (i == 0)
				{
					ReloadAudio();
				}
				else
				{
					Invoke("ReloadAudio", reloadAnim.length * i);
				}

				Invoke("AddSingleAmmo", reloadAnim.length * (i + 1));
				anim.PlayQueued(reloadAnim.name);
			}
			isBagEmpty = false;
		}

		if (ammo <= 0 && bag <= 0)
		{
			isBagEmpty = true;
		}
	}

	public void AddSingleAmmo ()
	{
		if (bag >= 1)
		{
			bag -= 1;
			ammo += 1;
		}
		else
		{
			bag = 0;
			ammo = bag;
		}
		// Only ammo is written here; on the ReloadCycle path, ReloadEnd writes the bag count.
		PlayerPrefs.SetInt("Ammo", ammo);
	}

	bool isBagEmpty;

	public bool IsLocked { get { return locked; } }
	public bool IsBagEmpty { get { return isBagEmpty; } set { isBagEmpty = value; } }
	public int ZoomIndex { get { return zoomIndex; } set { zoomIndex = value; } }
	
	public void Pick ()
	{
		anim.Play(pickAnim.name);
	}

	void ReloadAudio ()
	{
		audi.clip = reloadAudio;
		audi.Play();
	}

	public void ZoomAdjustment (int index)
	{
		Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fovs[index], Time.deltaTime);
	}

	public void Zoom()
	{
		// Index 1 means fovs must hold at least two entries.
		zoomIndex = 1;
		// Passing true finds the slider even while the Scope panel is still inactive.
		ScreenManager.GetChild("HudPanel", "Scope").GetComponentInChildren<Slider>(true).value = zoomIndex;
		zoom = true;
		ScreenManager.GetChild("HudPanel", "Scope").SetActive(true);
	}

	public void UnZoom()
	{
		zoom = false;
		zoomIndex = 0;
		ScreenManager.GetChild("HudPanel", "Scope").GetComponentInChildren<Slider>().value = zoomIndex;
		ScreenManager.GetChild("HudPanel", "Scope").SetActive(false);
	}

	public void ZoomIn()
	{
		zoomIndex += 1;
		// The index is clamped to the last entry of fovs.
		if (zoomIndex >= fovs.Length - 1)
		{
			zoomIndex = fovs.Length - 1;
		}
	}

	public void ZoomOut()
	{
		zoomIndex -= 1;
		if (zoomIndex <= 0)
		{
			zoomIndex = 0;
		}
	}

	public void ToggleZoom ()
	{
		if (!zoom)
		{
			Zoom ();
			// Mouse sensitivity is 1.5 while scoped and 5.5 otherwise.
			transform.GetComponentInParent<FPSController>().sensitivityX = 1.5f;
			transform.GetComponentInParent<FPSController>().sensitivityY = 1.5f;
		}
		else if (zoom)
		{
			UnZoom ();
			transform.GetComponentInParent<FPSController>().sensitivityX = 5.5f;
			transform.GetComponentInParent<FPSController>().sensitivityY = 5.5f;
		}
	}

	public void LockTarget ()
	{
		lockTarget = true;
	}

	public void LoadWeapon1Upgrades()
	{
		int grip = PlayerPrefs.GetInt("Weapon1Grip");
		int range = PlayerPrefs.GetInt("Weapon1Range");
		// Saved levels outside the listed cases leave the current field values unchanged.
		switch (grip)
		{
		case 0:
			quickness = 0.25f;
			break;
		case 1:
			quickness = 0.30f;
			break;
		case 2:
			quickness = 0.35f;
			break;
		case 3:
			quickness = 0.40f;
			break;
		}
		switch (range)
		{
		case 0:
			this.range = 35f;
			break;
		case 1:
			this.range = 40f;
			break;
		case 2:
			this.range = 45f;
			break;
		case 3:
			this.range = 50f;
			break;
		}
	}

	public void LoadWeapon2Upgrades()
	{
		int magazine = PlayerPrefs.GetInt("Weapon2Magazine");
		int grip = PlayerPrefs.GetInt("Weapon2Grip");
		int range = PlayerPrefs.GetInt("Weapon2Range");
		int recoil = PlayerPrefs.GetInt("Weapon2Recoil");

		// Magazine level n gives a chamber of 3 × (n + 1) rounds, from 3 up to 18.
		switch (magazine)
		{
		case 0:
			chamber = 3;
			break;
		case 1:
			chamber = 6;
			break;
		case 2:
			chamber = 9;
			break;
		case 3:
			chamber = 12;
			break;
		case 4:
			chamber = 15;
			break;
		case 5:
			chamber = 18;
			break;
		}
		switch (grip)
		{
		case 0:
			quickness = 0.25f;
			break;
		case 1:
			quickness = 0.30f;
			break;
		case 2:
			quickness = 0.35f;
			break;
		case 3:
			quickness = 0.40f;
			break;
		case 4:
			quickness = 0.50f;
			break;
		case 5:
			quickness = 0.80f;
			break;
		}
		switch (range)
		{
		case 0:
			this.range = 35f;
			break;
		case 1:
			this.range = 40f;
			break;
		case 2:
			this.range = 45f;
			break;
		case 3:
			this.range = 50f;
			break;
		case 4:
			this.range = 55f;
			break;
		case 5:
			this.range = 60f;
			break;
		}
		// Higher recoil levels lower jerkPitch, reaching 0 at level 4.
		switch (recoil)
		{
		case 0:
			jerkPitch = 15f;
			break;
		case 1:
			jerkPitch = 9f;
			break;
		case 2:
			jerkPitch = 6f;
			break;
		case 3:
			jerkPitch = 3f;
			break;
		case 4:
			jerkPitch = 0f;
			break;
		}
	}
	
	public void BeginReload ()
	{
		anim.Play("ReloadStart");
		// The cycle starts only when the ReloadStart clip has finished.
		Invoke("ReloadCycle", anim["ReloadStart"].length);
	}

	public void ReloadCycle ()	
	{
		if (bag > 0)
		{
			// The round count is the smaller of bag and chamber, so a bag holding 2 rounds with
			// chamber 6 runs two cycles.
			int rounds = bag < chamber ? bag : chamber;
			for (int i = 0; i < rounds; i++)
			{
				anim.PlayQueued("ReloadCycle");
				Invoke("AddSingleAmmo", anim["ReloadCycle"].length * (i + 1));
				// Scheduled inside the loop, so ReloadEnd runs once per round, all at the same
				// time after the last cycle.
				Invoke("ReloadEnd", anim["ReloadCycle"].length * rounds);
			}
			isBagEmpty = false;
		}

		if (ammo <= 0 && bag <= 0)
		{
			isBagEmpty = true;
		}
	}

	void ReloadEnd()
	{
		anim.Play("ReloadEnd");
		// The bag count is saved once here after all the single-round additions.
		PlayerPrefs.SetInt("Bag", bag);
		ScreenManager.GetChild("HudPanel", "FireButton").SetActive(true);
		ScreenManager.GetChild("HudPanel", "PauseButton").SetActive(true);
	}
}
