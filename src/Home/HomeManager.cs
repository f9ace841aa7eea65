/*
 * Main menu controller. Awake wires the start, level-select and quit buttons and writes the
 * version and platform into a label. The start button puts an instantiated copy of the level data
 * on LevelDataBridge before loading the battle scene, where BattleManager.Start reads it.
 */
using System;
using GameMain.Level;
using ZalviZa.Utility;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameMain.Home
{
    /// <summary>
    /// 主页管理
    /// </summary>
    public class HomeManager : MonoSingleton<HomeManager>
    {
        [SerializeField] private Button _startGameButton;
        [SerializeField] private Button _selectLevelButton;
        [SerializeField] private Button _exitGameButton;
        [SerializeField] private LevelData _levelData;
        [SerializeField] private TMP_Text _version;

        protected override void Awake()
        {
            base.Awake();
            _startGameButton.onClick.AddListener(() =>
            {
                //设置关卡数据
                LevelDataBridge.Instance.data = Instantiate(_levelData);
                // Without DontDestroyOnLoad the copy would be unloaded with this scene before the
                // battle could read it.
                DontDestroyOnLoad(LevelDataBridge.Instance.data);
                //切换场景
                SceneManager.LoadScene(nameof(SceneName.BattleScene));
            });
            _selectLevelButton.onClick.AddListener(() =>
            {
                //切换场景
                SceneManager.LoadScene(nameof(SceneName.LevelScene));
            });
            _exitGameButton.onClick.AddListener(() =>
            {
                //退出游戏
                Application.Quit();
            });
            _version.text = "Version:" + Application.version + "_" + Application.platform.ToString();
        }
    }
}
