/*
 * Shows a tutorial overlay for whichever lesson step is active when the view is enabled. It can
 * show a guide character, a big or small speech bubble, a spotlight and an arrow, each placed on a
 * scene or UI object that it looks up by name. EnableView first works out a canvas scale factor.
 * CheckContextLessonStep then resets every element and calls each area's step check in turn; each
 * check's switch acts only on the steps it lists. Two flags set during that pass decide what a tap
 * does: tapForNextStep lets a click close the overlay, and nextStepOnClose makes closing advance
 * the lesson. Every y position and offset passed to the helpers is in reference pixels and is
 * multiplied by canvasFactor before use.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class TutorialCharOverlayView : OverlayView, IPointerClickHandler
    {
        /// <summary>
        /// Inspector references. ResetPanel hides all of them, and each step's Show helpers turn
        /// back on only the pieces that step uses.
        /// </summary>
        public RectTransform SpeechBubbleBig;
        public TextMeshProUGUI SpeechBubbleBigText;
        public TextMeshProUGUI TapToContinueText;
        public RectTransform SpeechBubbleSmall;
        public TextMeshProUGUI SpeechBubbleSmallText;
        public GameObject Background;
        /// <summary>
        /// The spotlight has two follow paths: TutorialSpotlightView.RectTransformToFollow for UI
        /// targets, and TutorialSpotlightFollowObject.TransformToFollow for world transforms. The
        /// arrow below is built the same way. ResetPanel clears both paths, so each Show overload
        /// only needs to set its own.
        /// </summary>
        public TutorialSpotlightView TutorialSpotlightView;
        public FollowObjectInWorldUI TutorialSpotlightFollowObject;
        public TutorialArrowView TutorialArrowView;
        public FollowObjectInWorldUI TutorialArrowFollowObject;
        /// <summary>
        /// The left variants slide in to x = 0. The right variants slide in to x = -width. Both
        /// start CharAniOffset reference pixels further out.
        /// </summary>
        public RectTransform TutorialCharLeft;
        public RectTransform TutorialCharRight;
        public RectTransform TutorialCharLeftBig;
        public RectTransform TutorialCharRightBig;
        public Button SkipButton;

        /// <summary>
        /// Zenject fills these fields. lessonService supplies ActiveLesson, its CurrentLessonStep
        /// and TilePosToHighlight, and it is advanced in CloseOverlay.
        /// </summary>
        [Inject] private LessonService lessonService;
        [Inject] private GameplayModel gameplayModel;
        [Inject] private PlayerService playerService;
        [Inject] private SetPanelControllerVisibleSignal setPanelControllerVisibleSignal;

        /// <summary>
        /// When true, OnPointerClick closes the overlay. ShowSpeechBubbleBig sets it, and so do the
        /// reel-pause steps directly; small bubbles leave it false, so taps do nothing there.
        /// </summary>
        private bool tapForNextStep;
        /// <summary>
        /// When true, CloseOverlay calls lessonService.NextLessonStep after hiding the overlay.
        /// </summary>
        private bool nextStepOnClose;

        /// <summary>
        /// Scale applied to every position and offset. It is never below 1. A reference height of
        /// 2560 gives 2560 / 1920 ≈ 1.333, while 1920 or lower gives 1.
        /// </summary>
        private float canvasFactor = 1;

        /// <summary>
        /// Slide distance for characters, in reference pixels before scaling. The animation runs
        /// CharAniTime seconds after CharAniDelay, and the speech bubbles reuse that delay.
        /// </summary>
        private const int CharAniOffset = 75;
        private const float CharAniTime = 0.7f;
        private const float CharAniDelay = 0.1f;
        private const Ease CharAniEase = Ease.OutCubic;
        private const Ease SpeechBubbleAniEase = Ease.OutQuart;

        private void Awake()
        {
            viewName = OverlayNameEnum.TutorialCharOverlay.ToString();
            CloseExplicit = true;
        }
        
        public override void EnableView()
        {
            // A CanvasScaler must exist on this object or a parent, otherwise the next line
            // throws. The factor is computed before the step check so that all positions in this
            // pass use the current reference resolution.
            var canvasScaler = GetComponentInParent<CanvasScaler>();
            canvasFactor = Mathf.Max(1, canvasScaler.referenceResolution.y / 1920f);
            CheckContextLessonStep();
        }
        
        private void CheckContextLessonStep()
        {
            // With no active lesson, the method returns before ResetPanel, so whatever was last
            // shown stays as it was.
            if (lessonService.ActiveLesson == null) return;

            // The reset has to come first: it hides everything, clears both flags and fires
            // visible:true. Steps that want the panel controllers hidden fire visible:false after
            // this.
            ResetPanel();
            
            // Every check below switches on the same CurrentLessonStep, so a check whose switch
            // does not list that step changes nothing.
            CheckLessonStepFirstSpot();
            CheckLessonStepSecondSpot();
            CheckLessonStepTackleBox();
            CheckLessonStepThirdSpot();
            CheckLessonStepShip();
            CheckLessonStepUpgradeFish();
            CheckLessonStepOptionalUpgrade();
            CheckLessonStepSonarBooster();
            CheckLessonStepDynamiteBooster();
            CheckLessonStepSuperPullBooster();
            CheckLessonStepSlowmoBooster();
        }

        /// <summary>
        /// Steps of the first spot. Numeric arguments to the Show helpers are y positions in
        /// reference pixels; the bubble helpers default to 1135 or 1040.
        /// </summary>
        private void CheckLessonStepFirstSpot()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                case LessonStep.FIRST_SPOT_INTRODUCTION:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    // Introductory text: the big bubble enables tapping, and this flag makes the
                    // tap advance the lesson.
                    nextStepOnClose = true;
                    ShowTutorialCharLeftBig(500);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 500);
                    break;
                case LessonStep.FIRST_SPOT_OPEN:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    ShowTutorialCharRightBig(0);
                    // Spot_100 is a world object, so the Transform overloads are used. The
                    // spotlight becomes the 300×300 base scaled 1.5 × 0.9, which is 450 × 270
                    // local units.
                    var target = FindTargetTransform("Spot_100");
                    ShowTutorialSpotlight(target,1.5f, 0.9f);
                    ShowArrow(target, 0, 45);
                    // Only a small bubble is shown, so tapForNextStep stays false and tapping the
                    // overlay does not close it.
                    ShowSpeechBubbleSmall(1800);
                    break;
                case LessonStep.FIRST_SPOT_START:
                    ShowTutorialCharRight(850);
                    // HighlightUIElement places the arrow, a spotlight without a hole circle, and
                    // a small bubble at 850.
                    HighlightUIElement("GameplayStartSpotBottomPanel_StartButton", 180, -45, 850);
                    break;
                case LessonStep.FIRST_SPOT_CAST:
                    ShowTutorialCharLeft();
                    ShowSpeechBubbleSmall(1040);
                    break;
                case LessonStep.FIRST_SPOT_TAP:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    // The tile comes from lessonService.TilePosToHighlight; HighlightTile chooses
                    // the character side, spotlight size and arrow direction from it.
                    HighlightTile(lessonService.TilePosToHighlight);
                    break;
                case LessonStep.FIRST_SPOT_FISH_1_SELECT:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    HighlightTile(lessonService.TilePosToHighlight);
                    break;
                case LessonStep.FIRST_SPOT_FISH_1_CATCH:
                    nextStepOnClose = true;
                    ShowTutorialCharLeft();
                    // On the first attempt (CatchCounter 0) the bubble shows this step's own text;
                    // after that it shows the generic retry text.
                    ShowSpeechBubbleBig(gameplayModel.CatchCounter == 0 ? GetCurrentLessonText() : L10N.GetTextId("LessonStep_GENERIC_RETRY_CATCH"), 1135);
                    break;
                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_PAUSE:
                case LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_PAUSE:
                    ShowSpeechBubbleSmall(1040);
                    var reelImage = FindTargetRectTransform("ReelContainer");
                    // The hole circle is shown and made a raycast target, so clicks on it reach
                    // this overlay instead of the reel. The alpha and scale set afterwards
                    // override the 0.27 and 1 restored by ResetPanel.
                    ShowTutorialSpotlight(reelImage, true, true);
                    ShowArrow(reelImage, 180, -20);
                    TutorialSpotlightView.SetAlpha(0.5f);
                    TutorialSpotlightView.SetRecTransformScale(1.35f);
                    // Set by hand because ShowSpeechBubbleSmall does not enable tapping. Together
                    // with nextStepOnClose, a tap moves past the pause.
                    tapForNextStep = true;
                    nextStepOnClose = true;
                    break;
                case LessonStep.FIRST_SPOT_FREE_PLAY_2:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false)); 
                    ShowTutorialCharRight();
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
                case LessonStep.FIRST_SPOT_FISH_2_SELECT:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    HighlightTile(lessonService.TilePosToHighlight);
                    break;
                case LessonStep.FIRST_SPOT_FISH_2_CATCH:
                    // If CatchCounter is 0, this step shows nothing beyond the reset state and
                    // neither flag is set.
                    if (gameplayModel.CatchCounter > 0)
                    {
                        ShowTutorialCharLeft();
                        ShowSpeechBubbleBig(L10N.GetTextId("LessonStep_GENERIC_RETRY_CATCH"), 1135);
                    }

                    break;
                case LessonStep.FIRST_SPOT_FREE_PLAY_3:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false)); 
                    ShowTutorialCharRight();
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
                // A final big bubble; tapping it advances to the next step.
                case LessonStep.FIRST_SPOT_DONE:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    nextStepOnClose = true;
                    ShowTutorialCharRight();
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
            }
        }

        private void CheckLessonStepSecondSpot()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                // Steps of the second spot. The select and catch cases share bodies with the
                // boss-fish variants.
                case LessonStep.SECOND_SPOT_CAST:
                    ShowTutorialCharLeft();
                    ShowSpeechBubbleSmall();
                    break;
                case LessonStep.SECOND_SPOT_FISH_1_SELECT:
                case LessonStep.SECOND_SPOT_BOSSFISH_SELECT:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    HighlightTile(lessonService.TilePosToHighlight);
                    break;
                case LessonStep.SECOND_SPOT_FISH_1_CATCH:
                case LessonStep.SECOND_SPOT_BOSSFISH_CATCH:
                    ShowTutorialCharLeft();
                    ShowSpeechBubbleBig(gameplayModel.CatchCounter == 0 ? GetCurrentLessonText() : L10N.GetTextId("LessonStep_GENERIC_RETRY_CATCH"), 1135);
                    break;
                // Shown after the boss fish is lost; the tap advances the lesson.
                case LessonStep.SECOND_SPOT_BOSSFISH_LOST:
                    nextStepOnClose = true;
                    ShowTutorialCharRight();
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
                case LessonStep.SECOND_SPOT_OPEN_QUEST_LIST:
                    ShowTutorialCharRight();
                    HighlightUIElement("GameplayTopBar_QuestButton", 180, -45);
                    // HighlightUIElement leaves the hole circle off, because the RectTransform
                    // spotlight overload defaults showHoleCircle to false, so it is switched on
                    // afterwards.
                    TutorialSpotlightView.HoleCircle.SetActive(true);
                    break;
                case LessonStep.SECOND_SPOT_COLLECT_QUEST_REWARD:
                    ShowTutorialCharLeft();
                    // SpotQuestListItem_1 must exist and hold a RewardButton in its children when
                    // this step shows; otherwise the lookups on the next line throw.
                    var questItem1 = GameObject.Find("SpotQuestListItem_1");
                    var questReward = questItem1.GetComponentInChildren<RewardButton>().GetComponent<RectTransform>();
                    ShowArrow(questReward, 0, 45);
                    ShowTutorialSpotlight(questReward, true);
                    ShowSpeechBubbleSmall(850);
                    // Scale is set after ShowTutorialSpotlight; ResetPanel sets it back to 1 on
                    // the next pass.
                    TutorialSpotlightView.SetRecTransformScale(1.3f);
                    break;
                // Big bubble after the reward box opens; the tap advances the lesson.
                case LessonStep.SECOND_SPOT_OPEN_REWARD_BOX_OPEND:
                    nextStepOnClose = true;
                    ShowTutorialCharRight();
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
            }
        }
        
        /// <summary>
        /// Steps of the tackle-box part of the lesson.
        /// </summary>
        private void CheckLessonStepTackleBox()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                case LessonStep.TACKLE_BOX_OPEN:
                    ShowTutorialCharRight();
                    HighlightUIElement("TackleBoxButton", 0, -45);
                    // Same hole-circle step as the quest button: it must follow
                    // HighlightUIElement, or it would be switched off again.
                    TutorialSpotlightView.HoleCircle.SetActive(true);
                    break;
                case LessonStep.TACKLE_BOX_OPEN_ROD_DETAILS:
                    ShowTutorialCharRight();
                    ShowSpeechBubbleSmall(760);
                    var itemRod = FindTargetRectTransform("TackleBoxScreenView_RodButton");
                    ShowTutorialSpotlight(itemRod, true);
                    ShowArrow(itemRod, 0, -45);
                    TutorialSpotlightView.SetRecTransformScale(1.35f);
                    break;
                case LessonStep.TACKLE_BOX_OPEN_RING_DETAILS:
                    ShowTutorialCharRightBig();
                    ShowSpeechBubbleSmall();
                    // The ring item is looked up by item-view name; the arrow call uses angles 180
                    // and 20, unlike the rod button's 0 and -45.
                    var itemRing = FindTargetRectTransform("EquipmentPartItemView_3000");
                    ShowTutorialSpotlight(itemRing, true);
                    ShowArrow(itemRing, 180, 20);
                    TutorialSpotlightView.SetRecTransformScale(1.1f);
                    break;
                case LessonStep.TACKLE_BOX_UPGRADE_RINGS:
                    // Only the upgrade button is highlighted; no character is shown, so the reset
                    // leaves all four hidden.
                    HighlightUIElement("EquipmentInfoPopup_UpgradeButton", 180, -45, 1750);
                    break;
                case LessonStep.TACKLE_BOX_UPGRADE_RINGS_COMPLETE:
                    nextStepOnClose = true;
                    ShowTutorialCharRight();
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1750);
                    var equipmentStatsContainer = FindTargetRectTransform("EquipmentPartInfoPopup_EquipmentStatListWidget");
                    // The stats widget gets a click-blocking hole.
                    ShowTutorialSpotlight(equipmentStatsContainer, true, true);
                    // The dim background is turned off again after ShowSpeechBubbleBig turned it
                    // on, while the big bubble stays and still enables tapping.
                    Background.SetActive(false);
                    break;
            }
        }

        private void CheckLessonStepThirdSpot()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                // Steps of the third spot, which reuses Spot_100. Here the spotlight is 1.6 × 1,
                // which is 480 × 300 local units.
                case LessonStep.THIRD_SPOT_OPEN:
                    ShowTutorialCharRightBig();
                    var target = FindTargetTransform("Spot_100");
                    ShowTutorialSpotlight(target,1.6f, 1f);
                    ShowArrow(target, 0, 45);
                    ShowSpeechBubbleSmall(1800);
                    break;
                case LessonStep.THIRD_SPOT_START:
                    ShowTutorialCharRight(850);
                    HighlightUIElement("GameplayStartSpotBottomPanel_StartButton", 180, -45, 850);
                    break;
                case LessonStep.THIRD_SPOT_CAST:
                    // The pos argument 0 matches the default, so these calls behave like
                    // ShowTutorialCharLeft().
                    ShowTutorialCharLeft(0);
                    ShowSpeechBubbleSmall(1040);
                    break;
                case LessonStep.THIRD_SPOT_BOSSFISH_SELECT:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    HighlightTile(lessonService.TilePosToHighlight);
                    break;
                case LessonStep.THIRD_SPOT_BOSSFISH_CATCH:
                    ShowTutorialCharLeft(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
                // The panel controllers are hidden and the big left character is shown with the
                // win text; the tap advances the lesson.
                case LessonStep.THIRD_SPOT_BOSSFISH_WON:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false)); 
                    nextStepOnClose = true;
                    ShowTutorialCharLeftBig(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
            }
        }

        private void CheckLessonStepShip()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                // Ship steps.
                case LessonStep.SHIP_INTRODUCTION:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    nextStepOnClose = true;
                    ShowTutorialCharLeft(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1750);
                    break;
                case LessonStep.SHIP_OPEN_SEND_POPUP:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    ShowTutorialCharLeft(0);
                    // Spot_102 must be in the scene. Its child found through Search by the name
                    // Fishground_1 is a world Transform, so the world spotlight and arrow
                    // overloads are used.
                    var spot102 = GameObject.Find("Spot_102");
                    var fishGround = spot102.transform.Search("Fishground_1").transform;
                    ShowTutorialSpotlight(fishGround);
                    ShowArrow(fishGround, 0, 45);
                    ShowSpeechBubbleSmall(1750);
                    break;
                case LessonStep.SHIP_SEND_FISHING:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    ShowTutorialCharLeft(0);
                    // The ship list item must be present when this step shows. Its SendButton
                    // child's RectTransform takes the UI overloads, which leave the hole circle
                    // off.
                    var shipItem500 = GameObject.Find("SelectShipListFreeItem_500");
                    var sendButton = shipItem500.transform.Search("SendButton").GetComponent<RectTransform>();
                    ShowArrow(sendButton, 180, 45);
                    ShowTutorialSpotlight(sendButton);
                    ShowSpeechBubbleSmall(1750);
                    break;
                case LessonStep.SHIP_IS_FISHING:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    nextStepOnClose = true;
                    ShowTutorialCharLeft(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1750);
                    break;
                // Same targeting as SHIP_OPEN_SEND_POPUP, looked up again from Spot_102.
                case LessonStep.SHIP_OPEN_SKIP_POPUP:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false));
                    ShowTutorialCharLeft(0);
                    var spotSkip = GameObject.Find("Spot_102");
                    var fishGroundSkip = spotSkip.transform.Search("Fishground_1").transform;
                    ShowTutorialSpotlight(fishGroundSkip);
                    ShowArrow(fishGroundSkip, 0, 45);
                    ShowSpeechBubbleSmall(1750);
                    break;
                case LessonStep.SHIP_SKIP:
                    setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: false)); 
                    ShowTutorialCharLeft(0);
                    // A positive z angle of 45 with y 180 is passed here; most other upper-right
                    // targets use -45.
                    HighlightUIElement("SkipFishgroundPopup_SkipButton", 180, 45, 1750);
                    break;
                case LessonStep.SHIP_SEND_MORE_LATER:
                    nextStepOnClose = true;
                    ShowTutorialCharLeft(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1750);
                    break;
            }
        }

        /// <summary>
        /// Fish-upgrade steps.
        /// </summary>
        private void CheckLessonStepUpgradeFish()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                case LessonStep.UPGRADE_FISH_OPEN_AQUARIUM:
                    nextStepOnClose = true;
                    ShowTutorialCharRight(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
                case LessonStep.UPGRADE_FISH_OPEN_FISH_DETAILS:
                    ShowTutorialCharRightBig(0);
                    // FishCardHave_1098 names the card view of one specific fish that this step
                    // expects to be on screen.
                    HighlightUIElement("FishCardHave_1098", 180, 45, 1750);
                    break;
                case LessonStep.UPGRADE_FISH_UPGRADE:
                    var upgradeButton = FindTargetRectTransform("FishInfoPopup_UpgradeButton");
                    ShowArrow(upgradeButton, 0, -45);
                    ShowTutorialSpotlight(upgradeButton);
                    ShowSpeechBubbleSmall(1750);
                    // The dimmer is made lighter than the 0.27 default; no hole circle is shown.
                    TutorialSpotlightView.SetAlpha(0.5f);
                    break;
                case LessonStep.UPGRADE_FISH_COMPLETE:
                    nextStepOnClose = true;
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1750);
                    ShowTutorialCharRight();
                    var fishStatsContainer = FindTargetRectTransform("FishInfoPopup_StatsContainer");
                    ShowTutorialSpotlight(fishStatsContainer, true, true);
                    // As in the equipment steps: a click-blocking hole over the stats and no dim
                    // background, while the big bubble still enables tapping.
                    Background.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Optional equipment-upgrade steps, which follow the tackle-box pattern for the reel.
        /// </summary>
        private void CheckLessonStepOptionalUpgrade()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                case LessonStep.OPTIONAL_UPGRADE_OPEN:
                    ShowTutorialCharRightBig();
                    HighlightUIElement("TackleBoxButton", 0, -45, 1300);
                    // Turned on after HighlightUIElement, which would otherwise leave it off.
                    TutorialSpotlightView.HoleCircle.SetActive(true);
                    break;
                case LessonStep.OPTIONAL_UPGRADE_OPEN_TYPE_DETAILS:
                    ShowTutorialCharRight();
                    ShowSpeechBubbleSmall(1300);
                    var itemReel = FindTargetRectTransform("TackleBoxScreenView_ReelButton");
                    ShowTutorialSpotlight(itemReel, true);
                    ShowArrow(itemReel, 0, -45);
                    TutorialSpotlightView.SetRecTransformScale(1.35f);
                    break;
                case LessonStep.OPTIONAL_UPGRADE_OPEN_PART_DETAILS:
                    ShowTutorialCharRightBig();
                    ShowSpeechBubbleSmall();
                    // The lookups are tried in order, so the first item view found wins. If none
                    // of the three exists, null reaches the spotlight and arrow.
                    var itemReelPart = FindTargetRectTransform("EquipmentPartItemView_3100") ??
                                   FindTargetRectTransform("EquipmentPartItemView_3104") ??
                                   FindTargetRectTransform("EquipmentPartItemView_3108");
                    ShowTutorialSpotlight(itemReelPart, true);
                    ShowArrow(itemReelPart, 180, 20);
                    TutorialSpotlightView.SetRecTransformScale(1.1f);
                    break;
                case LessonStep.OPTIONAL_UPGRADE_UPGRADE_PART:
                    HighlightUIElement("EquipmentInfoPopup_UpgradeButton", 180, -45, 1750);
                    break;
                // Same result screen as TACKLE_BOX_UPGRADE_RINGS_COMPLETE.
                case LessonStep.OPTIONAL_UPGRADE_COMPLETE:
                    nextStepOnClose = true;
                    ShowTutorialCharRight();
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1750);
                    var equipmentStatsContainer =
                        FindTargetRectTransform("EquipmentPartInfoPopup_EquipmentStatListWidget");
                    ShowTutorialSpotlight(equipmentStatsContainer, true, true);
                    Background.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Booster steps come in pairs: an introduction that advances on tap, then a step that
        /// points at the booster's list element.
        /// </summary>
        private void CheckLessonStepSonarBooster()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                case LessonStep.SONAR_INTRODUCTION:
                    nextStepOnClose = true;
                    ShowTutorialCharLeft(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
                case LessonStep.SONAR_ACTIVATE_BOOSTER:
                    ShowTutorialCharLeft(0);
                    var sonarBoosterItem = FindTargetRectTransform("BoosterListElement_SONAR");
                    ShowArrow(sonarBoosterItem, 0, -45);
                    ShowTutorialSpotlight(sonarBoosterItem, true);
                    // The spotlight is scaled 1.1 with a hole circle around the booster entry.
                    TutorialSpotlightView.SetRecTransformScale(1.1f);
                    ShowSpeechBubbleSmall(1040);
                    break;
            }
        }

        private void CheckLessonStepDynamiteBooster()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                case LessonStep.DYNAMITE_INTRODUCTION:
                    nextStepOnClose = true;
                    ShowTutorialCharLeft(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135); 
                    break;
                case LessonStep.DYNAMITE_ACTIVATE_BOOSTER:
                    ShowTutorialCharLeft(0);
                    var dynamiteBoosterItem = FindTargetRectTransform("BoosterListElement_DYNAMITE");
                    ShowArrow(dynamiteBoosterItem, 0, -45);
                    ShowTutorialSpotlight(dynamiteBoosterItem, true);
                    TutorialSpotlightView.SetRecTransformScale(1.1f);
                    ShowSpeechBubbleSmall(1040);
                    break;
            }
        }

        private void CheckLessonStepSuperPullBooster()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                case LessonStep.SUPERPULL_INTRODUCTION:
                    nextStepOnClose = true;
                    ShowTutorialCharRight(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
                case LessonStep.SUPERPULL_ACTIVATE_BOOSTER:
                    ShowTutorialCharRight(0);
                    var superPullBoosterItem = FindTargetRectTransform("BoosterListElement_SUPERPULL");
                    // Arrow angles 180 and -45, unlike the 0 and -45 used for the other boosters.
                    ShowArrow(superPullBoosterItem, 180, -45);
                    ShowTutorialSpotlight(superPullBoosterItem, true);
                    TutorialSpotlightView.SetRecTransformScale(1.1f);
                    ShowSpeechBubbleSmall(1040);
                    break;
            }
        }

        private void CheckLessonStepSlowmoBooster()
        {
            switch (lessonService.ActiveLesson.CurrentLessonStep)
            {
                case LessonStep.SLOWMO_INTRODUCTION:
                    nextStepOnClose = true;
                    ShowTutorialCharLeft(0);
                    ShowSpeechBubbleBig(GetCurrentLessonText(), 1135);
                    break;
                case LessonStep.SLOWMO_ACTIVATE_BOOSTER:
                    ShowTutorialCharLeft(0);
                    var slowMoBoosterItem = FindTargetRectTransform("BoosterListElement_SLOWMO");
                    ShowArrow(slowMoBoosterItem, 0, -45);
                    // showHoleCircle is passed as false and no scale is set, so the spotlight
                    // keeps the reset scale of 1 and shows no hole.
                    ShowTutorialSpotlight(slowMoBoosterItem, false);
                    ShowSpeechBubbleSmall(1040);
                    break;
            }
        }
        
        /// <summary>
        /// Builds the key from the enum name, for example "LessonStep_FIRST_SPOT_DONE"; the generic
        /// retry key uses the same "LessonStep_" prefix.
        /// </summary>
        private string GetCurrentLessonText()
        {
            return L10N.GetTextId("LessonStep_" + lessonService.ActiveLesson.CurrentLessonStep);
        }

        /// <summary>
        /// Shared pattern for UI targets: arrow, spotlight without a hole or click blocking, and a
        /// small bubble whose y defaults to 1040. Callers that need the hole circle switch it on
        /// afterwards.
        /// </summary>
        private void HighlightUIElement(string gameObjectName, int arrowYAngle, int arrowZAngle, int bubblePosition = 1040)
        {
            var target = FindTargetRectTransform(gameObjectName);
            ShowArrow(target, arrowYAngle, arrowZAngle);
            ShowTutorialSpotlight(target);
            ShowSpeechBubbleSmall(bubblePosition);
        }

        /// <summary>
        /// Highlights the tile at the given grid position, which is looked up in the scene by name.
        /// </summary>
        private void HighlightTile(Vector2 pos)
        {
            // Columns 0 to 2 put the character on the right, and higher columns put it on the
            // left.
            if (pos.x <= 2)
            {
                ShowTutorialCharRight();
            }
            else
            {
                ShowTutorialCharLeft();
            }
            // The float components format without decimals for whole numbers, so (3,4) gives
            // "TileCellView_3_4".
            var target = FindTargetTransform("TileCellView_" + pos.x + "_" + pos.y);
            // Row decides spotlight size: y > 3 gives 0.6, y from 1 to 3 gives 0.5, and y ≤ 0
            // gives 0.4. For example, (1,2) gets 0.5, a right-side character and a 180-degree
            // arrow.
            var scale = .4f;
            if (pos.y > 3)
            {
                scale = .6f;
            }
            else if (pos.y > 0)
            {
                scale = .5f;
            }
            ShowTutorialSpotlight(target, scale, scale);
            ShowSpeechBubbleSmall(1800);
            // Columns 0 and 1 get the 180-degree y rotation; all others get 0.
            if (pos.x <= 1)
            {
                ShowArrow(target, 180, 45);
            }
            else
            {
                ShowArrow(target, 0, 45);
            }
        }

        /// <summary>
        /// Returns every element to its hidden default before a step is applied.
        /// </summary>
        private void ResetPanel()
        {
            HideTutorialChar();
            Background.SetActive(false);

            SkipButton.gameObject.SetActive(false);

            SpeechBubbleBig.gameObject.SetActive(false);
            
            SpeechBubbleSmall.gameObject.SetActive(false);

            TutorialArrowView.gameObject.SetActive(false);
            // Both follow targets are cleared so that an arrow or spotlight from the previous step
            // does not keep tracking its old object when the next step uses the other overload.
            TutorialArrowView.RectTransformToFollow = null;
            TutorialArrowFollowObject.TransformToFollow = null;

            // Default dim alpha and scale; several steps override these after showing the
            // spotlight.
            TutorialSpotlightView.SetAlpha(0.27f);
            TutorialSpotlightView.SetRecTransformScale(1);
            TutorialSpotlightView.gameObject.SetActive(false);
            TutorialSpotlightView.RectTransformToFollow = null;
            TutorialSpotlightFollowObject.TransformToFollow = null;
            // Clicks are not blocked by the hole unless a step asks for it through
            // ShowTutorialSpotlight.
            TutorialSpotlightView.HoleCircleImage.raycastTarget = false;

            tapForNextStep = false;
            nextStepOnClose = false;

            // Fired last so that steps which hide the panel controllers fire visible:false after
            // it.
            setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(visible: true));
        }

        /// <summary>
        /// UI-target arrow: it follows through the arrow view itself. The offset is scaled, so 100
        /// becomes 133 at a factor of 1.333.
        /// </summary>
        private void ShowArrow(RectTransform target, int yAngle, int zAngle, int offset = 100)
        {
            TutorialArrowView.gameObject.SetActive(true);
            TutorialArrowView.SetRotation(0, yAngle, zAngle);
            TutorialArrowView.SetOffset(Mathf.RoundToInt(offset * canvasFactor));
            TutorialArrowView.RectTransformToFollow = target;
        }

        /// <summary>
        /// World-target arrow: it follows through TutorialArrowFollowObject, while the
        /// RectTransform path stays as ResetPanel left it.
        /// </summary>
        private void ShowArrow(Transform target, int yAngle, int zAngle, int offset = 100)
        {
            TutorialArrowView.gameObject.SetActive(true);
            TutorialArrowView.SetRotation(0, yAngle, zAngle);
            TutorialArrowView.SetOffset(Mathf.RoundToInt(offset * canvasFactor));
            TutorialArrowFollowObject.TransformToFollow = target;
        }

        /// <summary>
        /// UI-target spotlight: it controls hole visibility and whether the hole takes clicks, and
        /// leaves the spotlight's size and scale as they are.
        /// </summary>
        private void ShowTutorialSpotlight(RectTransform target, bool showHoleCircle = false, bool makeHoleClickblocking = false)
        {
            TutorialSpotlightView.HoleCircle.SetActive(showHoleCircle);
            TutorialSpotlightView.HoleCircleImage.raycastTarget = makeHoleClickblocking;
            TutorialSpotlightView.gameObject.SetActive(true);
            TutorialSpotlightView.RectTransformToFollow = target;
        }

        /// <summary>
        /// World-target spotlight: the hole is always shown, and the size is reset to 300×300 local
        /// units scaled by scaleX and scaleY.
        /// </summary>
        private void ShowTutorialSpotlight(Transform target, float scaleX = 1.0f, float scaleY = 1.0f)
        {
            TutorialSpotlightView.HoleCircle.SetActive(true);
            TutorialSpotlightView.gameObject.SetActive(true);
            TutorialSpotlightView.TutorialSpotlightTransform.sizeDelta = new Vector2(300, 300);
            TutorialSpotlightView.TutorialSpotlightTransform.localScale = new Vector3(scaleX, scaleY, 1);
            TutorialSpotlightFollowObject.TransformToFollow = target;
        }

        /// <summary>
        /// Turns on the dim background and enables tapping. The bubble starts 50 reference pixels
        /// above pos and eases down over 0.5 s: with pos 1135 and a factor of 1 it moves from 1185
        /// to 1135.
        /// </summary>
        private void ShowSpeechBubbleBig(string text, int pos = 1135)
        {
            Background.SetActive(true);
            SpeechBubbleBig.gameObject.SetActive(true);
            var anPos = SpeechBubbleBig.anchoredPosition;
            anPos.y = (pos + 50) * canvasFactor;
            // Only y is scaled by canvasFactor; x keeps the bubble's current position.
            SpeechBubbleBig.anchoredPosition = anPos;
            SpeechBubbleBigText.text = text;
            tapForNextStep = true;
            TapToContinueText.gameObject.SetActive(false);
            // The tap hint appears 0.8 s later through an otherwise empty DOTween sequence, while
            // tapping is already enabled.
            DOTween.Sequence().AppendInterval(.8f).OnComplete(() =>
            {
                TapToContinueText.gameObject.SetActive(true);
            });
            anPos.y = pos * canvasFactor;
            SpeechBubbleBig.DOAnchorPos(anPos, 0.5f)
                .SetEase(SpeechBubbleAniEase)
                .SetDelay(CharAniDelay);
        }

        /// <summary>
        /// Always shows the current step's text, using the same 50-pixel drop as the big bubble. It
        /// does not touch Background or tapForNextStep.
        /// </summary>
        private void ShowSpeechBubbleSmall(int pos = 1040)
        {
            var anPos = SpeechBubbleSmall.anchoredPosition;
            anPos.y = (pos + 50) * canvasFactor;
            SpeechBubbleSmall.anchoredPosition = anPos;
            SpeechBubbleSmallText.text = GetCurrentLessonText();
            SpeechBubbleSmall.gameObject.SetActive(true);
            anPos.y = pos * canvasFactor;
            SpeechBubbleSmall.DOAnchorPos(anPos, 0.5f)
                .SetEase(SpeechBubbleAniEase)
                .SetDelay(CharAniDelay);
        }

        private void HideTutorialChar()
        {
            TutorialCharLeft.gameObject.SetActive(false);
            TutorialCharRight.gameObject.SetActive(false);
            TutorialCharLeftBig.gameObject.SetActive(false);
            TutorialCharRightBig.gameObject.SetActive(false);
        }

        /// <summary>
        /// The whole vector, y included, is multiplied by canvasFactor. At a factor of 1.333 with
        /// pos 500, the character moves from (-100, 666.7) to (0, 666.7).
        /// </summary>
        private void ShowTutorialCharLeft(int pos = 0) 
        {
            TutorialCharLeft.gameObject.SetActive(true);
            var anPos = TutorialCharLeft.anchoredPosition;
            anPos.y = pos;
            anPos.x = -CharAniOffset;
            TutorialCharLeft.anchoredPosition = anPos * canvasFactor;
            anPos.x = 0;
            TutorialCharLeft.DOAnchorPos(anPos * canvasFactor, CharAniTime)
                .SetEase(CharAniEase)
                .SetDelay(CharAniDelay);
        }
        
        private void ShowTutorialCharLeftBig(int pos = 0)
        {
            TutorialCharLeftBig.gameObject.SetActive(true);
            var anPos = TutorialCharLeftBig.anchoredPosition;
            anPos.y = pos;
            anPos.x = -CharAniOffset;
            TutorialCharLeftBig.anchoredPosition = anPos * canvasFactor;
            anPos.x = 0;
            TutorialCharLeftBig.DOAnchorPos(anPos * canvasFactor, CharAniTime)
                .SetEase(CharAniEase)
                .SetDelay(CharAniDelay);
        }

        /// <summary>
        /// The x position is measured from the element's own width: with a width of 400 and a
        /// factor of 1 it slides from -325 to -400.
        /// </summary>
        private void ShowTutorialCharRight(int pos = 0)
        {
            TutorialCharRight.gameObject.SetActive(true);
            var anPos = TutorialCharRight.anchoredPosition;
            anPos.y = pos;
            anPos.x = -TutorialCharRight.sizeDelta.x + CharAniOffset;
            TutorialCharRight.anchoredPosition = anPos * canvasFactor;
            anPos.x = -TutorialCharRight.sizeDelta.x;
            TutorialCharRight.DOAnchorPos(anPos * canvasFactor, CharAniTime)
                .SetEase(CharAniEase)
                .SetDelay(CharAniDelay);
        }
        
        private void ShowTutorialCharRightBig(int pos = 0)
        {
            TutorialCharRightBig.gameObject.SetActive(true);
            var anPos = TutorialCharRightBig.anchoredPosition;
            anPos.y = pos;
            anPos.x = -TutorialCharRightBig.sizeDelta.x + CharAniOffset;
            TutorialCharRightBig.anchoredPosition = anPos * canvasFactor;
            anPos.x = -TutorialCharRightBig.sizeDelta.x;
            TutorialCharRightBig.DOAnchorPos(anPos * canvasFactor, CharAniTime)
                .SetEase(CharAniEase)
                .SetDelay(CharAniDelay);
        }

        /// <summary>
        /// Returns null when no active object has that name, and callers pass that null on
        /// unchanged.
        /// </summary>
        private static Transform FindTargetTransform(string targetName)
        {
            var targetObject = GameObject.Find(targetName);
            return targetObject != null ? targetObject.transform : null;
        }
        
        private static RectTransform FindTargetRectTransform(string targetName)
        {
            var targetObject = GameObject.Find(targetName);
            return targetObject != null ? targetObject.GetComponent<RectTransform>() : null;
        }

        /// <summary>
        /// Clicks are ignored unless the current step enabled tapping. The close is deferred to the
        /// next frame after the sound plays.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (tapForNextStep)
            {
                soundService.PlaySfx(SoundId.UI_Generic);
                InvokeNextFrame(CloseOverlay);
            }
        }

        /// <summary>
        /// The overlay is hidden before the lesson advances, so a new step starts with this view
        /// inactive until EnableView runs again.
        /// </summary>
        private void CloseOverlay()
        {
            gameObject.SetActive(false);
            if (nextStepOnClose)
            {
                lessonService.NextLessonStep();
            }
        }
    }
}
