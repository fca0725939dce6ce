/*
 * Keeps the set of completed lesson types, persisted as integers through LessonServicePO, and a
 * list of registered lessons not yet completed. It runs at most one lesson at a time. Loading
 * (FillFromPO) or defaults (FillWithDefaults) call InitLessons after the completed set is known,
 * so completed lessons are never registered. CheckLessons starts an eligible lesson and pauses the
 * savegame observer. When the lesson raises LessonFinished, the type is marked completed, saving
 * resumes and the remaining lessons are checked again.
 */
using System;
using System.Collections.Generic;
using Briletec;
using Briletec.Persistence;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class LessonService : PersistentModel<LessonServicePO>
    {
        [Inject] private DiContainer diContainer;
        [Inject] private SavegameDataObserver savegameDataObserver;
        [Inject] private TrackingService trackingService;

        /// <summary>
        /// Persisted completed types; it must be filled before InitLessons runs, or completed
        /// lessons get registered again.
        /// </summary>
        public List<LessonType> CompletedContextLessons = new List<LessonType>();
        /// <summary>
        /// Non-null only while a lesson runs; while set, CanBeActivated rejects every other lesson.
        /// </summary>
        public ILesson ActiveLesson;
        /// <summary>
        /// Written by lessons, e.g. ThirdSpotLesson stores the position of a revealed fish tile
        /// here.
        /// </summary>
        public Vector2 TilePosToHighlight;

        private List<ILesson> registerdLessons;
     
        /// <summary>
        /// Rebuilds the list from scratch; registration order is the order CheckLessons tries
        /// lessons in.
        /// </summary>
        public void InitLessons()
        {
            registerdLessons = new List<ILesson>();
            RegisterLesson(diContainer.Instantiate<FirstSpotLesson>());
            RegisterLesson(diContainer.Instantiate<SecondSpotLesson>());
            RegisterLesson(diContainer.Instantiate<TackleBoxLesson>());
            RegisterLesson(diContainer.Instantiate<ThirdSpotLesson>());

            RegisterLesson(diContainer.Instantiate<ShipLesson>());
            RegisterLesson(diContainer.Instantiate<UpgradeFishLesson>());

            RegisterLesson(diContainer.Instantiate<OptionalUpgradeLesson>());
            RegisterLesson(diContainer.Instantiate<SonarBoosterLesson>());
            RegisterLesson(diContainer.Instantiate<DynamiteBoosterLesson>());
            RegisterLesson(diContainer.Instantiate<SuperPullLesson>());
            RegisterLesson(diContainer.Instantiate<SlowmoLesson>());
        }

        private void RegisterLesson(ILesson lesson)
        {
            if (!CompletedContextLessons.Contains(lesson.LessonType))
            {
                registerdLessons.Add(lesson);
            }
        }

        private void UnRegisterLesson(ILesson lesson)
        {
            registerdLessons.Remove(lesson);
        }

        public bool IsLessonActive()
        {
            return ActiveLesson != null;
        }

        public void CheckLessons()
        {
            // After one lesson starts, ActiveLesson is set, so every later lesson in the same pass
            // is rejected.
            foreach (var lesson in registerdLessons)
            {
                if (CanBeActivated(lesson))
                {
                    StartLesson(lesson);
                }
            }
        }

        private bool CanBeActivated(ILesson lesson)
        {
            if(ActiveLesson != null)
            {
                return false;
            }

            if(CompletedContextLessons.Contains(lesson.LessonType))
            {
                return false;
            }

            var result = lesson.CanBeActivated();
            // Never marks the lesson completed and persists it, so later checks skip it through
            // the Contains test even though it stays registered.
            if (result == ActivationResult.Never)
            {
                AddCompletedLesson(lesson.LessonType);
                PersistModel();
            }

            // Only True starts the lesson; False leaves it registered to be tried on the next
            // check.
            return result == ActivationResult.True;
        }

        private void StartLesson(ILesson lesson)
        {
            Debug.Log("StartLesson: " + lesson.LessonType);
            trackingService.TrackStartLesson(lesson.LessonType);
            // Saving is paused for the lesson's duration and resumed in OnLessonFinished.
            savegameDataObserver.Stop();
            ActiveLesson = lesson;
            ActiveLesson.LessonFinished += OnLessonFinished;
            // The lesson is stored and subscribed before StartLesson, so a finish raised during
            // start is still handled.
            ActiveLesson.StartLesson();
        }

        private void OnLessonFinished(ILesson lesson)
        {
            Debug.Log("LessonFinished: " + lesson.LessonType);
            // ActiveLesson is cleared and the type is recorded before CheckLessons, so the next
            // eligible lesson can start at once.
            UnRegisterLesson(lesson);
            ActiveLesson = null;
            AddCompletedLesson(lesson.LessonType);
            savegameDataObserver.Start();
            CheckLessons();
        }

        public void NextLessonStep()
        {
            if(ActiveLesson != null)
            {
                ActiveLesson.NextLessonStep();
            }
        }

        /// <summary>
        /// Returns LessonStep.NONE when no lesson is running.
        /// </summary>
        public LessonStep CurrentLessonStep
        {
            get
            {
                if(ActiveLesson != null)
                {
                    return ActiveLesson.CurrentLessonStep;
                }

                return LessonStep.NONE;
            }
        }

        /// <summary>
        /// Duplicates are ignored, and persisting happens only when a new type is added.
        /// </summary>
        private void AddCompletedLesson(LessonType lessonType)
        {
            if(!CompletedContextLessons.Contains(lessonType))
            {
                CompletedContextLessons.Add(lessonType);
                PersistModel();
            }
        }

        public override LessonServicePO GetPO()
        {
            LessonServicePO result = new LessonServicePO();

            foreach(var lessonType in CompletedContextLessons)
            {
                result.CompletedLessons.Add((int)lessonType);
            }

            return result;
        }

        public override void FillWithDefaults()
        {
            InitLessons();
        }

        /// <summary>
        /// Appends to the existing list; a type listed twice in the save data is added twice.
        /// </summary>
        public override void FillFromPO(LessonServicePO po)
        {
            foreach(var lessonTypeId in po.CompletedLessons)
            {
                CompletedContextLessons.Add((LessonType)lessonTypeId);
            }

            InitLessons();
        }
    }
}
