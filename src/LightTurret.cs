/*
 * Drives a stationary turret enemy through a fixed life cycle once Activate runs: the UpdateState
 * coroutine plays the spawn clip, then loops random movement clips in phase 1 until hit points
 * fall to m_2ndPhaseHitPoints, then loops phase 2 clips until they reach zero, and then plays the
 * destroy sequence. The two damage handlers scale incoming damage by the hit zone's modifier, and
 * once hit points drop below zero they cut the cycle short by running Destroy directly. The
 * LightTurretWeapon component is enabled only during the movement phases. Reload and Destroy clips
 * are set up in Awake on higher layers so they overlay the movement clips.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Enemies/LightTurret/Main")]
public class LightTurret : Agent, IHitZoneOwner {

	[System.Serializable]
	public class AnimInfo {
		public AnimationClip SpawnAnim;
		public AnimationClip Reload;
		public AnimationClip Destroy;
		[System.Serializable]
		public class MoveAnimInfo {
			public AnimationClip Left;
			public AnimationClip Right;
			public AnimationClip Idle;
		}
		public MoveAnimInfo MovePhase1;
		public MoveAnimInfo MovePhase2;
	}

	[System.Serializable]
	public class SoundInfo {
		public AudioClip JumpDown;
		public AudioClip Reload;
		public AudioClip Step;
		public AudioClip Shot;
		public AudioClip Death;
	}

	private float m_DefaultHitPoints;
	public float m_HitPoints = 1000.0f;
	public float m_2ndPhaseHitPoints = 500.0f;

	public AnimInfo m_AnimInfo = new AnimInfo();
	public SoundInfo m_SoundInfo = new SoundInfo();

	private Animation m_Animations;
	private AudioSource m_Audio;
	private AgentHuman m_Target;
	private LightTurretWeapon m_WeaponComp;

	public override bool IsPlayer { get { return false; } }
	public override bool IsAlive { get { return m_HitPoints > 0.0f; } }
	public override bool IsVisible { get { return true; } }
	public override bool IsInvulnerable { get { return false; } }
	public override bool IsInCover { get { return false; } }
	public override Vector3 ChestPosition { get { return Position; } }
	public override bool IsEnteringToCover { get { return false; } }

	/// <summary>
	/// m_DefaultHitPoints is the inspector value captured in Awake, so 250 remaining of 1000
	/// reports 0.25.
	/// </summary>
	public override float HealthPercent { get { return m_HitPoints / m_DefaultHitPoints; } }
	
	void Awake() {
		Initialize();
		// Stored before any damage so Activate can restore full health on each respawn.
		m_DefaultHitPoints = m_HitPoints;

		m_WeaponComp = GetComponent<LightTurretWeapon>();
		if(m_WeaponComp == null) {
			Debug.LogWarning("Neccessary script missing - LightTurretWeapon");
		}

		m_Audio = audio;

		m_Animations = animation;
		m_Animations.playAutomatically = false;

		// Layer 1 mixed only on the head lets the reload play over whatever movement clip the body
		// is running.
		if(m_AnimInfo.Reload != null && m_Animations[m_AnimInfo.Reload.name] != null) {
			m_Animations[m_AnimInfo.Reload.name].layer = 1;
			var t = transform.Find("mover/body/head");
			m_Animations[m_AnimInfo.Reload.name].AddMixingTransform(t);
		}

		// Layer 2 mixed on the body puts the destroy clip above both movement and reload.
		if(m_AnimInfo.Destroy != null && m_Animations[m_AnimInfo.Destroy.name] != null) {
			m_Animations[m_AnimInfo.Destroy.name].layer = 2;
			var t = transform.Find("mover/body");
			m_Animations[m_AnimInfo.Destroy.name].AddMixingTransform(t);
		}
	}
	
	void Start() {
	}

	void Update() {
	}

	void Activate(SpawnPoint spawn) {
		if(spawn != null) {
			transform.position = spawn.Transform.position;
			transform.rotation = spawn.Transform.rotation;
		}

		// Restoring hit points before the cycle starts matters because both move loops exit as
		// soon as hit points allow.
		m_HitPoints = m_DefaultHitPoints;

		animation.playAutomatically = false;

		m_WeaponComp.enabled = false;

		// The weapon stays off during the spawn clip; MovePhase1 turns it on.
		StartCoroutine(UpdateState());
	}

	void Deactivate() {
		audio.Stop();
		animation.Stop();
		animation.playAutomatically = false;

		m_WeaponComp.enabled = false;

		// Zero hit points makes IsAlive false, so the damage handlers ignore hits while inactive.
		m_HitPoints = 0.0f;

		StopAllCoroutines();
		CancelInvoke();
	}

	public void Reload() {
		// The IsReloading check stops a second call from restarting a reload that is still
		// playing, but the reload sound still plays on every call.
		if(m_AnimInfo.Reload != null && m_Animations[m_AnimInfo.Reload.name] != null && !IsReloading()) {
			m_Animations.Play(m_AnimInfo.Reload.name);
		}

		if(m_Audio && m_SoundInfo.Reload) {
			m_Audio.PlayOneShot(m_SoundInfo.Reload);
		}
	}

	public bool IsReloading() {
		return m_AnimInfo.Reload != null && m_Animations.IsPlaying(m_AnimInfo.Reload.name);
	}

	public void PlayShotSound() {
		if(m_Audio && m_SoundInfo.Shot) {
			m_Audio.PlayOneShot(m_SoundInfo.Shot);
		}
	}

	public void PlayStepSound() {
		if(m_Audio && m_SoundInfo.Step) {
			m_Audio.PlayOneShot(m_SoundInfo.Step);
		}
	}

	#region < COROUTINES >

	/// <summary>
	/// Each step waits for the previous one to finish. If a damage handler stops all coroutines,
	/// this sequence ends too and its own Destroy runs in its place.
	/// </summary>
	IEnumerator UpdateState() {
		yield return StartCoroutine(Spawn());
		yield return StartCoroutine(MovePhase1());
		yield return StartCoroutine(MovePhase2());
		yield return StartCoroutine(Destroy());
	}

	IEnumerator Spawn() {
		if(m_AnimInfo.SpawnAnim != null && m_Animations[m_AnimInfo.SpawnAnim.name] != null) {
			m_Animations.Play(m_AnimInfo.SpawnAnim.name);

			if(m_Audio && m_SoundInfo.JumpDown) {
				m_Audio.Stop();
				m_Audio.clip = m_SoundInfo.JumpDown;
				m_Audio.Play();
			}

			// Resuming 0.3 s before the clip ends lets the first movement clip cross-fade in over
			// the last 0.3 s of the spawn clip.
			yield return new WaitForSeconds(m_AnimInfo.SpawnAnim.length - 0.3f);
		}
	}

	IEnumerator MovePhase1() {
		m_WeaponComp.enabled = true;

		var anims = new AnimationClip[3];
		anims[0] = m_AnimInfo.MovePhase1.Left;
		anims[1] = m_AnimInfo.MovePhase1.Right;
		anims[2] = m_AnimInfo.MovePhase1.Idle;
		// The threshold is checked only between clips. A hit that takes 1000 down to 400 ends
		// phase 1 after the current clip finishes.
		while(m_HitPoints > m_2ndPhaseHitPoints) {
			var idx = Random.Range(0, 3);
			// A missing clip yields a single frame and tries another random pick, so the loop
			// keeps checking hit points without stalling.
			if(anims[idx] != null && m_Animations[anims[idx].name] != null) {
				m_Animations.CrossFadeQueued(anims[idx].name, 0.3f, QueueMode.PlayNow);
				// Waiting 0.3 s less than the clip matches the 0.3 s cross-fade, so a 1.0 s clip
				// is followed by the next one after 0.7 s.
				yield return new WaitForSeconds(anims[idx].length - 0.3f);
			} else {
				yield return 0;
			}
		}
	}

	IEnumerator MovePhase2() {
		m_WeaponComp.enabled = true;

		var anims = new AnimationClip[3];
		anims[0] = m_AnimInfo.MovePhase2.Left;
		anims[1] = m_AnimInfo.MovePhase2.Right;
		anims[2] = m_AnimInfo.MovePhase2.Idle;
		// This is reached at exactly zero hit points. Going below zero is handled by the damage
		// handlers instead.
		while(m_HitPoints > 0.0f) {
			var idx = Random.Range(0, 3);
			if(anims[idx] != null && m_Animations[anims[idx].name] != null) {
				m_Animations.CrossFadeQueued(anims[idx].name, 0.3f, QueueMode.PlayNow);
				yield return new WaitForSeconds(anims[idx].length - 0.3f);
			} else {
				yield return 0;
			}
		}
	}

	IEnumerator Destroy() {
		m_WeaponComp.enabled = false;

		// Every playing state is disabled so only the destroy clip is left blended on the body.
		foreach(AnimationState state in m_Animations) {
			state.enabled = false;
		}

		if(m_AnimInfo.Destroy != null && m_Animations[m_AnimInfo.Destroy.name] != null) {
			m_Animations.Blend(m_AnimInfo.Destroy.name);

			if(m_Audio && m_SoundInfo.Death) {
				m_Audio.Stop();
				m_Audio.clip = m_SoundInfo.Death;
				m_Audio.Play();
			}

			yield return new WaitForSeconds(m_AnimInfo.Destroy.length - 0.3f);
		}

        yield return 0;
	}

	#endregion

	#region < IHitZoneOwner >
	
	public void OnProjectileHit(Projectile inProjectile, HitZone inHitZone) {
		// Is dead?
		if(!IsAlive || !enabled || !gameObject.activeInHierarchy) {
			return;
		}
		
		// Apply damage and calculate dead
		var damage = inProjectile.Damage * inHitZone.DamageModifier;
		m_HitPoints -= damage;
		// The check is strictly below zero. Landing on exactly zero leaves MovePhase2 to exit on
		// its own and UpdateState to run Destroy.
		if(m_HitPoints < 0.0f) {
			StopAllCoroutines();
			StartCoroutine(Destroy());
		}
	}
	
	public void OnReceiveRangeDamage(float inDamage, HitZone inHitZone) {
		// Is dead?
		if(!IsAlive || !enabled || !gameObject.activeInHierarchy) {
			return;
		}
		
		// Apply damage and calculate dead
		var damage = inDamage * inHitZone.DamageModifier;
		m_HitPoints -= damage;
		if(m_HitPoints < 0.0f) {
			StopAllCoroutines();
			StartCoroutine(Destroy());
		}
	}

	#endregion

}
