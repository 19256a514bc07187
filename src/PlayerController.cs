/*
 * Player character driven by the generated input actions. Each frame it turns toward the point
 * where the cursor ray meets the ground plane y = 0. Once the game has started, it also moves on
 * X/Z and is held at its starting height. Death disables input and reports the loss to the
 * GameManager.
 */
using UnityEngine;

using StarterAssets;

public class PlayerController : Character
{
    private CharacterController controller;
    private Controls controls;
    private Vector2 mousePosition;
    [SerializeField] private float playerSpeed;
    private Plane plane;
    private Camera _camera;

    public static PlayerController Instance;

    [SerializeField] public int currBullets;
    [SerializeField] private int startBullets;
    [SerializeField] private float maxHealth;
    [SerializeField] private float currHealth;
    private float yPos;

    private void Awake()
    {
        controller = GetComponent<CharacterController>();
        controls = new Controls();

        // The aim plane is horizontal through the world origin, so cursor targets always have y =
        // 0.
        plane = new Plane(Vector3.up, Vector3.zero);

        _camera = Camera.main;

        controls.gameplay.Menu.performed += _ =>
        {
            UIController.Instance.TogglePauseMenu();
        };

        Instance = this;
    }

    protected override void OnArmed()
    {
        // The attack input is connected only once the character is armed.
        controls.gameplay.Primary.performed += _ => Attack();

        SoundManager.Instance.PlayMeleePickup();
    }

    protected override void Start()
    {
        base.Start();

        yPos = transform.position.y;
    }

    private void Update()
    {
        if (_dead) return;

        Ray ray = _camera.ScreenPointToRay(controls.gameplay.Look.ReadValue<Vector2>());

        if (plane.Raycast(ray, out var distance))
        {
            Vector3 target = ray.GetPoint(distance);

            // Projecting the player onto the same plane keeps the look direction horizontal, so
            // the player never tilts.
            Vector3 lookPos = plane.ClosestPointOnPlane(transform.position);

            // Aiming is frozen while the time scale is 0, so the player does not turn while
            // paused.
            if(Time.timeScale != 0)
            {
                transform.rotation = Quaternion.LookRotation(target - lookPos);
            }
        }

        // Before the countdown ends, the player can aim but not move.
        if (!GameManager.Instance.GameStarted) return;

        // The input's y axis drives movement along world Z.
        Vector3 movement = new Vector3(GetHorizontalMovementInput(), 0, GetVerticalMovementInput());

         if (movement.magnitude < 0.1)
        {
            _animator.SetBool("walking", false);
        }
        else
        {
            _animator.SetBool("walking", true);
        }

        controller.Move(movement * Time.deltaTime * playerSpeed);

        // Height is restored after every move, so the controller never climbs or falls.
        transform.position = new Vector3(
            transform.position.x,
            yPos,
            transform.position.z
        );
    }

    public override void Die()
    {
        base.Die();
        
        controls.Disable();

        GameManager.Instance.PlayerLoses();
    }

    public float GetVerticalMovementInput()
    {
        return controls.gameplay.Movement.ReadValue<Vector2>().y;
    }

    public float GetHorizontalMovementInput()
    {
        return controls.gameplay.Movement.ReadValue<Vector2>().x;
    }

    /// <summary>
    /// Input is active only while this component is enabled. Awake runs first, so controls already
    /// exists here.
    /// </summary>
    public void OnEnable() => controls.Enable();
    public void OnDisable() => controls.Disable();

    protected override void SetSpeed(float newSpeed)
    {
        currSpeed = newSpeed;
        playerSpeed = newSpeed;
    }

    protected override void SetHP(int newHP)
    {
        currHP = newHP;
    }

    public void Heal(int amount)
    {
        // Adds the amount to the current HP and refreshes the HUD.
        SetHP(currHP + amount);
        hudInfo.UpdateHP(currHP);
    }
}
