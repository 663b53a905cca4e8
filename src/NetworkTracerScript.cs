/*
 * Links a networked tracer object to one rock, found through the scene controller by player ID and
 * index in holder, and keeps the two in step between clients. On the owning client the tracer
 * copies the rock's world pose into its own local pose, which OnPhotonSerializeView sends. On
 * other clients received poses are interpolated and, while the game controller reports
 * streamActive, pushed onto the rock. The OverNetwork methods send RPCs whose handlers call the
 * matching rock method with false as the last argument. Serialization and Update do nothing until
 * the network state is GAME_STARTED.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class NetworkTracerScript : Photon.MonoBehaviour 
{

	RockControllerScript targetRock;
	public int playerID;
	public int rockIndexInHolder;

	// network vars
	Vector3 latestCorrectPos = Vector3.zero;
	Vector3 onUpdatePos = Vector3.zero;
	Quaternion latestCorrectRot = Quaternion.identity;
	Quaternion onUpdateRot = Quaternion.identity;

	bool NoStoneAttached;

	/// <summary>
	/// Interpolation progress from the pose held when the last update arrived (0) to the received
	/// pose (1); reset on each receive.
	/// </summary>
	float fraction;

	void Start()
	{
		// Reparenting under the network controller makes localPosition relative to it; the rock's
		// world pose is written into and read from this local pose.
		this.transform.parent = Controllers.GetNetworkController().transform;
		targetRock = null;
		// Remote copies take the player ID and holder index from instantiation data slots 0 and 1;
		// the owner keeps whatever the public fields already hold.
		if(!this.photonView.isMine)
		{
			playerID = (int)photonView.instantiationData[0];
			rockIndexInHolder = (int)photonView.instantiationData[1];
		}
		latestCorrectPos = this.transform.position;
		onUpdatePos = this.transform.position;
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if(Controllers.GetNetworkController().networkState != NetworkState.GAME_STARTED)
            return;
        if(stream.isWriting)
        {
            Vector3 pos = transform.localPosition;
            Quaternion rot = transform.localRotation;

            stream.Serialize(ref pos);
            stream.Serialize(ref rot);
        }
        else
        {
            Vector3 correctPos = Vector3.zero;
            Quaternion correctRot = Quaternion.identity;

            stream.Serialize(ref correctPos);
            stream.Serialize(ref correctRot);

            latestCorrectPos = correctPos;
            // Each update restarts interpolation from the current local pose, so the tracer moves
            // on from where it is rather than jumping back.
            onUpdatePos = transform.localPosition;
            fraction = 0f;

            latestCorrectRot = correctRot;
            onUpdateRot = transform.localRotation;
        }
    }

	// Update is called once per frame
	void Update () 
	{
		if(Controllers.GetNetworkController().networkState != NetworkState.GAME_STARTED)
			return;
	
		// Binding is retried every frame until the scene controller returns a stone; the code
		// below waits for it.
		if(targetRock == null)
			BindTracerToStone(playerID, rockIndexInHolder);
		if(targetRock == null)
			return;

		if(!photonView.isMine)
		{
			// At 9 per second fraction passes 1 after about 0.11 s; Lerp clamps at 1, so the
			// tracer then holds the received pose until the next update.
			fraction = fraction + (Time.deltaTime * 9f);
			transform.localPosition = Vector3.Lerp(onUpdatePos, latestCorrectPos, fraction);
			transform.localRotation = Quaternion.Lerp(onUpdateRot, latestCorrectRot, fraction);

			if(Controllers.GetGameController().streamActive)
			{
				// A kinematic rigidbody is not moved by physics, so the rock follows the streamed
				// pose exactly; once streaming stops, physics drives it again.
				targetRock.rigidbody.isKinematic = true;
				targetRock.transform.position = this.transform.localPosition;
				targetRock.transform.rotation = this.transform.localRotation;
			} else
			{
				targetRock.rigidbody.isKinematic = false;
			}
		} else
		{
			// The owner mirrors its rock every frame, so the pose it serializes is the rock's
			// current world pose.
			this.transform.localPosition = targetRock.transform.position;
			this.transform.localRotation = targetRock.transform.rotation;
		}
	}

	public void InitializeNetworkTracer(int playerID, int indexInHolder)
	{
		// PhotonTargets.All includes the sender, so the rock is bound locally as well as on every
		// other client.
		this.photonView.RPC("BindTracerToStone", PhotonTargets.All, new object[] { playerID, indexInHolder });
	}

	public void InitializeRockDataOverNetwork()
	{
		// Sends the bound rock's index and level; targetRock is dereferenced here, so it must
		// already be bound.
		this.photonView.RPC("SetRockData", PhotonTargets.Others, new object[] {targetRock.rockData.rockIndex, targetRock.rockData.rockLevel});
	}

	public void PlayTextOverNetwork(string abilityName, string abilityValue)
	{
		this.photonView.RPC("PlayAbilityText", PhotonTargets.Others, new object[] { abilityName, abilityValue });
	}

	public void TakeDamageOverNetwork(int dmg)
	{
		this.photonView.RPC("TakeDamage", PhotonTargets.Others, new object[] { dmg }); 
	}

	public void HealOverNetwork(int health)
	{
		this.photonView.RPC("Heal", PhotonTargets.Others, new object[] { health });
	}

	public void IncreaseBonusDamageForOneTurnOverNetwork(int dmg)
	{
		this.photonView.RPC("IncreaseBonusDamageForOneTurn", PhotonTargets.Others, new object[] { dmg });
	}

	public void IncreaseBonusDamagePersistentOverNetwork(int dmg)
	{
		this.photonView.RPC("IncreaseBonusDamagePersistent", PhotonTargets.Others, new object[] { dmg });
	}

	public void IncreaseBonusSpeedOverNetwork(float speed)
	{
		this.photonView.RPC("IncreaseBonusSpeed", PhotonTargets.Others, new object[] { speed });
	}

	public void SetDotOverNetwork(int count, int tempDotDamage)
	{
		this.photonView.RPC("SetDot", PhotonTargets.Others, new object[] { count, tempDotDamage });
	}

	public void ReviveOverNetwork(bool reviveAtOriginalPosition, bool halfHealthRevive)
	{
		this.photonView.RPC("Revive", PhotonTargets.Others, new object[] { reviveAtOriginalPosition, halfHealthRevive });
	}

	public void SetDimishingReturnsBuffOverNetwork(int count)
	{
		this.photonView.RPC("SetDimishingReturnsBuff", PhotonTargets.Others, new object[] { count });
	}

	public void SetDiminishingReturnsDebuffOverNetwork(int count)
	{
		this.photonView.RPC("SetDiminishingReturnsDebuff", PhotonTargets.Others, new object[] { count });
	}

	public void PlaySoundOverNetwork()
	{
		this.photonView.RPC("PlaySound", PhotonTargets.Others, new object[] {});
	}

	public void PlayParticleEffectOverNetwork(Vector3 position)
	{
		this.photonView.RPC("PlayParticleHitEffect", PhotonTargets.Others, new object[] { position });
	}

	public void PlayStoneHitSoundOverNetwork ()
	{
		this.photonView.RPC("PlayStoneHitSoundEffect", PhotonTargets.Others, new object[] { });
	}

	public void PlayVisualOverNetwork()
	{
		this.photonView.RPC("PlayVisual", PhotonTargets.Others, new object[] {});
	}

	public void SyncNetworkStones()
	{
		// Sends the current hitpoints; receivers overwrite theirs directly instead of applying
		// damage or healing.
		this.photonView.RPC("SyncTargetStone", PhotonTargets.Others, new object[] { targetRock.hitpoints});
	}

	/// <summary>
	/// Every RPC handler below dereferences targetRock, so each needs the rock bound on the
	/// receiving client before it arrives.
	/// </summary>
	[RPC]
	void SyncTargetStone(int curHealth)
	{
		targetRock.hitpoints = curHealth;
	}

	[RPC]
	void PlayAbilityText(string abilityName, string abilityValue)
	{
		targetRock.PlayAbilityText(abilityName, abilityValue, false);
	}

	[RPC]
	void TakeDamage(int dmg)
	{
		targetRock.TakeDamage(dmg, false, null, false);
	}

	[RPC]
	void Heal(int health)
	{
		targetRock.Heal(health, false);
	}

	[RPC]
	void IncreaseBonusDamageForOneTurn(int dmg)
	{
		targetRock.IncreaseBonusDamageForOneTurn(dmg, false);
	}

	[RPC]
	void IncreaseBonusDamagePersistent(int dmg)
	{
		targetRock.IncreaseBonusDamagePersistent(dmg, false);
	}

	[RPC]
	void IncreaseBonusSpeed(float speed)
	{
		targetRock.IncreaseBonusSpeed(speed, false);
	}

	[RPC]
	void SetDot(int count, int tempDotDamage)
	{
		targetRock.SetDot(count, tempDotDamage, false);
	}

	[RPC]
	void Revive(bool reviveAtOriginalPosition, bool halfHealthRevive)
	{
		targetRock.Revive(reviveAtOriginalPosition, halfHealthRevive, false);
	}

	[RPC]
	void SetDimishingReturnsBuff(int count)
	{
		targetRock.SetDimishingReturnsBuff(count, false);
	}

	[RPC]
	void SetDiminishingReturnsDebuff(int count)
	{
		targetRock.SetDiminishingReturnsDebuff(count, false);
	}

	[RPC]
	void PlaySound()
	{
		targetRock.PlaySound(false);
	}

	[RPC]
	void PlayVisual()
	{
		targetRock.PlayVisual(false);
	}

	[RPC]
	void PlayParticleHitEffect(Vector3 position)
	{
		targetRock.PlayStoneHitParticleEffect(position, false);
	}

	[RPC]
	void PlayStoneHitSoundEffect() { targetRock.PlayStoneHitSoundEffect(false); }

	[RPC]
	void BindTracerToStone(int playerID, int indexInHolder)
	{
		print("Getting Target Rock ID = " + indexInHolder + " for player ID : " + playerID);
		// Overwrites any earlier binding, so a later call rebinds the tracer to whatever rock the
		// scene controller returns.
		targetRock = Controllers.GetSceneController().GetTargetRock(playerID, indexInHolder);
	}
	
	[RPC]
	void SetRockData(int _index, int _level)
	{
		targetRock.SetRockData(_index, _level);
	}
}
