/*
 * Drives the player ship: it reads movement, button and mouse input from an MInputSystem wrapper
 * and turns the ship toward the mouse. It then moves the ship either freely with smoothing or
 * sideways along a rock found by a short raycast. Awake wires the input callbacks, and OnEnable
 * enables them and subscribes to health, game-state and poison events, which OnDisable removes.
 * Health state swaps the ship animation and the damage panel, poison halves the target speed, and
 * the net and steam wave are spawned as prefabs.
 */
using System;
using UnityEngine;
using Unity.VisualScripting;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Random = System.Random;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Seconds spent pressed against a rock; MoveWithSlide resets it to 0 on any frame where the
    /// raycast hits nothing.
    /// </summary>
    public float timeCounter;
    private HealthScript _healthScript;

    private GameManager _gameManager;

    //Input actions
    private MInputSystem _myActions;
    private MInputSystem _myNewActions;
    private Vector2 _inputMovement;
    private InputAction _movementAction;
    private InputAction _mouseAction;
    private InputAction _shootAction;
    private InputAction _shootRadialAction;
    private InputAction _steamWaveAction;
    private InputAction _doubleSpeedAction;
    private InputAction _lockDirectionAction;


    /// <summary>
    /// Factor on the target speed in MoveShip: 0.5 while poisoned, 1 otherwise, set by OnPoisoned.
    /// </summary>
    private float _poisonedMultiply = 1;
    public Camera mainCamera;
    public Vector3 playerDirection;
    private Vector3 _movement;
    private Vector3 _lastMovement;
    /// <summary>
    /// MoveShip moves this by speedIncrement per frame toward the target speed, and MoveWithSlide
    /// starts each slide step from it.
    /// </summary>
    private float _currentSpeed;
    public Transform laser;

    /// <summary>
    /// MoveShip applies this once per frame without time scaling, so at 0.01 going from 0 to 5
    /// takes 500 frames.
    /// </summary>
    public float speedIncrement = 0.01f;
    public float maxSpeed = 5f;
    public float laserStartDistance = 0.0001f;
    public float timeBetweenLasers = 0.3f;
    public float speed = 5f;
    private float _counterUntilNextLaser;
    public GameObject projectile;
    public GameObject radialWavePrefab;
    private Animator _animator;

    /// <summary>
    /// Slide speed for MoveWithSlide; it is set back to speed whenever no rock is hit.
    /// </summary>
    private float _speedOnRocks = 0.9f;

    GameState _currentGameState = GameState.InGame;
    public RuntimeAnimatorController animatorControllerInGame;

    public DamagePanelScript panelDamage;

    /// <summary>
    /// A state equal to the one already held is ignored; other states only record the new value
    /// after the Cinematic check.
    /// </summary>
    void HandleGameStateChange(GameState state)
    {
        if (state == _currentGameState)
        {
            return;
        }

        if (state == GameState.Cinematic)
        {
            // Hides the damage panel during cinematics even when health is Low.
            panelDamage.gameObject.SetActive(false);
            panelDamage.enabled = false;
        }

        _currentGameState = state;
        Debug.Log($"{_currentGameState}///////////////////////////");
    }

    /// <summary>
    /// Reads the state from HealthScript.SharedInstance rather than the argument: Low plays
    /// shipDamage and shows the panel, any other state plays shipCopperAnim and hides it.
    /// </summary>
    private void HandleHealthStateChange(HealthState state)
    {
        if (HealthScript.SharedInstance.GetHealthState() == HealthState.Low)
        {
            _animator.Play("shipDamage");
            panelDamage.gameObject.SetActive(true);
        }

        if (HealthScript.SharedInstance.GetHealthState() != HealthState.Low)
        {
            _animator.Play("shipCopperAnim");
            panelDamage.gameObject.SetActive(false);
        }
    }

    private void Awake()
    {
        panelDamage.gameObject.SetActive(false);

        // Each ship builds its own MInputSystem; its actions stay inactive until OnEnable calls
        // Enable.
        _myActions = new MInputSystem();
        _movementAction = _myActions.FindAction("Movement");
        _shootAction = _myActions.Player.Shoot;
        _shootRadialAction = _myActions.Player.ShootRadial;
        _steamWaveAction = _myActions.Player.SteamWave;
        _doubleSpeedAction = _myActions.Player.DoubleSpeed;
        _lockDirectionAction = _myActions.Player.BlockArrowDirection;

        _lockDirectionAction.performed += ctx =>
        {
            LockDirection();
        };

        _movementAction.performed += ctx =>
        {
            // The stored value follows performed and is zeroed on canceled, so releasing the input
            // clears it even before MoveShip re-reads it.
            _inputMovement = ctx.ReadValue<Vector2>();
        };
        _movementAction.canceled += ctx => { _inputMovement = Vector2.zero; };

        _shootAction.performed += ctx =>
        {
            Fire();
        };

        _shootRadialAction.performed += ctx =>
        {
            // Throws the net, the only way fish are caught.
            ShootNet();
        };

        _steamWaveAction.performed += ctx =>
        {
            SpawnSteamWave();
        };
        // The returned bool is not kept; MoveShip calls DoubleSpeedValue itself every frame.
        _doubleSpeedAction.performed += ctx =>
        {
            DoubleSpeedValue();
        };
        // HealthScript.SharedInstance must already exist when this Awake runs.
        _healthScript = HealthScript.SharedInstance;
        _animator = GetComponent<Animator>();
        _animator.runtimeAnimatorController = animatorControllerInGame;
        panelDamage.gameObject.SetActive(false);
        // The panel image is switched off here and again in Start; HandleHealthStateChange toggles
        // only the panel object.
        panelDamage.panelImage.enabled = false;
    }

    private void OnEnable()
    {
        // Each static event subscription here is paired with a removal in OnDisable, so a disabled
        // or destroyed ship gets no callbacks.
        _myActions.Enable();
        HealthScript.OnHealthStateChange += HandleHealthStateChange;
        GameManager.OnGameStateChange += HandleGameStateChange;
        CameraSeaweed.OnPoisoned += OnPoisoned;
    }

    private void OnDisable()
    {
        _myActions.Disable();

        HealthScript.OnHealthStateChange -= HandleHealthStateChange;
        GameManager.OnGameStateChange -= HandleGameStateChange;
        CameraSeaweed.OnPoisoned -= OnPoisoned;
    }

    /// <summary>
    /// Any PoisonState other than these two leaves the multiplier as it was.
    /// </summary>
    void OnPoisoned(PoisonState poisonState)
    {
        if (poisonState == PoisonState.Poisoned)
        {
            _poisonedMultiply = 0.5f;
        }

        if (poisonState == PoisonState.NotPoisoned)
        {
            _poisonedMultiply = 1;
            Debug.Log("Not Poisoned//////////////////////");
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        panelDamage.enabled = false;
        panelDamage.gameObject.SetActive(false);
        panelDamage.panelImage.enabled = false;
    }

    bool LockDirection()
    {
        if (_lockDirectionAction.IsPressed())
        {
            return true;
        }

        return false;
    }

    bool DoubleSpeedValue()
    {
        if (_doubleSpeedAction.IsPressed())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The magnitude is never negative, so this is true only for exactly zero input.
    /// </summary>
    bool StopMovement()
    {
        if (_inputMovement.magnitude <= 0)
        {
            return true;
        }

        return false;
    }

    // Update is called once per frame
    void Update()
    {
        // Rotation runs first because RotateShip also refreshes _directionN, which MoveWithSlide
        // reads to choose the slide side.
        transform.rotation = RotateShip();
        
        _counterUntilNextLaser -= Time.deltaTime;
        // The free movement runs only when no rock lies within skinWidth in the input direction;
        // MoveWithSlide moves the ship along the rock once a frame.
        if (!MoveWithSlide(_inputMovement))
        {
            MoveShip();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The cost of 2 health is taken once for each new contact with a Robot-tagged body;
        // staying in contact costs nothing more.
        if (collision.gameObject.CompareTag("Robot"))
            HealthScript.SharedInstance.AddHealth(-2);
    }

    /// <summary>
    /// Length of the MoveWithSlide raycast; rocks farther than this leave free movement on.
    /// </summary>
    public float skinWidth = 0.1f;
    public float rotationSpeed = 0.5f;
    public LayerMask collisionLayer;
    private Vector3 _tempDirection;
    private Vector3 _directionN;
    private Vector2 _smoothedMovement;
    private Vector2 _currentVel;
    private float _lastDir;

    /// <summary>
    /// Returns true only after moving the ship along a Rocks-tagged collider hit by the short
    /// raycast along the input; a miss, or a hit on anything else, returns false so MoveShip runs.
    /// </summary>
    private bool MoveWithSlide(Vector2 direction)
    {
        RaycastHit2D hitInfo = Physics2D.Raycast(transform.position, direction, skinWidth, collisionLayer);
        if (hitInfo.collider == null)
        {
            _speedOnRocks = speed;
            timeCounter = 0f;
            return false;
        }

        if (hitInfo.collider.CompareTag("Rocks"))
        {
            _speedOnRocks = _currentSpeed;
            timeCounter += Time.deltaTime;
            if (timeCounter < 2)
            {
                _speedOnRocks -= speedIncrement * Time.deltaTime;
            }
            
            if (timeCounter > 2 && _speedOnRocks <= 2)
            {
                _speedOnRocks += speedIncrement * Time.deltaTime;
            }

            // Example: with _currentSpeed 5 the first step gives about 4.9998, which is above 2,
            // so the slide runs at 2; with _currentSpeed 1 it slides at about 1 until 2 seconds
            // pass, then at 2.
            if (timeCounter >= 2 || _speedOnRocks >2)
            {
                _speedOnRocks = 2;
            }
        
            var collisionNormal = hitInfo.normal;
            // Perpendicular turns the normal 90 degrees counterclockwise; flipping it when it
            // opposes _directionN makes the slide follow the side _directionN leans to.
            var parallelToSurface = Vector2.Perpendicular(collisionNormal);
            if (Vector2.Dot(parallelToSurface, _directionN) < 0)
            {
                parallelToSurface = -parallelToSurface;
            }

            Vector2 currentPosition = transform.position;
            Vector2 newPosition = currentPosition + parallelToSurface * (_speedOnRocks * Time.deltaTime);
            // The position is set directly, and MoveShip does not run this frame, so _currentSpeed
            // keeps its value while sliding.
            transform.position = newPosition;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: the mouse straight right of the ship gives dir (-d, 0), angle 180 and z rotation
    /// 270, which turns up (0,1) into (1,0), toward the mouse.
    /// </summary>
    public Quaternion RotateShip()
    {
        Vector3 mouseScreenPosition = Mouse.current.position.ReadValue();
        Vector3 mouseWorldPosition = mainCamera.ScreenToWorldPoint(mouseScreenPosition);
        var shipPosition = transform.position;
        var dirX = shipPosition.x - mouseWorldPosition.x;
        var dirY = shipPosition.y - mouseWorldPosition.y;
        _directionN = new Vector3(_inputMovement.x, dirY, 0).normalized;
        float angle = Mathf.Atan2(dirY, dirX) * Mathf.Rad2Deg;
        Quaternion desiredRotation = Quaternion.Euler(new Vector3(0, 0, angle + 90));

        float adjustedRotationSpeed = 1f;

        if (_currentSpeed >= 3f)
        {
            adjustedRotationSpeed = 1f;
        }

        Quaternion newRot = Quaternion.Slerp(transform.rotation, desiredRotation,
            Time.deltaTime * rotationSpeed * adjustedRotationSpeed);
        playerDirection = playerDirection.normalized;
        // The ship's up axis turned toward the mouse, taken afresh each frame.
        playerDirection = desiredRotation * Vector3.up;
        return newRot;
    }

    /// <summary>
    /// The projectile prefab must carry a RadialShoot component, or GetComponent returns null and
    /// the assignment throws.
    /// </summary>
    public void ShootNet()
    {
        Vector2 direction = playerDirection;
        var net = Instantiate(projectile, transform.position, transform.rotation);
        // The direction goes to the net just spawned; its Start reads it on the next frame.
        net.GetComponent<RadialShoot>().playerDirection = direction;
    }

    void MoveShip()
    {
        // Re-reads the action each frame, replacing whatever the callbacks stored in
        // _inputMovement.
        _inputMovement = _movementAction.ReadValue<Vector2>();
        // Target speed: speed, doubled while DoubleSpeed is held, then halved when poisoned; with
        // speed 5 the two together give 5.
        var multiply = DoubleSpeedValue() ? speed * 2 : speed;
        multiply *= _poisonedMultiply;
        // Input longer than 1, such as two keys held at once, is cut to length 1 so diagonals are
        // not faster.
        if (_inputMovement.sqrMagnitude > 1f)
        {
            _inputMovement.Normalize();
        }

        float smoothTime = 0.5f;
        // SmoothDamp over 0.5 seconds eases the movement toward the input, so the ship keeps
        // drifting briefly after release.
        _smoothedMovement = Vector2.SmoothDamp(_smoothedMovement, _inputMovement, ref _currentVel, smoothTime);
        // Below 0.01 neither movement nor speed changes, so any speed left when a drift fades is
        // kept for the next press.
        if (_smoothedMovement.magnitude > 0.01f)
        {
            if (_inputMovement.magnitude > 0.1f)
            {
                _currentSpeed = Mathf.MoveTowards(_currentSpeed, multiply, speedIncrement);
            }
            else
            {
                _currentSpeed = Mathf.MoveTowards(_currentSpeed, 0f, speedIncrement);
            }

            // Translate defaults to local space, so the movement turns with the ship's rotation.
            transform.Translate(_smoothedMovement * (Time.deltaTime * _currentSpeed));
        }

        // Updated only on free-movement frames; while sliding, GetSpeed returns the last
        // free-movement value.
        panopticSpeed = _currentSpeed;
    }

    public bool poisonedSpeed;
    public float panopticSpeed;

    public float GetSpeed()
    {
        return panopticSpeed;
    }

    public Image imageSteamButton;

    /// <summary>
    /// Normalizing gives any nonzero input length 1, so this is true for any input and false only
    /// for zero input.
    /// </summary>
    public bool IsAccelerating()
    {
        var inputDirection = _movementAction.ReadValue<Vector2>().normalized;
        if (inputDirection.magnitude > 0.1f)
        {
            return true;
        }

        return false;
    }

    bool Fire()
    {
        if (_shootAction.IsPressed())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resets PowerButtonNet.timeCount to 1, which its Update raises again until the image is full
    /// at 5.
    /// </summary>
    public void SpawnSteamWave()
    {
        Instantiate(radialWavePrefab, transform.position, transform.rotation);
        imageSteamButton.fillAmount = 0;
        PowerButtonNet.timeCount = 1;
    }
}
