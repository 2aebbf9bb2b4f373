/*
 * Flight, impact and cleanup logic for a pooled projectile whose behaviour depends on weaponType.
 * Start resets the per-flight flags and timers and chooses the wind. FixedUpdate steers torpedoes
 * in the water and guided type 5 projectiles. Update counts down the lifetime, applies gravity and
 * wind as a force, and detects when the projectile drops below the y = 1000 water plane. It then
 * spawns splash, explosion or blast effects and drives the follow camera. DestroyProjectile resets
 * the blast zone and either returns the object to the pool or parks a running torpedo. It counts
 * finished torpedoes so the shared GameDataManager turn flags change once every torpedo is done.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    private void Start()
    {
        // Only land-based projectiles look up UIFunctions by tag; the others reach it through
        // firingVessel.uifunctions.
        if (this.isLandBased)
        {
            this.uifunctions = GameObject.FindWithTag("UIFunctionsObject").GetComponent<UIFunctions>();
        }
        this.cameraSet = false;
        // Type 2 starts with cameraSet already true, so Update's first-follow step never sets the
        // camera heading or target for it.
        if (this.weaponType == 2)
        {
            this.cameraSet = true;
        }
        this.projectilerenderer.enabled = true;
        this.blastzone.Start();
        // Depth charges are recognised only by their GameObject name here and elsewhere, and they
        // stay invisible.
        if (base.name == "depthcharge1" || base.name == "depthcharge2")
        {
            this.projectilerenderer.enabled = false;
        }
        this.windX = GameDataManager.windX;
        this.windY = GameDataManager.windY;
        // Shells (type 1) feel wind only if they belong to the player's navy and
        // GameDataManager.windOnShells is on. Other types keep the global wind.
        if (this.weaponType == 1)
        {
            if (this.whichNavy != GameDataManager.playerNavy)
            {
                this.windX = 0f;
                this.windY = 0f;
            }
            else if (!GameDataManager.windOnShells)
            {
                this.windX = 0f;
                this.windY = 0f;
            }
        }
        // Depth charges are skipped here, as they are in CreateBlastEffect's audio stop.
        if (this.weaponType == 1 || this.weaponType == 2 || this.weaponType == 4 || this.weaponType == 0)
        {
            if (base.name != "depthcharge1" && base.name != "depthcharge2")
            {
                base.audio.volume = GameDataManager.currentvolume;
            }
        }
        this.shellfollow = false;
        this.shellwhistle = false;
        this.landhit = false;
        this.DoOnce = false;
        this.DoOnce2 = false;
        this.DoOnce3 = false;
        this.startPosition = base.transform.position;
        this.alreadyHit = 0;
        this.explodeSprite = 0;
        this.waterHit = false;
        this.projectileThroughDeck = 0f;
        // Update destroys the projectile when timerProjectile reaches zero: 103 seconds by default
        // and 60 for negative types.
        this.timer = 0.4f;
        this.timerProjectile = 103f;
        if (this.weaponType < 0)
        {
            this.timer = 0f;
            this.timerProjectile = 60f;
        }
        if (this.weaponType == 0)
        {
            // A torpedo's lifetime scales with its speed; for example, a torpedoSpeed of 40 gives
            // 40 / 6.67, about 6 seconds.
            this.timerProjectile = this.torpedoSpeed / 6.67f;
            this.trail.Play();
            // The wake shader multiplier starts at zero, and FixedUpdate raises it once the
            // torpedo is in the water.
            this.wakeSurfaceRenderer.material.SetFloat("_MMultiplier", 0f);
            // While initialRun is set, the next DestroyProjectile of a land-based torpedo does not
            // add to torpsDone; that call then clears the flag.
            this.initialRun = true;
        }
        else if (this.weaponType == 5)
        {
            this.trail.Play();
        }
        // A star shell bursts while falling below this height: 2.25 above the water plane, with up
        // to 0.5 of random jitter either way.
        this.starHeight = 1002.25f + UnityEngine.Random.Range(-0.5f, 0.5f);
    }

    private void FixedUpdate()
    {
        // Torpedo steering runs only after Update has set torpedoSplash on water entry.
        if (this.weaponType == 0 && this.torpedoSplash)
        {
            float wakeMultiplier = this.wakeSurfaceRenderer.material.GetFloat("_MMultiplier");
            if (this.alreadyHit == 0)
            {
                // Until it hits, the torpedo moves 1.5 units per second along its own forward
                // axis. Slerp with t = 1 simply snaps its rotation to its heading, removing any
                // pitch and roll.
                base.transform.Translate(Vector3.forward * Time.deltaTime * 1.5f);
                base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(0f, base.transform.eulerAngles.y, 0f), 1f);
            }
            else
            {
                // After a hit, the wake fades at 0.5 per second.
                this.wakeSurfaceRenderer.material.SetFloat("_MMultiplier", wakeMultiplier - 0.5f * Time.fixedDeltaTime);
            }
            if (this.guidanceActive)
            {
                // Guidance turns the torpedo by at most torpedoTurnSpeed × 1.5 degrees per physics
                // step, 0.9 with the default. It switches off once the torpedo is within 0.02
                // degrees of the aim or within 1 unit of targetposition.
                this.torpedoGuidance.transform.LookAt(this.targetposition);
                base.transform.rotation = Quaternion.RotateTowards(base.transform.rotation, this.torpedoGuidance.transform.rotation, this.torpedoTurnSpeed * 1.5f);
                if (Vector3.Angle(base.transform.forward, this.torpedoGuidance.transform.forward) < 0.02f || Vector3.Distance(base.transform.position, this.targetposition) < 1f)
                {
                    this.guidanceActive = false;
                }
            }
            else if (wakeMultiplier < Environment.whiteLevel.r)
            {
                this.wakeSurfaceRenderer.material.SetFloat("_MMultiplier", wakeMultiplier + 0.1f * Time.fixedDeltaTime);
            }
            // Run time drains at 1.5 times real time. When it runs out, torpedoTotalRunTime is no
            // longer positive, so DestroyProjectile returns the object to the pool instead of
            // parking it.
            this.torpedoTotalRunTime -= Time.deltaTime * 1.5f;
            if (this.torpedoTotalRunTime <= 0f && this.timerProjectile > 0f)
            {
                this.DestroyProjectile();
                return;
            }
        }
        else if (this.weaponType == 5 && this.alreadyHit == 0 && this.guidanceActive)
        {
            // The guidance object's forward axis is turned toward the target by at most 0.1
            // radians per second.
            Vector3 toTarget = this.targetposition - base.transform.position;
            float maxTurn = 0.1f * Time.fixedDeltaTime;
            Vector3 heading = Vector3.RotateTowards(this.torpedoGuidance.transform.forward, toTarget, maxTurn, 0f);
            this.torpedoGuidance.transform.rotation = Quaternion.LookRotation(heading);
            // The guidance object's local Euler angles serve as the yaw and pitch errors.
            float yawError = this.torpedoGuidance.transform.localEulerAngles.y;
            float pitchError = this.torpedoGuidance.transform.localEulerAngles.x;
            // The angles are wrapped from 0..360 into -180..180, so 350 degrees becomes -10 and
            // steers the other way.
            if (yawError > 180f)
            {
                yawError -= 360f;
            }
            if (pitchError > 180f)
            {
                pitchError -= 360f;
            }
            // A sideways force grows with yaw error and a vertical force opposes pitch error,
            // twice as strongly.
            base.rigidbody.AddRelativeForce(yawError * Time.fixedDeltaTime * 2f, -pitchError * Time.fixedDeltaTime * 4f, 0f);
        }
    }

    private void Update()
    {
        // Once the lifetime is used up, DestroyProjectile runs every frame without returning, so
        // the rest of Update still runs in that frame.
        if (this.timerProjectile > 0f)
        {
            this.timerProjectile -= Time.deltaTime;
        }
        else
        {
            this.DestroyProjectile();
        }
        if (this.isaircraft)
        {
            this.blastzone.transform.position = base.transform.position;
        }
        // After detonation (explodeSprite of 10 or more) or water contact, the projectile is only
        // held still.
        if (this.explodeSprite >= 10 || this.waterHit)
        {
            base.rigidbody.velocity = Vector3.zero;
            return;
        }
        // Depth keeping: the torpedo dives at 0.2 per second while above runDepth when
        // torpdepthdirection is -1. It rises at 0.03 per second while more than 0.01 below it when
        // the direction is 1.
        if (this.weaponType == 0 && this.alreadyHit == 0)
        {
            if (base.transform.position.y > this.runDepth && this.torpdepthdirection == -1)
            {
                base.transform.Translate(Vector3.up * -0.2f * Time.deltaTime);
            }
            else if (base.transform.position.y < this.runDepth - 0.01f && this.torpdepthdirection == 1)
            {
                base.transform.Translate(Vector3.up * 0.03f * Time.deltaTime);
            }
            // The first time the torpedo drops below the water plane it splashes and stops,
            // handing movement to FixedUpdate.
            if (!this.torpedoSplash && base.transform.position.y < 1000f)
            {
                this.TorpedoSplash(this.projectilerenderer.transform.position);
                this.torpedoSplash = true;
                base.rigidbody.velocity = Vector3.zero;
            }
        }
        this.currentPosition = base.transform.position;
        Quaternion rotation = base.transform.rotation;
        // Above the water, the projectile's nose follows its velocity.
        if (this.currentPosition.y > 1000f && base.rigidbody.velocity != Vector3.zero)
        {
            rotation.SetLookRotation(base.rigidbody.velocity);
            base.transform.rotation = rotation;
        }
        if (this.weaponType > 0)
        {
            // A nonzero explodeSprite below 10 asks for detonation. Non-aircraft play the impact
            // effect once and set the value to 10 so it cannot repeat.
            if (this.explodeSprite != 0 && this.explodeSprite < 10)
            {
                if (!this.isaircraft)
                {
                    this.CreateExplosionEffect(this.projectileCalibre);
                    this.explodeSprite = 10;
                    this.CreateBlastEffect(this.currentPosition);
                }
                return;
            }
            if (this.alreadyHit == 0 && !this.guidanceActive)
            {
                // Gravity and wind are applied as force each frame. For example, a windX of 0.01
                // gives 0.01 / 0.02 = 0.5 × deltaTime sideways, against 8 × deltaTime downward.
                base.rigidbody.AddForce(this.windX / 0.02f * Time.deltaTime, -8f * Time.deltaTime, this.windY / 0.02f * Time.deltaTime);
            }
            // 999.98 is just under the y = 1000 water plane where the splashes are placed.
            if (this.currentPosition.y < 999.98f && !this.waterHit)
            {
                if (this.isaircraft)
                {
                    this.CreateSplashEffect(this.projectileCalibre);
                    this.waterHit = true;
                    this.alreadyHit = 1;
                    this.projectileThroughDeck = 0f;
                    this.CreateBlastEffect(this.currentPosition);
                    return;
                }
                if (this.weaponType < 3 || this.weaponType == 5)
                {
                    if (this.alreadyHit == 0)
                    {
                        this.CreateSplashEffect(this.projectileCalibre);
                        this.waterHit = true;
                        this.alreadyHit = 1;
                        this.projectileThroughDeck = 0f;
                        this.CreateBlastEffect(this.currentPosition);
                        return;
                    }
                }
                else if (this.weaponType == 3)
                {
                    // Type 3 becomes a torpedo: a pooled Torpedo is spawned at the surface with
                    // this heading and pushed forward. This object goes back to the pool, and the
                    // globals switch to the new object as a type 0 projectile.
                    GameObject torpedo = ObjectPoolManager.CreatePooled(this.Torpedo, new Vector3(this.currentPosition.x, 1000f, this.currentPosition.z), Quaternion.Euler(0f, rotation.eulerAngles.y, rotation.eulerAngles.z));
                    this.TorpedoSplash(this.currentPosition);
                    torpedo.rigidbody.AddRelativeForce(Vector3.forward * 50f);
                    base.rigidbody.velocity = Vector3.zero;
                    ObjectPoolManager.DestroyPooled(base.gameObject);
                    GameDataManager.currentProjectile = torpedo;
                    GameDataManager.currentProjectileType = 0;
                }
                else if (this.weaponType == 4)
                {
                    ObjectPoolManager.CreatePooled(this.Explosion[0], new Vector3(this.currentPosition.x, 1000f, this.currentPosition.z), Quaternion.identity);
                    this.DestroyProjectile();
                }
                // Types 1 and 2 reach this point only when alreadyHit is already nonzero, because
                // first contact returned above.
                if (this.weaponType > 0 && this.weaponType < 3 && this.alreadyHit < 2)
                {
                    this.CreateBlastEffect(this.currentPosition);
                    return;
                }
            }
        }
        // Torpedoes and guided projectiles detonate with a plume (calibre 0), and their remaining
        // lifetime is cut to 5 seconds.
        if (this.weaponType == 0 || this.weaponType == 5)
        {
            if (this.explodeSprite != 0 && this.explodeSprite < 10)
            {
                this.CreateSplashEffect(0f);
                this.explodeSprite = 10;
                this.timerProjectile = 5f;
                this.CreateBlastEffect(this.currentPosition);
                this.trail.Stop();
            }
        }
        if (this.weaponType < 0 && this.explodeSprite != 0 && this.explodeSprite < 10)
        {
            this.timerProjectile = 5f;
            this.CreateExplosionEffect(this.projectileCalibre);
            this.explodeSprite = 10;
        }
        // With the HUD off, the object goes straight back to the pool, skipping
        // DestroyProjectile's bookkeeping.
        if (!GameDataManager.HUDActive)
        {
            base.rigidbody.velocity = Vector3.zero;
            ObjectPoolManager.DestroyPooled(base.gameObject);
            return;
        }
        if (this.weaponType == 1)
        {
            if (base.rigidbody.velocity.y < 0f)
            {
                // A falling star shell below starHeight spawns its burst, which the camera follows
                // if followIJN is set. Its StarShell is appended by copying combatai.starshells
                // into an array one entry longer, and then the shell is destroyed.
                if (this.starShell && base.transform.position.y < this.starHeight)
                {
                    UIFunctions.autoNextTimer = 3f;
                    GameObject starShellBurst = ObjectPoolManager.CreatePooled(this.starshellObject, base.transform.position, Quaternion.Euler(0f, GameDataManager.smokeAngle, 0f));
                    if (GameDataManager.followIJN)
                    {
                        ManualCameraZoom.target = starShellBurst.transform;
                    }
                    this.firingVessel.uifunctions.StarShell(base.transform.position);
                    int count = this.firingVessel.uifunctions.combatai.starshells.Length;
                    StarShell[] starshells = new StarShell[count + 1];
                    for (int i = 0; i < count; i++)
                    {
                        starshells[i] = this.firingVessel.uifunctions.combatai.starshells[i];
                    }
                    starshells[starshells.Length - 1] = starShellBurst.GetComponent<StarShell>();
                    this.firingVessel.uifunctions.combatai.starshells = starshells;
                    this.firingVessel.uifunctions.SetStarshellLight();
                    this.DestroyProjectile();
                    return;
                }
                if (!this.shellwhistle)
                {
                    // The whistle pitch drops with calibre: 16 gives 0.8 and 40 gives 0.5.
                    this.projectileaudio.pitch = 1f - this.projectileCalibre / 80f;
                    this.projectileaudio.PlayOneShot(this.whistle);
                    this.shellwhistle = true;
                }
                if (!this.shellfollow)
                {
                    this.shellfollow = true;
                }
            }
        }
        if (!GameDataManager.followIJN)
        {
            return;
        }
        // Shells are followed only while falling, and only after the descent branch above has set
        // shellfollow.
        if (this.weaponType == 1 && (base.rigidbody.velocity.y > 0f || !this.shellfollow))
        {
            return;
        }
        if (base.name == "depthcharge1" || base.name == "depthcharge2" || this.isaircraft)
        {
            return;
        }
        if (this.cameraFollowObject)
        {
            // On the first followed frame the camera can take the projectile's heading and target;
            // after that the target is kept only until a hit. LateUpdate is called directly so the
            // camera updates in this same frame.
            if (!this.cameraSet)
            {
                if (GameDataManager.followIJNAutoRotate)
                {
                    ManualCameraZoom.x = base.transform.rotation.eulerAngles.y;
                }
                if (GameDataManager.followIJN)
                {
                    ManualCameraZoom.target = base.transform;
                }
                this.cameraSet = true;
            }
            if (this.alreadyHit == 0)
            {
                ManualCameraZoom.target = base.transform;
            }
            GameDataManager.manualcamerazoom.LateUpdate();
        }
    }

    public void DestroyProjectile()
    {
        // The blast zone is reset to a tiny, inactive state so the pooled object starts its next
        // flight clean.
        base.rigidbody.velocity = Vector3.zero;
        this.blastzone.expand = false;
        this.blastzone.collisionvolume.radius = 0.01f;
        this.blastzone.superstructurehit = false;
        this.blastzone.bouyancyhit = false;
        this.blastzone.damagedealt = false;
        this.blastzone.decalApplied = false;
        // Aircraft only set their long timer here and are not returned to the pool.
        if (this.isaircraft)
        {
            this.aircraft.timerLong = 2f;
            return;
        }
        if (this.weaponType == 0)
        {
            // Ship-launched torpedo: if it is unhit and still has run time, it is parked, with the
            // script, collider and blast volume disabled and the trail paused. Otherwise its
            // launcher slot is marked used and it is returned to the pool.
            if (!this.isLandBased)
            {
                this.firingVessel.uifunctions.combatai.torpsDone++;
                if (this.alreadyHit == 0 && this.torpedoTotalRunTime > 0f)
                {
                    this.guidanceActive = false;
                    this.trail.Pause();
                    base.enabled = false;
                    this.shellbox.enabled = false;
                    this.blastzone.collisionvolume.enabled = false;
                }
                else
                {
                    this.shellbox.enabled = true;
                    this.blastzone.collisionvolume.enabled = true;
                    this.firingVessel.torpedoSource.torpedoSlotsUsed[this.torpedoID] = true;
                    ObjectPoolManager.DestroyPooled(base.gameObject);
                }
                // When torpsDone reaches totalTorpsinWater, the action completes, and the turn
                // passes if the torpedoes belong to the player's navy.
                if (this.firingVessel.uifunctions.combatai.torpsDone >= this.firingVessel.uifunctions.combatai.totalTorpsinWater)
                {
                    this.CompleteAction();
                    GameDataManager.ActionDone = true;
                    if (this.whichNavy == GameDataManager.playerNavy)
                    {
                        GameDataManager.PlayersTurn = false;
                    }
                }
            }
            else
            {
                // Land-based torpedoes follow the same park-or-pool rule. Navy 0 marks its slot in
                // alliesAerialTorpsUsed and every other navy in axisAerialTorpsUsed.
                if (this.whichNavy == 0)
                {
                    if (!this.initialRun)
                    {
                        this.uifunctions.combatai.torpsDone++;
                    }
                    this.initialRun = false;
                    if (this.alreadyHit == 0 && this.torpedoTotalRunTime > 0f)
                    {
                        this.guidanceActive = false;
                        this.trail.Pause();
                        this.shellbox.enabled = false;
                        this.blastzone.collisionvolume.enabled = false;
                        base.enabled = false;
                    }
                    else
                    {
                        this.uifunctions.aircraftmanager.alliesAerialTorpsUsed[this.torpedoID] = true;
                        this.shellbox.enabled = true;
                        this.blastzone.collisionvolume.enabled = true;
                        ObjectPoolManager.DestroyPooled(base.gameObject);
                    }
                }
                else
                {
                    if (!this.initialRun)
                    {
                        this.uifunctions.combatai.torpsDone++;
                    }
                    this.initialRun = false;
                    if (this.alreadyHit == 0 && this.torpedoTotalRunTime > 0f)
                    {
                        this.guidanceActive = false;
                        this.trail.Pause();
                        this.shellbox.enabled = false;
                        this.blastzone.collisionvolume.enabled = false;
                        base.enabled = false;
                    }
                    else
                    {
                        this.uifunctions.aircraftmanager.axisAerialTorpsUsed[this.torpedoID] = true;
                        this.shellbox.enabled = true;
                        this.blastzone.collisionvolume.enabled = true;
                        ObjectPoolManager.DestroyPooled(base.gameObject);
                    }
                }
                if (this.uifunctions.combatai.torpsDone >= this.uifunctions.combatai.totalTorpsinWater)
                {
                    this.CompleteAction();
                    GameDataManager.ActionDone = true;
                    if (this.whichNavy == GameDataManager.playerNavy)
                    {
                        GameDataManager.PlayersTurn = false;
                    }
                }
            }
            return;
        }
        // Other weapons complete the action unless they are depthcharge2 or a type 1 shell that is
        // not camera-followed.
        if ((this.weaponType != 1 || this.cameraFollowObject) && base.name != "depthcharge2")
        {
            this.CompleteAction();
            // The turn passes only if the action is done and the shooter is the player's navy.
            if (GameDataManager.ActionDone && this.whichNavy == GameDataManager.playerNavy)
            {
                GameDataManager.PlayersTurn = false;
            }
        }
        ObjectPoolManager.DestroyPooled(base.gameObject);
    }

    private void CompleteAction()
    {
        // Only a camera-followed projectile sets ActionDone, and only if it is not set yet.
        // Because cameraFollowObject is cleared afterwards, repeat calls do nothing.
        if (this.cameraFollowObject && !GameDataManager.ActionDone)
        {
            GameDataManager.ActionDone = true;
            if (ManualCameraZoom.target == base.transform && !this.isaircraft)
            {
                ManualCameraZoom.followingAircraft = false;
            }
        }
        this.cameraFollowObject = false;
    }

    public void CreateExplosionEffect(float calibre)
    {
        // The impact effect comes from the firing vessel's database. Aircraft also stop their
        // first smoke system.
        this.firingVessel.uifunctions.database.CreateImpactEffect(calibre, base.transform.position);
        if (this.isaircraft && this.aircraft.smoke[0].isPlaying)
        {
            this.aircraft.smoke[0].Stop();
        }
    }

    public void CreateSplashEffect(float calibre)
    {
        // Splash size depends on calibre: 0 gives the torpedo plume, below 8 small, below 12
        // medium and anything else large; for example, 10 gives medium.
        if (this.isaircraft)
        {
            return;
        }
        if (base.name == "depthcharge1" || base.name == "depthcharge2")
        {
            // The 0 height passed here does not matter, because TorpedoSplash always places the
            // splash at y = 1000.
            this.TorpedoSplash(new Vector3(this.currentPosition.x, 0f, this.currentPosition.z));
            return;
        }
        if (calibre == 0f)
        {
            ObjectPoolManager.CreatePooled(this.torpedoPlume, new Vector3(this.currentPosition.x, 1000f, this.currentPosition.z), Quaternion.identity);
            return;
        }
        if (calibre < 8f)
        {
            ObjectPoolManager.CreatePooled(this.splashSmall, new Vector3(this.currentPosition.x, 1000f, this.currentPosition.z), Quaternion.identity);
            return;
        }
        if (calibre < 12f)
        {
            ObjectPoolManager.CreatePooled(this.splashMedium, new Vector3(this.currentPosition.x, 1000f, this.currentPosition.z), Quaternion.identity);
            return;
        }
        ObjectPoolManager.CreatePooled(this.splashLarge, new Vector3(this.currentPosition.x, 1000f, this.currentPosition.z), Quaternion.identity);
    }

    private void TorpedoSplash(Vector3 splashlocation)
    {
        // Always a small splash on the water plane at the given x and z.
        ObjectPoolManager.CreatePooled(this.splashSmall, new Vector3(splashlocation.x, 1000f, splashlocation.z), Quaternion.identity);
    }

    public void CreateBlastEffect(Vector3 location)
    {
        // Stops and hides the projectile. The blast zone expands only once, guarded by its expand
        // flag.
        base.rigidbody.velocity = Vector3.zero;
        this.projectilerenderer.enabled = false;
        if (base.name != "depthcharge1" && base.name != "depthcharge2")
        {
            base.audio.Stop();
        }
        if (!this.blastzone.expand)
        {
            this.blastzone.expand = true;
            // Range is the straight-line distance from the launch point to the impact point.
            float range = Vector3.Distance(this.startPosition, base.transform.position);
            if (this.cameraFollowObject && this.weaponType == 1)
            {
                // For camera-followed shells, landing data is written at index shotsfired of the
                // main gun source, or of the secondary one when secondaryShell is set.
                GunSource gunSource = this.firingVessel.gunSource;
                if (this.secondaryShell)
                {
                    gunSource = this.firingVessel.secondaryGunSource;
                }
                if (this.weaponType == 1 && this.whichNavy != GameDataManager.playerNavy)
                {
                    // Enemy shell: keeps the entry's x and stores the range and the impact x. It
                    // also records the impact position and the range in lastShotSolution.z.
                    gunSource.shotHistory[gunSource.shotsfired] = new Vector3(gunSource.shotHistory[gunSource.shotsfired].x, range, base.transform.position.x);
                    gunSource.lastShotXY.x = base.transform.position.x;
                    gunSource.lastShotXY.y = base.transform.position.z;
                    gunSource.positionHistory[gunSource.shotsfired].z = base.transform.position.x;
                    gunSource.positionHistory[gunSource.shotsfired].w = base.transform.position.z;
                    gunSource.lastShotSolution = new Vector3(gunSource.lastShotSolution.x, gunSource.lastShotSolution.y, range);
                    return;
                }
                if (this.weaponType == 1 && this.whichNavy == GameDataManager.playerNavy)
                {
                    // Player shell: stores the range and the impact offset from the firing vessel
                    // in x and z. Star shells record nothing.
                    float offsetX = base.transform.position.x - this.firingVessel.transform.position.x;
                    float offsetZ = base.transform.position.z - this.firingVessel.transform.position.z;
                    if (!this.starShell)
                    {
                        gunSource.shotHistory[gunSource.shotsfired] = new Vector4(gunSource.shotHistory[gunSource.shotsfired].x, range, offsetX, offsetZ);
                        gunSource.positionHistory[gunSource.shotsfired].z = base.transform.position.x;
                        gunSource.positionHistory[gunSource.shotsfired].w = base.transform.position.z;
                    }
                }
            }
        }
    }

    public GameObject splashLarge;

    public GameObject splashMedium;

    public GameObject splashSmall;

    public GameObject torpedoPlume;

    public GameObject[] Explosion;

    public GameObject Puff;

    public GameObject Torpedo;

    public GameObject torpedoGuidance;

    /// <summary>
    /// 0 means not yet hit; water contact sets it to 1.
    /// </summary>
    public int alreadyHit;

    public bool waterHit;

    public float torpedoDrift;

    /// <summary>
    /// Values from 1 to 9 request detonation; 10 marks it as done.
    /// </summary>
    public int explodeSprite;

    /// <summary>
    /// Chooses behaviour: negative types, 0 torpedo, 1 shell with whistle and star shell handling,
    /// 3 spawns a Torpedo on entering the water, 4 spawns Explosion[0], 5 guided.
    /// </summary>
    public int weaponType;

    public int whichNavy;

    public float projectileCalibre;

    public float projectileDamageModifier;

    public float projectileArmorPiercing;

    public float projectileThroughDeck;

    public Vector3 startPosition;

    public float launchAngle;

    private Vector3 currentPosition;

    private float timer;

    private float waketimer;

    /// <summary>
    /// Remaining lifetime in seconds; Update destroys the projectile at zero.
    /// </summary>
    public float timerProjectile;

    public bool DoOnce;

    public bool DoOnce2;

    public bool DoOnce3;

    public bool hasTDC;

    public bool hasDetonators;

    public float xdestroy;

    public Rigidbody projectilebody;

    public bool landhit;

    public Renderer projectilerenderer;

    public bool shellfollow;

    public bool shellwhistle;

    public AudioClip whistle;

    public AudioSource projectileaudio;

    public float projectilepitch;

    public BoxCollider shellbox;

    public float windX;

    public float windY;

    public Blastzone blastzone;

    public bool isaircraft;

    public Aircraft aircraft;

    public bool cameraSet;

    /// <summary>
    /// Index into the torpedo slot arrays marked in DestroyProjectile.
    /// </summary>
    public int torpedoID;

    public float torpedoSpeed = 0.5f;

    public float torpedoTurnSpeed = 0.6f;

    public bool guidanceActive;

    public bool isLandBased;

    public UIFunctions uifunctions;

    public Vector3 targetposition;

    public Vessel firingVessel;

    public bool secondaryShell;

    /// <summary>
    /// Set on the projectile whose completion ends the action; CompleteAction clears it.
    /// </summary>
    public bool cameraFollowObject;

    public bool torpedoSplash;

    /// <summary>
    /// Drains at 1.5 per second once in the water; zero or less means the run is over.
    /// </summary>
    public float torpedoTotalRunTime;

    public ParticleSystem trail;

    public Renderer wakeSurfaceRenderer;

    public float runDepth;

    /// <summary>
    /// -1 dives toward runDepth and 1 rises toward it.
    /// </summary>
    public int torpdepthdirection;

    public bool initialRun;

    public bool starShell;

    public GameObject starshellObject;

    public float starHeight;
}
