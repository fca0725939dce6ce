/*
 * Item whose spawn, reveal, collect, turn-end and out-of-turns hooks are all overridden as empty,
 * so only the base ItemComponent behaviour runs.
 */
using UnityEngine;
using TMPro;

namespace Briletec
{
    public class ItemComponentArtifact : ItemComponent
    {

        protected override void OnSpawn()
        {
        }

        protected override void OnReveal(bool isRegularReveal)
        {
        }

        protected override void OnCollect()
        {
        }

        protected override void OnTurnEnded()
        {
        }

        public override void OnOutOfTurns()
        {
        }
    }
}
