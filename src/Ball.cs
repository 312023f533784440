/*
 * Drives one breakout ball: it launches from the paddle on mouse release, its rebound is steered
 * by where it hits the paddle, and it damages bricks. A single factor value feeds whichever of the
 * arrive, stick, boing or disappear animations is active. Update checks those flags in that order,
 * so only one animation advances per frame. ManagerGame holds the shared state it reads and
 * changes, such as pause, glue mode, ball and brick counts and the paddle-hit tick.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public GameObject _collider;
    public GameObject _renderer;
    public GameObject _player;
    public GameObject _rendererfire;

    private bool boinging;
    private float factor;
    private bool stick;
    private bool arriving;
    private bool disappearing;

    public int bounce;
    /// <summary>
    /// Total launch impulse: the sideways and upward parts of a launch or paddle bounce always add
    /// up to this value.
    /// </summary>
    private int MAXFORCE = 1500;

    private void Awake()
    {
        boinging = false;
        factor = 0f;
        stick = true;
        arriving = false;
    }

    private void Start()
    {
        boinging = false;
        _rendererfire.SetActiveRecursively(false);
        arrive();
    }

    public void reset()
    {
        arrive();
        bounce = 0;
        stopFire();
        boinging = false;
        factor = 0f;
        stick = true;
    }

    private void OnDestroy()
    {
    }

    private void Update()
    {
        // Fires only when the ball is at rest and parented to the paddle, and the game is playing
        // and not paused.
        if(Input.GetMouseButtonUp(0) && !ManagerGame.Instance.pause && GetComponent<Rigidbody>().velocity == Vector3.zero && ManagerGame.Instance.isPlaying && ManagerGame.Instance.player.transform.Equals(transform.parent))
        {
		        if (!ManagerGame.Instance.isGlue) {
                    float offset = _collider.GetComponent<Collider>().transform.position.x - _player.transform.position.x;
                    // The offset divided by the paddle scale is the aim ratio. For example, ratio
                    // 0.5 gives a sideForce of 750*0.5=375 to the right and 1500-375=1125 upward.
                    float ratio = offset / _player.GetComponent<Collider>().transform.localScale.x;
            		GetComponent<Rigidbody>().velocity = Vector3.zero;
                    float sideForce = MAXFORCE / 2 * ratio;
                    // -Vector3.left is the +x direction, so a positive offset pushes the ball
                    // right.
                    GetComponent<Rigidbody>().AddRelativeForce(-Vector3.left * sideForce);
                    GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (MAXFORCE - Mathf.Abs(sideForce)));
                    stick = false;
                    transform.parent = null;
             		if(!ManagerGame.Instance.player.flameOn){
                        ManagerGame.Instance.player.startFlames();
		            }
                } else {
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * MAXFORCE);
                    transform.parent = null;
            		if(!ManagerGame.Instance.player.flameOn){
                        ManagerGame.Instance.player.startFlames();
		            }
        	}
        }
        if (arriving) {
            // Steps 0 to 1 are a hidden delay of about 20 frames. Steps 1 to 2 then grow the ball
            // from scale 0 to 1 over about 10 frames, after which the trail is turned on.
            if (factor < 1.0) {
                factor += 0.05f;
            } else if (factor < 2.0) {
                factor += 0.1f;
        		_renderer.transform.localScale = new Vector3(Mathf.Lerp(0.0f, 1f, factor - 1f), Mathf.Lerp(0.0f, 1f, factor - 1f), 1f);
            } else if (factor >= 2.0) {
                TrailRenderer trail = GetComponentInChildren<TrailRenderer>();
                if (trail != null) {
                    trail.time = 0.1f;
                    trail.endWidth = 0.0f;
                    trail.enabled = true;
                }
                arriving = false;
            }
        } else if (stick) {
            // Bobs the ball up and down by at most 0.1 while it waits on the paddle.
            factor += 0.1f;
            float val = Mathf.Sin(factor) * 0.1f;
            _renderer.transform.localPosition = new Vector3(0.0f, 0.0f + val, 10f);
        } else if (boinging) {
            // The scale swells to 1.5 at the sine peak and the animation ends once factor passes
            // 3.14, after about 13 frames.
            factor += 0.25f;
            float val = Mathf.Sin(factor) * 0.5f;
            _renderer.transform.localScale = Vector3.one + Vector3.one * val;
            if (factor > 3.14) {
                factor = 0.0f;
                boinging = false;
                _renderer.transform.localScale = Vector3.one;
            }
        } else if (disappearing) {
            // Shrinks the ball to zero over about 10 frames, then deactivates it.
            if (factor < 1.0) {
                factor += 0.1f;
                _renderer.transform.localScale = new Vector3(Mathf.Lerp(0.0f, 1f, 1f - factor), Mathf.Lerp(0.0f, 1f, 1f - factor), 1f);
            } else {
                gameObject.SetActiveRecursively(false);
            }
        }
        // A ball parented to the paddle must not move on its own, so any velocity is cleared every
        // frame.
        if ((GetComponent<Rigidbody>().velocity != Vector3.zero) && transform.parent != null)
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Falling below this height loses the ball, and losing the last ball costs a life.
        if (transform.position.y < -21.0) {
            ManagerGame.Instance.var_balls--;
            if(ManagerGame.Instance.var_balls == 0)
            {
                ManagerGame.Instance.lossLife();
            }
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if ((other.gameObject.tag == "Cube") ) {
            // A slow ball in the upper field gets a push right and up so it keeps moving.
            if (GetComponent<Rigidbody>().velocity.magnitude < 10) {
                if (transform.position.y > -12) {
                    GetComponent<Rigidbody>().AddRelativeForce( -Vector3.left * 2000);
                    GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * 1000);
                    bounce = 0;
                }
            }
            Brick brick = other.gameObject.GetComponent<Brick>();
            // Life is checked before it is decremented. A brick with life 1 drops to 0 on the
            // first hit and breaks on the second, so a brick with life N takes N+1 hits.
            if (!brick.disappearing && brick.life <= 0) {
                brick.playSound();
                ManagerGame.Instance.tryBonus(new Vector2(other.transform.position.x, other.transform.position.y));
                brick.disappear();
                ManagerGame.Instance.var_bricks_destroyed++;

                ManagerGame.Instance.addScore(10);
                ManagerVars.Instance.gpgs_incrementBricksDestroyed();

                ManagerVars.Instance.gpgs_incrementScore();
                if (ManagerGame.Instance.checkWin()) {
                    ManagerGame.Instance.goodJob();
                }
            }
            else {
                --brick.life;
                brick.playSound();
                // Immortal bricks keep their material. Other bricks show materials[life], so
                // materials needs an entry for every life value a brick can reach.
                if (!brick.immortal && brick.life >= 0)
                    other.gameObject.GetComponent<Renderer>().material = ManagerGame.Instance.materials[brick.life];
            }
        } else if(other.collider.gameObject.tag == "Player") {
            ManagerGame.Instance.tick++;
            // Adds a line at ticks 6, 9 and 12, then at every even tick from 14, and also whenever
            // checkEmpty is true.
            if ((ManagerGame.Instance.tick >= 6 && ManagerGame.Instance.tick % (ManagerGame.Instance.tick <= 12 ? 3 : 2) == 0) || ManagerGame.Instance.checkEmpty()) {
                    ManagerGame.Instance.addLine();
            }
            if (stick == false) {
                    float offset = _collider.GetComponent<Collider>().transform.position.x - other.transform.position.x;
                    // A hit at half the paddle width from its centre gives ratio ±1, so sideForce
                    // and the upward force are both 750; a centre hit goes straight up at 1500.
                    float ratio = offset / other.collider.bounds.size.x * 2f;
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    float sideForce = MAXFORCE / 2 * ratio;
                    GetComponent<Rigidbody>().AddRelativeForce( -Vector3.left * sideForce);
                    GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (MAXFORCE - Mathf.Abs(sideForce)));
                    // Snaps the ball to the launch height at the contact x, so every bounce starts
                    // from the same y.
                    transform.position = new Vector3(other.contacts[0].point.x, ManagerGame.Instance.BALL_Y, -10f);
            } else {
                _renderer.transform.localScale = Vector3.one;
                transform.position = new Vector3(other.contacts[0].point.x, ManagerGame.Instance.BALL_Y, -10f);
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Parenting makes the ball ride the paddle and satisfies the launch check in
                // Update.
                transform.parent = ManagerGame.Instance.player.transform;
            }
        } else if(other.collider.gameObject.tag == "Wall")
        {
            // A wall hit only starts the squash animation here.
            boing();
        }
    }

    public void boing() {
        boinging = true;
        factor = 0.0f;
    }

    public void startStick() {
        stick = true;
    }

    public void stopStick() {
        stick = false;
    }

    /// <summary>
    /// Swaps to the fire renderer; stopFire swaps back.
    /// </summary>
    public void fire() {
        _renderer.SetActiveRecursively(false);
        _rendererfire.SetActiveRecursively(true);
    }

    public void stopFire() {
        _renderer.SetActiveRecursively(true);
        _rendererfire.SetActiveRecursively(false);
    }

    private void arrive() {
        arriving = true;
        // Starting at scale 0 keeps the ball invisible until the arrive animation reaches factor
        // 1.
        _renderer.transform.localScale = Vector3.zero;
    }

    public void disappear() {
        // The disappear branch in Update runs only while arriving, stick and boinging are all
        // false.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        factor = 0.0f;
        disappearing = true;
    }
}
