/*
 * Shop offer ids with explicit values. None is zero.
 */
namespace Briletec {
	public enum ShopOfferId {
		None = 0,
		StarterPackage = 1,
		BaitPackage = 2,
		EquipmentPackageSmall = 3,
		EquipmentPackageBig = 4
	}
}
