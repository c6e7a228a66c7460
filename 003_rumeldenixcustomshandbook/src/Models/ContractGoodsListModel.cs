namespace ru.meldenix.customs.handbook.Models
{
	public class ContractGoodsListModel : BaseContractList<ContractGoodsModel>
	{

		/// <summary>
		/// Clears the preferences on every goods item through its setter.
		/// </summary>
		public void ResetPreferences()
		{
			foreach (ContractGoodsModel good in this)
			{
				good.Preferences = null;
			}
		}

		public override ContractGoodsModel New()
		{
			var result = base.New();
			// Items are numbered by the list's Count, in the order they are created.
			result.OrderNumber = Count;
			return result;
		}

		/// <summary>
		/// Exchanges the items at the two positions, as a row is dragged over its neighbour.
		/// </summary>
		public void Swap(int firstPosition, int secondPosition) => (this[firstPosition], this[secondPosition]) = (this[secondPosition], this[firstPosition]);
	}
}
