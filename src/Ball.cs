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
        if(Input.GetMouseButtonUp(0) && !ManagerGame.Instance.pause && GetComponent<Rigidbody>().velocity == Vector3.zero && ManagerGame.Instance.isPlaying && ManagerGame.Instance.player.transform.Equals(transform.parent))
        {
		        if (!ManagerGame.Instance.isGlue) {
                    float num1 = this._collider.GetComponent<Collider>().transform.position.x - this._player.transform.position.x;
                    float num2 = num1 / this._player.GetComponent<Collider>().transform.localScale.x;
            		GetComponent<Rigidbody>().velocity = Vector3.zero;
                    float num3 = (float) (this.MAXFORCE / 2) * num2;
                    GetComponent<Rigidbody>().AddRelativeForce(-Vector3.left * num3);
                    GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (float) (this.MAXFORCE - Mathf.Abs(num3)));
                    this.stick = false;
                    transform.parent = (Transform) null;
             		if(!ManagerGame.Instance.player.flameOn){
                        ManagerGame.Instance.player.startFlames();
		            }
                } else {
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (float) this.MAXFORCE);
                    transform.parent = (Transform) null;
            		if(!ManagerGame.Instance.player.flameOn){
                        ManagerGame.Instance.player.startFlames();
		            }
        	}
        }
        if (this.arriving) {
            if ((double) this.factor < 1.0) {
                this.factor += 0.05f;
            } else if ((double) this.factor < 2.0) {
                this.factor += 0.1f;
        		this._renderer.transform.localScale = new Vector3(Mathf.Lerp(0.0f, 1f, this.factor - 1f), Mathf.Lerp(0.0f, 1f, this.factor - 1f), 1f);
            } else if ((double) this.factor >= 2.0) {
                TrailRenderer componentInChildren = this.GetComponentInChildren<TrailRenderer>();
                if (componentInChildren != null) {
                    componentInChildren.time = 0.1f;
                    componentInChildren.endWidth = 0.0f;
                    componentInChildren.enabled = true;
                }
                this.arriving = false;
            }
        } else if (this.stick) {
            this.factor += 0.1f;
            float num = Mathf.Sin(this.factor) * 0.1f;
            this._renderer.transform.localPosition = new Vector3(0.0f, 0.0f + num, 10f);
        } else if (this.boinging) {
            this.factor += 0.25f;
            float num = Mathf.Sin(this.factor) * 0.5f;
            this._renderer.transform.localScale = Vector3.one + Vector3.one * num;
            if ((double) this.factor > 3.14) {
                this.factor = 0.0f;
                this.boinging = false;
                this._renderer.transform.localScale = Vector3.one;
            }
        } else if (this.disappearing) {
            if ((double) this.factor < 1.0) {
                this.factor += 0.1f;
                this._renderer.transform.localScale = new Vector3(Mathf.Lerp(0.0f, 1f, 1f - this.factor), Mathf.Lerp(0.0f, 1f, 1f - this.factor), 1f);
            } else {
                this.gameObject.SetActiveRecursively(false);
            }
        }
        if ((GetComponent<Rigidbody>().velocity != Vector3.zero) && transform.parent != null)
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        if ((double)transform.position.y < -21.0) {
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
            if (GetComponent<Rigidbody>().velocity.magnitude < 10) {
                if (transform.position.y > -12) {
                        int num1 = 2000;
                        int num2 = 1000;
                    GetComponent<Rigidbody>().AddRelativeForce( -Vector3.left * (float) num1);
                    GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (float) num2);
                    bounce = 0;
                }
            }
            Brick component = other.gameObject.GetComponent<Brick>();
            if (!component.disappearing && component.life <= 0) {
                component.playSound();
                ManagerGame.Instance.tryBonus(new Vector2(other.transform.position.x, other.transform.position.y));
                component.disappear();
                ManagerGame.Instance.var_bricks_destroyed++;

                ManagerGame.Instance.addScore(10);
                ManagerVars.Instance.gpgs_incrementBricksDestroyed();

                ManagerVars.Instance.gpgs_incrementScore();
                if (ManagerGame.Instance.checkWin()) {
                    ManagerGame.Instance.goodJob();
                }
            }
            else {
                --component.life;
                component.playSound();
                if (!component.immortal && component.life >= 0)
                    other.gameObject.GetComponent<Renderer>().material = ManagerGame.Instance.materials[component.life];
            }
        } else if(other.collider.gameObject.tag == "Player") {
            ManagerGame.Instance.tick++;
            if ((ManagerGame.Instance.tick >= 6 && ManagerGame.Instance.tick % (ManagerGame.Instance.tick <= 12 ? 3 : 2) == 0) || ManagerGame.Instance.checkEmpty()) {
                    ManagerGame.Instance.addLine();
            }
            if (stick == false) {
                    float num1 = this._collider.GetComponent<Collider>().transform.position.x - other.transform.position.x;
                    float num2 = num1 / other.collider.bounds.size.x * 2f;
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    float num3 = (float) (this.MAXFORCE / 2) * num2;
                    GetComponent<Rigidbody>().AddRelativeForce( -Vector3.left * num3);
                    GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (float) (this.MAXFORCE - Mathf.Abs(num3)));
                    transform.position = new Vector3(other.contacts[0].point.x, ManagerGame.Instance.BALL_Y, -10f);
            } else {
                _renderer.transform.localScale = Vector3.one;
                transform.position = new Vector3(other.contacts[0].point.x, ManagerGame.Instance.BALL_Y, -10f);
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                transform.parent = ManagerGame.Instance.player.transform;
            }
        } else if(other.collider.gameObject.tag == "Wall")
        {
            this.boing();
        }
    }

    public void boing() {
        boinging = true;
        this.factor = 0.0f;
    }

    public void startStick() {
        stick = true;
    }

    public void stopStick() {
        this.stick = false;
    }

    public void fire() {
        this._renderer.SetActiveRecursively(false);
        this._rendererfire.SetActiveRecursively(true);
    }

    public void stopFire() {
        this._renderer.SetActiveRecursively(true);
        this._rendererfire.SetActiveRecursively(false);
    }

    private void arrive() {
        this.arriving = true;
        this._renderer.transform.localScale = Vector3.zero;
    }

    public void disappear() {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.factor = 0.0f;
        this.disappearing = true;
    }
}
