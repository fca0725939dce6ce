/*
 * Looks up a float value for a given equipment stat.
 */
namespace Briletec {
	public interface IEquipmentStats {
		float GetEquipmentStatValue(EquipmentStatEnum equipmentStat);
	}
}
