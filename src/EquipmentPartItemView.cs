/*
 * A clickable tile for one equipment part. A part counts as unlocked once any card has been
 * collected or the part is past level 1. Unlocked tiles show the normal icon and card progress and
 * open the part info popup on click. Locked tiles show a dimmed black silhouette, play the locked
 * sound and show a red locked message.
 */
namespace Briletec
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using Zenject;

    public class EquipmentPartItemView : UIView, IPointerClickHandler
    {
        public Image ItemImage;
        public CollectionCardProgressWidget CollectionCardProgressWidget;
        public GameObject LayerLocked;

        [Inject]
        private ShowOverlayTextSignal showOverlayTextSignal;

        public EquipmentVO EquipmentVO { get; private set; }

        public void SetProperties(EquipmentVO equipmentVO)
        {
            name = "EquipmentPartItemView_" + equipmentVO.Definition.Id;
            EquipmentVO = equipmentVO;
            ItemImage.sprite = iconFactory.CreateItemIcon(equipmentVO);

            // Locked parts end up black at alpha 0.5 and unlocked parts white at alpha 1. The
            // alpha goes through a copy because Color is a struct.
            ItemImage.color = IsUnlocked() ? Color.white : Color.black;
            Color tempColor = ItemImage.color;
            tempColor.a = IsUnlocked() ? 1f : 0.5f;
            ItemImage.color = tempColor;

            CollectionCardProgressWidget.SetProperties(this.EquipmentVO.CollectionCard, 0);
            CollectionCardProgressWidget.gameObject.SetActive(this.IsUnlocked());

            LayerLocked.SetActive(!this.IsUnlocked());
        }

        private bool IsUnlocked()
        {
            // For example, 0 cards at level 1 is locked, while 0 cards at level 2 is unlocked.
            return EquipmentVO.CollectionCard.CollectedCards > 0 || EquipmentVO.CollectionCard.Level.CurrentLevel > 1;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (this.IsUnlocked())
            {
                this.soundService.PlaySfx(SoundId.UI_Generic);
                this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.EquipmentPartInfoPopup, new EquipmentPartInfoPopupProperties(this.EquipmentVO)));
            }
            else
            {
                this.soundService.PlaySfx(SoundId.UI_Locked);
                this.showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("EquipmentPartListItem_LockedText"), Color.red));
            }
        }
    }
}
