/*
 * Serializable save data for LessonService: completed lesson types stored as integers.
 */
using System;
using System.Collections.Generic;

namespace Briletec.Persistence
{
    [Serializable]
    public class LessonServicePO : PersistentObject
    {
        public List<int> CompletedLessons = new List<int>();
    }
}
