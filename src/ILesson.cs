/*
 * Contract for a lesson. A lesson is checked with CanBeActivated, then started, moved through
 * LessonStep values and ended. It announces completion through LessonFinished.
 */
using System;
using UnityEngine;

namespace Briletec
{
	public interface ILesson
	{
		LessonType LessonType {
			get;
		}
		LessonStep CurrentLessonStep {
			get;
		}
		event Action<ILesson> LessonFinished;

		ActivationResult CanBeActivated ();
		void StartLesson ();
		void EndLesson ();
		void ChangeLessonStep (LessonStep lessonStep);
		void NextLessonStep ();
	}
}
