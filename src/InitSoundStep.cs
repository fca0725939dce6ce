/*
 * Startup step that loads each sound clip named in SoundId from the "sound" asset bundle and
 * registers it with the sound service under that ID. It then loads mixer settings and reports
 * sound loading as finished to tracking. LoadAsset returns the clip directly, so all of the work
 * happens inside Execute.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class InitSoundStep : AStep
    {
        [InjectAttribute] private AssetBundleService assetBundleService;
        [InjectAttribute] private SoundService soundService;
        [InjectAttribute] private TrackingService trackingService;

        protected override void Execute()
        {
            // This list must be kept in step with SoundId, because an ID that is not listed here
            // is not registered by this step.
            LoadAudioClip(SoundId.UI_Generic);
            LoadAudioClip(SoundId.UI_Locked);
            LoadAudioClip(SoundId.UI_Purchase);
            LoadAudioClip(SoundId.GP_ItemUpgrade);
            LoadAudioClip(SoundId.GP_ItemResearch);
            LoadAudioClip(SoundId.GP_DialSpin);
            LoadAudioClip(SoundId.GP_DialClick_Miss);
            LoadAudioClip(SoundId.GP_DialClick_Mediocre);
            LoadAudioClip(SoundId.GP_DialClick_Good);
            LoadAudioClip(SoundId.GP_DialClick_Critical);
            LoadAudioClip(SoundId.GP_CatchSuccess);
            LoadAudioClip(SoundId.GP_CatchFail);
            LoadAudioClip(SoundId.GP_LineCastLoop);
            LoadAudioClip(SoundId.GP_LineCast_Poor);
            LoadAudioClip(SoundId.GP_LineCast_Mediocre);
            LoadAudioClip(SoundId.GP_LineCast_Good);
            LoadAudioClip(SoundId.GP_Move_01);
            LoadAudioClip(SoundId.GP_Move_02);
            LoadAudioClip(SoundId.GP_Move_03);
            LoadAudioClip(SoundId.GP_SoftCurrency);
            LoadAudioClip(SoundId.GP_HardCurrency);
            LoadAudioClip(SoundId.GP_FindFish_COMMON);
            LoadAudioClip(SoundId.GP_FindFish_RARE);
            LoadAudioClip(SoundId.GP_FindFish_EPIC);
            LoadAudioClip(SoundId.GP_FindFish_LEGENDARY);
            LoadAudioClip(SoundId.GP_FindFish_SUPREME);
            LoadAudioClip(SoundId.GP_RarityShort_COMMON);
            LoadAudioClip(SoundId.GP_RarityShort_RARE);
            LoadAudioClip(SoundId.GP_RarityShort_EPIC);
            LoadAudioClip(SoundId.GP_RarityShort_LEGENDARY);
            LoadAudioClip(SoundId.GP_RarityShort_SUPREME);
            LoadAudioClip(SoundId.GP_RarityLong_COMMON);
            LoadAudioClip(SoundId.GP_RarityLong_RARE);
            LoadAudioClip(SoundId.GP_RarityLong_EPIC);
            LoadAudioClip(SoundId.GP_RarityLong_LEGENDARY);
            LoadAudioClip(SoundId.GP_RarityLong_SUPREME);
            LoadAudioClip(SoundId.GP_FindBadElement);
            LoadAudioClip(SoundId.GP_BoosterDynamite);
            LoadAudioClip(SoundId.GP_BoosterSonar);
            LoadAudioClip(SoundId.GP_BoosterSlowMo);
            LoadAudioClip(SoundId.GP_BoosterSuperPull);
            LoadAudioClip(SoundId.GP_ShipSound);
            LoadAudioClip(SoundId.GP_FishgroundClick);
            LoadAudioClip(SoundId.GP_Win);
            LoadAudioClip(SoundId.GP_Lose);
            LoadAudioClip(SoundId.AM_WorldMap);
            LoadAudioClip(SoundId.AM_Gameplay);

            // Music tracks go through the same bundle and the same AddAudioClip call as effects
            // and ambience.
            LoadAudioClip(SoundId.MU_WorldMap);
            LoadAudioClip(SoundId.MU_Gameplay_CatchMode);
            LoadAudioClip(SoundId.MU_Gameplay_TROPICAL);
            LoadAudioClip(SoundId.MU_Gameplay_FOREST);
            LoadAudioClip(SoundId.MU_Gameplay_ARCTIC);

            // Mixer settings are loaded only after every clip above has been added.
            soundService.LoadMixerSettings();

            // This call comes last, so the tracking event marks the end of all sound setup in this
            // step.
            trackingService.TrackAppLoading(AppLoadingStep.AssetLoadingSoundComplete);
        }

        private void LoadAudioClip(string soundId)
        {
            // The asset name passed to the bundle is the sound ID itself, so each clip in the
            // "sound" bundle must be named exactly as its SoundId string.
            soundService.AddAudioClip(soundId, assetBundleService.LoadAsset<AudioClip>("sound", soundId));
        }
    }
}
