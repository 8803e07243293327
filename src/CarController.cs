/*
 * Drives the player car each frame: Update runs the boost meter in GasSys and then, while the menu
 * is in game, applies brake, gas or coasting to currentSpeed. It also shifts through seven gears
 * by speed thresholds, derives RPM for engine pitch, tilts the body, moves it forward and
 * sideways, clamps it to the road, and handles skid trails, blinking invulnerability and score.
 * The AI collider callbacks (enter, stay, exit) change this car's speed, the car and game status
 * held in GameController's static fields, and the hit AI car's crash state. Start prepares the car
 * only for the object returned by `instance` and only in game. prepareForGame sets carTransform,
 * the renderers and the skid emitters that Update's in-game branch relies on. The public setters
 * apply color, decal, plate and tires to the car.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CarController : MonoBehaviour
{
    /// <summary>
    /// Not serialized by Unity, so every instance starts at the initializer, which equals
    /// baseSpeed.
    /// </summary>
    [System.NonSerialized]
    public float currentSpeed = 25f;
    /// <summary>
    /// Shared by all instances: GasSys sets it true once the meter refills to 100 and false when a
    /// boost drains it to 0.
    /// </summary>
    public static bool canGas = false;
    public GameObject GasNo;
    /// <summary>
    /// Boost meter level; GasSys keeps it within 0..100.
    /// </summary>
    public float addGas_Value;
    /// <summary>
    /// Added to speedFactor when moving the car: equal to addGasSpeed_uplimit while boosting,
    /// otherwise 0.
    /// </summary>
    public float addGas_Factor;
    /// <summary>
    /// Boost flag read by GasSys every frame; GasSys clears it whenever the meter is empty.
    /// </summary>
    public static bool InGas;
    /// <summary>
    /// prepareSkids looks for names containing "back_left" and "back_right", and SpecailCar indexes
    /// entries 0, 2 and 3, so at least four containers are expected.
    /// </summary>
    public Transform[] tireContainers;
    public string model;

    public Shader bodyShader;

    public Shader bodyWithDecalShader;

    public Transform[] muzzleContainers;

    /// <summary>
    /// Rebuilt with length 4 by setTires, so no more than four tire containers fit.
    /// </summary>
    public Transform[] tires;
    /// <summary>
    /// After setTires this holds the world height of the last tire instantiated.
    /// </summary>
    public float originalTireHeight;

    /// <summary>
    /// prepareForGame detaches it and moves it to the level's light zone; setTires uses it as the
    /// light probe anchor for every tire.
    /// </summary>
    public Transform lightProbeAnchor;

    public GameObject muzzlePrefab;

    public ParticleSystem[] muzzleParticleSystems;

    public Transform plateTransform;

    public Transform shadowGameTransform;

    public Transform shadowGarageTransform;
    /// <summary>
    /// Half extents of the car; used for crash particle positions, the road clamp, rect and the
    /// editor gizmo.
    /// </summary>
    public float halfWidth;
    public float halfLength;
    public float cameraOffsetZ;
    public float cameraOffsetY;
    [HideInInspector]
    public float totalGasDuration;
    [HideInInspector]
    public float maxGasDuration;
    [HideInInspector]
    public float currentStrafeSpeed;

    /// <summary>
    /// Brake light renderer; its shared material's "_On" value is set to 0.5 or 1.
    /// </summary>
    public Renderer stopsRenderer;

    //Skid
    public GameObject skidMark;

    public float steeringAngle;
    [HideInInspector]
    public bool hasExtraLife = true;
    /// <summary>
    /// Value copied into addGas_Factor while boosting; at 1.3 the forward step uses 0.1 + 1.3
    /// instead of 0.1.
    /// </summary>
    public float addGasSpeed_uplimit = 1.3f;
    Transform carTransform;
    private bool colliderEnabled;

    private float currentBlinkDuration;

    private float currentRPM;

    /// <summary>
    /// Turns currentSpeed into world units per second: a speed of 25 with 0.1 moves the car 2.5
    /// units per second.
    /// </summary>
    public float speedFactor = .1f;

    /// <summary>
    /// Negative, so the body leans against the steering; the lateral move divides by it to turn
    /// that lean back into motion toward the steered side.
    /// </summary>
    public float zRotationCameraMultiplier = -2;

    GameFlareController gameFlareController;

    bool inGame;
    bool skidLeftEnabled = false;
    private bool isSkidding = false;

    /// <summary>
    /// These layer IDs are filled in by prepareForGame.
    /// </summary>
    int layerOfAI_BACK;
    int layerOfAI_FRONT;
    int layerOfAI_LEFT;
    int layerOfAI_RIGHT;
    int layerOfEXTRA_TILECOLLIDER;
    int layerOfEXTRA_TIME;

    /// <summary>
    /// Latch so one contact with the road edge calls hitRoadSide once; it re-arms only after the
    /// car is 0.25 back inside both edges.
    /// </summary>
    private bool canHitRoadSide = true;

    private int currentGear = 1;

    /// <summary>
    /// Seconds of blinking after a realign before makeVulnerable runs.
    /// </summary>
    private float invulnerableDuration = 1f;

    private float maxRPM = 3000f;

    /// <summary>
    /// Half width of the road; availableRoadWidth = roadWidth - halfWidth is the largest |x| the
    /// car center may reach.
    /// </summary>
    private float roadWidth = 8f;

    /// <summary>
    /// Seconds between renderer toggles while blinking.
    /// </summary>
    private float singleblinkDuration = .1f;

    /// <summary>
    /// Floor for braking (outside SMALL_HIT), coasting and road-side hits, and the speed restored
    /// by realignCar and resetCar.
    /// </summary>
    private float baseSpeed = 25f;

    private float xRotationFactor = 2;
    /// <summary>
    /// Slerp rate for the body tilt in Update and for front wheel steering in SpecailCar.
    /// </summary>
    float yanaYatmaSmooth = 10f;
    private float yRotationConstant = 3f;

    private float yRotationFactor = .035f;

    private float zRotationConstant = 4f;

    private float zRotationFactor = .05f;
    float zRotationSpeed;

    private MeshRenderer[] renderers;
    private float shadowXOffset;
    Quaternion bodyTargetRotation;
    private float yRotationAngle;

    private static CarController _instance;

    SoundController soundController;

    /// <summary>
    /// Lower speed of each gear for rpmForSpeed, which reads indexes 1..7; Update's shift
    /// thresholds 50, 75, 102, 130, 150 and 175 match indexes 2..7.
    /// </summary>
    private float[] speedAtGears = { 0, 25, 50, 75, 102, 130, 150, 175 };

    private TrailRenderer skidRightTrail;
    private ParticleSystem skidRightSmoke;

    private bool skidRightEnabled = false;

    private float totalBlinkDuration;
    int stopsFloatID;
    Quaternion targetRotation;
    private TrailRenderer skidLeftTrail;
    float xRotationAngle;
    float xRotationSpeed;
    float availableRoadWidth;
    float yRotationSpeed;
    float zRotationAngle;
    private ParticleSystem skidLeftSmoke;
    /// <summary>
    /// Built lazily by cachedCarData from model.
    /// </summary>
    private CachedCarData _cachedCarData;

    private bool skidBrakeEnabled = false;
    private CarData _carData;
    private bool isChangingGear = false;
    /// <summary>
    /// Counts frames spent at top speed with the gas held; after 250 of them the traffic is raised.
    /// </summary>
    int MaxspeedFactor = 0;

    public Vector3 ThisCarTireScale = new Vector3(1.1f, 1.1f, 1.1f);

    /// <summary>
    /// Divisor for wheel spin: at speed 100 the wheels turn 100 / 2000 = 0.05 degrees per frame.
    /// </summary>
    public float WheelcurrentLevel = 2000f;
    /// <summary>
    /// Multiplies yRotationAngle to give the front wheels' steering yaw.
    /// </summary>
    public float WheelTurnLevel = 4f;

    public void Awake()
    {
        // Caches the ID of the brake light shader property so turnStopsOn and turnStopsOff don't
        // look it up by string.
        stopsFloatID = Shader.PropertyToID("_On");
    }

    /// <summary>
    /// enemyLowerSpeed is how much faster the player is than the AI car. &amp;&amp; binds tighter
    /// than ||, so an AI car driving the other way always causes a full crash, even if it is
    /// already crashed. A same-direction car causes one only when it has not crashed and the gap is
    /// at least 35: player 100 against AI 60 gives 40, a crash; player 80 against AI 60 gives 20, a
    /// small hit handled by side.
    /// </summary>
    public void AIColliderEnter(CollisionType collisionType, AIController aiController)
    {
        float enemySpeed = aiController.speed;
        float enemyLowerSpeed = currentSpeed - enemySpeed;
        bool isSameDirection = aiController.isSameDirection;

        // Only a NORMAL car in a running game reacts, so blinking, small-hit or crashed states
        // ignore new contacts.
        if (GameController.carStatus == CarStatus.NORMAL && GameController.gameStatus == GameStatus.INGAME)
        {
            if (!isSameDirection || enemyLowerSpeed >= 35 && !aiController.isCrashed)
            {
                GameController.instance.playerMadeCrash();

                CameraController.instance.shakeCamera(currentSpeed);

                // The broken glass side is chosen by whether the AI car's x is left of this car's.
                if (aiController.aiTransform.position.x < carTransform.position.x)
                {
                    InGameController.instance.displayBrokenGlass(true);
                }
                else
                {
                    InGameController.instance.displayBrokenGlass(false);
                }
                // The crash particle is placed at the right, left or front edge using the half
                // extents.
                if (collisionType == CollisionType.RIGHT)
                {
                    GameController.instance.playCrashParticleAtPos(transform.position + halfWidth * Vector3.right);
                }
                else if (collisionType == CollisionType.LEFT)
                {
                    GameController.instance.playCrashParticleAtPos(transform.position - halfWidth * Vector3.right);
                }
                else
                {
                    GameController.instance.playCrashParticleAtPos(transform.position + halfLength * Vector3.forward);
                }

                soundController.playFromPool(AudioType.CRASH);

                // The player takes the AI car's speed, negated for oncoming traffic, so a head-on
                // crash pushes the car backward at the AI car's speed.
                if (aiController.isSameDirection)
                {
                    currentSpeed = enemySpeed;
                }
                else
                {
                    currentSpeed = -enemySpeed;
                }

                soundController.fadeOutCarEngineVolume();
                // Marking the AI car crashed keeps the small-hit branches from handling it again.
                aiController.isCrashed = true;
                aiController.switchStops(true);
            }
            else if (enemyLowerSpeed < 35 && collisionType == CollisionType.RIGHT)
            {
                // First scrape on the right only: the AI car gets yRotation 1; the left branch
                // below uses -1.
                if (!aiController.isCrashed)
                {
                    CameraController.instance.shakeCamera(currentSpeed);
                    aiController.isCrashed = true;
                    aiController.yRotation = 1f;
                    aiController.switchStops(true);
                    //Sound Effect
                    soundController.playFromPool(aiController.hornType);
                    soundController.playFromPool(AudioType.HIT);
                }
            }
            else if (enemyLowerSpeed < 35 && collisionType == CollisionType.LEFT)
            {
                if (!aiController.isCrashed)
                {
                    CameraController.instance.shakeCamera(currentSpeed);
                    aiController.isCrashed = true;
                    aiController.yRotation = -1f;
                    aiController.switchStops(true);
                    //Sound Effect
                    soundController.playFromPool(aiController.hornType);
                    soundController.playFromPool(AudioType.HIT);
                }
            }
            else if (enemyLowerSpeed < 35 && collisionType == CollisionType.FRONT)
            {
                //Small Hit
                GameController.carStatus = CarStatus.SMALL_HIT;
                var playerPos = carTransform.position;
                // Keeps this car's front behind the AI car's rear: with AI z 50 and both half
                // lengths 2, player z is capped at 46.
                playerPos.z = Mathf.Min(playerPos.z, aiController.aiTransform.position.z - aiController.halfLength - halfLength);
                carTransform.position = playerPos;

                if (!aiController.isCrashed)
                {
                    // The new speed is min(current, ai - (current - ai) * 0.5), at least 0: at 70
                    // against 50 it becomes 40; at 40 against 50 it stays 40.
                    currentSpeed = Mathf.Max(0, Mathf.Min(currentSpeed, aiController.speed - (currentSpeed - aiController.speed) * .5f));
                    CameraController.instance.shakeCamera(currentSpeed);
                    //Sound Effect
                    soundController.playFromPool(aiController.hornType);
                    soundController.playFromPool(AudioType.HIT);
                    aiController.isCrashed = true;
                    aiController.switchStops(true);
                    var xDifference = carTransform.position.x - aiController.transform.position.x;

                    // Offset above 5 sends the AI car to yRotation 1, from -5 to 5 to 0, below -5
                    // to -1.
                    if (xDifference > 5)
                    {
                        // right
                        aiController.yRotation = 1;
                    }
                    else if (xDifference >= -5)
                    {
                        // middle
                        aiController.yRotation = 0;
                    }
                    else
                    {
                        aiController.yRotation = -1;
                    }
                }
            }
            else if (enemyLowerSpeed < 35 && collisionType == CollisionType.BACK)
            {
                //Small Hit
                GameController.carStatus = CarStatus.SMALL_HIT;

                if (!aiController.isCrashed)
                {
                    CameraController.instance.shakeCamera(currentSpeed);
                    soundController.playFromPool(aiController.hornType);
                    soundController.playFromPool(AudioType.HIT);
                    //Sound Effect
                    aiController.speed = Mathf.Max(0, currentSpeed - 2);
                    aiController.isCrashed = true;
                    aiController.switchStops(true);
                    var xDifference = carTransform.position.x - aiController.transform.position.x;

                    // Rear hits use a tighter ±1 band to pick the AI car's swerve direction.
                    if (xDifference > 1)
                    {
                        // right
                        aiController.yRotation = 1;
                    }
                    else if (xDifference < -1)
                    {
                        aiController.yRotation = -1;
                    }
                    else
                    {
                        aiController.yRotation = 0;
                    }
                }
            }
        }
    }

    public void AIColliderExit()
    {
        // Restores the strafe speed the side-contact handlers may have changed, and ends only
        // SMALL_HIT, leaving other statuses alone.
        currentStrafeSpeed = carData.upgradedHandling;

        if (GameController.carStatus == CarStatus.SMALL_HIT)
        {
            GameController.carStatus = CarStatus.NORMAL;
        }
    }

    /// <summary>
    /// Runs on every contact frame; side contacts are handled whatever the status, and front
    /// contacts only while the game runs and the car is neither crashed nor blinking.
    /// </summary>
    public void AIColliderStay(CollisionType collisionType, AIController aiController)
    {
        //Same as enter but for performance
        if (collisionType == CollisionType.RIGHT)
        {
            handleRightSideHit();
        }
        else if (collisionType == CollisionType.LEFT)
        {
            handleLeftSideHit();
        }
        else if (collisionType == CollisionType.FRONT)
        {
            if (GameController.gameStatus == GameStatus.INGAME && GameController.carStatus != CarStatus.CRASHED)
            {
                if (GameController.carStatus != CarStatus.BLINKING)
                {
                    // Holds the car just below the AI car's speed and behind its rear while
                    // pressed against it.
                    currentSpeed = Mathf.Max(0, Mathf.Min(currentSpeed, aiController.speed - 1));
                    Vector3 playerPos = carTransform.position;
                    playerPos.z = Mathf.Min(playerPos.z, aiController.aiTransform.position.z - aiController.halfLength - halfLength);
                    carTransform.position = playerPos;
                }
            }
        }
    }

    /// <summary>
    /// Lowers currentRPM toward newRPM at upgradedAcceleration * 170 per second, one step per
    /// frame: an acceleration of 10 drops 1700 RPM per second. While isChangingGear is set, Update
    /// skips gas acceleration, coasting drag and the rpmForSpeed update. If currentRPM is already
    /// at or below newRPM, the flag clears before StartCoroutine returns.
    /// </summary>
    private IEnumerator changeGear(float newRPM)
    {
        isChangingGear = true;
        while (currentRPM > newRPM)
        {
            currentRPM -= cachedCarData.upgradedAcceleration * Time.deltaTime * 170;
            yield return new WaitForEndOfFrame();
        }
        isChangingGear = false;
    }

    private void checkRoadCollission()
    {
        // Re-arms the latch once the car is 0.25 inside both edges: with roadWidth 8 and halfWidth
        // 1 the edge is 7, so it re-arms below 6.75.
        if (!canHitRoadSide)
        {
            if (carTransform.position.x < availableRoadWidth - .25f)
            {
                if (carTransform.position.x > -availableRoadWidth + .25f)
                {
                    canHitRoadSide = true;
                }
            }
        }

        if (carTransform.position.x > availableRoadWidth)
        {
            // Clamps x to the edge and zeroes the body rotation, so the lean and the sideways
            // motion drop on that frame.
            carTransform.position = new Vector3(availableRoadWidth, carTransform.position.y, carTransform.position.z);
            carTransform.rotation = Quaternion.identity;

            if (canHitRoadSide)
            {
                canHitRoadSide = false;
                hitRoadSide();
            }
        }
        else if (carTransform.localPosition.x < -availableRoadWidth)
        {
            carTransform.position = new Vector3(-availableRoadWidth, carTransform.position.y, carTransform.position.z);
            carTransform.rotation = Quaternion.identity;

            if (canHitRoadSide)
            {
                canHitRoadSide = false;
                hitRoadSide();
            }
        }
    }

    public void enterDarkZone()
    {
        //Enter a tunnel for example
    }

    public void enterLightZone()
    {
        //Exit the tunnel
    }

    public void ExtraTimeColliderEnter()
    {
        // Tells GameController that an extra-time road section has started; the exit method below
        // ends it.
        GameController.extraTimeRoadStarted();
    }

    public void ExtraTimeColliderExit()
    {
        GameController.extraTimeRoadEnded();
    }

    public Vector3 getPosition()
    {
        return carTransform.position;
    }

    /// <summary>
    /// Static shortcut through instance; needs prepareForGame to have set carTransform.
    /// </summary>
    public static float getPositionZ()
    {
        return instance.carTransform.position.z;
    }

    /// <summary>
    /// Holds SMALL_HIT for half a second, then returns to NORMAL only if nothing else changed the
    /// status meanwhile.
    /// </summary>
    private IEnumerator handleFrontSideHit()
    {
        GameController.carStatus = CarStatus.SMALL_HIT;
        yield return new WaitForSeconds(0.5f);

        if (GameController.carStatus == CarStatus.SMALL_HIT)
        {
            GameController.carStatus = CarStatus.NORMAL;
        }
    }

    /// <summary>
    /// A positive steering angle moves the car right, away from a left contact, so escaping gets
    /// strafe 120 while pushing into the AI car gets 5. Contact also costs 1.3 speed per second.
    /// </summary>
    private void handleLeftSideHit()
    {
        if (InputController.steeringAngle > 0f)
        {
            currentStrafeSpeed = 120;
        }
        else
        {
            currentStrafeSpeed = 5;
        }

        currentSpeed -= 1.3f * Time.deltaTime;
    }

    /// <summary>
    /// Mirror of handleLeftSideHit: steering left, away from a right contact, is fast.
    /// </summary>
    private void handleRightSideHit()
    {
        if (InputController.steeringAngle < 0f)
        {
            currentStrafeSpeed = 120;
        }
        else
        {
            currentStrafeSpeed = 5;
        }

        currentSpeed -= 1.3f * Time.deltaTime;
    }

    private void handleSkid()
    {
        // Braking at 80 or more starts a skid on both trails with the brake sound; full steering
        // past ±0.94 at 100 or more skids one side only. The last branch clears everything when
        // speed is under 30, no brake skid is active or the brake is released. As a result, a
        // brake skid started at 80 keeps running while braking until the speed drops below 30.
        if (currentSpeed >= 80f && InputController.isBrakePressed)
        {
            skidRightEnabled = true;
            skidLeftEnabled = true;
            skidBrakeEnabled = true;
        }
        else if (currentSpeed >= 100f && steeringAngle > 0.94f)
        {
            skidRightEnabled = true;
            skidLeftEnabled = false;
            skidBrakeEnabled = false;
        }
        else if (currentSpeed >= 100f && steeringAngle < -0.94f)
        {
            skidRightEnabled = false;
            skidLeftEnabled = true;
            skidBrakeEnabled = false;
        }
        else if (currentSpeed < 30 || !skidBrakeEnabled ||
                 !InputController.isBrakePressed)
        {
            skidRightEnabled = false;
            skidLeftEnabled = false;
            skidBrakeEnabled = false;
        }

        // The brake sound starts once when no skid was active. endBrakeSound is called on each
        // frame that isSkidding stays set without a brake skid.
        if (skidBrakeEnabled)
        {
            if (!isSkidding)
            {
                isSkidding = true;
                soundController.startBrakeSound();
            }
        }
        else if (isSkidding)
        {
            soundController.endBrakeSound();
        }

        if (skidLeftEnabled)
        {
            // The skid sound plays only when a side skid starts from no skid, because a brake skid
            // sets isSkidding first.
            if (!isSkidding)
            {
                isSkidding = true;
                soundController.playFromPool(AudioType.SKID);
            }
            skidLeftTrail.enabled = true;

            if (DataController.instance.qualityLevel > 0)
            {
                skidLeftSmoke.Play();
            }
            // Pins the trail to y 0.02 so it stays on the road while the body tilts.
            skidLeftTrail.transform.position = new Vector3(skidLeftTrail.transform.position.x, .02f,
                skidLeftTrail.transform.position.z);
        }
        else
        {
            skidLeftTrail.enabled = false;
        }

        if (skidRightEnabled)
        {
            if (!isSkidding)
            {
                isSkidding = true;
                soundController.playFromPool(AudioType.SKID);
            }
            skidRightTrail.enabled = true;

            if (DataController.instance.qualityLevel > 0)
            {
                skidRightSmoke.Play();
            }
            skidRightTrail.transform.position = new Vector3(skidRightTrail.transform.position.x, .02f,
                skidRightTrail.transform.position.z);
        }
        else
        {
            skidRightTrail.enabled = false;
        }

        // isSkidding clears only when all three skids are off, so the next skid can play its sound
        // again.
        if (!skidLeftEnabled && !skidRightEnabled && !skidBrakeEnabled)
        {
            isSkidding = false;
        }
    }

    private void hitRoadSide()
    {
        CameraController.instance.shakeCamera(currentSpeed);
        totalGasDuration = 0f;
        // Loses 15 speed but never drops below baseSpeed: at 30 the result is max(25, 15) = 25.
        currentSpeed = Mathf.Max(baseSpeed, currentSpeed - 15f);
        //Audio
        soundController.playFromPool(AudioType.HIT);
    }

    private void makeInvulnerable()
    {
        // BLINKING makes AIColliderEnter ignore hits and Update blink the renderers until
        // makeVulnerable runs.
        GameController.carStatus = CarStatus.BLINKING;
        turnStopsOff();
        colliderEnabled = false;
    }

    private void makeVulnerable()
    {
        int rendersLenght = renderers.Length;
        for (int i = 0; i < rendersLenght; i++)
        {
            // Light and brake light objects are skipped here and in Update's blink loop, so their
            // visibility is never changed by blinking.
            if (renderers[i].gameObject.name != "light_ground" && renderers[i].gameObject.name != "far_lights" && renderers[i].gameObject.name != "stop_left" && renderers[i].gameObject.name != "stop_right" && renderers[i].gameObject.name != "stop_middle")
            {
                renderers[i].enabled = true;
            }
        }
        turnStopsOn();
        colliderEnabled = true;
        // Clears both blink timers so the next blinking period starts fresh.
        currentBlinkDuration = 0f;
        totalBlinkDuration = 0f;

        GameController.carStatus = CarStatus.NORMAL;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        // Draws the box given by halfWidth and halfLength, 1.5 tall, to tune collision extents in
        // the editor.
        Gizmos.DrawWireCube(transform.position + new Vector3(0f, .75f, 0f),
            new Vector3(halfWidth * 2f, 1.5f, halfLength * 2f));
    }

    private void playMuzzle()
    {
        // Muzzle sound and particles play only above the lowest quality level.
        if (DataController.instance.qualityLevel > 0)
        {
            soundController.playFromPool(AudioType.MUZZLE);

            for (int i = 0; i < muzzleParticleSystems.Length; i++)
            {
                muzzleParticleSystems[i].Play();
            }
        }
    }

    private void prepareForGame()
    {
        // Order matters: carTransform must exist before prepareSkids parents the skid emitters to
        // it, and soundController before the engine sound is set.
        inGame = true;
        layerOfAI_BACK = LayerMask.NameToLayer("AI_BACK");
        layerOfAI_FRONT = LayerMask.NameToLayer("AI_FRONT");
        layerOfAI_LEFT = LayerMask.NameToLayer("AI_LEFT");
        layerOfAI_RIGHT = LayerMask.NameToLayer("AI_RIGHT");
        layerOfEXTRA_TIME = LayerMask.NameToLayer("EXTRA_TIME");
        layerOfEXTRA_TILECOLLIDER = LayerMask.NameToLayer("Tiles");

        carTransform = transform;

        hasExtraLife = carData.hasExtraLife;

        gameFlareController = GetComponent<GameFlareController>();

        currentStrafeSpeed = carData.upgradedHandling;

        soundController = SoundController.instance;

        // Largest |x| the car center may reach.
        availableRoadWidth = roadWidth - halfWidth;

        // Measured once so the in-game shadow keeps its starting side offset from the car.
        shadowXOffset = shadowGameTransform.position.x - carTransform.position.x;

        // The shadows are swapped only when a garage shadow exists.
        if (shadowGarageTransform != null)
        {
            shadowGarageTransform.gameObject.SetActive(false);
            shadowGameTransform.gameObject.SetActive(true);
        }

        soundController.setCarEngineSound(carData.engineSoundID);
        SoundController.instance.startCarEngineSound();
        renderers = GetComponentsInChildren<MeshRenderer>();

        prepareSkids();

        // Unparented so the probe anchor stays at the level's light zone instead of moving with
        // the car.
        lightProbeAnchor.parent = null;
        lightProbeAnchor.position = LevelController.instance.lightZoneTransform.position;

        // One muzzle particle system is instantiated into each container at its local origin.
        muzzleParticleSystems = new ParticleSystem[muzzleContainers.Length];
        for (int i = 0; i < muzzleContainers.Length; i++)
        {
            Transform container = muzzleContainers[i];
            GameObject muzzle = Instantiate(muzzlePrefab);
            muzzle.transform.parent = container;
            muzzle.transform.localPosition = Vector3.zero;

            muzzleParticleSystems[i] = muzzle.GetComponent<ParticleSystem>();
        }

        if (plateTransform != null)
        {
            Destroy(plateTransform.GetComponent<MeshCollider>());
        }

        if (gameFlareController != null)
        {
            gameFlareController.prepare();
        }
        
        // GameController is told the car is ready only after all setup is done.
        GameController.instance.carReady();
    }

    private void prepareSkids()
    {
        // handleSkid uses both trails every frame, so the containers must include names containing
        // "back_left" and "back_right". Each emitter sits 0.02 above the ground and 0.2 behind its
        // tire.
        foreach (Transform tire in tireContainers)
        {
            if (tire.name.Contains("back_left"))
            {
                GameObject skidLeft = Instantiate(skidMark);
                skidLeft.transform.parent = carTransform;
                skidLeft.transform.position = new Vector3(tire.position.x, 0.02f, tire.position.z-0.2f);
                skidLeftTrail = skidLeft.GetComponent<TrailRenderer>();
                skidLeftSmoke = skidLeft.GetComponent<ParticleSystem>();
            }

            if (tire.name.Contains("back_right"))
            {
                GameObject skidRight = Instantiate(skidMark);
                skidRight.transform.parent = carTransform;
                skidRight.transform.position = new Vector3(tire.position.x, 0.02f, tire.position.z - 0.2f);
                skidRightTrail = skidRight.GetComponent<TrailRenderer>();
                skidRightSmoke = skidRight.GetComponent<ParticleSystem>();
            }
        }
    }

    /// <summary>
    /// Update calls this when speed falls below 10 outside STARTING, CRASHED and BLINKING. It
    /// starts the blinking invulnerability, recenters the car and restores base speed and gear 1.
    /// </summary>
    private void realignCar()
    {
        makeInvulnerable();
        realignPosition();
        currentSpeed = baseSpeed;
        currentStrafeSpeed = carData.upgradedHandling;
        currentGear = 1;
        turnStopsOff();

        soundController.startCarEngineSound();
    }

    private void realignPosition()
    {
        // Lane center at ground level, placed the camera's Z offset ahead of the camera.
        carTransform.position = new Vector3(
            0,
            0f,
            CameraController.instance.transform.position.z - CameraController.instance.currentCameraSettings.offsetZ);
    }

    /// <summary>
    /// Full reset to the origin for a new run, including gas statistics and the extra life.
    /// </summary>
    public void resetCar()
    {
        hasExtraLife = carData.hasExtraLife;
        carTransform.position = Vector3.zero;
        currentSpeed = baseSpeed;
        currentStrafeSpeed = carData.upgradedHandling;
        currentGear = 1;
        turnStopsOff();
        totalGasDuration = 0f;
        maxGasDuration = 0f;
        steeringAngle = 0f;
        carTransform.localEulerAngles = Vector3.zero;
        resetPosition();
        soundController.startCarEngineSound();
    }

    private void resetPosition()
    {
        carTransform.position = new Vector3(
            0,
            0f,
            0f);
    }

    /// <summary>
    /// Piecewise linear RPM within each gear: gear 1 at speed 40 gives 85 * (40 - 25) = 1275; gear
    /// 3 at 90 gives 70 * (90 - 75) + 1100 = 2150. Gear 1 at 25 gives 0, and any gear outside 1..7
    /// gives 0.
    /// </summary>
    private float rpmForSpeed()
    {
        if (currentGear == 1)
        {
            return 85 * (currentSpeed - speedAtGears[1]);
        }

        if (currentGear == 2)
        {
            return 70 * (currentSpeed - speedAtGears[2]) + 400;
        }

        if (currentGear == 3)
        {
            return 70 * (currentSpeed - speedAtGears[3]) + 1100;
        }

        if (currentGear == 4)
        {
            return 70 * (currentSpeed - speedAtGears[4]) + 1600;
        }

        if (currentGear == 5)
        {
            return 70 * (currentSpeed - speedAtGears[5]) + 2000;
        }

        if (currentGear == 6)
        {
            return 70 * (currentSpeed - speedAtGears[6]) + 2400;
        }

        if (currentGear == 7)
        {
            return 70 * (currentSpeed - speedAtGears[7]) + 3150;
        }

        return 0f;
    }

    public void setColor(CarColor color)
    {
        // Uses the level-adjusted color when a LevelController exists, else the raw color. Reading
        // Renderer.material makes a per-renderer material copy.
        if (LevelController.instance != null)
        {
            GetComponent<Renderer>().material.color = LevelController.instance.adjustedColor(color.color);
        }
        else
        {
            GetComponent<Renderer>().material.color = color.color;
        }
    }

    public void setDecal(CarDecal decal)
    {
        // Folder "0" uses the plain body shader with texture 0; any other folder is parsed as a
        // texture index, and a non-numeric one makes int.Parse throw.
        if (decal.folder == "0")
        {
            GetComponent<Renderer>().material.shader = bodyShader;
            GetComponent<Renderer>().material.SetTexture("_MainTex", CarSelect.Instance.Decals_cartexture[0]);
        }
        else
        {
            GetComponent<Renderer>().material.shader = bodyWithDecalShader;
            GetComponent<Renderer>().material.SetTexture("_MainTex", CarSelect.Instance.Decals_cartexture[int.Parse(decal.folder)]);
        }
    }

    public void setPlate(string newPlate)
    {
        // Stored per model through DataController, then the plate renderer's text is refreshed.
        plate = newPlate;
        PlateRenderer.instance.changeText(plate);
    }

    /// <summary>
    /// Not stored on this object: reads and writes go to DataController under the current model.
    /// </summary>
    public string plate
    {
        get { return DataController.instance.getPlateForCar(model); }
        set { DataController.instance.setPlateForCar(model, value); }
    }

    public void setTires(CarTire tire)
    {
        string tireResourcesPath;
        // The low-poly model path is chosen only at quality 0 with the "lowpoly" folder. That case
        // rewrites the passed tire's folder to "0", so prefab 0 is used.
        if (DataController.instance.qualityLevel > 0 || !tire.folder.Equals("lowpoly"))
        {
            tireResourcesPath = "Tires/" + tire.folder + "/model";
        }
        else
        {
            tireResourcesPath = "Tires/" + tire.folder + "/model_low";
            tire.folder = "0";
        }
        tires = new Transform[4];
        for (int i = 0; i < tireContainers.Length; i++)
        {
            Transform container = tireContainers[i];

            //Destroy current tires
            for (int j = container.childCount - 1; j >= 0; j--)
            {
                GameObject.Destroy(container.GetChild(j).gameObject);
            }

            // "lowpoly" maps to prefab 0; any other folder is parsed as the prefab index.
            GameObject newTire = Instantiate(CarSelect.Instance.Tiers_Prefab[tire.folder.Equals("lowpoly") ? 0 : int.Parse(tire.folder)]);

            tires[i] = newTire.transform;
            
            newTire.transform.parent = container;
            newTire.transform.localScale = ThisCarTireScale;
            newTire.transform.localPosition = Vector3.zero;
            newTire.transform.localEulerAngles = Vector3.zero;

            // Tires are lit through the detached probe anchor instead of their own position.
            newTire.GetComponent<Renderer>().useLightProbes = true;
            newTire.GetComponent<Renderer>().probeAnchor = lightProbeAnchor;

            originalTireHeight = newTire.transform.position.y;
        }
    }

    private void Start()
    {
        // Only the object returned by instance prepares itself; other CarControllers skip setup.
        if (!instance.Equals(this))
        {
            return;
        }

        if (MenuController.menuState == MenuState.INGAME)
        {
            prepareForGame();
        }
    }

    private void stopCar()
    {
        currentSpeed = 0f;
    }

    public void turnStopsOff()
    {
        // 0.5 dims the brake lights rather than turning them off; changing the shared material
        // affects every renderer that uses it. The flare is toggled only after prepareForGame,
        // when the component exists.
        stopsRenderer.sharedMaterial.SetFloat(stopsFloatID, .5f);
        if (inGame && gameFlareController != null)
        {
            gameFlareController.toggle(false);
        }
    }

    public void turnStopsOn()
    {
        stopsRenderer.sharedMaterial.SetFloat(stopsFloatID, 1);
        if (inGame && gameFlareController != null)
        {
            gameFlareController.toggle(true);
        }
    }

    /// <summary>
    /// Rates are per frame, not per second: at 60 fps a full meter drains in 250 frames (about 4.2
    /// s) and refills in 1000 frames (about 16.7 s). A time scale of 0 freezes the meter. canGas
    /// turns true only at a full 100 and false only on running dry.
    /// </summary>
    private void GasSys()
    {
        if (Time.timeScale == 0f)
        {
            return;
        }

        // An empty meter forces the boost off before this frame's update.
        if (addGas_Value <= 0f)
        {
            InGas = false;
        }

        if (InGas)
        {
            if (GasNo != null)
            {
                GasNo.SetActive(true);
            }
            addGas_Factor = addGasSpeed_uplimit;
            addGas_Value -= 0.4f;
            if (addGas_Value <= 0f)
            {
                canGas = false;
                addGas_Value = 0f;
            }
        }
        else
        {
            if (GasNo != null)
            {
                GasNo.SetActive(false);
            }
            addGas_Factor = 0f;
            addGas_Value += 0.1f;
            if (addGas_Value >= 100f)
            {
                addGas_Value = 100f;
                canGas = true;
            }
        }
    }

    private void Update()
    {
        // The boost meter runs every frame, even outside the game.
        GasSys();

        if (MenuController.menuState == MenuState.INGAME)
        {
            // A crashed car only keeps sliding along Z at its crash speed; steering, gears and
            // clamping are skipped.
            if (GameController.carStatus == CarStatus.CRASHED)
            {
                totalGasDuration = 0f;
                carTransform.Translate(
                    new Vector3(0, 0, currentSpeed) * Time.deltaTime * (speedFactor + addGas_Factor),
                    Space.World);
            }
            else
            {
                // Braking removes upgradedBraking per second. The baseSpeed floor doesn't apply
                // during SMALL_HIT, so speed can fall below 10 and trigger a realign.
                if (InputController.isBrakePressed && GameController.gameStatus == GameStatus.INGAME)
                {
                    totalGasDuration = 0f;
                    currentSpeed -= cachedCarData.upgradedBraking * Time.deltaTime;
                    if (GameController.carStatus != CarStatus.SMALL_HIT)
                    {
                        currentSpeed = Mathf.Max(currentSpeed, baseSpeed);
                    }
                    // Pitches the body while braking above base speed; gas uses the opposite sign
                    // below.
                    if (currentSpeed >= baseSpeed + 1)
                    {
                        xRotationSpeed = 1f;
                    }
                    else
                    {
                        xRotationSpeed = 0f;
                    }
                    turnStopsOn();
                }
                else if (InputController.isGasPressed && GameController.gameStatus == GameStatus.INGAME)
                {
                    totalGasDuration += Time.deltaTime;
                    maxGasDuration = Mathf.Max(maxGasDuration, totalGasDuration);

                    // No acceleration while a gear change coroutine is running.
                    if (!isChangingGear)
                    {
                        turnStopsOff();

                        // Higher gears divide the acceleration: with 30, gear 1 gains 30 per
                        // second and gear 4 about 4.7.
                        if (currentGear == 1)
                        {
                            currentSpeed += Time.deltaTime * cachedCarData.upgradedAcceleration;
                        }
                        else if (currentGear == 2)
                        {
                            currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 1.9f);
                        }
                        else if (currentGear == 3)
                        {
                            currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 3.6f);
                        }
                        else if (currentGear == 4)
                        {
                            currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 6.4f);
                        }
                        else if (currentGear == 5)
                        {
                            currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 8.0f);
                        }
                        else if (currentGear == 6)
                        {
                            currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 11.0f);
                        }
                        else if (currentGear == 7)
                        {
                            currentSpeed += Time.deltaTime * (cachedCarData.upgradedAcceleration / 15.0f);
                        }

                        // Clamps to top speed and counts frames there. After 251 of them the
                        // traffic cap grows by 2 (5, 7, ... 15, 17, then stays 17) and the spawn
                        // interval drops to 0.1. Any gas frame below top speed puts them back to 5
                        // and 0.4, but leaves the frame count as it is.
                        if (currentSpeed >= cachedCarData.upgradedMaxSpeed)
                        {
                            currentSpeed = cachedCarData.upgradedMaxSpeed;
                            MaxspeedFactor++;
                            
                            if (MaxspeedFactor > 250)
                            {
                                MaxspeedFactor = 0;

                                TrafficController.instance.maxAICount += 2;
                                if (TrafficController.instance.maxAICount > 16)
                                {
                                    TrafficController.instance.maxAICount = 17;
                                }
                                
                                TrafficController.instance.AISpawnInterval = 0.1f;
                            }
                        }
                        else
                        {
                            TrafficController.instance.maxAICount = 5;
                            TrafficController.instance.AISpawnInterval = 0.4f;
                        }

                        xRotationSpeed = -1f;
                    }
                    else
                    {
                        xRotationSpeed = 0f;
                    }
                }
                else
                {
                    totalGasDuration = 0f;
                    turnStopsOff();
                    xRotationSpeed = 0f;
                }

                // Coasting drag of 1.5 per second above base speed, paused during gear changes.
                if (currentSpeed > baseSpeed && !isChangingGear)
                {
                    currentSpeed -= 1.5f * Time.deltaTime;
                }

                // At most one gear step per frame: upshifts above 50, 75, 102, 130, 150 and 175
                // start changeGear; downshifts happen below the same speeds. Muzzle bursts play on
                // upshifts into 3, 4 and 5 and on downshifts into 6, 5 and 2.
                if (currentGear == 1 && currentSpeed > 50)
                {
                    currentGear = 2;
                    StartCoroutine(changeGear(900));
                }
                else if (currentGear == 2 && currentSpeed > 75)
                {
                    currentGear = 3;
                    StartCoroutine(changeGear(1200));
                    playMuzzle();
                }
                else if (currentGear == 3 && currentSpeed > 102)
                {
                    currentGear = 4;
                    StartCoroutine(changeGear(1500));
                    playMuzzle();
                }
                else if (currentGear == 4 && currentSpeed > 130)
                {
                    currentGear = 5;
                    StartCoroutine(changeGear(1800));
                    playMuzzle();
                }
                else if (currentGear == 5 && currentSpeed > 150)
                {
                    currentGear = 6;
                    StartCoroutine(changeGear(2100));
                }
                else if (currentGear == 6 && currentSpeed > 175)
                {
                    currentGear = 7;
                    StartCoroutine(changeGear(2400));
                }
                else if (currentGear == 7 && currentSpeed < 175)
                {
                    currentGear = 6;
                    playMuzzle();
                }
                else if (currentGear == 6 && currentSpeed < 150)
                {
                    currentGear = 5;
                    playMuzzle();
                }
                else if (currentGear == 5 && currentSpeed < 130)
                {
                    currentGear = 4;
                }
                else if (currentGear == 4 && currentSpeed < 102)
                {
                    currentGear = 3;
                }
                else if (currentGear == 3 && currentSpeed < 75)
                {
                    currentGear = 2;
                    playMuzzle();
                }
                else if (currentGear == 2 && currentSpeed < 50)
                {
                    currentGear = 1;
                }

                // RPM follows speed except while changeGear is lowering it.
                if (!isChangingGear)
                {
                    currentRPM = rpmForSpeed();
                }

                // Steering is copied from input only while the game runs, so it stays frozen
                // otherwise.
                if (GameController.gameStatus == GameStatus.INGAME)
                {
                    steeringAngle = InputController.steeringAngle;
                }

                // Lean grows with speed: at 100 with full right steering, finalZRotationAngle is 1
                // * 9 * -2 * 100 / 100 = -18, and the lerp gives about -8.95 degrees.
                zRotationSpeed = zRotationConstant + currentSpeed * zRotationFactor;
                yRotationSpeed = yRotationConstant + currentSpeed * yRotationFactor;

                float finalZRotationAngle = steeringAngle * zRotationSpeed * zRotationCameraMultiplier * currentSpeed /
                                            100;
                zRotationAngle = Mathf.Lerp(0.1f, finalZRotationAngle, 0.5f);
                yRotationAngle = steeringAngle * yRotationSpeed;
                xRotationAngle = xRotationSpeed * xRotationFactor;

                // The body target uses only pitch and roll; yRotationAngle drives the front wheels
                // in SpecailCar.
                targetRotation = Quaternion.Euler(xRotationAngle, 0f, zRotationAngle);
                carTransform.rotation = Quaternion.Slerp(carTransform.rotation, targetRotation,
                    Time.deltaTime * yanaYatmaSmooth);

                // Sideways motion uses the quaternion's z component, not degrees: a roll of about
                // -8.95 gives z near -0.078, which with strafe 10 moves about 0.78 units per
                // second to the right. Forward: at speed 100 the step is 10 units per second, or
                // 140 while boosting at 1.3.
                carTransform.Translate(new Vector3(carTransform.rotation.z * currentStrafeSpeed * 2 * Time.deltaTime / zRotationCameraMultiplier, 0,
                    currentSpeed * Time.deltaTime * (speedFactor + addGas_Factor)), Space.World);

                //shadow
                shadowGameTransform.eulerAngles = new Vector3(0f, carTransform.eulerAngles.y, 0f);
                shadowGameTransform.position = new Vector3(shadowXOffset + carTransform.position.x , 0.01f, carTransform.position.z);

                // Clamping runs after the move, so the car never stays past the edge at the end of
                // a frame.
                checkRoadCollission();
                // Pitch is RPM / 3000 + 1 plus the car's modifier: 1500 RPM with modifier 0 gives
                // 1.5.
                soundController.setCarEngineSoundPitch(currentRPM / maxRPM + 1 + cachedCarData.enginePitchModifier);

                handleSkid();

                if (ApplicationController.gameType == GameType.ENDLESS &&
                    ApplicationController.laneType == LaneType.TWOLANES)
                {
                    // In endless two-lane mode, x below -0.5 counts as the oncoming lane;
                    // returning resets only the current streak.
                    if (carTransform.position.x < -.5f)
                    {
                        GameController.currentOppositeLaneDuration += Time.deltaTime;
                        GameController.finalWrongLaneDuration += Time.deltaTime;
                    }
                    else
                    {
                        GameController.currentOppositeLaneDuration = 0f;
                    }
                }

                if (currentSpeed >= 100f)
                {
                    GameController.finalHighspeedDuration += Time.deltaTime;
                }

                if (MenuController.menuState == MenuState.INGAME)
                {
                    if (GameController.carStatus == CarStatus.BLINKING)
                    {
                        // Visible parts are toggled each time more than 0.1 s has passed; after 1
                        // s in total the car becomes vulnerable again.
                        if (currentBlinkDuration > singleblinkDuration)
                        {
                            int rendersLenght = renderers.Length;
                            for (int i = 0; i < rendersLenght; i++)
                            {
                                if (renderers[i].gameObject.name != "light_ground" &&
                                    renderers[i].gameObject.name != "far_lights" &&
                                    renderers[i].gameObject.name != "stop_left" &&
                                    renderers[i].gameObject.name != "stop_right" &&
                                    renderers[i].gameObject.name != "stop_middle")
                                {
                                    renderers[i].enabled = !renderers[i].enabled;
                                }
                            }

                            currentBlinkDuration = 0f;
                        }

                        currentBlinkDuration += Time.deltaTime;
                        totalBlinkDuration += Time.deltaTime;

                        if (totalBlinkDuration >= invulnerableDuration)
                        {
                            makeVulnerable();
                        }
                    }

                    // A stalled car below 10 is realigned, except while starting, crashed or
                    // already blinking.
                    if (currentSpeed < 10f && GameController.gameStatus != GameStatus.STARTING &&
                        GameController.carStatus != CarStatus.CRASHED && GameController.carStatus != CarStatus.BLINKING)
                    {
                        realignCar();
                    }

                    if (currentSpeed > 60)
                    {
                        // Score grows with the cube of speed: at 100 it is 100^3 * 0.000001 * 60 =
                        // 60 points per second; at 61 about 13.6.
                        GameController.score += currentSpeed*currentSpeed*currentSpeed*0.000001f*Time.deltaTime*60;
                    }
                }
            }

           // Wheel animation runs in game even while crashed.
           SpecailCar();
        }

        // An optional speed display: the RotationFactorNow component gets the speed, and the
        // "Display" text next to its Obj shows it truncated to an integer. This also runs outside
        // the game.
        if (transform.GetComponent<RotationFactorNow>() != null) {
            transform.GetComponent<RotationFactorNow>().NowNum = currentSpeed;
            transform.GetComponent<RotationFactorNow>().Obj.transform.parent.Find("Display").GetComponent<TextMesh>().text = ((int)currentSpeed).ToString();
        }
    }

    /// <summary>
    /// Built once from model on first access; changing model afterwards does not rebuild it.
    /// </summary>
    public CachedCarData cachedCarData
    {
        get
        {
            if (_cachedCarData == null)
            {
                CarData data = ApplicationController.getCarWithModel(model);
                _cachedCarData = new CachedCarData(data);
            }

            return _cachedCarData;
        }
    }

    /// <summary>
    /// Fetched once from model on first access and kept.
    /// </summary>
    public CarData carData
    {
        get
        {
            if (_carData == null)
            {
                _carData = ApplicationController.getCarWithModel(model);
            }

            return _carData;
        }
    }

    public static CarController instance
    {
        get
        {
            // Looks the controller up in the scene on first use, or again after the found object
            // is destroyed.
            if (_instance == null)
            {
                _instance = FindObjectOfType<CarController>();
            }


            return _instance;
        }
    }

    public Rect rect
    {
        get
        {
            // Footprint in the X/Z plane: Rect x is left edge, Rect y is rear edge.
            return new Rect(carTransform.position.x - halfWidth,
                carTransform.position.z - halfLength,
                halfWidth*2,
                halfLength*2);
        }
    }

    private void SpecailCar()
    {
        // Spin is per frame: speed / WheelcurrentLevel degrees, so 100 / 2000 = 0.05.
        float WheelRatio = currentSpeed / WheelcurrentLevel;
        if (MenuController.menuState == MenuState.INGAME)
        {
            // i == 1 spins the parent of container 0 about X; i = 2 and 3 spin containers 2 and 3
            // about Z, flipped for left-named ones, and steer their parents. Container 1 is not
            // moved here.
            for (int i = 1; i < 4; i++)
            {
                if (i > 1)
                {
                    if (tireContainers[i].name.Contains("left"))
                    {
                        tireContainers[i].Rotate(new Vector3(0, 0, -1.0f), WheelRatio, Space.Self);
                    }
                    else
                    {
                        tireContainers[i].Rotate(new Vector3(0, 0, 1.0f), WheelRatio, Space.Self);
                    }

                    // Front wheel yaw eases toward yRotationAngle * WheelTurnLevel at the body's
                    // slerp rate.
                    tireContainers[i].parent.localRotation =
                        Quaternion.Slerp(tireContainers[i].parent.localRotation,
                            Quaternion.Euler(0, yRotationAngle * WheelTurnLevel, 0), Time.deltaTime * yanaYatmaSmooth);
                }
                else
                {
                    tireContainers[0].parent.Rotate(new Vector3(1.0f, 0, 0), WheelRatio);
                }
            }
        }
    }
}
