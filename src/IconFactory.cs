/*
 * Turns items, products, rarities, stats and environments into sprite names, each a fixed prefix
 * joined to an enum member name or a numeric id, and loads the sprite from one asset bundle
 * through the injected AssetBundleService. Every public creator ends in CreateGenericIcon, so the
 * bundle name and the load call sit in one place. The IItem and ProductItem overloads reduce their
 * input to an item type and an id. The private switch then maps that pair to a prefix, and the
 * product and level-item helpers reuse those paths.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Builds sprites from the "contentimages" bundle by naming convention: the sprite is named
    /// after what it shows, e.g. "Fish_1098", "Icon_Currency_SC", "RarityStars_EPIC".
    /// </summary>
    public class IconFactory
    {
        /// <summary>
        /// Every lookup uses this one bundle, so a sprite stored in any other bundle is never found
        /// by this class.
        /// </summary>
        private const string Bundle = "contentimages";

        [Inject] private AssetBundleService assetBundleService;

        public Sprite CreateGenericIcon(string iconName)
        {
            // The name is passed on unchanged, so its casing and separators must match the asset
            // name exactly.
            return assetBundleService.LoadAsset<Sprite>(Bundle, iconName);
        }

        public Sprite CreateItemIcon(IItem item)
        {
            // Both public overloads only pass the type and id on, so an IItem and a ProductItem
            // with the same pair get the same sprite.
            return CreateItemIcon(item.ItemType, item.ItemId);
        }

        public Sprite CreateItemIcon(ProductItem productItem)
        {
            return CreateItemIcon(productItem.ItemType, productItem.ItemId);
        }

        /// <summary>
        /// The product's own icon where its metadata names one, else the icon of its payout item.
        /// </summary>
        public Sprite CreateProductIcon(ProductDefinition productDefinition)
        {
            ProductMetaData metaData = productDefinition.MetaData;
            // A null or empty ProductIcon falls back in the same way as missing metadata. For
            // example, metadata whose ProductIcon is "" yields the icon of the payout item.
            return metaData != null && !string.IsNullOrEmpty(metaData.ProductIcon) ? CreateGenericIcon(metaData.ProductIcon) : CreateItemIcon(productDefinition.Payout.Item);
        }

        /// <summary>
        /// The id means what it means for the item type: a currency or booster type, a fish,
        /// equipment or gacha box id, or an environment for an equipment set.
        /// </summary>
        private Sprite CreateItemIcon(ItemTypeEnum itemType, int itemId)
        {
            switch (itemType)
            {
                case ItemTypeEnum.CURRENCY:
                    // Joining an enum to a string uses the member name, so casting id 0 to
                    // CurrencyType.SC would give "Icon_Currency_SC". An id with no matching member
                    // prints as its number instead.
                    return CreateCurrencyIcon((CurrencyType) itemId);
                case ItemTypeEnum.FISH:
                    return CreateFishIcon(itemId);
                case ItemTypeEnum.BOOSTER:
                    return CreateBoosterIcon((BoosterType) itemId);
                case ItemTypeEnum.EQUIPMENT_SET:
                    // The id is read as an EnvironmentCategoryEnum value here, not as an equipment
                    // or set id.
                    return CreateGenericIcon("EquipmentSet_" + (EnvironmentCategoryEnum) itemId);
                case ItemTypeEnum.GACHA_BOX:
                    return CreateGachaBoxIcon(itemId);
                case ItemTypeEnum.EQUIPMENT:
                // EQUIPMENT and every item type not listed above share this branch, so an
                // unhandled type asks for an "Equipment_" sprite with its id.
                default:
                    return CreateGenericIcon("Equipment_" + itemId);
            }
        }

        public Sprite CreateCurrencyIcon(CurrencyType currencyType)
        {
            return CreateGenericIcon("Icon_Currency_" + currencyType);
        }

        public Sprite CreateBoosterIcon(BoosterType boosterType)
        {
            return CreateGenericIcon("Icon_Booster_" + boosterType);
        }

        public Sprite CreateFishIcon(int fishId)
        {
            return CreateGenericIcon("Fish_" + fishId);
        }

        public Sprite CreateShipIcon(int shipId)
        {
            return CreateGenericIcon("Ship_" + shipId);
        }

        public Sprite CreateGachaBoxIcon(int gachaBoxId)
        {
            return CreateGenericIcon("GachaBox_" + gachaBoxId);
        }

        public Sprite CreateFishSizeCategoryIcon(FishSizeCategoryEnum fishSizeCategory)
        {
            return CreateGenericIcon("Icon_Size_" + fishSizeCategory);
        }

        public Sprite CreateEquipmentStatIcon(EquipmentStatEnum equipmentStat)
        {
            return CreateGenericIcon("Icon_Stat_" + equipmentStat);
        }

        public Sprite CreateEnvironmentEquipmentIcon(EnvironmentCategoryEnum environmentCategory, EquipmentTypeEnum equipmentType)
        {
            // The equipment type comes before the environment in the name, the reverse of the
            // parameter order.
            return CreateGenericIcon("Illustration_" + equipmentType + "_" + environmentCategory);
        }

        public Sprite CreateItemTypeGenericIcon(RarityEnum rarity)
        {
            return CreateGenericIcon("Icon_GenericItem_" + rarity);
        }

        /// <summary>
        /// Fish and equipment show their item icon, currencies their currency icon, any other
        /// item the sprite named after its type (e.g. "Item_TurnsPlus").
        /// </summary>
        public Sprite CreateLevelItemPreviewIcon(ILevelItem levelItem)
        {
            switch (levelItem.Type)
            {
                case LevelItemType.Item_Fish:
                    // Both casts assume that Type matches the concrete class of the level item. A
                    // mismatch throws InvalidCastException.
                    return CreateItemIcon(((FishLevelItem) levelItem).FishVO);
                case LevelItemType.Item_Equipment:
                    return CreateItemIcon(((EquipmentItem) levelItem).EquipmentVO);
                case LevelItemType.Item_SC:
                    return CreateCurrencyIcon(CurrencyType.SC);
                case LevelItemType.Item_HC:
                    return CreateCurrencyIcon(CurrencyType.HC);
                case LevelItemType.Item_Energy:
                    return CreateCurrencyIcon(CurrencyType.ENERGY);
                default:
                    // This is the only name built without a prefix, so the sprite must be named
                    // exactly like the LevelItemType member.
                    return CreateGenericIcon(levelItem.Type.ToString());
            }
        }

        public Sprite CreatePolaroidBackground(EnvironmentCategoryEnum environmentCategory)
        {
            return CreateGenericIcon("Polaroid_" + environmentCategory);
        }

        /// <summary>
        /// This creator and the two RarityStars creators differ only in prefix. Each RarityEnum
        /// member therefore needs a sprite under all three prefixes to be found.
        /// </summary>
        public Sprite CreateRarityContainer(RarityEnum rarity)
        {
            return CreateGenericIcon("RarityContainer_" + rarity);
        }

        public Sprite CreateRarityStars(RarityEnum rarity)
        {
            return CreateGenericIcon("RarityStars_" + rarity);
        }

        public Sprite CreateRarityStarsRound(RarityEnum rarity)
        {
            return CreateGenericIcon("RarityStarsRound_" + rarity);
        }
    }
}
