/*
 * Turns pointer input into game actions each frame. On phones, a touch that ends after travelling
 * at least 0.5 pixels in over 0.125 s flicks the current player's rock, and a shorter touch
 * raycasts for a rock and calls popDictionaryUp on it. Elsewhere, a left-button drag tracks a
 * world point frame by frame and pushes any active own rock its path crosses, while a right-button
 * drag pans the main camera inside fixed bounds. The game state strings "Your Turn" and
 * "Processing Move" gate and end moves, and ActivateTouchControls switches everything off or on.
 */
using UnityEngine;

public class TouchControllerScript : MonoBehaviour {
	
	public float swipeSensitivity = 20f;
	
	public GameControllerScript gameController;
	public AudioControllerScript audioController;
	public SaveControllerScript saveController;
	
	public Vector3 camCenter;
	private Vector3 currentPos;
	private Vector3 lastFramePos;
	private Vector3 mouseTriggerLoc;
		
	private Vector2 swipeStartPosition;
	private float swipeStartTime;
	private float swipeMultiplier;
	private bool hasSwipeBegan;
	
	/// <summary>
	/// Depth passed to ScreenToWorldPoint, so drag points lie 73 units in front of the main camera.
	/// </summary>
	private float distFromCamera;
	
	/// <summary>
	/// Camera pan limits: world x is kept within [-60, 60] and world z within [20, 134].
	/// </summary>
	private float camMaxX;
	private float camMaxZ;
	private float camMinZ;
	
	private bool touchBegan;
	private bool touchJustBegan;
	private bool touchActivated = true;
	
	//if we launched , should we wait for the animation?
	private bool endTurn;
	
	bool trackLastFrame;
	bool moveCamera;
	
	void Start(){
		distFromCamera = 73f;
		touchBegan = false;
		endTurn = false;
		trackLastFrame = false;
		camMaxX = 60f;
		camMaxZ = 134f;
		camMinZ = 20f;
		hasSwipeBegan = false;

	}
	
	void Update () {
		

		if (touchActivated) {

			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
	        {
	            CheckTouchInput();
	        }
	        else
	        {
	            CheckMouseInput();
	        }
	        HandleCameraLogic();

    	}
    }
	
	/// <summary>
	/// Clearing hasSwipeBegan drops a touch that is already in progress, so its Ended phase is not
	/// treated as a swipe.
	/// </summary>
	public void ActivateTouchControls(bool activate){
		touchActivated = activate;
		hasSwipeBegan = false;

	}
	
	
	void CheckMouseInput(){
		if(Input.GetMouseButtonDown(0)){
			
			// Seeding currentPos at the press point makes the first swept segment zero length.
			transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,distFromCamera));
			currentPos = transform.position;
			
			touchBegan = true;
			trackLastFrame = true;
			
		}
		if(Input.GetMouseButtonUp(0)){
			touchBegan = false;
			trackLastFrame = false;
			endTurn = false;
		}
			
		if(Input.GetMouseButtonDown(1)){
			moveCamera = true;
			mouseTriggerLoc = Input.mousePosition;
			
		}
		
		if(Input.GetMouseButtonUp(1)){
			moveCamera = false;
		}
		// Only the mouse path calls HandleSwipeLogic; the touch path flicks through ProcessInput
		// instead.
		HandleSwipeLogic();
		
		
	}
	
	void CheckTouchInput(){
	
		if (Input.touchCount > 0)
        {
            // Only the first touch is read, and a new Began is ignored while a swipe is still
            // open.
            if (Input.GetTouch(0).phase == TouchPhase.Began && !hasSwipeBegan)
            {
                hasSwipeBegan = true;
                swipeStartPosition = Input.GetTouch(0).position;
                swipeStartTime = Time.time;
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved && Controllers.GetUIController().InPandaros())
            {
            	if((Input.GetTouch(0).position - swipeStartPosition).magnitude > 2f){
            		Controllers.GetUIController().Swiped();
            	}
            }
            
        }


        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended && hasSwipeBegan)
            {

                Vector2 swipeVector = Input.GetTouch(0).position - swipeStartPosition;
                float swipeTime = Time.time - swipeStartTime;

                // For example, 40 pixels over 0.3 s is a flick, while 40 pixels over 0.1 s or a
                // 0.3 pixel move counts as a tap.
                if (swipeVector.magnitude >= 0.5f && swipeTime > 0.125f)
                {
                    ProcessInput(swipeVector, swipeTime);
                }
                else {
                	ProcessSingleTouch(Input.GetTouch(0).position);
                }
                hasSwipeBegan = false;
            }
        }


 
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Canceled && hasSwipeBegan)
            {
                hasSwipeBegan = false;
            }
        }
		
		
	}
	
	void ProcessSingleTouch(Vector3 point){
		// Only the nearest collider under the point is checked for a rock.
		Ray ray = Camera.main.ScreenPointToRay(point);

        RaycastHit hit;
        if (Physics.Raycast(ray.origin, ray.direction, out hit))
       	{
       			RockControllerScript touchedRock = hit.transform.gameObject.GetComponent<RockControllerScript>();
            	
            	if(touchedRock != null){
            		
	    			touchedRock.popDictionaryUp();
	    		}
       		
        }
	}
	
	void ProcessInput(Vector3 swipeVector, float swipeTime){
		
		Vector3 direction;
		// Screen x maps to world x and screen y maps to world z, with both reversed for player 0.
		if (gameController.GetPlayerID() == 0) {
			direction = new Vector3(-swipeVector.x, 0, -swipeVector.y);     	
       	}
    	else {
			direction = new Vector3(swipeVector.x, 0, swipeVector.y);     	
       	}
		direction = direction.normalized;

		// Because direction has length 1, forceModifier is 1/swipeTime, so swipe length has no
		// effect. With the 0.6 s floor, a 0.3 s swipe gives 1.67 (33.3 with the default
		// sensitivity) and a 1.2 s swipe gives 0.83.
		if (swipeTime < 0.6f) {
            swipeTime = 0.6f;
        }

		float forceModifier = (direction.magnitude * direction.magnitude / swipeTime);

		// endTurn is set whenever a rock is active, even outside "Your Turn".
		if (gameController.GetCurrentActiveRockID() >= 0) {
			if (gameController.GetState() == "Your Turn")
			{
				if (gameController.playerID == 0)
				{
					if(!Controllers.GetTutorialController().unlimitedTurn){
						gameController.GetCurrentRedRock().CloseMarker();
					}
					gameController.GetCurrentRedRock().AddForce(direction * forceModifier * swipeSensitivity);
				}
				else
				{
					if(!Controllers.GetTutorialController().unlimitedTurn){
						gameController.GetCurrentBlueRock().CloseMarker();
					}
					gameController.GetCurrentBlueRock().AddForce(direction * forceModifier * swipeSensitivity);
				}
				// In an unlimited tutorial turn the marker stays open and the state stays "Your
				// Turn", so the player can flick again.
				if(!Controllers.GetTutorialController().unlimitedTurn){
					gameController.SetState("Processing Move");
				}
			}
	    	endTurn = true;
		}
	}
	
	
	void HandleSwipeLogic(){
		
		if(touchBegan){
			if(gameController.GetState() == "Your Turn"){

				transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,distFromCamera));
				
				
				
				// A press moves currentPos to the press point, so on the first frame the segment has
				// zero length and no stone is hit until the pointer moves.
				if(trackLastFrame){
					lastFramePos = currentPos;
				}else{
					lastFramePos = transform.position;

				}
				currentPos = transform.position;
				
				Vector3 direction = (currentPos -  lastFramePos).normalized;
				// World distance moved since the last frame, used both as the ray length and as
				// the force scale.
				float speed = (currentPos -  lastFramePos).magnitude;
				
				// RaycastAll returns every collider along the segment, so one frame's drag can
				// push several rocks.
				RaycastHit[] hits = Physics.RaycastAll(lastFramePos,direction,speed);
		
				for(int i = 0; i < hits.Length; i++){
					// A rock belongs to the player when its name starts with the player ID digit.
					// Force is speed times the saved sensitivity, so a 3 unit move at sensitivity
					// 2 gives a push of 6.
					if(hits[i].collider.gameObject.name.Substring(0,1) == gameController.GetPlayerID().ToString() && hits[i].collider.gameObject.GetComponent<RockControllerScript>().IsActive()){
						endTurn = true;
						
						float forceMod = speed * saveController.GetForceSensitivity();
						hits[i].collider.gameObject.GetComponent<RockControllerScript>().AddForce(direction * forceMod);
						// The state was checked before the loop, so other rocks hit later in the
						// same frame are still pushed.
						if(!Controllers.GetTutorialController().unlimitedTurn){
							hits[i].collider.gameObject.GetComponent<RockControllerScript>().CloseMarker();
							gameController.SetState("Processing Move");
						}
					}
				}
			}
			else if(Controllers.GetUIController().InPandaros()){

				transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,distFromCamera));
				
				
				
				if(trackLastFrame){
					lastFramePos = currentPos;
				}else{
					lastFramePos = transform.position;

				}
				currentPos = transform.position;
				
				Vector3 direction = (currentPos -  lastFramePos).normalized;
				float speed = (currentPos -  lastFramePos).magnitude;
				// This threshold is 2 world units, whereas the touch path uses 2 screen pixels.
				if(speed > 2f){
            		Controllers.GetUIController().Swiped();
            	}

			}
		}
	}
	
	void HandleCameraLogic(){
		if(moveCamera){
			// mouseTriggerLoc is updated after each move, so panning follows the per-frame mouse
			// delta rather than the total drag.
			if(mouseTriggerLoc != Input.mousePosition){
				
				
				Vector3 translationVector = mouseTriggerLoc - Input.mousePosition;
				
				// Dragging half the screen width moves the camera 55 units. On a 1920 pixel
				// screen, a 96 pixel drag gives 96/960*55 = 5.5.
				float xmove = (((translationVector.x)/(Screen.width/2f))*55f);
				float ymove = (((translationVector.y)/(Screen.height/2f))*55f);
				
				Vector3 currentCamPosition = Camera.main.transform.position;
				
				// Overshoot is trimmed to land exactly on the limit: from x 58, a move of 5.5
				// becomes 2.
				if(currentCamPosition.x + xmove > camMaxX){
					xmove = camMaxX - currentCamPosition.x;
				}else if(currentCamPosition.x + xmove < -camMaxX){
					xmove = -camMaxX - currentCamPosition.x;
				}
				
				
				if(currentCamPosition.z + ymove > camMaxZ){
					ymove = camMaxZ - currentCamPosition.z;
				}else if(currentCamPosition.z + ymove < camMinZ){
					ymove = camMinZ - currentCamPosition.z;
				}
				
				
				
				// Translate moves the camera along its own axes, while the clamps above compare
				// against its world x and z.
				Camera.main.transform.Translate(new Vector3(xmove,ymove,0));
				mouseTriggerLoc = Input.mousePosition;
			}
		}
	}
	
	
	
	
	
	
}
