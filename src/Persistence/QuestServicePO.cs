/*
 * Save data for quests: each int key maps to a list of quest entries, and each entry stores an id
 * and an int status.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Briletec.Definition;
using UnityEngine;
using Zenject;

namespace Briletec.Persistence
{
[Serializable]
public class QuestServicePO : PersistentObject
{
    public Dictionary<int, List<QuestPO>> SpotQuests = new Dictionary<int, List<QuestPO>>();
}
    
[Serializable]
public class QuestPO
{
    public int Id;
    public int Status;
}
    
}
