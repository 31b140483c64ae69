/// <summary>
/// Weapon-change action that carries the requested weapon type in NewWeapon.
/// </summary>
public class AgentActionWeaponChange : AgentAction
{
	public E_WeaponType NewWeapon;

	public AgentActionWeaponChange() : base(AgentActionFactory.E_Type.WeaponChange) { }
}
