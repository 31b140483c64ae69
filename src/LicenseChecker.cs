/*
 * Runs license checks and purchases as coroutines on a lazily created, persistent singleton
 * component, handing callers result objects to poll. Public calls create a result object and start
 * a private coroutine, which runs the subclass's coroutine to completion and then clears the
 * stored reference. While an operation is pending, repeat calls return the same result object
 * instead of starting another.
 */
using System.Collections;
using UnityEngine;

public abstract class LicenseChecker : MonoBehaviour {
	#region Types
	/// <summary>
	/// Polled result: IsDone turns true once the state leaves STATE_WAITING (0), the default of a
	/// new object; the subclass coroutine sets the final state through SetState.
	/// </summary>
	public class AsyncOpResult {
		internal const int STATE_WAITING   = 0;
		internal const int STATE_SUCCEEDED = 1;
		internal const int STATE_FAILED    = 2;
		
		private int m_State;
		
		public AsyncOpResult() {
			
		}		
		
		public bool IsDone {
			get {return (m_State != STATE_WAITING);}
		}
		
		public bool Succeeded {
			get {return (m_State == STATE_SUCCEEDED);}
		}
		
		public bool Failed {
			get {return (m_State == STATE_FAILED);}
		}
		
		internal void SetState(int state) {
			m_State = state;
		}
	}
	
	public class AsyncLicenseCheck : AsyncOpResult {
		public AsyncLicenseCheck () {
		
		}
		
		public bool Licensed {
			get; internal set;
		}
	}
	
	public class AsyncPurchase : AsyncOpResult {
		public enum Result { PURCHASED, CANCELED, FAILED }
		
		internal AsyncPurchase() {
			PurchaseResult = Result.FAILED;
		}
		
		public Result PurchaseResult {
			get; internal set;
		}
	}
	#endregion
	
	#region Member variables
	private static LicenseChecker ms_Instance = null;
	
	private AsyncLicenseCheck m_CurrentAsyncLicenseCheck;
	private AsyncPurchase m_CurrentAsyncPurchase;
	#endregion
	
	#region Public methods
	/// <summary>
	/// Hands back the pending purchase if one exists; once it finishes the reference is cleared, so
	/// the next call starts a fresh purchase.
	/// </summary>
	public AsyncPurchase BuyLicense() {
		if (m_CurrentAsyncPurchase == null) {
			m_CurrentAsyncPurchase = new AsyncPurchase();
			StartCoroutine(BuyLicenseAsync());
		}
		return m_CurrentAsyncPurchase;
	}
	
	
	public AsyncLicenseCheck CheckIfLicensed() {
		if (m_CurrentAsyncLicenseCheck == null) {
			m_CurrentAsyncLicenseCheck = new AsyncLicenseCheck();
			StartCoroutine(CheckIfLicensedAsync());
		}
		return m_CurrentAsyncLicenseCheck;
	}
	#endregion
	
	#region Abstract methods
	protected abstract IEnumerator BuyLicenseAsync(AsyncPurchase asyncOp);
	protected abstract IEnumerator CheckIfLicensedAsync(AsyncLicenseCheck asyncOp);
	#endregion
	
	#region Private Methods
	/// <summary>
	/// Runs the subclass coroutine with the stored object and waits for it; clearing the reference
	/// afterwards lets later calls start a new check, while callers holding the old object still
	/// see its final state.
	/// </summary>
	private IEnumerator CheckIfLicensedAsync() {		
		if (m_CurrentAsyncLicenseCheck != null && !m_CurrentAsyncLicenseCheck.IsDone) {
			yield return StartCoroutine(CheckIfLicensedAsync(m_CurrentAsyncLicenseCheck));
			m_CurrentAsyncLicenseCheck = null;
		}
	}
	
	private IEnumerator BuyLicenseAsync() {
		if (m_CurrentAsyncPurchase != null && !m_CurrentAsyncPurchase.IsDone) {
			yield return StartCoroutine(BuyLicenseAsync(m_CurrentAsyncPurchase));
			m_CurrentAsyncPurchase = null;
		}
	}
    #endregion

	#region Singleton
	/// <summary>
	/// Created on first access: a new GameObject named after the type gets a DummyLicenseChecker,
	/// kept across scene loads by DontDestroyOnLoad.
	/// </summary>
	public static LicenseChecker Instance {
		get {		
			if (ms_Instance == null) {
				GameObject go = new GameObject(typeof(LicenseChecker).ToString());
				ms_Instance = CreateInstance(go);
				DontDestroyOnLoad(ms_Instance);
			}	
			return ms_Instance;
		}
	}
	
    private static LicenseChecker CreateInstance(GameObject go) {
		return go.AddComponent<DummyLicenseChecker>();
    }
	#endregion
}
