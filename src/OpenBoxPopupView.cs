using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// Shows the content rolled from a gacha box. GachaBoxService has granted it already while
	/// rolling, so this popup only lists it.
	/// </summary>
	public class OpenBoxPopupView : PopupView
	{
		public Button OkButton;
		public Image BoxImage;
		public GameObject ItemList;

		[Inject] private ProductService productService;

		private void Awake()
		{
			viewName = PopupNameEnum.OpenBoxPopup.ToString();
			OkButton.onClick.AddListener(Close);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			GachaBoxVO gachaBoxVO = ((OpenBoxPopupProperties)properties).GachaBoxVO;

			BoxImage.sprite = iconFactory.CreateGachaBoxIcon(gachaBoxVO.Definition.Id);

			objectPool.ReturnAllPooledClildren(ItemList);
			foreach (ProductItem productItem in gachaBoxVO.Items)
			{
				// A box inside the box has no item of its own; it opens as a box of its own.
				IItem item = productService.GetItemByProductItem(productItem);
				if (item == null)
				{
					continue;
				}

				GameObject go = objectPool.GetPooledObject("ui", "ShipRewardListItem");
				go.transform.SetParent(ItemList.transform, false);
				go.GetComponent<ShipRewardListItemView>().SetProperties(item, productItem.Amount);
			}
		}
	}
}
