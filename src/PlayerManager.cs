/*
 * Runs the player character of a runner level. Each unpaused frame it raises the run speed, reads
 * swipe input while grounded to jump or slide, and moves through CharacterController2D with damped
 * horizontal speed and gravity. Trigger tags decide the outcome: coins and score points add to
 * ScoreManager, obstacle checks and the gutter fail the level, and EndPoint completes it. The
 * static paused, died and completed flags are shared with ImmiManager and LevelManager, which read
 * them to stop their own updates and pick the result. Play only starts once Reset clears paused,
 * since Awake always sets it to true.
 */
using UnityEngine;
using System.Collections;


public class PlayerManager : MonoBehaviour 
{	

    // movement config
    public float gravity = -25f;
    public float jumpHeight = 3f;
    public float runSpeed = 8f;
    public float groundDamping = 20f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;

    public static bool paused = true; // kept public for debugging.......
    [HideInInspector]
    private float normalizedHorizontalSpeed;

    private CharacterController2D _controller;
    private RaycastHit2D _lastControllerColliderHit;
    private Vector3 _velocity;

    public static bool died = false;
    private Animator _animator;
    public Animator _animLeft; // animations panels......
    public Animator _animRight;

    public static bool completed;
    private Vector3 fp;
    private Vector3 lp;
    public float dragDistance;
    
    public GameObject playUI;
    public GameObject pauseBtn;
    public GameObject dummyPM;
    public GameObject txtLevelFailed; 
    public GameObject gameFinishUI;
    public SwipeManager swipeManger;
    public LevelManager levelManager;
    public ImmiManager immiManager; 

    //private Player Position
    public Transform playerDefPosition;

    /// <summary>
    /// Set by SwipeUp and kept until the next grounded Update turns it into a jump.
    /// </summary>
    private bool jumping;

	void Awake()
	{   
		gameFinishUI.SetActive(false);
        dummyPM.SetActive(false); 
        gameObject.GetComponent<Renderer>().enabled = true;
        paused = true;
        _animator = GetComponent<Animator>();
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
        switch(other.tag)
        {
            case "Coin" :
                // Hiding both renderer and collider stops the same coin from being counted again.
                other.GetComponent<Renderer>().enabled = false;
                other.GetComponent<Collider2D>().enabled = false;

                LevelGenerator.Instance.AddCoinParticle(other.transform.position);
                ScoreManager.Instance.coins++; 
                ScoreManager.Instance.grandTotalScore++;
                ScoreManager.Instance.levelScore++;
                break;
            case "Check1" :
                // The player is pulled back 0.5 units from where the trigger fired and placed at
                // height 0 (1.9 for the upper checks) before the level fails.
                gameObject.transform.position = new Vector3(transform.position.x - 0.5f, 0f, 0f);
                               
                LevelFailedTasks(); 
                break;

            case "Check2":
                gameObject.transform.position = new Vector3(transform.position.x - 0.5f, 1.9f, 0f);
               
                LevelFailedTasks(); 
                break;

            case "CheckS1" :
                // Slide obstacles fail the level only when the player is not in the SlideNS state,
                // so ducking in time lets the player pass.
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("SlideNS"))
                {   
                    gameObject.transform.position = new Vector3(transform.position.x - 0.5f, 0f, 0f);
                    
                    LevelFailedTasks(); 
                }
                break;

            case "CheckS2":
                if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("SlideNS"))
                {
                    gameObject.transform.position = new Vector3(transform.position.x - 0.5f, 1.9f, 0f);
                  
                    LevelFailedTasks(); 
                }
                break;


            case "ScorePoint": // ADD SOME EXTRA POINTS.... player passing land mark......
                ScoreManager.Instance.levelScore += 10;
                ScoreManager.Instance.grandTotalScore += 10;
                break; 

            case "EndPoint" :

                gameObject.transform.position = new Vector3(transform.position.x, 0f, 0f);

                gameObject.GetComponent<Renderer>().enabled = false;
                dummyPM.SetActive(true);  

                dummyPM.GetComponent<Animator>().Play(Animator.StringToHash("DummyToPM"));
                
                // Set before LevelCompletedTasks so that Update stops moving the player and
                // ComputeProgress, run a second later, sees a win.
                completed = true; 

                LevelCompletedTasks();          // Victory it is...........
                break;

            case "Gutter" :

                transform.position = new Vector3(transform.position.x, 0f, 0f); 
                immiManager.stopImmi =true;
                
                LevelFailedTasks();
                // Played after LevelFailedTasks so DrownNS replaces the HurtNS animation that
                // method starts.
                _animator.Play(Animator.StringToHash("DrownNS"));
                break;
               
        }
    }

    void IncreaseSpeed()
    {
       // Speed grows by 0.03 per second of play whatever the frame rate: 100 seconds lifts the
       // default 8 to 11. ImmiManager gets the same value so both keep pace.
       runSpeed += Time.deltaTime * 0.03f;
       immiManager.runSpeed = runSpeed;
    }

    #endregion


    // the Update loop contains a very simple example of moving the character around and controlling the animation
	void Update()
	{
      
      
        // After death or completion the player is frozen with no animation change, leaving the
        // hurt, drown or idle state in place.
        if ((died) || (completed))
            return;

        if (paused)
        {
            _animator.Play(Animator.StringToHash("Idle"));
        }

        else
        {
            IncreaseSpeed();
            _velocity = _controller.velocity;
        
            // grab our current _velocity to use as a base for all calculations
            normalizedHorizontalSpeed = 1;

            if( transform.localScale.x < 0f )
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

    

            if (_controller.isGrounded)
            {
                SwipeManager.SwipeDirection swipeDirection = swipeManger.getSwipeDirection();

                if ((SwipeManager.SwipeDirection.Jump == swipeDirection) || (jumping))
                {
                    _animator.Play(Animator.StringToHash("JumpNS"));
                    // Launch speed that reaches jumpHeight under gravity: with the defaults,
                    // sqrt(2 * 3 * 25) is about 12.25 units per second.
                    _velocity.y = Mathf.Sqrt(2 * jumpHeight * -gravity);
                    jumping = false;
                }
                else if (SwipeManager.SwipeDirection.Duck == swipeDirection)
                {
                    _animator.Play(Animator.StringToHash("SlideNS"));
                }
                else if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("SlideNS"))
                {
                    // With no input, the run animation plays unless a slide is still in progress.
                    _animator.Play(Animator.StringToHash("RunNS"));
                }
            }

            // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
            var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
            // Each frame closes deltaTime times the damping of the gap to runSpeed. At 60 fps a
            // grounded player closes a third of the gap per frame, an airborne one about a
            // twelfth.
            _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);

            // apply gravity before moving
            _velocity.y += gravity * Time.deltaTime;

            _controller.move(_velocity * Time.deltaTime);
        }
	}

    private void LevelCompletedTasks()
    {
        pauseBtn.SetActive(false);
        playUI.SetActive(false);
        _animator.Play(Animator.StringToHash("Idle")); 
        AudioManager.Instance.StopBack();
        AudioManager.Instance.PlayCompleted(); 

        // The result panel opens after 1 second and the interstitial ad after 4, both timed from
        // this call.
        StartCoroutine(Wait4Anim(1f));


        StartCoroutine(WaitNShowInterstitial()); 
    }

    private void LevelFailedTasks()
    {
        pauseBtn.SetActive(false);
        playUI.SetActive(false);
        // Stops Update at once. Since completed stays false, ComputeProgress later takes the
        // failed branch.
        died = true;
        immiManager._animator.Play(Animator.StringToHash("Idle"));
        AudioManager.Instance.StopBack();
        AudioManager.Instance.PlayTabdeeli();

        _animator.Play(Animator.StringToHash("HurtNS"));

        StartCoroutine(Wait4Anim(0.5f));
        StartCoroutine(WaitNShowInterstitial()); 
    }

    IEnumerator WaitNShowInterstitial()
    {
        yield return new WaitForSeconds(4f);

        AdsManager.Instance.ShowInterstitial();

    }

    IEnumerator Wait4Anim(float duration)
    {
        yield return new WaitForSeconds(duration);

        gameFinishUI.SetActive(true);
        _animLeft.Play(Animator.StringToHash("Left"));
        _animRight.Play(Animator.StringToHash("Right"));
        // Runs after the panel is made active; it reads completed to choose stars or failure.
        levelManager.ComputeProgress();
    }

    /// <summary>
    /// Starts or restarts a run. It clears all three static flags, which unpauses Update and lets
    /// swipes act. It moves the player and ImmiManager back to their start points and restarts
    /// background music.
    /// </summary>
    public void Reset()
    {
        AudioManager.Instance.PlayBackground();
        gameObject.transform.position = playerDefPosition.position;
        completed = false;
        paused = false;
        died = false;
        immiManager.Reset();
    }

   //Interface required to comunicate directly with a scroll event

    public void SwipeUp()
    {
        Debug.Log("SwipeUp1"); 
        // Only queues a jump; the impulse is applied by the next grounded Update.
        if (_controller.isGrounded && !paused && !completed && !died)
        {
            jumping = true;
            Debug.Log("SwipeUp2"); 
        }
    }

    public void SwipeDown()
    {
        Debug.Log("SwipeDown1"); 

        if (_controller.isGrounded && !paused && !completed && !died)
        {
            Debug.Log("SwipeDown2"); 
            // The slide starts right away, unlike a swipe-up, which waits for Update.
            _animator.Play(Animator.StringToHash("SlideNS"));
        }
    }
}
