/*
 * Variant of the orbital panel whose upgrade offer is always the orbital after the current one in
 * the list, whatever the account reports as available, at five times its normal coin price.
 */
using UnityEngine;

public class MenuOrbitalExtra : MenuOrbital
{
	protected override RecordOrbital getNextOrbital()
	{
		var nextId = ORBITALS.GetRecordOrbitalIndex(ACCOUNT.GetOrbitalId()) + 1;
		var nextOrbital = ORBITALS.GetRecordOrbital(nextId);

		Debug.Log("--- " + nextOrbital);

		return nextOrbital;
	}

	protected override Money getGradeCost(RecordOrbital orbital)
	{
		// Example: a base cost of 200 coins becomes 1000. Only ingame is set in the returned
		// Money.
		return new Money() { ingame = orbital.cost.ingame * 5 };
	}
}
