/*
 * Moves the camera between named anchor objects, blending position and rotation over a set time.
 * Each Transition method picks a target and a duration and raises the movement flags. Update then
 * advances the blend each frame; on arrival it makes the target the new starting point and clears
 * cameraMoving, which ArrivedAtDestination reports.
 */
using UnityEngine;

public class CameraControllerScript : MonoBehaviour {
	
	GameObject camGridLoc;
	GameObject camMenuLoc;
	GameObject camWaitLoc;
	GameObject camBlueLoc;
	GameObject camRedLoc;
	GameObject camBlueWaitLoc;
	GameObject camRedWaitLoc;
	GameObject currentLoc;
	GameObject targetLoc;

	float timer;
	float timeToDestination;

	bool transitionCalled, cameraMoving;

	// Use this for initialization
	void Start () {
		camGridLoc = GameObject.Find ("GameGridLocation");
		camMenuLoc = GameObject.Find ("GameMenuLocation");
		camWaitLoc = GameObject.Find ("GameWaitLocation");
		camBlueLoc = GameObject.Find ("GameBlueLocation");
		camBlueWaitLoc = GameObject.Find ("GameBlueWaitLocation");
		camRedLoc = GameObject.Find ("GameRedLocation");
		camRedWaitLoc = GameObject.Find ("GameRedWaitLocation");
		currentLoc = camMenuLoc;
		targetLoc = camMenuLoc;
		timer = 0;
		timeToDestination = 1;
		transitionCalled = false;
		cameraMoving = false;
	}
	
	// Update is called once per frame
	void Update () {
        // If a new transition is called mid-move, currentLoc and timer are not reset. The blend
        // carries on from the old start toward the new target at the fraction already reached.
        if (transitionCalled) {
			timer += Time.deltaTime;
			// Clamping lets the last frame land exactly on the target and lets the equality check
			// below end the move. With a duration of 1 and timer at 1.02, the blend factor becomes
			// exactly 1.
			if (timer>timeToDestination) {timer = timeToDestination;}
			this.gameObject.transform.position = Vector3.Lerp (currentLoc.transform.position, targetLoc.transform.position, timer/timeToDestination);
			this.gameObject.transform.rotation = Quaternion.Lerp (currentLoc.transform.rotation, targetLoc.transform.rotation, timer/timeToDestination);
			if (timer == timeToDestination) {
				timer = 0;
				transitionCalled = false;
				currentLoc = targetLoc;
				cameraMoving = false;
			}
		}
	}



	public void TransitionToGrid() {
		targetLoc = camGridLoc;
		transitionCalled = true;
		cameraMoving = true;
		// Duration depends on the starting point: 4 seconds from the menu, 2 from the wait spot,
		// and 1 from anywhere else.
		if (currentLoc == camMenuLoc) {
			timeToDestination = 4;
		}
		else if (currentLoc == camWaitLoc) {
			timeToDestination = 2;
		}
		else {
			timeToDestination = 1;
		}

	}

	public void TransitionToMenu() {
		targetLoc = camMenuLoc;
		transitionCalled = true;
		cameraMoving = true;
		timeToDestination = 1;
	}

	public void TransitionToWait(){
		transitionCalled = true;
		cameraMoving = true;
		timeToDestination = .5f;
		// Only the red and blue game spots have wait spots. From any other location, targetLoc
		// keeps its previous value.
		if (currentLoc == camBlueLoc) {
			targetLoc = camBlueWaitLoc;
		}
		else if (currentLoc == camRedLoc) {
			targetLoc = camRedWaitLoc;
		}
	}

	public void TransitionToGame(int playerID) {
		// playerID 0 goes to the red spot, and any other value goes to the blue one.
		if(playerID == 0){
			targetLoc = camRedLoc;
		}
		else {
			targetLoc = camBlueLoc;
		}

		transitionCalled = true;
		cameraMoving = true;
		if (currentLoc == camMenuLoc) {
			timeToDestination = 2;
		}
		else {
			timeToDestination = 1;
		}
	}

	public void TransitionToGameFromWait(int playerID) {
		if (playerID == 0) {
			targetLoc = camRedLoc;
		}
		else {
			targetLoc = camBlueLoc;
		}

		transitionCalled = true;
		cameraMoving = true;
		timeToDestination = .5f;
	}

	public bool ArrivedAtDestination() {
		return !cameraMoving;
	}

}
