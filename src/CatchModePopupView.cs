/*
 * Runs the screen for a single fish catch fight. It uses a CatchFight component on the same
 * object, passes it taps from the ReelView, and turns its values and events into bars, reel
 * colors, floating numbers, sounds and camera shakes. SetProperties stores the fish and equipment
 * data, publishes the fight on GameplayModel, subscribes to the signals and calls InitFight, which
 * leaves the popup waiting for a click; OnPointerClick then calls StartFight. While a fight runs,
 * Update ticks CatchFight every frame and starts or stops the reel, each reel hit calls
 * CatchFight.Pull, and the OnValuesUpdated event redraws the UI. When CatchFight raises
 * OnFightOver, the result is shown and a CatchModeResultSignal fires one second later; a
 * CatchFishResultSignal then either restarts through InitFight or closes the popup. Slow motion
 * works through the global Time.timeScale, which several methods here change, and DisableView
 * removes every signal listener added in SetProperties.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// A pointer click on this view's raycast target is the only input here that starts a fight;
    /// reel taps come in through ReelView events instead.
    /// </summary>
    public class CatchModePopupView : PopupView, IPointerClickHandler
    {
        /// <summary>
        /// Set in SetProperties to follow the fish's transform; its RectTransform is the origin for
        /// the floating damage numbers in ShowLastHit.
        /// </summary>
        public FollowObjectInWorldUI StaminaBarConainer;
        public Slider StaminaBar;
        public GameObject SnapDanger;
        public TMPro.TextMeshProUGUI HpText;
        public TMPro.TextMeshProUGUI CritHpText;
        public TMPro.TextMeshProUGUI FishTypeText;
        /// <summary>
        /// The three RectTransforms below are cached once in Awake, so the per-hit animations don't
        /// look them up again.
        /// </summary>
        private RectTransform hpTextTransform;
        private RectTransform critHpTextTransform;
        private RectTransform staminaBarContainerTransform;

        /// <summary>
        /// Switched on in InitFight and ShowCatchUI, and switched off in OnFightOver once the
        /// result is shown.
        /// </summary>
        public GameObject InputLayer;

        public Slider TensionBar;

        public ReelView ReelView;

        public ParticleSystem FxHitGood;
        public ParticleSystem FxHitMedium;
        public ParticleSystem FxHitRed;
        public ParticleSystem FxHitMiss;

        public GameObject StartTextLayer;

        public GameObject BoosterLayer;
        public BoosterElementView BoosterSuperPullView;
        public BoosterElementView BoosterSlowMoView;

        public VignetteView VignetteView;

        public GameObject FeedbackTextContainer;
        public TMPro.TextMeshProUGUI FeedbackText;
        private RectTransform feedbackTextRectTransform;

        public GameObject Fishinfo;
        public Image FishinfoStars;
        public TMPro.TextMeshProUGUI FishinfoRarity;

        /// <summary>
        /// Given to CatchFight as its pull cooldown and also used as the tween length of the bars
        /// and fish position in OnValuesUpdated, so both use the same 1.1 seconds.
        /// </summary>
        private const float PullCooldown = 1.1f;
        /// <summary>
        /// Written to the global Time.timeScale, so every scaled Unity update and scaled tween runs
        /// at a quarter speed during slow motion.
        /// </summary>
        private const float SlowmoTimescale = 0.25f;

        [Inject]
        private GameplayModel gameplayModel;
        [Inject]
        private BoosterService boosterService;
        [Inject]
        private LessonService lessonService;
        [Inject]
        private PlayerService playerService;
        [Inject]
        private ShowOverlayTextSignal showOverlayTextSignal;
        [Inject]
        private CatchFightStartedSignal catchFightStartedSignal;
        [Inject]
        private CatchModeResultSignal catchModeResultSignal;
        [Inject]
        private CatchModeHitStateChangedSignal catchModeHitStateChangedSignal;
        [Inject]
        private CatchFishResultSignal catchFishResultSignal;
        [Inject]
        private PauseCatchFightSignal pauseCatchFightSignal;
        [Inject]
        private UseBoosterSignal useBoosterSignal;
        [Inject]
        private ProductGrantedSignal productGrantedSignal;
        [Inject]
        private CatchModeTutorialPauseSignal catchModeTutorialPauseSignal;
        [Inject]
        private CatchModeTutorialHitAndContinueSignal catchModeTutorialHitAndContinueSignal;

        private CatchModePopupProperties popupProperties;
        private CatchFight catchFight;
        private CatchModeView catchModeView;
        /// <summary>
        /// Pulls left before slow motion ends: set in StartSlowMo, counted down by CheckEndSlowMo,
        /// and checked in AnimateValuesComplete to bring the slow time scale back after an
        /// animation.
        /// </summary>
        private int slowMoCounter;
        /// <summary>
        /// The looping spin sound returned by PlaySfx in StartReel; StopReel and PauseReel set it
        /// to null, so OnValuesUpdated changes pitch and volume only while the reel spins.
        /// </summary>
        private AudioSource reelSound;

        /// <summary>
        /// Worked out in CheckDeadlyHitIndicators; it picks whether the reel top shows the
        /// attention icon or the hit-now icon.
        /// </summary>
        private bool isNextHitDeadly;

        private readonly Color colorGreenDark = new Color(32f / 255f, 128f / 255f, 0);
        private readonly Color colorGreenLight = new Color(113f / 255f, 234f / 255f, 107f / 255f);
        private readonly Color colorRedDark = Color.red;
        private readonly Color colorRedLight = new Color(255f / 255f, 146f / 255f, 146f / 255f);
        /// <summary>
        /// One instance reused for every ShowVignette call; its fields are overwritten before each
        /// call, so values such as Alpha carry over between calls.
        /// </summary>
        private readonly ShowVignetteSignal.VignetteProperties vignetteProperties = new ShowVignetteSignal.VignetteProperties();

        /// <summary>
        /// The latest hit zone reported by ReelView; InitFight sets it back to Miss.
        /// </summary>
        private ReelHitResult lastHitState = ReelHitResult.Miss;
        /// <summary>
        /// True during the 0.4 second gap between StartFight and catchFight.StartFight, so
        /// OnPointerClick can't start a second fight while IsRunning is still false.
        /// </summary>
        private bool isFightStarting;

        private void Awake()
        {
            viewName = PopupNameEnum.CatchModePopup.ToString();
            // Reuses a CatchFight already on the object, or adds a new one; the OnValuesUpdated
            // and OnFightOver handlers are attached only in the branch that adds the component.
            catchFight = GetComponent<CatchFight>();
            if (catchFight == null)
            {
                catchFight = gameObject.AddComponent<CatchFight>();
                catchFight.OnValuesUpdated += OnValuesUpdated;
                catchFight.OnFightOver += OnFightOver;
            }
            // Reel taps reach OnHitReel, and zone changes under the marker reach
            // OnHitStateChanged.
            ReelView.OnHitReel += OnHitReel;
            ReelView.OnHitStateChanged += OnHitStateChanged;
            hpTextTransform = HpText.GetComponent<RectTransform>();
            critHpTextTransform = CritHpText.GetComponent<RectTransform>();
            feedbackTextRectTransform = FeedbackText.GetComponent<RectTransform>();
            staminaBarContainerTransform = StaminaBarConainer.GetComponent<RectTransform>();
        }

        /// <summary>
        /// set values from the outside
        /// </summary>
        /// <param name="properties">Properties.</param>
        public override void SetProperties(IPopupProperties properties)
        {
            // A direct cast, so any other IPopupProperties type throws an InvalidCastException
            // here.
            popupProperties = (CatchModePopupProperties)properties;

            var rarity = popupProperties.FishLevelItem.FishVO.Rarity;
            FishinfoStars.sprite = iconFactory.CreateRarityStars(rarity);
            // SUPREME fish show the boss label; every other rarity uses its normal name.
            FishinfoRarity.text = rarity == RarityEnum.SUPREME ? L10N.GetTextId("Common_Bossfish") : stringFactory.GetRarityName(rarity);

            // Publishes the fight and the fish to the shared GameplayModel, and resets LostCounter
            // each time the popup is set up.
            gameplayModel.CatchFight = catchFight;
            gameplayModel.CatchFightFishVO = popupProperties.FishLevelItem.FishVO;
            gameplayModel.LostCounter = 0;

            // Needs a scene object tagged CatchModeView that has a CatchModeView component;
            // otherwise this line throws.
            catchModeView = GameObject.FindWithTag("CatchModeView").GetComponent<CatchModeView>();
            StaminaBarConainer.TransformToFollow = catchModeView.Fish.gameObject.transform;
            catchModeView.Fish.ResetFish(0.66f, popupProperties.FishLevelItem.Rarity);

            var equipmentSetStatsVO = popupProperties.EquipmentSet.GetFullEquipmentSetStats();
            var impossibleFish = popupProperties.SpotVO.IsImpossibleFish(popupProperties.FishLevelItem.FishVO.Definition.Id);

            // The fight gets the combined equipment stats, the fish's GetFFF data, the cooldown,
            // and the spot's impossible-fish and always-win flags.
            catchFight.SetProperties(equipmentSetStatsVO, popupProperties.FishLevelItem.GetFFF(), PullCooldown, impossibleFish, popupProperties.FishLevelItem.IsAlwaysWin);

            // Each Listen here has a matching Unlisten in DisableView.
            catchFishResultSignal.Listen(OnCatchFishResult);
            pauseCatchFightSignal.Listen(OnPauseCatchFight);
            useBoosterSignal.Listen(OnUseBooster);
            productGrantedSignal.Listen(OnProductGranted);
            catchModeTutorialPauseSignal.Listen(OnCatchModeTutorialPause);
            catchModeTutorialHitAndContinueSignal.Listen(OnCatchModeTutorialHitAndContinue);

            // Runs last, because it uses catchModeView and popupProperties, which are set above.
            InitFight();
        }

        protected override void DisableView()
        {
            if (soundService != null)
            {
                soundService.StopAllSfx();
            }

            // Takes the fight off the model first; it is pausing the fight and stopping the reel
            // that silences the spin sound.
            gameplayModel.CatchFight = null;
            if (catchFight != null)
            {
                catchFight.Pause();
                StopReel();
            }

            // Removes the handlers added in SetProperties, so a hidden popup no longer reacts to
            // pause, booster, purchase or tutorial signals.
            catchFishResultSignal.Unlisten(OnCatchFishResult);
            pauseCatchFightSignal.Unlisten(OnPauseCatchFight);
            useBoosterSignal.Unlisten(OnUseBooster);
            productGrantedSignal.Unlisten(OnProductGranted);
            catchModeTutorialPauseSignal.Unlisten(OnCatchModeTutorialPause);
            catchModeTutorialHitAndContinueSignal.Unlisten(OnCatchModeTutorialHitAndContinue);
        }

        /// <summary>
        /// Sets up a fresh fight and resets the UI to its pre-start state, with the start text
        /// showing and the catch UI hidden. Used on first setup and again for each retry from
        /// OnCatchFishResult.
        /// </summary>
        private void InitFight()
        {
            gameplayModel.ResetFightBoosterCounter();

            // A value of -1 is passed for non-tutorial players, while tutorial players start from
            // 0. What CatchFight does with this preset isn't set here.
            int startMarkerPreset = -1;
            if (playerService.IsTutorialPlayer())
            {
                startMarkerPreset = 0;
            }

            // CatchFight.InitFight has to run before the reads below, because the bar limits and
            // FightDifficulty come from the freshly set-up fight.
            catchFight.InitFight(gameplayModel.StartStaminaFactor, startMarkerPreset);
            gameplayModel.FightDifficulty = catchFight.FightDifficulty;

            //initial reset for ui;
            TensionBar.value = 0;
            TensionBar.maxValue = catchFight.MaxLineTension;
            // The stamina bar starts full and the tension bar starts empty.
            StaminaBar.value = catchFight.MaxFishStamina;
            StaminaBar.maxValue = catchFight.MaxFishStamina;

            isNextHitDeadly = false;
            lastHitState = ReelHitResult.Miss;

            // The marker and rotation go back to 0 and only the go indicator stays visible, so a
            // retry doesn't show the last fight's state.
            ReelView.SetMarker(0);
            ReelView.SetRotation(0);
            ReelView.ReelTopGo.SetActive(true);
            ReelView.ReelTopAttention.SetActive(false);
            ReelView.ReelTopHitNow.SetActive(false);

            ReelView.RingBig.color = colorGreenLight;
            ReelView.RingSmall.color = colorGreenDark;

            FishTypeText.gameObject.SetActive(false);

            StartTextLayer.gameObject.SetActive(true);

            // HideCatchUI also stops the reel and its sound.
            HideCatchUI();
            InputLayer.SetActive(true);

            FeedbackTextContainer.SetActive(false);
            Fishinfo.SetActive(true);

            catchModeView.FishingLine.ResetLine();
            // On a retry this puts the fish and the line back where they start.
            catchModeView.Fish.ResetFish(0.66f, popupProperties.FishLevelItem.Rarity);

            // Each booster view is refreshed with the current booster data from BoosterService.
            BoosterSuperPullView.SetProperties(boosterService.GetBooster(BoosterType.SUPERPULL));
            BoosterSlowMoView.SetProperties(boosterService.GetBooster(BoosterType.SLOWMO));

            lessonService.CheckLessons();

            soundService.PlayMusic(SoundId.MU_Gameplay_CatchMode);
        }

        /// <summary>
        /// Sends the marker to the fight's center over 0.2 seconds, then starts the real fight
        /// after 0.4 seconds. EndSlowMo puts the time scale back to 1 before anything animates.
        /// </summary>
        private void StartFight()
        {
            soundService.PlayMusic(SoundId.MU_Gameplay_CatchMode);

            isFightStarting = true;
            // Sets the fight on the model again, because DisableView clears this reference.
            gameplayModel.CatchFight = catchFight;
            // Counts every started fight, retries included.
            gameplayModel.CatchCounter++;
            EndSlowMo();
            DisableVignette();

            StartTextLayer.gameObject.SetActive(false);
            ShowCatchUI();

            ReelView.MoveMarker(catchFight.MarkerCenter, 0.2f);
            ReelView.SetRotation(catchFight.AreaStartPosition);
            // The final true lets the delay ignore Time.timeScale, so the start delay stays 0.4
            // real seconds.
            DOVirtual.DelayedCall(0.4f, () =>
            {
                catchFight.StartFight();
                isFightStarting = false;
                catchModeView.Fish.Move = true;
                ShowFishInfoText();
                catchFightStartedSignal.Fire();
            }, true);
        }

        private void OnCatchModeTutorialPause()
        {
            PauseFight();
        }

        /// <summary>
        /// The fight is resumed first, then a Full hit is fed in; OnHitReel only acts if
        /// catchFight.IsPullPossible is true at that point.
        /// </summary>
        private void OnCatchModeTutorialHitAndContinue()
        {
            ResumeFight();
            OnHitReel(ReelHitResult.Full);
        }

        private void OnPauseCatchFight(PauseCatchFightSignal.Parameter parameter)
        {
            if (parameter.IsPause)
            {
                PauseFight();
            }
            else
            {
                ResumeFight();
            }
        }

        /// <summary>
        /// Pausing stops both the fight logic and the reel, including its sound; ResumeFight
        /// doesn't touch the reel, because the per-frame CheckReelRunning decides whether StartReel
        /// is needed.
        /// </summary>
        private void PauseFight()
        {
            catchFight.Pause();
            PauseReel();
        }

        private void ResumeFight()
        {
            catchFight.Resume();
        }

        private void ShowCatchUI()
        {
            InputLayer.SetActive(true);
            StaminaBar.gameObject.SetActive(true);
            ShowBooster();
        }

        private void HideCatchUI()
        {
            HpText.gameObject.SetActive(false);
            CritHpText.gameObject.SetActive(false);
            StaminaBar.gameObject.SetActive(false);
            HideBooster();
            StopReel();
        }

        private void ShowBooster()
        {
            BoosterLayer.SetActive(true);
        }

        private void HideBooster()
        {
            BoosterLayer.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Ignored while a fight runs or is in its start delay, so clicks during a fight don't
            // restart it.
            if (!catchFight.IsRunning && !isFightStarting)
            {
                StartFight();
            }
        }

        /// <summary>
        /// Shows a short label: the boss text in yellow for SUPREME fish, otherwise the hard-fish
        /// text in red when FightDifficulty is below 0.1 (for example 0.05), and nothing in any
        /// other case. The label scales from zero to full size over one second with a bounce, then
        /// hides.
        /// </summary>
        private void ShowFishInfoText()
        {
            FishTypeText.gameObject.SetActive(false);
            FishTypeText.text = string.Empty;
            if (popupProperties.FishLevelItem.FishVO.Rarity == RarityEnum.SUPREME)
            {
                FishTypeText.text = L10N.GetTextId("CatchFight_FIshType_Boss");
                FishTypeText.color = Color.yellow;
            }
            else if (catchFight.FightDifficulty < 0.1f)
            {
                FishTypeText.text = L10N.GetTextId("CatchFight_FIshType_HardFish");
                FishTypeText.color = Color.red;
            }
            if (FishTypeText.text != string.Empty)
            {
                FishTypeText.gameObject.SetActive(true);
                FishTypeText.transform.localScale = Vector3.zero;
                FishTypeText.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce).OnComplete(() => FishTypeText.gameObject.SetActive(false));
            }
        }

        #region Slowmo
        /// <summary>
        /// Slows the whole game through Time.timeScale, allows BOOSTER_SLOWMO_HIT_COUNT pulls,
        /// plays the looping booster sound and hides the booster layer until EndSlowMo shows it
        /// again.
        /// </summary>
        private void StartSlowMo()
        {
            Time.timeScale = SlowmoTimescale;
            catchFight.IsSlowMo = true;
            slowMoCounter = BalancingValues.BOOSTER_SLOWMO_HIT_COUNT;

            soundService.PlaySfx(SoundId.GP_BoosterSlowMo, true);

            HideBooster();
        }

        /// <summary>
        /// Also called from StartFight and OnFightOver, so it sets the time scale back to 1 and
        /// shows the booster layer even when slow motion wasn't active.
        /// </summary>
        private void EndSlowMo()
        {
            catchFight.IsSlowMo = false;
            soundService.StopSfx(SoundId.GP_BoosterSlowMo);
            slowMoCounter = 0;
            Time.timeScale = 1;
            ShowBooster();
        }

        /// <summary>
        /// Called on every pull. The count stops at 0, so with a count of 3 the third pull ends
        /// slow motion, and when it is already 0 each pull calls EndSlowMo again.
        /// </summary>
        private void CheckEndSlowMo()
        {
            slowMoCounter = Mathf.Max(0, slowMoCounter - 1);
            if (slowMoCounter == 0)
            {
                EndSlowMo();
            }
        }
        #endregion

        #region ReelIndicators
        private void OnHitStateChanged(ReelHitResult hitState)
        {
            lastHitState = hitState;
            // Forwards the new zone to other listeners through the signal.
            catchModeHitStateChangedSignal.Fire(new CatchModeHitStateChangedSignal.Parameter(lastHitState));
        }
        #endregion

        #region ReelHit
        /// <summary>
        /// Handles a tap on the reel, but only while CatchFight allows a pull. Each result gets its
        /// own sound, particles, reel shake and camera shake before the pull is applied.
        /// </summary>
        private void OnHitReel(ReelHitResult reelHitResult)
        {
            if (catchFight.IsPullPossible)
            {
                StopReel();
                CheckEndSlowMo();

                string soundClipName = null;
                // Picks one of three localized variants at random, because Range with two ints
                // excludes the upper bound; for example Medium with a roll of 2 gives the key
                // CatchFight_ReelHitResult_MEDIUM_2.
                string feedbackText = L10N.GetTextId("CatchFight_ReelHitResult_" + reelHitResult.ToString().ToUpper() + "_" + UnityEngine.Random.Range(0, 3));
                var feedbackTextColor = colorRedLight;
                switch (reelHitResult)
                {
                    case ReelHitResult.Miss:
                        feedbackTextColor = colorRedDark;
                        soundClipName = SoundId.GP_DialClick_Miss;
                        FxHitMiss.Play();
                        ReelView.ReelContainer.DOShakeAnchorPos(0.4f, new Vector3(35, 35, 0), 10, 90, false, true);
                        catchModeView.CatchModeCamera.transform.DOShakeRotation(0.5f, new Vector3(0.7f, 0.7f, 0.7f), 10, 90, true);
                        break;
                    case ReelHitResult.Medium:
                        feedbackTextColor = colorGreenLight;
                        soundClipName = SoundId.GP_DialClick_Good;
                        catchModeView.Fish.HitMedium();
                        FxHitMedium.Play();
                        ReelView.ReelContainer.DOShakeAnchorPos(0.2f, new Vector3(15, 15, 0), 10, 90, false, true);
                        catchModeView.CatchModeCamera.transform.DOShakePosition(0.1f, new Vector3(0.2f, 0.2f, 0.2f), 10, 90);
                        break;
                    case ReelHitResult.Full:
                        feedbackTextColor = colorGreenLight;
                        soundClipName = SoundId.GP_DialClick_Critical;
                        catchModeView.Fish.HitFull();
                        FxHitGood.Play();
                        ReelView.ReelContainer.DOShakeAnchorPos(0.2f, new Vector3(15, 15, 0), 10, 90, false, true);
                        catchModeView.CatchModeCamera.transform.DOShakePosition(0.2f, new Vector3(0.3f, 0.3f, 0.3f), 10, 90);
                        break;
                }
                // The pull is applied after the effects, and the critical check below reads the
                // values this pull sets.
                catchFight.Pull(reelHitResult);
                // A negative critical power means this pull scored a critical bonus, which
                // replaces the text, the color and the sound.
                if (catchFight.LastCriticalHitPower < 0f)
                {
                    feedbackText = L10N.GetTextId("CatchFight_ReelHitResult_CRITICAL");
                    feedbackTextColor = Color.magenta;
                    soundClipName = SoundId.GP_DialClick_Critical;
                }
                // Hit feedback is shown only if the fight is still running after the pull.
                if (catchFight.IsRunning)
                {
                    ShowHitFeedbackText(feedbackText, feedbackTextColor);
                }
                soundService.PlaySfx(soundClipName);

                ShowLastHit(catchFight.LastHitPower, catchFight.LastCriticalHitPower);

                // The hit-now icon is cleared straight away, because the reel has just stopped.
                ReelView.ReelTopHitNow.SetActive(false);
            }
        }

        /// <summary>
        /// The text starts at y 330 in a container turned to the marker's rotation, so it appears
        /// at the marker's angle. It bounces to y 400 and from 0.9 to full size over 0.6 seconds,
        /// then hides after another 0.5 real seconds.
        /// </summary>
        private void ShowHitFeedbackText(string text, Color color)
        {
            FeedbackText.text = text;
            FeedbackText.color = color;
            feedbackTextRectTransform.anchoredPosition = new Vector2(0, 330);
            FeedbackTextContainer.SetActive(true);
            FeedbackTextContainer.transform.localRotation = ReelView.Marker.transform.rotation;
            feedbackTextRectTransform.DOLocalMove(new Vector3(0, 400), 0.6f).SetEase(Ease.OutBounce).OnComplete(() =>
            {
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    FeedbackTextContainer.SetActive(false);
                }, true);
            });
            feedbackTextRectTransform.localScale = (Vector3.one * 0.9f);
            feedbackTextRectTransform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBounce);
        }
        #endregion ReelHit

        /// <summary>
        /// The booster pull goes straight to CatchFight without a reel tap, and its damage is shown
        /// the same way as a normal hit.
        /// </summary>
        private void SuperPull()
        {
            catchFight.SuperPull();
            ShowLastHit(catchFight.LastHitPower, catchFight.LastCriticalHitPower);
        }

        /// <summary>
        /// Shows only negative values, as floating numbers scaled by 10 and rounded; for example
        /// -2.34 is shown as -23. The normal hit appears 110 units left of the stamina bar and the
        /// critical one 110 units right, both 50 units up. Each rises 100 units and drifts 20 to 69
        /// units right over one second; the critical number starts 0.1 seconds later.
        /// </summary>
        private void ShowLastHit(float hitPower, float bonusHitPower)
        {
            if (hitPower < 0)
            {
                hpTextTransform.anchoredPosition = staminaBarContainerTransform.anchoredPosition + new Vector2(-110, 50);
                HpText.gameObject.SetActive(true);
                HpText.text = L10N.FormatNumber(Mathf.RoundToInt(hitPower * 10));
                hpTextTransform.DOLocalMove(new Vector3(hpTextTransform.anchoredPosition.x + UnityEngine.Random.Range(20, 70), hpTextTransform.anchoredPosition.y + 100), 1).SetEase(Ease.OutBounce).OnComplete(() =>
                {
                    HpText.gameObject.SetActive(false);
                });
            }
            if (bonusHitPower < 0)
            {
                critHpTextTransform.anchoredPosition = staminaBarContainerTransform.anchoredPosition + new Vector2(110, 50);
                CritHpText.gameObject.SetActive(true);
                CritHpText.text = L10N.FormatNumber(Mathf.RoundToInt(bonusHitPower * 10));
                critHpTextTransform.DOLocalMove(new Vector3(critHpTextTransform.anchoredPosition.x + UnityEngine.Random.Range(20, 70), critHpTextTransform.anchoredPosition.y + 100), 1).SetEase(Ease.OutBounce).SetDelay(0.1f).OnComplete(() =>
                {
                    CritHpText.gameObject.SetActive(false);
                });
            }
        }

        private void OnUseBooster(UseBoosterSignal.Parameter parameter)
        {
            // The localization key uses the enum name, such as ActivateBooster_SLOWMO. Booster
            // types other than these two do nothing here.
            switch (parameter.BoosterType)
            {
                case BoosterType.SUPERPULL:
                    soundService.PlaySfx(SoundId.GP_BoosterSuperPull);
                    showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("ActivateBooster_" + parameter.BoosterType), Color.magenta));
                    SuperPull();
                    break;
                case BoosterType.SLOWMO:
                    soundService.PlaySfx(SoundId.GP_BoosterSlowMo);
                    showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("ActivateBooster_" + parameter.BoosterType), Color.magenta));
                    StartSlowMo();
                    break;
            }
        }

        private void OnProductGranted(ProductGrantedSignal.Parameter parameter)
        {
            // Only a successful grant whose payout item is a booster continues the fight; it
            // resumes the fight, then fires the use signal so OnUseBooster applies the booster.
            if (parameter.Success)
            {
                var item = parameter.ProductDefinition.Payout.Item;
                if (item != null && item.ItemType == ItemTypeEnum.BOOSTER)
                {
                    ResumeFight();
                    // ItemId is cast straight to BoosterType, so booster item ids have to match
                    // the enum values.
                    useBoosterSignal.Fire(new UseBoosterSignal.Parameter((BoosterType)item.ItemId));
                }
            }
        }

        void Update()
        {
            if (catchFight != null)
            {
                // Tick advances the fight once per frame; CheckReelRunning then keeps the reel in
                // step with the state the tick left.
                catchFight.Tick();

                CheckReelRunning();

                //show line and fish
                //1 = far away 0 = close
                catchModeView.FishingLine.SetLineLength(catchFight.LineLengthFactor);
            }
        }

        /// <summary>
        /// The reel should spin only while the fight runs and a pull is possible; in every other
        /// state a spinning reel is stopped.
        /// </summary>
        private void CheckReelRunning()
        {
            if (catchFight.IsRunning)
            {
                if (catchFight.IsPullPossible)
                {
                    if (!ReelView.IsRunning)
                    {
                        StartReel();
                    }
                }
                else if (ReelView.IsRunning)
                {
                    StopReel();
                }
            }
            else if (ReelView.IsRunning)
            {
                StopReel();
            }
        }

        private void StartReel()
        {
            // Fixed marker settings are turned off first, so they only apply for the tutorial
            // steps below.
            catchFight.UseFixedMarkerSettings = false;
            if (lessonService.IsLessonActive())
            {
                switch (lessonService.ActiveLesson.CurrentLessonStep)
                {
                    case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_WAIT:
                        catchFight.FixedMarkerCenter = 45;
                        catchFight.FixedRotationDirection = 1;
                        // In the first-hit wait step the area start is given directly, rather than
                        // worked out from the center as in the steps below.
                        catchFight.FixedAreaStartPosition = 280;
                        catchFight.UseFixedMarkerSettings = true;
                        break;
                    case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_CONTINUE:
                    case LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_CONTINUE:
                    case LessonStep.SECOND_SPOT_FISH_1_CATCH:
                    case LessonStep.SECOND_SPOT_BOSSFISH_CATCH:
                    case LessonStep.FIRST_SPOT_FISH_2_CATCH:
                    case LessonStep.THIRD_SPOT_BOSSFISH_CATCH:
                        catchFight.FixedMarkerCenter = 45;
                        catchFight.FixedRotationDirection = 1;
                        // With center 45 and direction 1 this gives 45 + 120 * 1 = 165.
                        catchFight.FixedAreaStartPosition = catchFight.FixedMarkerCenter + (120 * catchFight.FixedRotationDirection);
                        catchFight.UseFixedMarkerSettings = true;
                        break;
                }
            }
            // Rotation and marker are read from CatchFight after the fixed settings above are
            // written.
            ReelView.SetRotation(catchFight.AreaStartPosition);
            ReelView.SetMarker(catchFight.MarkerCenter);
            ReelView.StartReel();
            ReelView.ReelTopGo.SetActive(false);

            // The returned AudioSource is kept so OnValuesUpdated can change its pitch and volume.
            reelSound = soundService.PlaySfx(SoundId.GP_DialSpin, true);
        }

        /// <summary>
        /// StopReel and PauseReel differ only in which ReelView call they make; both silence the
        /// spin sound and drop reelSound.
        /// </summary>
        private void StopReel()
        {
            ReelView.StopReel();
            soundService.StopSfx(SoundId.GP_DialSpin);
            reelSound = null;
        }

        private void PauseReel()
        {
            ReelView.Pause();
            soundService.StopSfx(SoundId.GP_DialSpin);
            reelSound = null;
        }

        /// <summary>
        /// Handles CatchFight's value event. The spin pitch follows the rotation ratio (for
        /// example, 0.5 gives a pitch of 1.5), and the spin sound is muted whenever the time scale
        /// is below 1.
        /// </summary>
        private void OnValuesUpdated(bool animateValues)
        {
            if (reelSound != null)
            {
                reelSound.pitch = Mathf.Lerp(1f, 2f, catchFight.CurrentRotationRatio);
                reelSound.volume = Time.timeScale < 1 ? 0 : 1;
            }
            ReelView.DegreeBigArea = catchFight.OuterArea;
            ReelView.DegreeSmallArea = catchFight.InnerArea;
            ReelView.RoateSpeed = catchFight.CurrentRotationSpeed;

            // The deadly check runs only while a pull is possible; otherwise the last ring colors
            // and vignette stay.
            if (catchFight.IsPullPossible)
            {
                CheckDeadlyHitIndicators();
            }

            // The snap warning shows once the line length goes above 80.
            SnapDanger.SetActive(catchFight.CurrentLineLength > 80);

            ReelView.ReelTopHitNow.SetActive(false);
            ReelView.ReelTopAttention.SetActive(false);
            // Only one reel-top icon shows at a time: the attention icon for a deadly next hit,
            // otherwise the hit-now icon when a pull is possible and the marker is outside the
            // miss zone.
            if (isNextHitDeadly)
            {
                ReelView.ReelTopAttention.SetActive(true);
            }
            else
            {
                ReelView.ReelTopHitNow.SetActive(catchFight.IsPullPossible && ReelView.GetCurrentHitResult() != ReelHitResult.Miss);
            }

            if (animateValues == true)
            {
                // Animated updates set the time scale back to 1 so these scaled tweens run at full
                // speed; AnimateValuesComplete sets slow motion again if pulls are left.
                Time.timeScale = 1;
                DOTween.To(() => TensionBar.value, (x) => TensionBar.value = x, catchFight.CurrentLineTension, PullCooldown);
                DOTween.To(() => StaminaBar.value, (x) => StaminaBar.value = x, catchFight.CurrentFishStamina, PullCooldown);
                DOTween.To(() => catchModeView.Fish.FishPosition, (x) => catchModeView.Fish.FishPosition = x, catchFight.LineLengthFactor, PullCooldown).OnComplete(AnimateValuesComplete);

                if (catchFight.RotationChanged == true)
                {
                    // A changed rotation moves the marker after 0.4 real seconds; otherwise the
                    // rotation is reset after a scaled 1 second delay.
                    DOVirtual.DelayedCall(0.4f, AnimateReelViewStartPosition, true);
                }
                else
                {
                    DOVirtual.DelayedCall(1.0f, () => ReelView.SetRotation(catchFight.AreaStartPosition));
                }
            }
            else
            {
                // Updates without animation are applied at once and shake the needle by the angle
                // and time CatchFight gives.
                TensionBar.value = catchFight.CurrentLineTension;
                StaminaBar.value = catchFight.CurrentFishStamina;
                catchModeView.Fish.FishPosition = catchFight.LineLengthFactor;
                ReelView.ShakeMarker(catchFight.CurrentNeedleShakeAngle, catchFight.CurrentNeedleShakeTime);
            }
        }

        private void AnimateReelViewStartPosition()
        {
            ReelView.MoveMarker(catchFight.MarkerCenter, 0.5f);
            ReelView.SetRotation(catchFight.AreaStartPosition);
        }

        /// <summary>
        /// The inner-hit check comes first: inner deadly gives a 0.9 vignette and both rings red,
        /// outer deadly only gives 0.75 with just the big ring red, and neither turns the rings
        /// green and switches the vignette off.
        /// </summary>
        private void CheckDeadlyHitIndicators()
        {
            isNextHitDeadly = true;

            if (catchFight.IsInnerHitDeadly())
            {
                vignetteProperties.Alpha = 0.9f;
                ReelView.RingBig.color = colorRedLight;
                ReelView.RingSmall.color = colorRedDark;
            }
            else if (catchFight.IsOuterHitDeadly())
            {
                vignetteProperties.Alpha = 0.75f;
                ReelView.RingBig.color = colorRedLight;
                ReelView.RingSmall.color = colorGreenDark;
            }
            else
            {
                isNextHitDeadly = false;
                ReelView.RingBig.color = colorGreenLight;
                ReelView.RingSmall.color = colorGreenDark;
            }
            //show vignette
            vignetteProperties.Enabled = isNextHitDeadly;
            vignetteProperties.TweenTime = 0.5f;
            // The vignette color is set again on every call, and TweenTime is 0.5 every time.
            vignetteProperties.Color = new Color(242f / 255f, 101f / 255f, 34f / 255f);
            VignetteView.ShowVignette(vignetteProperties);
        }

        private void DisableVignette()
        {
            // Only Enabled changes, so the last alpha and color stay in the shared properties
            // object.
            vignetteProperties.Enabled = false;
            VignetteView.ShowVignette(vignetteProperties);
        }

        private void AnimateValuesComplete()
        {
            // Called when the fish position tween ends; slow motion comes back only while
            // slowMoCounter is above 0.
            if (slowMoCounter > 0)
            {
                Time.timeScale = SlowmoTimescale;
            }
        }

        /// <summary>
        /// Stops all sounds, slow motion and the vignette, then shows the result. Failures use a
        /// red overlay text; success uses the floating feedback text and a sound for the fish's
        /// rarity. The key comes from the enum name, such as CatchFightResult_Success.
        /// </summary>
        private void OnFightOver(CatchFightResult catchFightResult)
        {
            Fishinfo.SetActive(false);

            soundService.StopAllSfx();
            EndSlowMo();
            DisableVignette();

            catchModeView.Fish.Move = false;

            string fightOverMessage = L10N.GetTextId("CatchFightResult_" + catchFightResult);
            switch (catchFightResult)
            {
                case CatchFightResult.LineTensionToHigh:
                    {
                        soundService.PlaySfx(SoundId.GP_CatchFail);
                        catchModeView.Fish.ResultLineTensionToHigh();
                        catchModeView.FishingLine.ResultLineTensionToHigh();
                        showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(fightOverMessage, Color.red));
                    }
                    break;
                case CatchFightResult.ToFarAway:
                    {
                        soundService.PlaySfx(SoundId.GP_CatchFail);
                        catchModeView.Fish.ResultFishGotAway();
                        catchModeView.FishingLine.ResultFishGotAway();
                        showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(fightOverMessage, Color.red));
                    }
                    break;
                case CatchFightResult.Success:
                    {
                        soundService.PlaySfx(SoundId.GP_CatchSuccess);
                        soundService.PlaySfx(SoundId.GetRarityLongSfx(popupProperties.FishLevelItem.Rarity));
                        catchModeView.Fish.ResultSuccess();
                        catchModeView.FishingLine.ResultSuccess();
                        ShowHitFeedbackText(fightOverMessage, colorGreenLight);
                    }
                    break;
            }
            // Input is switched off after the catch UI is hidden, so no new fight can start while
            // the result is pending.
            HideCatchUI();
            InputLayer.SetActive(false);
            // Waits one second before firing the result together with the fish item; the time
            // scale is 1 here because EndSlowMo ran above.
            DOTween.Sequence().AppendInterval(1).OnComplete(() =>
            {
                catchModeResultSignal.Fire(new CatchModeResultSignal.Parameter(catchFightResult, popupProperties.FishLevelItem));
            });
        }

        private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
        {
            // A retry calls InitFight again with the same popup properties and listeners; any
            // other answer closes the popup.
            if (catchFishResultVO.RetryCatch == true)
            {
                InitFight();
            }
            else
            {
                Close();
            }
        }
    }
}
