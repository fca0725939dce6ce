/*
 * Startup step that fills BalancingDefinitions by deserializing one XML text asset per definition
 * list from the "balancingdefinitions" asset bundle. When all lists are parsed it reports
 * balancing loading as done to tracking. Every list is parsed inside Execute, one after another in
 * the order written.
 */
using System.IO;
using System.Xml.Serialization;
using Briletec.Definition;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class ParseBalancingStep : AStep
    {
        [Inject] private AssetBundleService assetBundleService;
        [Inject] private BalancingDefinitions balancingDefinitions;
        [Inject] private TrackingService trackingService;

        protected override void Execute()
        {
            // Each file name must match a TextAsset in the bundle, and the file's root element
            // must match what XmlSerializer expects for the target list type.
            balancingDefinitions.EquipmentDefinitionList = ParseXml<EquipmentDefinitionList>("EquipmentDefinition");
            balancingDefinitions.FishDefinitionList = ParseXml<FishDefinitionList>("FishDefinition");
            balancingDefinitions.GachaBoxDefinitionList = ParseXml<GachaBoxDefinitionList>("GachaBoxDefinition");
            balancingDefinitions.SpotDefinitionList = ParseXml<SpotDefinitionList>("SpotDefinition");
            balancingDefinitions.SpotQuestDefinitionList = ParseXml<SpotQuestDefinitionList>("SpotQuestDefinition");
            balancingDefinitions.PlayerLevelDefinitionList = ParseXml<PlayerLevelDefinitionList>("PlayerLevelDefinition");
            balancingDefinitions.DailyChallengeDefinitionList = ParseXml<DailyChallengeDefinitionList>("DailyChallengeDefinition");
            balancingDefinitions.DailyQuestDefinitionList = ParseXml<DailyQuestDefinitionList>("DailyQuestDefinition");
            balancingDefinitions.WeeklyQuestDefinitionList = ParseXml<WeeklyQuestDefinitionList>("WeeklyQuestDefinition");
            // These two list types are nested inside their definition classes, so they are named
            // through the outer class.
            balancingDefinitions.FishCardUpgradeDefinitionList = ParseXml<FishCardUpgradeDefinition.FishCardUpgradeDefinitionList>("FishCardUpgradeDefinition");
            balancingDefinitions.EquipmentCardUpgradeDefinitionList = ParseXml<EquipmentCardUpgradeDefinition.EquipmentCardUpgradeDefinitionList>("EquipmentCardUpgradeDefinition");
            balancingDefinitions.EquipmentUpgradeDefinitionList = ParseXml<EquipmentUpgradeDefinitionList>("EquipmentUpgradeDefinition");
            balancingDefinitions.FishUpgradeDefinitionList = ParseXml<FishUpgradeDefinitionList>("FishUpgradeDefinition");
            balancingDefinitions.ShipUpgradeDefinitionList = ParseXml<ShipUpgradeDefinitionList>("ShipUpgradeDefinition");

            // Reached only when every ParseXml call above has returned without throwing.
            trackingService.TrackAppLoading(AppLoadingStep.AssetLoadingBalancingComplete);
        }

        /// <summary>
        /// Builds a new XmlSerializer for T on each call and reads the whole text of the asset
        /// through a StringReader.
        /// </summary>
        private T ParseXml<T>(string fileName)
        {
            var textAsset = assetBundleService.LoadAsset<TextAsset>("balancingdefinitions", fileName);
            var serializer = new XmlSerializer(typeof(T));
            // An exception from loading or deserializing leaves Execute, so the remaining lists
            // and the tracking call are not reached.
            return (T)serializer.Deserialize(new StringReader(textAsset.text));
        }
    }
}
