/*
 * Completes every purchase and license check at once, reporting success and, for checks, a
 * licensed result; LicenseChecker.Instance creates this type.
 */
using UnityEngine;
using System.Collections;

public class DummyLicenseChecker : LicenseChecker {
	protected override IEnumerator BuyLicenseAsync(AsyncPurchase asyncOp)	{	
		asyncOp.SetState(AsyncOpResult.STATE_SUCCEEDED);
		yield break;
	}
	
	protected override IEnumerator CheckIfLicensedAsync(AsyncLicenseCheck asyncOp)	{
		asyncOp.Licensed = true;
		asyncOp.SetState(AsyncOpResult.STATE_SUCCEEDED);
		yield break;
	}
}
