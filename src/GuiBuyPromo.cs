using UnityEngine;
using System.Collections;

/// <summary>
/// Buys the full game: Run starts the purchase through LicenseChecker and, once it is done, closes through
/// m_OnPromoClose_Delegate.
/// </summary>
public class GuiBuyPromo : MonoBehaviour
{
	public delegate void PromoCloseDelegate();

	public static GuiBuyPromo Instance;

	public PromoCloseDelegate m_OnPromoClose_Delegate;

	void Awake()
	{
		Instance = this;
	}

	// The menu runs it with fromGame false; nothing else differs here.
	public void Run(bool fromGame)
	{
		StartCoroutine(Buy());
	}

	IEnumerator Buy()
	{
		LicenseChecker.AsyncPurchase purchase = LicenseChecker.Instance.BuyLicense();
		do
		{
			yield return null;
		} while (!purchase.IsDone);

		Debug.Log("Buy full: " + (purchase.Succeeded ? "finished, " : "failed, ") + purchase.PurchaseResult);
		if (m_OnPromoClose_Delegate != null)
			m_OnPromoClose_Delegate();
	}
}
