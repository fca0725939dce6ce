/*
 * Contract LessonService uses to check, start, advance and end a lesson, and to learn of
 * completion.
 */
using System;
using Briletec;

public interface ILesson
{
    event Action<ILesson> LessonFinished;

    LessonType LessonType { get; }
    LessonStep CurrentLessonStep { get; }
    ActivationResult CanBeActivated();
    void StartLesson();
    void EndLesson();
    void NextLessonStep();
}
