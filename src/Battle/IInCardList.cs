/*
 * Card-list membership: floating flag, pivot transform and bubble animation triggers.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public interface IInCardList
    {
        bool Floating { get; set; }
        Transform Pivot { get; set; }

        void SetTriggerForBubble(string name);
    }
}
