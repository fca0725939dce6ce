/*
 * Serializable save data for ships: ShipServicePO holds a list of ShipPO entries, and each entry
 * pairs a ship id with its level.
 */
using System;
using UnityEngine;
using Zenject;

using PlayFab;
using PlayFab.Json;
using PlayFab.ClientModels;
using System.Collections.Generic;

using Briletec.Definition;
using Briletec.Persistence;

namespace Briletec.Persistence {
    [Serializable]
    public class ShipServicePO: PersistentObject
    {
        public List <ShipPO> Ships = new List<ShipPO>();
    }

    [Serializable]
    public class ShipPO
    {
        public int Id;
        public int Level;
    }
}
