/*
 * Controls the paddle: touch input moves it along x between two side walls, and Update runs
 * several flag-driven animations (arrival, departure, bounce on ball contact, squash while
 * gliding, resize and mirror flip). Each animation is a boolean flag plus a progress factor
 * stepped every frame; other scripts start one through enlarge, small, resize, inverse, arrive or
 * leave. Arrival, departure and resize all read and advance factorResizing, so starting one
 * restarts the counter the others use. Collisions with items and coins are passed on to the game,
 * sound and UI managers.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	
	public float speed = 1;
	
	private Vector3 screenPoint; 
	private Vector3 offset; 

	/// <summary>
	/// left and right are the walls whose collider widths bound the paddle's x range; player_left
	/// and player_right are the two side pieces, placed at mirrored x offsets around the paddle.
	/// </summary>
	public GameObject left, right, player_left, player_right;
	
	/// <summary>
	/// Paddle width along x, used to keep both paddle edges inside the walls; Start measures it and
	/// recalculateWidth recomputes it after each resize.
	/// </summary>
	public float width;
	
	/// <summary>
	/// OnDisable removes the same two handlers, so a disabled paddle stops receiving touch input.
	/// </summary>
	void OnEnable () {
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
	}
	
	/// <summary>
	/// Assigned only in Start, so Player.Instance is null for any script that reads it before this
	/// object's Start has run.
	/// </summary>
	private static Player instance;
	public static Player Instance{
		get { return instance; }
	}

	private bool boinging = false;
	private bool resizing = false;
	
	/// <summary>
	/// Phase in radians of the bounce sine wave: stepped by 0.25 per frame and reset to 0 once it
	/// passes pi.
	/// </summary>
	private float factor = 0f;
	private Vector3 initialScale;
	
	/// <summary>
	/// Start and target of the tap glide; only x is interpolated, and y comes from finalPosition.
	/// </summary>
	private Vector3 finalPosition;
	private Vector3 initialPosition;
	private bool moving = false;
	
	private bool inversing = false;
	
	/// <summary>
	/// Progress values for the glide, resize/arrival/departure and flip animations; the glide steps
	/// by 0.2 per frame, so it lasts five frames.
	/// </summary>
	private float factorMoving = 0;
	private float factorResizing = 0;
	private float factorInverse = 0;
		
	// Use this for initialization
	void Start () {
		instance = this;
		
		flameOn = true;
		
		// Width is measured here from the collider; recalculateWidth later sets it to the collider
		// width times initialSize.
		width = GetComponent<Collider>().bounds.size.x;
		
		initialScale = container.transform.localScale;
		
		moving = false;
		
		arriving = false;
		
		// Normal paddle scale 1 and side-piece offset 3, the same values resize returns to.
		initialSize = 1;
		initialPlayer = 3;
		
		
		inversing = false;
		
		// arrive sets up the entry animation that the arriving branch of Update then plays.
		arrive();
	}
	
	void OnDisable () {
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
	}
	
	/// <summary>
	/// A tap sets a glide target: raycast from the screen point, take the hit's x, clamp it to the
	/// walls, then let Update interpolate toward it. Nothing happens while paused, when no game is
	/// playing, or when the ray hits nothing within 4096 units.
	/// </summary>
	void FingerGestures_OnFingerDown( int fingerIndex, Vector2 fingerPos )
	{
		if(ManagerGame.Instance.pause || !ManagerGame.Instance.isPlaying)
			return;
		
		Ray ray = Camera.main.ScreenPointToRay(fingerPos);
		
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 4096)) {
			initialPosition = container.transform.position ;
			
			// While inversed the x is negated, so a touch at x = 5 targets x = -5 and controls are
			// mirrored around x = 0.
			finalPosition = new Vector3((inversed) ? -hit.point.x : hit.point.x, transform.position.y, transform.position.z);
			
			// Keeps the paddle's left edge right of the left wall's inner face: with the wall at x
			// = -10, wall width 2 and paddle width 4, the lowest allowed centre is -10 + 1 + 2 =
			// -7.
			if(finalPosition.x - width/2 < left.transform.position.x + left.GetComponent<Collider>().bounds.size.x/2){
				finalPosition.x = left.transform.position.x + left.GetComponent<Collider>().bounds.size.x/2 + width/2;
			}
			
			// Mirror clamp for the right wall; it is checked second, so if the walls are closer
			// together than the paddle is wide, the right bound wins.
			if(finalPosition.x + width/2 > right.transform.position.x - right.GetComponent<Collider>().bounds.size.x/2){
				finalPosition.x = right.transform.position.x - right.GetComponent<Collider>().bounds.size.x/2 - width/2;
			}
			
			// Resetting factorMoving lets a new tap take over a glide already in progress,
			// starting from the container position captured above.
			moving = true;
			factorMoving = 0;
		}
	}
	
	/// <summary>
	/// Dragging puts the paddle directly under the finger, with the same mirroring and wall
	/// clamping as a tap but no glide or squash. It does not clear moving, so an unfinished tap
	/// glide still sets the position on the next frame.
	/// </summary>
	void FingerGestures_OnDragMove( Vector2 fingerPos, Vector2 delta ){
		
		if(ManagerGame.Instance.pause || !ManagerGame.Instance.isPlaying)
			return;
		
		Ray ray = Camera.main.ScreenPointToRay(fingerPos);
		
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 4096)) {			
			var position = new Vector3((inversed) ? -hit.point.x : hit.point.x, transform.position.y, transform.position.z);
			
			if(position.x - width/2 < left.transform.position.x + left.GetComponent<Collider>().bounds.size.x/2){
				position.x = left.transform.position.x + left.GetComponent<Collider>().bounds.size.x/2 + width/2;
			}
			
			if(position.x + width/2 > right.transform.position.x - right.GetComponent<Collider>().bounds.size.x/2){
				position.x = right.transform.position.x - right.GetComponent<Collider>().bounds.size.x/2 - width/2;
			}
			
			transform.position = position;
		}
		
	}

	// Update is called once per frame
	void Update () {
		
		// Arrival in two stages: the side pieces slide from local x ±10 to ±1 over about 20 frames
		// (step 0.05), then spread to ±3 over about 10 frames (step 0.1) while lightning1 grows to
		// full size.
		if(arriving){
			if(factorResizing < 1){
				factorResizing += 0.05f;
				player_left.transform.localPosition = new Vector3(Mathf.Lerp(10, 1, factorResizing), 0, 0);
				player_right.transform.localPosition = new Vector3(Mathf.Lerp(-10, -1, factorResizing), 0, 0);
			}else if(factorResizing < 2){
				factorResizing += 0.1f;
				player_left.transform.localPosition = new Vector3(Mathf.Lerp(1, 3, factorResizing-1), 0, 0);
				player_right.transform.localPosition = new Vector3(Mathf.Lerp(-1, -3, factorResizing-1), 0, 0);
			
				lightning1.transform.localScale = new Vector3(Mathf.Lerp(0, 2.48f, factorResizing - 1), Mathf.Lerp(0, 0.66f, factorResizing - 1), 1);
			}else{
				// arriving stays true after the animation ends, so this branch keeps turning the
				// flames back on whenever flameOn is false, until enlarge, small or leave clears
				// arriving.
				if(!flameOn)
					startFlames();
			}
		}else if(leaving){
			// Departure is scaled by Time.deltaTime*70, so the steps match per-frame values at 70
			// fps. It runs in three stages on factorResizing (0–1, 1–2, 2–3): the lightning
			// shrinks while the side pieces rotate from 270 to 180 and 360 degrees, then they rise
			// from y = -15 to 0, then climb to y = 40.
			if(factorResizing < 1){
				factorResizing += 0.05f*Time.deltaTime*70;
				lightning1.transform.localScale = new Vector3(Mathf.Lerp(2.48f, 0, factorResizing), Mathf.Lerp(0.66f, 0, factorResizing), 1);
				lightning2.transform.localScale = new Vector3(Mathf.Lerp(2.48f, 0, factorResizing), Mathf.Lerp(0.66f, 0, factorResizing), 1);
			
				player_left.transform.rotation = Quaternion.Euler(Mathf.LerpAngle(270, 180, factorResizing), 90, 0);
				player_right.transform.rotation = Quaternion.Euler(Mathf.LerpAngle(270, 360, factorResizing), 90, 0);
			}else if(factorResizing < 2){
				factorResizing += 0.01f*Time.deltaTime*70;
				player_left.transform.position = new Vector3(transform.position.x + 3, Mathf.Lerp(-15, 0, factorResizing-1), 0);
				player_right.transform.position = new Vector3(transform.position.x - 3, Mathf.Lerp(-15, 0, factorResizing-1), 0);
			}else if(factorResizing < 3){
				factorResizing += 0.02f*Time.deltaTime*70;
				
				// Calls the skybox only when it is not already moving, so repeating this on every
				// frame of stage three does not restart it.
				if(!ManagerSkybox.Instance.move)
					ManagerSkybox.Instance.fire();
				
				player_left.transform.position = new Vector3(transform.position.x + 3, Mathf.Lerp(0, 40, factorResizing-2), 0);
				player_right.transform.position = new Vector3(transform.position.x - 3, Mathf.Lerp(0, 40, factorResizing-2), 0);
			}else if(factorResizing >= 3){
				leaving = false;
				player_left.transform.rotation = Quaternion.Euler(270, 90, 0);
				player_right.transform.rotation = Quaternion.Euler(270, 90, 0);
				stopFlames();
			
				ManagerUI.Instance.showGoodJob();
			}
		}
		
		
		// Bounce: half a sine period (factor rising to pi in 0.25 steps, about 13 frames) lowers
		// the container and side pieces by up to 0.5 units. Then only the container is snapped
		// back to y = 0.
		if(boinging){
			factor += 0.25f;
			
			var mult = Mathf.Sin(factor) * 0.5f;
			
			container.transform.localPosition = new Vector2(container.transform.localPosition.x, 0 - mult);
			player_left.transform.localPosition = new Vector2(player_left.transform.localPosition.x, 0 - mult);
			player_right.transform.localPosition = new Vector2(player_right.transform.localPosition.x, 0 - mult);
			
			if(factor > 3.14){
				factor = 0;
				boinging = false;
				container.transform.localPosition = new Vector2(container.transform.localPosition.x, 0);
			}
		}
		
		// Tap glide: over five frames the paddle moves linearly toward finalPosition.x while the
		// container is squashed. At factor 0.6 with initialSize 1, the scale is (1.12, 0.58). On
		// the frame after factor reaches 1, the scale is restored with y set to 1.
		if(moving){
			if(factorMoving < 1){
				factorMoving += 0.2f;
				
				// Assigning a Vector2 to the position sets the paddle's z to 0.
				transform.position = new Vector2(Mathf.Lerp(initialPosition.x, finalPosition.x, factorMoving), finalPosition.y);
				
				container.transform.localScale = new Vector3(initialSize + 0.2f * factorMoving, initialSize - 0.7f * factorMoving, 1);
			}else{
				container.transform.localScale = new Vector3(initialSize, 1, 1);
				moving = false;
			}
		}
		
		// Resize interpolates the container's x scale from initialSize to finalSize, and the
		// side-piece offsets from initialPlayer to finalPlayer, over about ten frames. It then
		// keeps the targets as the new starting values and recomputes width, so wall clamping
		// matches the new size.
		if(resizing){
			if(factorResizing < 1){
				factorResizing += 0.1f;
				
				var scale = container.transform.localScale;
				scale.x = Mathf.Lerp(initialSize, finalSize, factorResizing);
				container.transform.localScale = scale;
				
				player_left.transform.localPosition = new Vector3(Mathf.Lerp(initialPlayer, finalPlayer, factorResizing), 0, 0);
				player_right.transform.localPosition = new Vector3(Mathf.Lerp(-initialPlayer, -finalPlayer, factorResizing), 0, 0);
			}else{
				initialSize = finalSize;
				initialPlayer = finalPlayer;
				recalculateWidth();
				resizing = false;
				factorResizing = 0;
			}
		}
		
		// Flip: turns the paddle's own transform about y from angleOld to angleNew, keeping the
		// container's x and z angles. The <= test allows one step past 1, where Lerp clamps; only
		// then is inversed toggled, so input mirroring changes after the turn is complete.
		if(inversing){
			if(factorInverse <= 1){
				factorInverse += 0.1f;
				
				var rot = Quaternion.Euler(container.transform.localRotation.eulerAngles.x, Mathf.Lerp(angleOld, angleNew, factorInverse), container.transform.localRotation.eulerAngles.z);
				GetComponent<Renderer>().transform.localRotation = rot;
			}else{
				inversing = false;
				inversed = !inversed;
			}
		}
		
	}
	
	/// <summary>
	/// Child object that carries the squash, bounce and resize effects; initialSize tracks its x
	/// scale.
	/// </summary>
	public GameObject container;
	
	/// <summary>
	/// Keeps every running shooting loop going; stopShoot clears it, and the loops end at their
	/// next check.
	/// </summary>
	public bool shoot = false;
	
	/// <summary>
	/// When true, touch x is negated; it is toggled at the end of each flip, and removeInverse
	/// clears it without animating.
	/// </summary>
	public bool inversed = false;
	private int angleNew = 0;
	private int angleOld = 0;
	
	/// <summary>
	/// Current and target container x scale: 1 is normal, enlarge targets 1.5 and small targets
	/// 0.7.
	/// </summary>
	public float initialSize;
	public float finalSize;
	
	/// <summary>
	/// Current and target x offset of player_left, negated for player_right: 3 normal, 4 enlarged,
	/// 2.3 small.
	/// </summary>
	public float initialPlayer;
	public float finalPlayer;
	
	public bool arriving = false;
	public bool leaving = false;
	
	public GameObject lightning1;
	public GameObject lightning2;
	
	public bool flameOn = false;
	
	/// <summary>
	/// A ball hit plays the paddle sound, starts the bounce, and sets the ball's bounce field to 0.
	/// </summary>
	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag == "Ball"){
			
			ManagerSounds.Instance.playSound(SoundType.SoundPlayer);
			
			boinging = true;
			initialScale = new Vector3(container.transform.localScale.x, initialScale.y, initialScale.z);
			other.gameObject.GetComponent<Ball>().bounce = 0;
		}
	}
	
	/// <summary>
	/// Item pickup: the item disappears and the game's reset flag is cleared; the item's type then
	/// selects a sound, a game-manager effect and, for some types, a UI bonus icon taken from
	/// ManagerItems.items at a fixed index.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Item"){
			other.gameObject.GetComponent<Item>().disappear();
			ManagerGame.Instance.reset = false;
			
			Item item = other.gameObject.GetComponent<Item>();
			if(item.type.Equals(ManagerItems.types.BONUS_MULTIBALL)){
				ManagerSounds.Instance.playSound(SoundType.SoundBonusBalls);
				ManagerGame.Instance.extraBall();
			}else if(item.type.Equals(ManagerItems.types.BONUS_FIRE)){
				ManagerSounds.Instance.playSound(SoundType.SoundBonusFire);
				ManagerGame.Instance.fire();
				ManagerUI.Instance.addBonus(ManagerItems.Instance.items[1]);
			}else if(item.type.Equals(ManagerItems.types.BONUS_ENLARGE)){
				ManagerSounds.Instance.playSound(SoundType.SoundBonusEnlarge);
				ManagerGame.Instance.enlargePlayer();
				ManagerUI.Instance.addBonus(ManagerItems.Instance.items[2]);
			}else if(item.type.Equals(ManagerItems.types.MALUS_SMALL)){
				ManagerSounds.Instance.playSound(SoundType.SoundShrink);
				ManagerGame.Instance.smallPlayer();
				ManagerUI.Instance.addBonus(ManagerItems.Instance.items[3]);
			}else if(item.type.Equals(ManagerItems.types.BONUS_GLUE)){
				ManagerSounds.Instance.playSound(SoundType.SoundMagnet);
				ManagerGame.Instance.startStick();
				ManagerUI.Instance.addBonus(ManagerItems.Instance.items[4]);
			}else if(item.type.Equals(ManagerItems.types.BONUS_SAVER)){
				ManagerSounds.Instance.playSound(SoundType.SoundBonusRope);
				ManagerGame.Instance.startSaver();
			}else if(item.type.Equals(ManagerItems.types.MALUS_INVERSE)){
				ManagerSounds.Instance.playSound(SoundType.SoundInvert);
				ManagerGame.Instance.startInverse();
				ManagerUI.Instance.addBonus(ManagerItems.Instance.items[6]);
			}else if(item.type.Equals(ManagerItems.types.BONUS_SHOOT)){
				ManagerSounds.Instance.playSound(SoundType.SoundBonusShot);
				ManagerGame.Instance.startShoot();
				ManagerUI.Instance.addBonus(ManagerItems.Instance.items[7]);
			}
			
			// Tested outside the chain above, but an item has a single type, so only one of these
			// branches runs per pickup.
			if(item.type.Equals(ManagerItems.types.MALUS_RENFORCE)){
				ManagerSounds.Instance.playSound(SoundType.SoundMalusBrick);
				ManagerGame.Instance.renforce();
			}
			
		}else if(other.gameObject.tag == "Coin"){
			ManagerSounds.Instance.playSound(SoundType.SoundActivateMagma);
			other.gameObject.GetComponent<Coin>().disappear();
			ManagerGame.Instance.addCoin(1);
		}
	}
	
	public void recalculateWidth(){
		width = GetComponent<Collider>().bounds.size.x * initialSize;
	}
	
	public void startShoot(){
		StartCoroutine(shooting());
	}
	
	public void stopShoot(){
		shoot = false;
	}
	
	/// <summary>
	/// Fires up to 100 bullets, one every 0.5 seconds (about 50 seconds in all), from 2 units above
	/// the container. The shoot check runs after each wait, so stopShoot prevents the next shot.
	/// Each startShoot starts a separate loop, and all loops share the shoot flag.
	/// </summary>
	public IEnumerator shooting(){
		shoot = true;
		for(var i = 0; i < 100 && shoot; i++){
			ManagerGame.Instance.playBullet(new Vector3(container.transform.position.x, container.transform.position.y  + 2, container.transform.position.z));
			ManagerSounds.Instance.playSound(SoundType.SoundBonusShot);
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Clears arriving so the arrival branch stops advancing factorResizing alongside the resize.
	/// The resize starts from the current initialSize, so enlarging while small goes from 0.7 to
	/// 1.5.
	/// </summary>
	public void enlarge(){
		factorResizing = 0;
		arriving = false;
		finalSize = 1.5f;
		finalPlayer = 4;
		resizing = true;
	}
	
	public void small(){
		factorResizing = 0;
		arriving = false;
		finalSize = 0.7f;
		finalPlayer = 2.3f;
		resizing = true;
	}
	
	/// <summary>
	/// Copies finalSize into initialSize first, so if called during a resize the scale jumps to the
	/// previous target and then heads back to 1.
	/// </summary>
	public void resize(){
		factorResizing = 0;
		initialSize = finalSize;
		initialPlayer = finalPlayer;
		finalSize = 1;
		finalPlayer = 3;
		resizing = true;
	}
	
	/// <summary>
	/// Each flip turns by 180 degrees: inverse goes from 0 to 180, and stopInverse continues from
	/// 180 to 360. Both toggle inversed once they finish.
	/// </summary>
	public void inverse(){
		factorInverse = 0;
		inversing = true;
		angleOld = 0;
		angleNew = 180;
	}
	
	public void stopInverse(){
		factorInverse = 0;
		inversing = true;
		angleOld = 180;
		angleNew = 360;
	}
	
	public void removeInverse(){
		inversed = false;
	}
	
	/// <summary>
	/// Places the side pieces at world x ±22, hides lightning1 (it grows during arrival), shows
	/// lightning2 at full size, and restarts factorResizing for the arriving branch of Update.
	/// </summary>
	public void arrive(){
		player_left.transform.position = new Vector3(22, 0, 0);
		player_right.transform.position = new Vector3(-22, 0, 0);
		leaving = false;
		
		factorResizing = 0;
		
		lightning1.transform.localScale = new Vector3(0, 0, 0);
		
		lightning2.transform.localScale = new Vector3(2.48f, 0.66f, 1);
		
		arriving = true;
	}
	
	/// <summary>
	/// Restarts factorResizing for the departure stages and stops the arrival branch.
	/// </summary>
	public void leave(){
		factorResizing = 0;
		arriving = false;
		leaving = true;
	}
	
	/// <summary>
	/// Marks the flames off and disables the side pieces' trail renderers where present; while
	/// arriving is true, Update turns them back on.
	/// </summary>
	public void stopFlames(){
		
		flameOn = false;
		
		TrailRenderer trailLeft = player_left.GetComponent<TrailRenderer>();
        if (trailLeft != null){
            trailLeft.enabled = false;
		}
		
		TrailRenderer trailRight = player_right.GetComponent<TrailRenderer>();
        if (trailRight != null){
            trailRight.enabled = false;
        }
	}
	
	public void startFlames(){
		
		flameOn = true;
		TrailRenderer trailLeft = player_left.GetComponent<TrailRenderer>();
        if (trailLeft != null){
            trailLeft.enabled = true;
		}
		
		TrailRenderer trailRight = player_right.GetComponent<TrailRenderer>();
        if (trailRight != null){
            trailRight.enabled = true;
        }
	}
}
