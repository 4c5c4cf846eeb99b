// The host's part of the Unity player and no more: it registers the scene loader and the prefabs,
// makes the EventSystem a Unity scene would hold, loads the boot scene, runs the frame loop on the
// input lines and prints the screen (the active scene, the selected object, every active Text).
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using RootManagers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Host
    {
        /// <summary>
        /// Simulated seconds run after each input line, time for the screens' motions to settle.
        /// </summary>
        public static float SettleSeconds = 4f;

        /// <summary>
        /// Simulated seconds run after the boot scene loads (the logo holds a few seconds).
        /// </summary>
        public static float BootSeconds = 8f;

        /// <summary>
        /// Starts the player afresh: every object gone, the scene loader registered, the EventSystem
        /// made, the boot scene (or the scene named by UNITY_START_SCENE, as the editor plays the
        /// scene that is open) loaded, then BootSeconds of frames.
        /// </summary>
        public static void Boot()
        {
            EngineHost.Reset();
            FreshStatics();
            EngineHost.SceneLoader = SceneTable.Load;
            EngineHost.PrefabLoader = SceneTable.LoadPrefab;

            var es = new GameObject("EventSystem");
            es.AddComponent<EventSystem>();
            Object.DontDestroyOnLoad(es);

            SceneManager.LoadScene(System.Environment.GetEnvironmentVariable("UNITY_START_SCENE") ?? RootManager.titleSceneName);
            EngineHost.RunSeconds(BootSeconds);
        }

        /// <summary>
        /// The game's statics that a new process starts without (the node graph and the game data are
        /// made on first use), so that a second Boot in one process starts as the first did.
        /// </summary>
        static void FreshStatics()
        {
            const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            foreach (string f in new[] { "m_nodedatas", "m_nodesystemdatas", "m_nodeEvent", "m_sceneEvent" })
                typeof(RootManager).GetField(f, Static).SetValue(null, null);
            typeof(RootManager).GetField("backupFile", Static).SetValue(null, "none");
            RootManager.isStart = false;
            typeof(DebugRootManagerStart).GetField("IsStart", Static).SetValue(null, false);
            typeof(GameDatas).GetField("m_instance", Static).SetValue(null, null);
            GameDatas.isLoaded = false;
            DialogControl.Quiting = false;
            GameDatas.debugLevel = 0;
            AvgSystem.AvgDataControl.sceneRecollectionMode = false;
            AvgSystem.AvgDataControl.skipMode = false;
            BarrackControl.UnitlistSwitchDatas = new UnitlistHandler.SwitchDatas();
            BarrackControl.UnitlistSwitchDatasB = new UnitlistHandler.SwitchDatas();
            EquipmentControl.switchDatas = new UnitlistHandler.SwitchDatas();
            MapSelectorControl.battleMode = false;
            MapControl.GoAttack = false;
            MapControl.menumode = 0;
        }

        /// <summary>
        /// One input line: "wait S" runs S more seconds; anything else goes to the input device and
        /// then SettleSeconds of frames run.
        /// </summary>
        public static void Input(string line)
        {
            line = line.Trim();
            if (line.StartsWith("wait"))
            {
                float s;
                EngineHost.RunSeconds(float.TryParse(line.Substring(4).Trim(), out s) ? s : SettleSeconds);
                return;
            }
            EngineHost.SendInput(line);
            EngineHost.RunSeconds(SettleSeconds);
        }

        /// <summary>
        /// The screen: active scene, selected object, then each active Text with its path.
        /// </summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            GameObject sel = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            sb.Append("== scene: ").Append(EngineHost.ActiveSceneName)
              .Append(" | selected: ").Append(sel != null ? Path(sel.transform) : "-").Append('\n');
            foreach (string t in Texts())
                sb.Append("  ").Append(t).Append('\n');
            return sb.ToString();
        }

        /// <summary>
        /// "path: text" for every active Text with text, in hierarchy order.
        /// </summary>
        public static List<string> Texts()
        {
            var list = new List<string>();
            foreach (GameObject root in EngineHost.RootObjects)
                Walk(root.transform, list);
            return list;
        }

        static void Walk(Transform t, List<string> list)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (Text text in t.GetComponents<Text>())
            {
                if (text.enabled && !string.IsNullOrEmpty(text.text))
                    list.Add(Path(t) + ": " + text.text.Replace("\n", " / "));
            }
            for (int i = 0; i < t.childCount; i++)
                Walk(t.GetChild(i), list);
        }

        public static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }
    }
}
