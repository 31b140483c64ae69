/*
 * Proximity mine that pings periodically: each scheduled pip opens a detection window of m_Period
 * seconds in which the sensing radius grows from zero to m_DetectionDistance. When Update sees the
 * target inside that radius, it stops the pips and plays the countdown animation and audio. Once
 * the animation stops, Explode fetches an explosion from the mission cache and swaps the mine for
 * its debris objects. Activation is driven through Enable, Disable and Reset, and Awake registers
 * the mine with its GameZone for that.
 */
using UnityEngine;

public class Mine : MonoBehaviour, IGameZoneControledObject {

	#region < NESTED TYPES / STRUCTS >

	#endregion
	
	#region < CONST, READONLY and STATIC FIELDS & PROPERTIES >

	private static float s_MaxAudioPitchMod = 0.1f;

	#endregion

	#region < PUBLIC FIELDS & PROPERTIES >

	public Vector3 m_ExplosionOffset = Vector3.zero;
	public float m_DetectionDistance = 5.0f;
	public float m_Period = 1.0f;
	public float m_MaxScale = 1.5f;
	public float m_ActivationDelay = 2.0f;
	public float m_NextDelay = 2.0f;

    private AgentHuman m_Target;
	public Explosion m_Explosion;
	public float m_MaxDamage;
	public float m_DamageRadius;
	private bool m_CountDownRunning;
	public AudioClip m_PipSound;
    private MeshRenderer m_SonarPlane;
	public GameObject[] m_ShowObjectsOnDestroy;
	#endregion		
	
	#region < PROTECTED & PRIVATE FIELDS & PROPERTIES >

	private float m_DefaultStartDelay = 0.5f;
	private float m_StartDetectionTime = -1.0f;
	#endregion

	void Awake () {
		m_SonarPlane = transform.Find("mine_plane").GetComponent<MeshRenderer>();
		// The sonar plane is scaled to the full detection diameter, for example 10 units for a
		// 5-unit range.
		m_SonarPlane.transform.localScale = new Vector3(2.0f * m_DetectionDistance, 2.0f * m_DetectionDistance, 1.0f);
		// Each mine gets its pitch shifted by up to 0.1 in either direction.
		audio.pitch = audio.pitch + Random.Range(-s_MaxAudioPitchMod, s_MaxAudioPitchMod);


		var zone = gameObject.GetFirstComponentUpward<GameZone>();
		zone.RegisterControllableObject(this);
	}

    private void OnDestroy() {
        m_Explosion = null;
    }

	void Start () {
		// Falls back to the player's owner only if no target was assigned.
		m_Target =  (m_Target == null)  ?  Player.Instance.Owner  :  m_Target;
	}
	
	void Update () {
		if(!m_CountDownRunning && IsEnemyInRange()){
			CancelInvoke();
			m_CountDownRunning = true;
			animation.Play();
			audio.Play();
		}
		else if(m_CountDownRunning && !animation.isPlaying){
			Explode();
		}
	}

	#region < METHODS & EVENTS  >

	private void PlayPipSound(){
		audio.PlayOneShot(m_PipSound);
		// Stamping the time opens a new detection window for IsEnemyInRange.
		m_StartDetectionTime = Time.time;
	}

	public void Enable(){
		m_CountDownRunning = false;
		m_StartDetectionTime = -1.0f;
		gameObject._SetActiveRecursively(true);
		foreach(GameObject go in m_ShowObjectsOnDestroy){
			go.SetActive(false);
		}
		// Passes the shader the same period, start delay and gap that schedule the pips below.
		m_SonarPlane.material.SetVector( "_Params", new Vector4(m_Period, m_MaxScale, -Time.timeSinceLevelLoad - m_ActivationDelay - m_DefaultStartDelay, m_NextDelay) );
		// With the default values the first pip comes after 2.5 s and then repeats every 3 s.
		InvokeRepeating( "PlayPipSound", m_ActivationDelay + m_DefaultStartDelay, m_Period + m_NextDelay );
		// Poses the mine at the first frame of its countdown clip.
		gameObject.SampleAnimation(animation.clip, 0.0f);
	}

	public void Reset(){
		Disable();
		// Enable schedules pips without cancelling old ones, so calling Disable first keeps
		// repeating invokes from stacking.
		Enable();
	}

	public void Disable(){
		m_CountDownRunning = false;
		m_StartDetectionTime = -1.0f;
		CancelInvoke();
		audio.Stop();
		animation.Stop();
		gameObject._SetActiveRecursively(false);
	}

	public bool IsEnemyInRange(){
		if(m_Target == null || m_StartDetectionTime < 0.0f) return false;
		// This is a value from 0 to 1 across the window. Once it passes 1, the window closes until
		// the next pip.
		float localTime = ( (Time.time - m_StartDetectionTime) / m_Period );
        if(localTime > 1.0f) { m_StartDetectionTime = -1.0f; return false; }
		// The radius grows linearly before being squared. With a period of 1 and a distance of 5,
		// after 0.4 s the radius is 2, so the squared radius is 4, and a target 1.5 units away
		// horizontally (2.25) is detected.
		float distanceSqr = Mathf.Clamp( (Time.time - m_StartDetectionTime) / m_Period, 0.0f, 1.0f ) * m_DetectionDistance;
		distanceSqr *= distanceSqr;
		Vector3 mineToTarget = m_Target.ChestPosition - transform.position;
		// The target's chest must be between 0.5 and 2.5 units above the mine, and only the
		// horizontal distance is compared.
		if(mineToTarget.y < 0.5f || mineToTarget.y > 2.5f) return false;
		mineToTarget.y = 0.0f;
		float actualDistanceSqr = mineToTarget.sqrMagnitude;
		return actualDistanceSqr < distanceSqr;
	}

	public void Explode(){
		if(m_Explosion != null) {
			var expl = Mission.Instance.ExplosionCache.Get(m_Explosion, transform.position + m_ExplosionOffset, transform.rotation);
			if(expl != null) {
				expl.damage = m_MaxDamage;
				expl.damageRadius = m_DamageRadius;
			}
		}
		gameObject._SetActiveRecursively(false);
		foreach(GameObject go in m_ShowObjectsOnDestroy){
			go.SetActive(true);
		}
	}

	#endregion		
}
