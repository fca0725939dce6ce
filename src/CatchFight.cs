/*
 * Simulates a timed fishing fight between equipment stats and a fish, driven by external calls.
 * SetProperties reads equipment stats and hands them to SetDifficultySettings, which maps each
 * stat to a 0..1 ratio and blends hard and easy tuning values into per-fight rates, hit amounts
 * and marker areas. InitFight resets the stamina, tension and length pools and picks a marker
 * preset; StartFight enables Tick, which drifts the pools every frame while no pull cooldown is
 * active. Pull and SuperPull apply hit amounts, move the marker and call CheckEnd, which raises
 * OnFightOver on too much tension, too much line, or line reeled in to zero. A small holder class
 * also bundles references passed to a popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Briletec
{
    public class CatchFight : MonoBehaviour
    {
        /// <summary>
        /// Initialised with an empty lambda so it can be invoked with no subscribers; the flag is
        /// true after Pull or SuperPull and false from InitFight and Tick.
        /// </summary>
        public event Action<bool> OnValuesUpdated = (a) => { };
        public event Action<CatchFightResult> OnFightOver = (a) => { };

        // Edit-Time fields
        [Header("Fight settings")] [SerializeField] private float statToFFFExtremeRatio = 1.5f;
        /// <summary>
        /// Each Hard value is chosen at ratio 0 and each Easy value at ratio 1 through
        /// CustomInterpolation.
        /// </summary>
        [SerializeField] private float fishStaminaPerSecondHard = 5;
        [SerializeField] private float fishStaminaMediumEasy = -20;
        [SerializeField] private float fishStaminaPerfectEasy = -45;
        [SerializeField] private float fishStaminaMediumHard = -20;
        [SerializeField] private float fishStaminaPerfectHard = -45;
        [SerializeField] private float innerAreaEasy = 45;
        [SerializeField] private float innerAreaHard = 15;
        [SerializeField] private float needleAngleTensionEasy = 1.1f;
        [SerializeField] private float needleAngleTensionHard = 1.5f;
        [SerializeField] private float needleTimeTensionIncreaseIntensityEasy = 0.0005f;
        [SerializeField] private float needleTimeTensionIncreaseIntensityHard = 0.0001f;
        [SerializeField] private float rotationChangeChanceEasy = 0.2f;
        [SerializeField] private float rotationChangeChanceHard = 1;
        [SerializeField] private float areaStartPositionOffsetHard = 70;

        [Header("Strength parameters")] [SerializeField]
        private float lineTensionPerSecondEasy = -10;

        [SerializeField] private float lineTensionPerSecondHard = -5;
        [SerializeField] private float lineTensionMissEasy = 35;
        [SerializeField] private float lineTensionMediumEasy = 25;
        [SerializeField] private float lineTensionPerfectEasy = 10;
        [SerializeField] private float lineTensionMissHard = 45;
        [SerializeField] private float lineTensionMediumHard = 35;
        [SerializeField] private float lineTensionPerfectHard = 25;
        [SerializeField] private float outerAreaEasy = 120;
        [SerializeField] private float outerAreaHard = 90;
        [SerializeField] private float needleAngleEasy = 15;
        [SerializeField] private float needleAngleHard = 45;

        [Header("Speed parameters")]
        [SerializeField] private float lineLengthPerSecondEasy = 5;
        [SerializeField] private float lineLengthPerSecondHard = 10;
        [SerializeField] private float lineLengthMissEasy = 15;
        [SerializeField] private float lineLengthMediumEasy = -20;
        [SerializeField] private float lineLengthPerfectEasy = -35;
        [SerializeField] private float lineLengthMissHard = 25;
        [SerializeField] private float lineLengthMediumHard = -15;
        [SerializeField] private float lineLengthPerfectHard = -25;
        [SerializeField] private float rotationSpeedEasy = 180;
        [SerializeField] private float rotationSpeedHard = 270;
        [SerializeField] private float needleTimeEasy = 1;
        [SerializeField] private float needleTimeHard = 0.25f;

        /// <summary>
        /// Seconds between pulls; overwritten by SetProperties.
        /// </summary>
        private float pullCooldown = 1;

        // Calc-Time fields
        [Header("Times and durations")]
        [SerializeField] private float fightDuration;

        [Header("Start Values")]
        [SerializeField] private float attack;

        [SerializeField] private float speed;
        [SerializeField] private float strength;
        [SerializeField] private float FFF;
        [SerializeField] private float critChance;
        /// <summary>
        /// Stored as a multiplier: a stat of 150 becomes 1.5.
        /// </summary>
        [SerializeField] private float critPower;
        [SerializeField] private float powerLevel;

        [Header("FightDifficulty")] [SerializeField]
        private float fightDifficulty;

        [SerializeField] private float fightDifficultyAttack;
        [SerializeField] private float fightDifficultyStrength;
        [SerializeField] private float fightDifficultySpeed;

        /// <summary>
        /// Filled by SetDifficultySettings; nothing here has a value until it runs.
        /// </summary>
        private float staminaPerSecond;
        private float lineTensionPerSecond;
        private float lineLengthPerSecond;
        private float fishStaminaMiss;
        private float fishStaminaMedium;
        private float fishStaminaPerfect;
        private float lineTensionMiss;
        private float lineTensionMedium;
        private float lineTensionPerfect;
        private float lineLengthMiss;
        private float lineLengthMedium;
        private float lineLengthPerfect;
        private float outerArea;
        private float innerArea;
        /// <summary>
        /// Probability compared against a uniform roll in CheckRotationChange after every pull.
        /// </summary>
        private float roationChangeChance;
        /// <summary>
        /// Truncated to int and used as the exclusive upper bound of a random extra added to the
        /// area start offset.
        /// </summary>
        private float areaStartPositionOffset;

        private float rotationSpeed;
        [SerializeField] private float needleShakeAngle;
        [SerializeField] private float needleShakeAngleMaxTensionFactor;
        [SerializeField] private float needleShakeTime;
        [SerializeField] private float needleTimeTensionIncreaseIntensity;
        [Header("Current values")]
        [SerializeField] private float currentLineTension;
        [SerializeField] private float currentLineLength;
        [SerializeField] private float currentFishStamina;
        [SerializeField] private float currentNeedleShakeAngle;
        [SerializeField] private float currentNeedleShakeTime;
        [SerializeField] private float currentRotationSpeed;
        
        // Attack parameters
        [Header("Attack parameters")]
        [SerializeField] private float fishStaminaPerSecondEasy;
        [SerializeField] private float fishStaminaMissEasy;
        [SerializeField] private float fishStaminaMissHard;
        [SerializeField] private float areaStartPositionOffsetEasy;

        /// <summary>
        /// Counts down in Tick; pulls and the per-frame drift are both blocked while it is above
        /// zero.
        /// </summary>
        private float pullCooldownCounter;

        /// <summary>
        /// Set when the impossible-when-hard case applies; SuperPull scales its effect down when
        /// this is true.
        /// </summary>
        private bool isImpossible;

        public float FightDifficulty => fightDifficulty;
        public int RotationDirection { get; private set; }
        public float MaxLineTension { get; private set; }
        public float MaxLineLength { get; private set; }
        public float MaxFishStamina { get; private set; }
        public bool IsRunning { get; private set; }
        public bool RotationChanged { get; private set; }
        public CatchFightResult LastFightResult { get; private set; }
        public bool IsImpossibleWhenHard { get; private set; }

        public float LastHitPower { get; private set; }
        public float LastCriticalHitPower { get; private set; }
        public float LastTotalHitPower { get; private set; }
        public int HitCountMiss { get; private set; }
        public int HitCountMedium { get; private set; }
        public int HitCountPerfect { get; private set; }
        public bool IsAlwaysWin { get; private set; }

        public bool IsSlowMo;
        public float MarkerCenter { get; private set; }
        public float AreaStartPosition { get; private set; }
        
        /// <summary>
        /// Random selection only ever yields preset 0 or 2; preset 1 is reached only when InitFight
        /// is given it explicitly.
        /// </summary>
        private int currentMarkerPreset;

        /// <summary>
        /// The setter rebuilds marker settings only on an actual change, so switching modes takes
        /// effect at once.
        /// </summary>
        public bool UseFixedMarkerSettings
        {
            get { return useFixedMarkerSettings; }

            set
            {
                if (useFixedMarkerSettings != value)
                {
                    useFixedMarkerSettings = value;
                    UpdateMarkerSettings();
                }
            }
        }

        private bool useFixedMarkerSettings;
        public float FixedMarkerCenter;
        public float FixedAreaStartPosition;
        public int FixedRotationDirection;

        /// <summary>
        /// Must run before the fight is ticked or pulled, because every rate, hit amount and area
        /// is derived in SetDifficultySettings from the values stored here.
        /// </summary>
        public void SetProperties(EquipmentSetStatsVO equipmentSetStats, float fff, float pullCooldown, bool isImpossibleWhenHard, bool isAlwaysWin)
        {
            attack = equipmentSetStats.GetEquipmentStatValue(EquipmentStatEnum.Attack);
            speed = equipmentSetStats.GetEquipmentStatValue(EquipmentStatEnum.Speed);
            strength = equipmentSetStats.GetEquipmentStatValue(EquipmentStatEnum.Strength);
            critChance = equipmentSetStats.GetEquipmentStatValue(EquipmentStatEnum.CritChance);
            critPower = equipmentSetStats.GetEquipmentStatValue(EquipmentStatEnum.CritPower) / 100;

            powerLevel = equipmentSetStats.GetEquipmentPowerLevel();
            FFF = fff;
            this.pullCooldown = pullCooldown;

            IsImpossibleWhenHard = isImpossibleWhenHard;
            IsAlwaysWin = isAlwaysWin;

            SetDifficultySettings();
        }

        /// <summary>
        /// Resets all pools to a maximum of 100 and starts the line at 66; stamina starts at 100
        /// times the factor, e.g. 0.8 gives 80. It does not set IsRunning, so StartFight is still
        /// needed.
        /// </summary>
        public void InitFight(float startStaminaFactor, int startMarkerPreset = -1)
        {
            IsSlowMo = false;
            
            HitCountMiss = 0;
            HitCountMedium = 0;
            HitCountPerfect = 0;

            MaxLineTension = 100;
            currentLineTension = 0;

            MaxLineLength = 100;
            currentLineLength = MaxLineLength*0.66f;

            MaxFishStamina = 100;
            // Assigned to the field directly, so a factor above 1 leaves stamina above the maximum
            // until the next setter call clamps it.
            currentFishStamina = MaxFishStamina*startStaminaFactor;

            fightDuration = 0;
            pullCooldownCounter = 0;

            LastHitPower = 0;
            LastCriticalHitPower = 0;
            LastTotalHitPower = 0;

            // A preset of -1 means choose preset 0 or 2 at random.
            if (startMarkerPreset == -1)
            {
                var allMarkerPresets = new List<int> {0, 2};
                currentMarkerPreset = allMarkerPresets.GetRandomElement(new System.Random());    
            }
            else
            {
                currentMarkerPreset = startMarkerPreset;
            }
            
            // RotationChanged still holds its previous value here, which matters only for preset
            // 1.
            UpdateMarkerSettings();
            
            RotationChanged = false;

            OnValuesUpdated(false);
        }

        public void StartFight()
        {
            IsRunning = true;
        }

        /// <summary>
        /// Rolls against the change chance; on success it switches to the other of presets 0 and 2.
        /// From preset 1, Remove finds nothing and either of the two may be picked.
        /// </summary>
        private void CheckRotationChange()
        {
            RotationChanged = UnityEngine.Random.Range(0f, 1f) < roationChangeChance;
            if (RotationChanged)
            {
                var allMarkerPresets = new List<int> {0, 2};
                allMarkerPresets.Remove(currentMarkerPreset);
                currentMarkerPreset = allMarkerPresets.GetRandomElement(new System.Random());
            }
        }

        /// <summary>
        /// Builds AreaStartPosition as the marker centre plus a random offset in the rotation
        /// direction. For preset 0 with an offset bound of 70, the offset is 120 + 0..19 + 0..69,
        /// so the start lies between 165 and 253; preset 2 mirrors this below -45.
        /// </summary>
        private void UpdateMarkerSettings()
        {
            
            if(UseFixedMarkerSettings)
            {
                MarkerCenter = FixedMarkerCenter;
                AreaStartPosition = FixedAreaStartPosition;
                RotationDirection = FixedRotationDirection;
                RotationChanged = false;
            }
            else
            {
                switch (currentMarkerPreset)
                {
                    case 0:
                        MarkerCenter = 45;
                        RotationDirection = 1;
                        break;
                    // Preset 1 keeps the previous direction unless a rotation change was just
                    // rolled, in which case it flips a coin.
                    case 1:
                        MarkerCenter = 0;
                        if (RotationChanged)
                        {
                            RotationDirection = UnityEngine.Random.Range(0f, 1f) < 0.5f ? 1 : -1;
                        }
                        break;
                    case 2:
                        MarkerCenter = -45;
                        RotationDirection = -1;
                        break;
                }
                
                // The integer overloads of Random.Range exclude their maximum, and a bound of 0
                // adds nothing.
                float moveOffset = 120 + UnityEngine.Random.Range(0, 20) + UnityEngine.Random.Range(0, (int)areaStartPositionOffset);

                AreaStartPosition = MarkerCenter + (moveOffset * RotationDirection);
            }
        }

        /// <summary>
        /// Each stat becomes a ratio via (stat - min) / (max - min), clamped to 0..1. With FFF 100
        /// and ratio 1.5, an attack of 100 gives 33.3 / 83.3 = 0.4, and staminaPerSecond becomes
        /// Lerp(5, easy, 0.4).
        /// </summary>
        public void SetDifficultySettings()
        {
            var minStat = FFF / statToFFFExtremeRatio;
            var maxStat = FFF * statToFFFExtremeRatio;
            fightDifficulty = Mathf.Clamp01((powerLevel - minStat) / (maxStat - minStat));

            fightDifficultyAttack = Mathf.Clamp01((attack - minStat) / (maxStat - minStat));
            // Attack controls stamina effects, the inner area, how the needle reacts to tension,
            // the rotation change chance and the area offset.
            staminaPerSecond = CustomInterpolation(fishStaminaPerSecondHard, fishStaminaPerSecondEasy, fightDifficultyAttack);
            fishStaminaMiss = CustomInterpolation(fishStaminaMissHard, fishStaminaMissEasy, fightDifficultyAttack);
            fishStaminaMedium = CustomInterpolation(fishStaminaMediumHard, fishStaminaMediumEasy, fightDifficultyAttack);
            fishStaminaPerfect = CustomInterpolation(fishStaminaPerfectHard, fishStaminaPerfectEasy, fightDifficultyAttack);
            innerArea = CustomInterpolation(innerAreaHard, innerAreaEasy, fightDifficultyAttack);
            needleShakeAngleMaxTensionFactor =
                CustomInterpolation(needleAngleTensionHard, needleAngleTensionEasy, fightDifficultyAttack);
            needleTimeTensionIncreaseIntensity =
                CustomInterpolation(needleTimeTensionIncreaseIntensityHard, needleTimeTensionIncreaseIntensityEasy, fightDifficultyAttack);
            roationChangeChance = CustomInterpolation(rotationChangeChanceHard, rotationChangeChanceEasy, fightDifficultyAttack);
            areaStartPositionOffset = CustomInterpolation(areaStartPositionOffsetHard, areaStartPositionOffsetEasy, fightDifficultyAttack);

            // Strength controls line tension rates and hit amounts, the outer area and the base
            // needle shake angle.
            fightDifficultyStrength = Mathf.Clamp01((strength - minStat) / (maxStat - minStat));
            lineTensionPerSecond = CustomInterpolation(lineTensionPerSecondHard, lineTensionPerSecondEasy, fightDifficultyStrength);
            lineTensionMiss = CustomInterpolation(lineTensionMissHard, lineTensionMissEasy, fightDifficultyStrength);
            lineTensionMedium = CustomInterpolation(lineTensionMediumHard, lineTensionMediumEasy, fightDifficultyStrength);
            lineTensionPerfect = CustomInterpolation(lineTensionPerfectHard, lineTensionPerfectEasy, fightDifficultyStrength);
            outerArea = CustomInterpolation(outerAreaHard, outerAreaEasy, fightDifficultyStrength);
            needleShakeAngle = CustomInterpolation(needleAngleHard, needleAngleEasy, fightDifficultyStrength);

            // Speed controls line length rates and hit amounts, rotation speed and needle shake
            // time.
            fightDifficultySpeed = Mathf.Clamp01((speed - minStat) / (maxStat - minStat));
            lineLengthPerSecond = CustomInterpolation(lineLengthPerSecondHard, lineLengthPerSecondEasy, fightDifficultySpeed);
            lineLengthMiss = CustomInterpolation(lineLengthMissHard, lineLengthMissEasy, fightDifficultySpeed);
            lineLengthMedium = CustomInterpolation(lineLengthMediumHard, lineLengthMediumEasy, fightDifficultySpeed);
            lineLengthPerfect = CustomInterpolation(lineLengthPerfectHard, lineLengthPerfectEasy, fightDifficultySpeed);
            rotationSpeed = CustomInterpolation(rotationSpeedHard, rotationSpeedEasy, fightDifficultySpeed);
            
            // Stored without direction here; Tick multiplies it by RotationDirection.
            currentRotationSpeed = rotationSpeed;
            needleShakeTime = CustomInterpolation(needleTimeHard, needleTimeEasy, fightDifficultySpeed);

            // In this case the speed is drawn from 300..359, the inner area from 7..10 and the
            // outer area from 75..89, and a perfect hit is given only medium stamina and length
            // values.
            isImpossible = FightDifficulty <= BalancingValues.IMPOSSIBLE_WHEN_HARD_DIFFICULTY && IsImpossibleWhenHard;
            if (isImpossible)
            {
                rotationSpeed = UnityEngine.Random.Range(300, 360);
                innerArea = UnityEngine.Random.Range(7, 11);
                outerArea = UnityEngine.Random.Range(75, 90);

                fishStaminaPerfect = fishStaminaMedium;
                lineLengthPerfect = lineLengthMedium;
            }
        }


        /// <summary>
        /// At ratios of 0.2 or below, the hard value is multiplied by 1.25 when it exceeds the easy
        /// value and divided by 1.25 otherwise, then blended. For needle angle (hard 45, easy 15)
        /// at 0.1: hard becomes 56.25, and Lerp gives 56.25 - 41.25 × 0.1 = 52.125.
        /// </summary>
        public float CustomInterpolation(float hardValue, float easyValue, float difficultyBaseStat)
        {
            if (difficultyBaseStat <= 0.2f)
            {
                if (hardValue > easyValue)
                {
                    hardValue *= 1.25f;
                }
                else
                {
                    hardValue /= 1.25f;
                }

                return Mathf.Lerp(hardValue, easyValue, difficultyBaseStat);
            }

            return Mathf.Lerp(hardValue, easyValue, difficultyBaseStat);
        }


        public void Pause()
        {
            IsRunning = false;
        }

        public void Resume()
        {
            IsRunning = true;
        }

        /// <summary>
        /// Tick is meant to run once per frame, since every change uses Time.deltaTime. It does
        /// nothing until StartFight or Resume sets IsRunning.
        /// </summary>
        public void Tick()
        {
            if (IsRunning == false) return;

            fightDuration += Time.deltaTime;

            pullCooldownCounter = Mathf.Max(0, pullCooldownCounter - Time.deltaTime);
            
            // While the cooldown runs, the pools stop drifting and the needle and rotation values
            // are not refreshed.
            if(IsPullPossible == false) return;
            
            // The needle angle grows linearly from its base value at zero tension to base times
            // the tension factor at full tension.
            currentNeedleShakeAngle = needleShakeAngle * Mathf.Lerp(1, needleShakeAngleMaxTensionFactor, TensionFactor);
            currentNeedleShakeTime = needleShakeTime * NeedleShakeTimeFactor(TensionFactor);
            currentRotationSpeed = rotationSpeed * RotationDirection;
            
            // Stamina and line length drift scale by 0.5·e^stamina (1.36 at full, 0.5 at empty).
            // Length reads the stamina value already updated this frame.
            CurrentFishStamina += staminaPerSecond * StaminaPerSecondFactor(StaminaFactor) * Time.deltaTime;
            CurrentLineTension += lineTensionPerSecond * LineTensionPerSecondFactor(TensionFactor) * Time.deltaTime;
            CurrentLineLength += lineLengthPerSecond * LineLengthPerSecondFactor(StaminaFactor) * Time.deltaTime;
            OnValuesUpdated(false);
            CheckEnd();
        }
        

        /// <summary>
        /// Shrinks shake time as tension rises: at tension 0.5 with intensity 0.0005, 50² × 0.0005
        /// = 1.25, giving a factor of 1 / 2.25 ≈ 0.44.
        /// </summary>
        private float NeedleShakeTimeFactor(float tensionFactor)
        {
            return 1f / (1f + Mathf.Pow(tensionFactor * 100f, 2) * needleTimeTensionIncreaseIntensity);
        }

        private float StaminaPerSecondFactor(float staminaFactor)
        {
            return .5f * Mathf.Exp(staminaFactor);
        }

        /// <summary>
        /// Ranges from 0.8 at zero tension to about 4.15 at full tension.
        /// </summary>
        private float LineTensionPerSecondFactor(float tensionFactor)
        {
            return .3f * Mathf.Exp(2.5f * tensionFactor) + .5f;
        }

        private float LineLengthPerSecondFactor(float staminaFactor)
        {
            return .5f * Mathf.Exp(staminaFactor);
        }

        public bool IsPullPossible => pullCooldownCounter <= 0;
        
        /// <summary>
        /// Ignored during the cooldown; otherwise it restarts the cooldown. Each hit is weighted by
        /// a random factor from 0.9 to 1.1, and medium and perfect hits also scale by the sum of
        /// the length and stamina amount factors.
        /// </summary>
        public void Pull(ReelHitResult reelHitResult)
        {
            if (IsPullPossible == false) return;
            
            pullCooldownCounter = pullCooldown;

            float hitWeightDrawValue = UnityEngine.Random.Range(0.9f, 1.1f);

            // At the start (length 0.66, stamina 1.0) the factors are about 0.617 and -0.009.
            // Their sum of 0.608 turns a medium stamina value of -20 into about -12.2.
            float lineLengthFactor = LineLengthAmountFactor(LineLengthFactor);
            float staminaFactor = StaminaAmountFactor(StaminaFactor);

            switch (reelHitResult)
            {
                // A miss uses no factors: the tension and length miss values are added as they
                // are.
                case ReelHitResult.Miss:
                    HitCountMiss++;
                    LastHitPower = fishStaminaMiss * hitWeightDrawValue;
                    LastTotalHitPower = fishStaminaMiss * hitWeightDrawValue;
                    LastCriticalHitPower = 0;
                    CurrentFishStamina += LastTotalHitPower;
                    CurrentLineTension += lineTensionMiss;
                    CurrentLineLength += lineLengthMiss;
                    break;
                case ReelHitResult.Medium:
                    HitCountMedium++;
                    LastHitPower = fishStaminaMedium * hitWeightDrawValue * (lineLengthFactor + staminaFactor);
                    LastTotalHitPower = fishStaminaMedium * hitWeightDrawValue * (lineLengthFactor + staminaFactor);
                    LastCriticalHitPower = 0;
                    CurrentFishStamina += LastTotalHitPower;
                    CurrentLineTension += lineTensionMedium;
                    CurrentLineLength += lineLengthMedium * (lineLengthFactor + staminaFactor);
                    break;
                case ReelHitResult.Full:
                    HitCountPerfect++;
                    LastHitPower = fishStaminaPerfect * hitWeightDrawValue * (lineLengthFactor + staminaFactor);
                    // A critical hit replaces the factor sum with critPower. With perfect -45,
                    // weight 1 and critPower 1.5, the total is -67.5, and the critical part is the
                    // total minus the normal hit power.
                    if (IsCriticalHit())
                    {
                        LastTotalHitPower = fishStaminaPerfect * hitWeightDrawValue * critPower;
                        LastCriticalHitPower = LastTotalHitPower - LastHitPower;
                        CurrentFishStamina += LastTotalHitPower;
                        // Tension is divided by critPower, so 25 becomes about 16.7 at 1.5, while
                        // line length is multiplied by it.
                        CurrentLineTension += lineTensionPerfect * 1 / critPower;
                        CurrentLineLength += lineLengthPerfect * critPower;
                    }
                    else
                    {
                        LastTotalHitPower = LastHitPower;
                        LastCriticalHitPower = 0;
                        CurrentFishStamina += LastHitPower;
                        CurrentLineTension += lineTensionPerfect;
                        CurrentLineLength += lineLengthPerfect * (lineLengthFactor + staminaFactor);
                    }

                    break;
            }

            // Every hit can swap the preset and always redraws the area start, so the marker moves
            // after each pull.
            CheckRotationChange();
            UpdateMarkerSettings();
            OnValuesUpdated(true);

            CheckEnd();
        }
        
        
        /// <summary>
        /// Skips both the IsPullPossible and IsRunning checks and removes fixed shares of maximum
        /// stamina and line length. The stamina removed is stored, as a negative value, in
        /// LastCriticalHitPower.
        /// </summary>
        public void SuperPull()
        {
            pullCooldownCounter = pullCooldown;

            float staminaReductionPercentFactor = BalancingValues.BOOSTER_SUPER_PULL_STAMINA_REDUCTION;
            float lineLengthPercentFactor = BalancingValues.BOOSTER_SUPER_PULL_LINE_LENGTH;
            
            if (isImpossible)
            {
                staminaReductionPercentFactor *= BalancingValues.IMPOSSIBLE_WHEN_HARD_BOOSTER_REDUCTION;
                lineLengthPercentFactor *= BalancingValues.IMPOSSIBLE_WHEN_HARD_BOOSTER_REDUCTION;
			}

			// A reduction factor of 0.3 gives -30 stamina; the same 0.3 for length removes 30
			// line.
			float staminaReductionFinal = MaxFishStamina * -staminaReductionPercentFactor;
			
            CurrentFishStamina = currentFishStamina + staminaReductionFinal;
            CurrentLineLength = currentLineLength - MaxLineLength * lineLengthPercentFactor;

            LastHitPower = 0;
            LastCriticalHitPower = staminaReductionFinal;
            
            CheckRotationChange();
            UpdateMarkerSettings();
            OnValuesUpdated(true);

            CheckEnd();
        }

        private float LineLengthAmountFactor(float lineFactor)
        {
            // 0.5·e^x - 0.35 gives 0.15 at no line and about 1.01 at full line.
            return .5f * Mathf.Exp(lineFactor) - .35f;
        }

        private float StaminaAmountFactor(float staminaFactor)
        {
            // At or below 10% stamina a flat 2 is used. Above that the factor falls from about
            // 0.73 near 0.1 to about -0.009 at full stamina.
            if (staminaFactor <= 0.1f)
            {
                return 2;
            }

            return -(.5f * Mathf.Exp(staminaFactor) - .35f) + 1;
        }

        /// <summary>
        /// Predicts whether a medium (outer) hit would push tension to the limit; IsInnerHitDeadly
        /// does the same with the non-critical perfect amount.
        /// </summary>
        public bool IsOuterHitDeadly()
        {
            return CurrentLineTension + lineTensionMedium >= MaxLineTension;
        }

        public bool IsInnerHitDeadly()
        {
            return CurrentLineTension + lineTensionPerfect >= MaxLineTension;
        }

        private bool IsCriticalHit()
        {
            // Treats critChance as a percentage: the roll draws from 0..99, so a value of 25
            // succeeds on 25 of 100 outcomes.
            return UnityEngine.Random.Range(0, 100) < critChance;
        }

        private void CheckEnd()
        {
            // Capping at 99% keeps both values below the >= thresholds, so only Success can end an
            // always-win fight.
            if (IsAlwaysWin)
            {
                CurrentLineTension = Math.Min(CurrentLineTension, MaxLineTension*0.99f);
                CurrentLineLength = Math.Min(CurrentLineLength, MaxLineLength*0.99f);
            }
            
            // Tension is checked first and wins when both limits are reached together. Stamina
            // alone never ends the fight.
            if (currentLineTension >= MaxLineTension)
            {
                End(CatchFightResult.LineTensionToHigh);
            }
            else if (currentLineLength >= MaxLineLength)
            {
                End(CatchFightResult.ToFarAway);
            }
            else if (currentLineLength <= 0)
            {
                End(CatchFightResult.Success);
            }
        }

        /// <summary>
        /// Stops ticking and records the result before notifying subscribers.
        /// </summary>
        private void End(CatchFightResult fightResult)
        {
            IsRunning = false;
            LastFightResult = fightResult;

            OnFightOver(fightResult);
        }

        /// <summary>
        /// These stay in 0..1 because the setters clamp to the maximums, which InitFight sets to
        /// 100.
        /// </summary>
        public float TensionFactor => CurrentLineTension / MaxLineTension;
        public float LineLengthFactor => CurrentLineLength / MaxLineLength;
        public float StaminaFactor => CurrentFishStamina / MaxFishStamina;

        public float CurrentFishStamina
        {
            get => currentFishStamina;
            // Each setter clamps into [0, max], so drift and hits can overshoot without leaving
            // the range.
            private set => currentFishStamina = Mathf.Clamp(value, 0, MaxFishStamina);
        }

        public float CurrentLineTension
        {
            get => currentLineTension;
            private set => currentLineTension = Mathf.Clamp(value, 0, MaxLineTension);
        }

        public float CurrentLineLength
        {
            get => currentLineLength;
            private set => currentLineLength = Mathf.Clamp(value, 0, MaxLineLength);
        }

        public float OuterArea => outerArea;
        public float InnerArea => innerArea;
        public float CurrentRotationSpeed => currentRotationSpeed;

        /// <summary>
        /// Maps rotation speed onto the easy-to-hard span: 180 gives 0, 270 gives 1 and 225 gives
        /// 0.5. Impossible-case speeds exceed 1, e.g. 315 gives 1.5.
        /// </summary>
        public float CurrentRotationRatio
        {
            get
            {
                var cRS = rotationSpeed - rotationSpeedEasy;
                var maxRS = rotationSpeedHard - rotationSpeedEasy;
                
                return cRS / maxRS;
            }
        }

        public float CurrentNeedleShakeAngle => currentNeedleShakeAngle;
        public float CurrentNeedleShakeTime => currentNeedleShakeTime;
    }

    /// <summary>
    /// Carries the fish level item, equipment set and spot into a popup as references that cannot
    /// be reassigned after construction.
    /// </summary>
    public class CatchModePopupProperties : IPopupProperties
    {
        public readonly FishLevelItem FishLevelItem;
        public readonly EquipmentSetVO EquipmentSet;
        public readonly SpotVO SpotVO;

        public CatchModePopupProperties(FishLevelItem fishLevelItem, EquipmentSetVO equipmentSet, SpotVO spotVO)
        {
            this.FishLevelItem = fishLevelItem;
            EquipmentSet = equipmentSet;
            this.SpotVO = spotVO;
        }
    }
}
