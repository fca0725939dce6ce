/*
 * Zenject signal types. Each one is empty and gets its behaviour from the base class, whose last
 * type argument is the signal itself. With two type arguments, the first is the value passed to
 * Fire and on to each listener; for example, TimedQuestScreenView receives a TimedQuestItemVO.
 * Signals with one type argument carry nothing, so a listener learns only that something changed.
 */
using Zenject;

namespace Briletec
{
    // Fired by the models when their data changed, so views and observers can refresh.

    public class AchievementUpdatedSignal : Signal<AchievementVO, AchievementUpdatedSignal>
    {
    }

    public class ActivityChestUpdatedSignal : Signal<ActivityChestUpdatedSignal>
    {
    }

    public class BoosterUpdatedSignal : Signal<BoosterVO, BoosterUpdatedSignal>
    {
    }

    public class EquipmentSetUpdatedSignal : Signal<EquipmentSetVO, EquipmentSetUpdatedSignal>
    {
    }

    public class EquipmentUpdatedSignal : Signal<EquipmentVO, EquipmentUpdatedSignal>
    {
    }

    public class FishgroundUpdatedSignal : Signal<FishgroundVO, FishgroundUpdatedSignal>
    {
    }

    public class FishUpdatedSignal : Signal<FishVO, FishUpdatedSignal>
    {
    }

    public class PlayerUpdatedSignal : Signal<PlayerUpdatedSignal>
    {
    }

    public class ShipUpdatedSignal : Signal<ShipVO, ShipUpdatedSignal>
    {
    }

    public class SpecialEventsUpdatedSignal : Signal<SpecialEventsUpdatedSignal>
    {
    }

    public class SpotQuestUpdatedSignal : Signal<QuestVO, SpotQuestUpdatedSignal>
    {
    }

    public class SpotUpdatedSignal : Signal<SpotVO, SpotUpdatedSignal>
    {
    }

    public class TimedChestUpdatedSignal : Signal<TimedChestUpdatedSignal>
    {
    }

    /// <summary>
    /// TimedQuestScreenView reacts to this signal and to the next one by rebuilding all its lists
    /// from TimedQuestService.
    /// </summary>
    public class TimedQuestItemUpdatedSignal : Signal<TimedQuestItemVO, TimedQuestItemUpdatedSignal>
    {
    }

    public class TimedQuestListUpdatedSignal : Signal<TimedQuestListVO, TimedQuestListUpdatedSignal>
    {
    }

    public class TimedQuestServiceUpdatedSignal : Signal<TimedQuestServiceUpdatedSignal>
    {
    }

    public class TimedShopOffersUpdatedSignal : Signal<TimedShopOffersUpdatedSignal>
    {
    }
}
