using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.Serialization;

/// <summary>
/// Turns the weapon toward the mouse and, while shoot is held, fires a laser whenever more than
/// _loadTime has passed since the last shot.
/// </summary>
public class WeaponControllerB : MonoBehaviour
{
    #region Some buttons, some bindings and some helpers for those.

    // Used the new Input Actions based input system here
    private MInputSystem _myActions;
    private Vector2 _inputMovement;

    private InputAction _movementAction;
    private InputAction _mouseAction;
    private InputAction _shootAction;

    // Camera to display the world space gunpoint direction of the game object weapon : this is in this case a 2D game.
    public Camera mainCamera;

    // games object weapon direction
    public Vector3 playerDirection;

    public float playerSpeed = 5f;

#endregion

    private Vector3 _movement;
    private Vector3 _lastMovement;
    private float _currentSpeed;

    public Transform laser;

    public float laserStartDistance = 0.0001f;
    public float timeBetweenLasers = 0.3f;
    private readonly float _loadTime = 0.6f;
    private float _counterUntilNextLaser;

    // Weapon setting

    // to hold the weapon around
    private Vector3 _laserOffsetStartPos;
    private Animator _animator;
    private float _timeCounter;
    private bool _isLoaded;

    private int _iBullet;

    #region Awake, Enable, Disable

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _myActions = new MInputSystem();

        // name of the accion set in .inputSystem PlayerMap
        _movementAction = _myActions.FindAction("Movement");
        _shootAction = _myActions.Player.Shoot;

        // assign behavor using lamba functions
        _movementAction.performed += ctx => _inputMovement = ctx.ReadValue<Vector2>();
        // Fire only reads the button state here; actual shooting is driven from Update.
        _shootAction.performed += ctx => Fire();
    }

    private void OnEnable()
    {
        _myActions.Enable();
    }

    private void OnDisable()
    {
        _myActions.Disable();
    }

    #endregion

    private void Update()
    {
        _timeCounter += Time.deltaTime;

        transform.rotation = RotateWeapon();

        // The counter resets only when a laser is fired, so holding the input fires once every 0.6
        // s.
        if (Fire() && _timeCounter > _loadTime)

        {
            ShootLaser();
            _timeCounter = 0;
        }
    }

    private Quaternion RotateWeapon()
    {
        //Cursor position
        var mousePosition = Mouse.current.position.ReadValue();

        //from screen to mouse to word position
        var worldMousePosition = mainCamera.ScreenToWorldPoint(mousePosition);

        //position of the game object weapon in the world
        var position = transform.position;

        //get the game object weapon direction from world position to mouse position in the world                
        var diffX = position.x - worldMousePosition.x;
        // Weapon minus mouse gives a vector pointing away from the pointer; the +90 below turns
        // that into the sprite's facing.
        var diffY = position.y - worldMousePosition.y;

        //direction in radiand of the game object weapon
        var angle = Mathf.Atan2(diffY, diffX) * Mathf.Rad2Deg;

        // Orient the weapon to face mouse pointer position in the world 

        var desiredRotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 90));

        // Slerp by deltaTime * playerSpeed moves a fraction of the remaining angle each frame, so
        // turning eases in instead of snapping; at 60 fps and speed 5 that is about 8% per frame.
        var weaponRotation = Quaternion.Slerp(transform.rotation, desiredRotation, Time.deltaTime * playerSpeed);

        playerDirection = playerDirection.normalized;

        //this we as gonna apply to shooting: the weapon's up axis turned toward the mouse
        playerDirection = desiredRotation * Vector3.up;

        // playerDirection uses the target rotation, while the returned rotation still lags behind
        // it.
        return weaponRotation;
    }

    public void ShootNet()
    {
    }

    private bool Fire()
    {
        // true while the shoot input is held
        if (_shootAction.IsPressed())
            return true;
        return false;
    }

    private void ShootLaser()
    {
        // Create position offset for laser start so we don't collide with weapoin itself
        var laserStartPosition = transform.position; // start shoot position weapon
        // The barrel is the up axis, 90 degrees past the rotation's angle, so this is the barrel
        // direction in degrees for the cos and sin below.
        var weaponRotationAngle = transform.localEulerAngles.z + 90;

        // Offset of laserStartDistance along the barrel, e.g. angle 0 and distance 1 gives (1, 0)
        // before adding the weapon position.
        laserStartPosition.x = (Mathf.Cos(weaponRotationAngle * Mathf.Deg2Rad) * laserStartDistance);
        laserStartPosition.y = (Mathf.Sin(weaponRotationAngle * Mathf.Deg2Rad) * laserStartDistance);

        // controll shooting setpos 
        laserStartPosition.x = transform.position.x + laserStartPosition.x;
        laserStartPosition.y = transform.position.y + laserStartPosition.y;

        //Hearder Laser Rotation
        laser.rotation = Quaternion.Euler(0, 0, weaponRotationAngle);


        // After this loop _iBullet is always 2, so only the third animation branch below runs.
        for (var i = 0; i < 3; i++)
        {
            _iBullet = i;
        }

        // Only worl for 1 base bullet 
        if (_iBullet == 0)
        {
            _animator.CrossFade("WeaponAnimationA",0.5f, 0, 0);
        }

        // for shotun always free base bullet for sambe delay 
        if (_iBullet == 1)
        {
            _animator.CrossFade("WeaponAnimationB",0.5f, 1, 0.6f);
        }

        if (_iBullet == 2)
        {
            _animator.CrossFade("WeaponAnimationC",0.5f, 2, 0.3f);
        }


        // The clone takes the weapon's rotation, not the laser rotation set above.
        Instantiate(laser, laserStartPosition, transform.rotation);
    }
}
