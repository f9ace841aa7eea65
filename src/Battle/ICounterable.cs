/*
 * Declares one Counter action that takes the card it acts on.
 */
using UnityEngine;

namespace GameMain.Battle
{
    public interface ICounterable
    {
        void Counter(Card card);
    }
}
