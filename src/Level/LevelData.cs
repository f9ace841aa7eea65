/*
 * Unity component holding a level's cards, a list of flags, and a level number that is edited only
 * through the serialized field.
 */
using System.Collections.Generic;
using GameMain.Battle;
using UnityEngine;

namespace GameMain.Level
{
    [System.Serializable]
    [DisallowMultipleComponent]
    public class LevelData : MonoBehaviour
    {
        public List<Card> cards;
        public List<bool> floatings;
        public int Level
        {
            get
            {
                return _level;
            }
        }

        /// <summary>
        /// Serialized so the inspector can set it; defaults to 1.
        /// </summary>
        [SerializeField]
        private int _level = 1;
    }
}
