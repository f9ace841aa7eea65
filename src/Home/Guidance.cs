/*
 * Persistent tutorial panel that Start hides at once. Show reactivates it only until its button
 * has been pressed once. Because duplicates destroy themselves and the object survives scene
 * loads, _shown carries over between battles.
 */
using ZalviZa.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Home
{
    public class Guidance : MonoSingleton<Guidance>
    {
        [SerializeField] private Button _button;
        private bool _shown;

        protected override void Awake()
        {
            if (MonoSingleton<Guidance>._instance != null)
            {
                Destroy(gameObject);
                return;
            }
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            _button.onClick.AddListener(() =>
            {
                // Marks the guide as seen so that later Show calls do nothing.
                _shown = true;
                gameObject.SetActive(false);
            });
            gameObject.SetActive(false);
        }

        public void Show()
        {
            if (!_shown)
            {
                gameObject.SetActive(true);
            }
        }
    }
}
