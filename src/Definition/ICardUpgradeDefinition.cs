/*
 * Contract for a card upgrade definition: a settable id, card cost and SC cost.
 */
namespace Briletec.Definition {
	public interface ICardUpgradeDefinition {
		 int Id {
		 	get;
		 	set;
		 }

		 CardCost CardCost {
		 	get;
		 	set;
		 }

		 ScCost ScCost {
		 	get;
		 	set;
		 }
	}
}
