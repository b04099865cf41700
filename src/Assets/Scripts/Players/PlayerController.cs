using UnityEngine;

/// <summary>
/// Single shared instance held in the static player field; Awake destroys any later copy.
/// </summary>
public class PlayerController : MonoBehaviour {
	//player script instance
	public static PlayerController player;

	private float yPos = 0.7f; //height of the player

	private float baseMoveSpeed;
	private int rotateSpeed;
	private GameObject leftArm;
	private GameObject rightArm;
	private GameObject leftWheel;
	private GameObject rightWheel;
	private Ability ability;
	private float speedModifier;
	private bool isInvincible;

	private LevelTimer timer;
	private LevelTimer completionTime;
	private Light light;

	// Use this for initialization
	private void Awake () {
		//Make this an instance
		if (player == null) {
			player = this;
		}
		else if (player != this) {
			// Destroy is deferred to the end of the frame, so a duplicate still runs the lookups
			// below.
			Destroy(gameObject);
		}
		isInvincible = false;
		// The scene needs objects tagged LevelTimer and CompletionTime with a LevelTimer
		// component, or these lookups throw.
		timer = GameObject.FindGameObjectWithTag("LevelTimer").GetComponent<LevelTimer>();
		completionTime = GameObject.FindGameObjectWithTag("CompletionTime").GetComponent<LevelTimer>();
		baseMoveSpeed = 3;
		rotateSpeed = 400;
		// The child names must match the model hierarchy exactly; a missing child makes FindChild
		// return null and this line throw.
		leftArm = transform.FindChild("Cube").gameObject;
		rightArm = transform.FindChild("Cube 1").gameObject;
		leftWheel = transform.FindChild("Cube 2").gameObject;
		rightWheel = transform.FindChild("Cube 3").gameObject;
		light = transform.FindChild("Antenne").transform.FindChild("Point light").gameObject.GetComponent<Light>();
	}

	//Changes the lights range and intensity
	public void AdjustPlayerLight(float range, float intensity)
	{
		//Set the light if setting has been lost
		if (light == null)
		{
			light = transform.FindChild("Antenne").transform.FindChild("Point light").gameObject.GetComponent<Light>();
		}
		//Change the light values
		light.range = range;
		light.intensity = intensity;
	}

	// return height that the player is on
	public float GetYPos() 
	{
		return yPos;
	}

	// set the ability of the player
	public void SetAbility(Ability _ability) 
	{
		ability = _ability;
	}

	// get the player's ability
	public Ability GetAbility() 
	{
		return ability;
	}

	// set whether the player is invincible
	public void SetIsInvincible(bool invincible) 
	{
		isInvincible = invincible;
	}

	// get whether the player is invincible
	public bool GetIsInvincible() 
	{
		return isInvincible;
	}

	// allows abilities to change the player speed
	public void ChangeSpeed(float amount) 
	{
		// Additive, so an ability must subtract the same amount to undo it. Speed is baseMoveSpeed
		// + speedModifier, e.g. 3 + 1.5 = 4.5 units per second. A negative sum makes MoveTowards
		// step away from the target.
		speedModifier += amount;
	}

	//Returns players base speed (e.g not including Ability Modifier)
	public float GetBasePlayerSpeed()
	{
		return baseMoveSpeed;
	}

	// use the player's ability
	public void UseAbility() {
		if (ability != null) {
			ability.Activate();
			// Pauses only when, after Activate, the ability reports no remaining cooldown and asks
			// to pause; both timers record the pause so they match the menu.
			if (ability.GetRemainingCooldown() <= 0 && ability.PauseOnActivate()) {
				MenuHandler.menuHandler.Pause();
				timer.SetPauseTime();
				completionTime.SetPauseTime();
			}
		}
	}

	//causes the player to explode
	public void Explode(Vector3 ExposionPos) 
	{
		Rigidbody rightArmRb = rightArm.gameObject.GetComponent<Rigidbody>();
		Rigidbody leftArmRb = leftArm.gameObject.GetComponent<Rigidbody>();
		Rigidbody rightWheelRb = rightWheel.gameObject.GetComponent<Rigidbody>();
		Rigidbody leftWheelRb = leftWheel.gameObject.GetComponent<Rigidbody>();
		Rigidbody playerRb = gameObject.GetComponent<Rigidbody> ();

		rightArmRb.constraints = RigidbodyConstraints.None;
		leftArmRb.constraints = RigidbodyConstraints.None;
		rightWheelRb.constraints = RigidbodyConstraints.None;
		leftWheelRb.constraints = RigidbodyConstraints.None;
		// The body may still move but not rotate, and gravity lets it fall after the blast.
		playerRb.constraints = RigidbodyConstraints.FreezeRotation;
		playerRb.useGravity = true;

		// Force and radius differ per part: body 500 within 10, arms 0.5 within 2, wheels 5 within
		// 5. A part outside its radius gets no push.
		playerRb.AddExplosionForce (500, ExposionPos, 10);
		rightArmRb.AddExplosionForce (0.5f, ExposionPos, 2);
		leftArmRb.AddExplosionForce (0.5f, ExposionPos, 2);
		rightWheelRb.AddExplosionForce (5, ExposionPos, 5);
		leftWheelRb.AddExplosionForce (5, ExposionPos, 5);
	} 

	//Checks if player is in the explosion
	private void Check() 
	{
		//Finds the fire
		RaycastHit floorHit;
		// Casts straight down from the player; if nothing is hit, the collider is null, which the
		// next line handles.
		Physics.Raycast(this.transform.position, -Vector3.up, out floorHit);
		Fire fire = floorHit.collider == null ? null : floorHit.collider.gameObject.GetComponent<Fire>();
		//If the fire had started
		if (fire != null && fire.GetNode().destroyed) 
		{
			//If endless mode, load the next endless level
			if (GameControl.control.endlessMode) 
			{
				// Endless mode is reset before the game-over call.
				GameControl.control.ResetEndless();
			}
						
			//Give game over screen
			GameControl.control.PlayerDefeated("You were caught in the explosion");
			//Explode the player
			Explode(fire.gameObject.transform.position);
		}    
	}


	//moves the player towards the position touched/clicked on
	private void MobileMove() {
		if (GameControl.control.keyboardControls) {
			if (Input.touchCount > 0) {
				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				RaycastHit hit = new RaycastHit();
				// Inverting 1 << 8 makes the 25-unit ray hit every layer except layer 8.
				int layerMask = 1 << 8;
				// invert the layermask to generate a list of ignored layers
				layerMask = ~layerMask;
				if (Physics.Raycast(ray, out hit, 25, layerMask)) 
				{
					Vector3 destination = new Vector3(hit.point.x,yPos,hit.point.z);
					float speed = baseMoveSpeed + speedModifier;
					transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
					if (destination - transform.position != Vector3.zero) {
						Quaternion rot2 = Quaternion.LookRotation(destination - transform.position);
						transform.rotation = Quaternion.RotateTowards(transform.rotation, rot2, rotateSpeed * Time.deltaTime);
					}
				}
			}
		}
		else 
		{
			Vector3 pos = transform.position;
			// check if the device is being tilted enough to move left or right
			if (Input.acceleration.x < -0.1f || Input.acceleration.x > 0.1f) 
			{
				pos.x += Input.acceleration.x;
			}
			// check if the device is being pitched enough to move up or down
			if (Input.acceleration.y < -0.1f || Input.acceleration.y > 0.1f) 
			{
				pos.z += Input.acceleration.y;
			}

			float speed = baseMoveSpeed + speedModifier;
			transform.position = Vector3.MoveTowards(transform.position, pos, speed * Time.deltaTime);
			if (pos - transform.position != Vector3.zero) {
				Quaternion rot = Quaternion.LookRotation(pos - transform.position);
				transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, rotateSpeed * Time.deltaTime);
			}
		}
	}

	//Moves the player, using keyboard or mouse
	private void PCMove() 
	{
		if (GameControl.control.keyboardControls)
		{
			// Each key adds a unit offset and opposite keys cancel. MoveTowards caps the step at
			// speed * deltaTime, so diagonals are no faster: at speed 3 and a 0.02 s step the
			// player moves 0.06 units.
			Vector3 newPos = transform.position;
			//Move up
			if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
			{
				newPos += new Vector3(0, 0, 1);
			}
			//Move down
			if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
			{
				newPos += new Vector3(0, 0, -1);
			}
			//Move right
			if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
			{
				newPos += new Vector3(1, 0, 0);
			}
			//Move left
			if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
			{
				newPos += new Vector3(-1, 0, 0);
			}
			transform.position = Vector3.MoveTowards(transform.position, newPos, (baseMoveSpeed + speedModifier) * Time.deltaTime);
			// LookRotation of a zero vector is invalid, so turning is skipped once the target is
			// reached.
			if (newPos - transform.position != Vector3.zero)
			{
				Quaternion rot = Quaternion.LookRotation(newPos - transform.position);
				// At rotateSpeed 400 and a 0.02 s step, the player turns at most 8 degrees per
				// step.
				transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, rotateSpeed * Time.deltaTime);
			}
		}
		else
		{
			//if player is clicking
			if (Input.GetMouseButton(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				int layerMask = 1 << 8;
				// invert the layermask to generate a list of ignored layers
				layerMask = ~layerMask;
				if (Physics.Raycast(ray, out hit, 25, layerMask))
				{
					// The destination is pinned to yPos so the player keeps its height.
					Vector3 destination = new Vector3(hit.point.x, yPos, hit.point.z);
					float speed = baseMoveSpeed + speedModifier;
					transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
					if (destination - transform.position != Vector3.zero)
					{
						Quaternion rot2 = Quaternion.LookRotation(destination - transform.position);
						transform.rotation = Quaternion.RotateTowards(transform.rotation, rot2, rotateSpeed * Time.deltaTime);
					}
				}
			}
		}
	}

	// called every physics step
	void FixedUpdate () {
		// Ability.Update runs even while paused; only movement, ability input and the explosion
		// check stop.
		if (ability != null) 
		{
			ability.Update();
		} 

		if (!GameControl.control.paused) 
		{
			PCMove();

			//Use ability
			if (Input.GetKey(KeyCode.Q))
			{
				UseAbility();
			}

			// Exact string match on the level type.
			if (GameControl.control.levelType == "Explosion")
			{
				Check();
			}
		}  	    
	}
}
