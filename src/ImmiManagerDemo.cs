using UnityEngine;


/// <summary>
/// Demo-level counterpart of ImmiManager. It is stopped by PlayerManagerDemo's flags and reacts to
/// tags "1" to "4".
/// </summary>
public class ImmiManagerDemo : MonoBehaviour 
{	

    // movement config
    public float gravity = -25f;
    public float jumpHeight = 3f;
    public float runSpeed = 8f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;
    public Animator _animator;
    public int AnimState = 1;

    [HideInInspector]
    private float normalizedHorizontalSpeed;

    private CharacterController2D _controller;
    private RaycastHit2D _lastControllerColliderHit;
    private Vector3 _velocity;

    private bool jump;

    public bool hitNSNow = false; 
    public PlayerManagerDemo plyMngr;


    void Awake()
    {
        _animator = GetComponentInChildren<Animator>();
        _controller = GetComponent<CharacterController2D>();

        // listen to some events for illustration purposes
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
    }



    #region Event Listeners

    void onControllerCollider( RaycastHit2D hit )
    {
        // bail out on plain old ground hits cause they arent very interesting
        if( hit.normal.y == 1f )
            return;
    }

    void onTriggerEnterEvent( Collider2D other )
    {
        // Tags "1" and "2" request a jump. PlayerManagerDemo moves the player back on the same
        // tags.
        if ((other.tag == "1" ) || (other.tag == "2"))
        {   
            if (!jump)
            {
               jump = true;   
            }

        }

        // Tags "3" and "4" make this character slide.
        if ((other.tag == "3") || (other.tag == "4"))
        {
            _animator.Play(Animator.StringToHash("IKSlide"));
        }
    }





    #endregion


    // the Update loop contains a very simple example of moving the character around and controlling the animation
	void Update()
	{

        // plyMngr must be assigned. Idle is replayed on every frame while stopped.
        if ((plyMngr.completed) || (plyMngr.paused))
        {
            
                _animator.Play(Animator.StringToHash("Idle"));
         

            return;
        }

        _velocity = _controller.velocity;

        // grab our current _velocity to use as a base for all calculations
        normalizedHorizontalSpeed = 1;

        if( transform.localScale.x < 0f )
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);




        if (_controller.isGrounded)
        {
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("IKSlide"))
            {
                _animator.Play(Animator.StringToHash("IKRun"));
            }

        }

        if (jump)
        {
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("JustHitHim")) // to ensure that the jump point check doesnt override the hit anim.....
            {
                 // Same formula as ImmiManager: about 12.25 upward with the default jumpHeight and
                 // gravity.
                 _velocity.y = Mathf.Sqrt(2 * jumpHeight * -gravity);
                _animator.Play(Animator.StringToHash("IKJump"));
                jump = false;
            }

        }



        // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
        var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
        // At 60 fps in the air the factor is 5/60, about 0.08 of the gap to runSpeed per frame.
        _velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

        // apply gravity before moving
        _velocity.y += gravity * Time.deltaTime;

        // Velocity times frame time gives this frame's displacement.
        _controller.move( _velocity * Time.deltaTime );
	}
}
