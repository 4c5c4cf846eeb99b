/*
 * Plays a binary scenario file, named by the user data's filename, one cut at a time, and returns
 * to the root when it is done. Start loads the file and picks the first cut: the saved index on a
 * load resume, a jump label if one is set, or else cut 0. The Play coroutine then handles each
 * cut. It runs the Pre callbacks, shows the cut, and waits for a choice (OnSelect) or for a click
 * or skip (OnNext). Then it runs the Post callbacks. A label returned along the way moves the
 * index, and an index outside the cut list ends the scenario in EndScenario.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using CoreSystem;
using RootManagers;

namespace AvgSystem
{
    /// <summary>
    /// アドベンチャー再生（avgViews シーン）。avgDataUser のファイル名のシナリオ
    /// （StreamingAssets/scenario/&lt;filename&gt;.bytes）をカット順に見せ、各カットのコールバックを
    /// AvgEventUser で呼び（Pre：表示前、Select：選択後、Post：カットの終わり、Load：ロード再開時）、
    /// 終わったらシーンを記録してルートへ戻す。
    /// </summary>
    public class AvgDataControl : MonoBehaviour
    {
        /// <summary>回想モード
        /// </summary>
        public static bool sceneRecollectionMode = false;

        /// <summary>スキップモード（テキストを待たずに進む。選択肢では止まる）
        /// </summary>
        public static bool skipMode = false;

        [SerializeField]
        [SetComponent("UiControl")]
        AvgUiControl _ui;

        /// <summary>
        /// Stays null if the scenario file is missing, because Start then leaves before Play is
        /// started.
        /// </summary>
        avgViewControlRoot m_root;
        AvgEventUser m_event = new AvgEventUser();
        /// <summary>
        /// OnNext and OnSelect only write these while Play has the matching wait flag set, so
        /// clicks at any other time are dropped.
        /// </summary>
        bool m_next;
        int m_selected;
        bool m_waitText;
        bool m_waitSelect;

        avgDataControlUser avgDataUser { get { return GameDatas.Instance.avgDataUser; } }

        void Start()
        {
            // このシーンはキー入力を受ける（ウィンドウ・選択肢へ決定）
            EventSystem.current.sendNavigationEvents = true;
            _ui.SetControl(this);
            _ui.SetWindowAlpha(GameDatas.Instance.optoinData.avgOption.windowAlpha);

            // For example, a filename of "ch01" gives streamingAssetsPath +
            // "/scenario/ch01.bytes".
            string path = Application.streamingAssetsPath + "/scenario/" + avgDataUser.filename + ".bytes";
            if (!File.Exists(path))
            {
                Debug.Log("AvgDataControl: no scenario " + path);
                // This exit does not run EndScenario, so nothing is added to the scene logs.
                RootManager.GoRootNode();
                return;
            }
            m_root = (avgViewControlRoot)new avgDataSaveLoad().LoadFromBinaryFile(path);

            int start = 0;
            if (avgDataUser.onLoaded)
            {
                // ロード再開：そこまでのカットのコールバックを Load で呼び直し、保存位置から
                start = avgDataUser.indexNum;
                // Checking against cuts.Count as well keeps a saved index past the end in range;
                // Play then starts out of range and ends at once.
                for (int i = 0; i < start && i < m_root.cuts.Count; i++)
                {
                    CallEvents(m_root.cuts[i], coreEventClassBase.EventType.Load, -1);
                }
                // Cleared so that the next entry to the scene plays normally instead of replaying
                // as a load.
                avgDataUser.onLoaded = false;
            }
            else if (!string.IsNullOrEmpty(avgDataUser.jumplabel))
            {
                // An unknown label gives -1, so Play ends the scenario without showing any cut.
                start = FindLabel(avgDataUser.jumplabel);
            }
            // Cleared on every path so the same jump is not taken again the next time.
            avgDataUser.jumplabel = string.Empty;
            StartCoroutine(Play(start));
        }

        /// <summary>ウィンドウのクリック／決定：テキストを送る
        /// </summary>
        public void OnNext()
        {
            if (m_waitText)
            {
                m_next = true;
            }
        }

        /// <summary>選択肢のクリック／決定（シナリオの選択肢番号）
        /// </summary>
        public void OnSelect(int n)
        {
            if (m_waitSelect)
            {
                m_selected = n;
            }
        }

        IEnumerator Play(int index)
        {
            while (0 <= index && index < m_root.cuts.Count)
            {
                avgViewControlData cut = m_root.cuts[index];
                // Written before the Pre callbacks, so a save made during this cut resumes at this
                // cut.
                avgDataUser.indexNum = index;
                int next = index + 1;

                string label = CallEvents(cut, coreEventClassBase.EventType.Pre, -1);
                // A Pre jump moves on without showing the cut, without waiting, and without its
                // Post callbacks.
                if (label != null)
                {
                    index = FindLabel(label);
                    continue;
                }
                if (cut.preWait > 0)
                {
                    yield return new WaitForSeconds(cut.preWait);
                }
                ShowCut(cut);

                int select = -1;
                // A choice is shown only if at least one option is enabled; otherwise the cut
                // waits for text as usual.
                if (cut.select_enable && cut.select.Exists(a => a.enable))
                {
                    // Reset to -1 so that a choice left over from an earlier cut cannot end this
                    // wait.
                    m_selected = -1;
                    m_waitSelect = true;
                    _ui.SetSelect(cut.select);
                    while (m_selected < 0)
                    {
                        yield return null;
                    }
                    m_waitSelect = false;
                    _ui.HideSelect();
                    select = m_selected;

                    label = CallEvents(cut, coreEventClassBase.EventType.Select, select);
                    // A label from a Select callback comes before the option's own jumplabel;
                    // select is used directly as an index into cut.select.
                    if (label == null && !string.IsNullOrEmpty(cut.select[select].jumplabel))
                    {
                        label = cut.select[select].jumplabel;
                    }
                    if (label != null)
                    {
                        next = FindLabel(label);
                    }
                }
                else
                {
                    m_next = false;
                    m_waitText = true;
                    // skipMode is read every frame, so turning it on during a wait moves on at
                    // once, but a choice still blocks.
                    while (!m_next && !skipMode)
                    {
                        yield return null;
                    }
                    m_waitText = false;
                }

                // A Post label overrides any jump set by the choice: if the choice pointed to "A"
                // and Post returns "B", play goes to "B".
                label = CallEvents(cut, coreEventClassBase.EventType.Post, select);
                if (label != null)
                {
                    next = FindLabel(label);
                }
                index = next;
            }
            EndScenario();
        }

        /// <summary>カットのコールバックを順に呼ぶ。戻り値 n（0以上）が label[n] を持てば、その飛び先を返す
        /// </summary>
        string CallEvents(avgViewControlData cut, coreEventClassBase.EventType type, int select)
        {
            // Callbacks run in list order, and the first one that yields a label stops the rest
            // for this stage.
            foreach (avgViewCallbackEventData cb in cut.callback)
            {
                if (string.IsNullOrEmpty(cb.func))
                {
                    continue;
                }
                // Each callback gets its own copy of the option list, along with the stage passed
                // as an int.
                int ret = m_event.callFunction(cb.func, new object[] { m_root, cut, select, new List<string>(cb.option), (int)type }, null);
                // With label ["", "end"], a return of 1 jumps to "end", a return of 0 falls
                // through, and a return of -1 or 2 means no jump.
                if (0 <= ret && ret < cb.label.Count && !string.IsNullOrEmpty(cb.label[ret]))
                {
                    return cb.label[ret];
                }
            }
            return null;
        }

        /// <summary>ラベルのカット番号。無ければ -1（シナリオの終わり）
        /// </summary>
        int FindLabel(string label)
        {
            // If more than one cut has the same label, the first one wins.
            int n = m_root.cuts.FindIndex(a => a.label == label);
            if (n == -1)
            {
                Debug.Log("AvgDataControl: no label " + label);
            }
            return n;
        }

        void ShowCut(avgViewControlData cut)
        {
            avgDataControlSystem log = GameDatas.Instance.systemData.avgDataControl;

            string text = cut.window.text;
            if (string.IsNullOrEmpty(text))
            {
                // Used only when window.text is empty; blank lines are dropped, so {"a", "", "b"}
                // shows as "a\nb".
                text = string.Join("\n", System.Array.FindAll(cut.window.str, a => !string.IsNullOrEmpty(a)));
            }
            _ui.SetText(cut.window.name, text);

            string bg = string.Empty;
            // Only the first enabled background is used. Only the file name is logged, so
            // "bg/room01.png" is stored as "room01.png".
            foreach (avgViewImageData d in cut.bgimage)
            {
                if (d.enable && !string.IsNullOrEmpty(d.image))
                {
                    bg = d.image;
                    log.SetImageLog(Path.GetFileName(d.image));
                    break;
                }
            }
            List<string> chara = new List<string>();
            foreach (avgViewImageData d in cut.mainimage)
            {
                if (d.enable && !string.IsNullOrEmpty(d.image))
                {
                    chara.Add(d.image);
                    log.SetImageLog(Path.GetFileName(d.image));
                }
            }
            _ui.SetImages(bg, chara);

            SoundManager5 sound = SoundManager5.Instance;
            avgViewAudioData audio = cut.audio;
            // Each channel checks stop first, then starts a new file; if there is no file and no
            // stop, whatever is playing carries on.
            if (audio.bgm.CheckStop())
            {
                sound.StopBgm();
            }
            else if (!string.IsNullOrEmpty(audio.bgm.file))
            {
                sound.NewPlayBgm(audio.bgm.file);
                log.SetBgmLog(Path.GetFileName(audio.bgm.file));
            }
            if (audio.voice.CheckStop())
            {
                sound.StopVoice();
            }
            else if (!string.IsNullOrEmpty(audio.voice.file))
            {
                sound.PlayVoice(audio.voice.file);
                sound.voice.next = audio.voice.next;
            }
            if (audio.atoms.CheckStop())
            {
                sound.StopAtoms();
            }
            else if (!string.IsNullOrEmpty(audio.atoms.file))
            {
                sound.PlayAtoms(audio.atoms.file);
            }
            for (int i = 0; i < audio.sound.Count; i++)
            {
                if (!string.IsNullOrEmpty(audio.sound[i].file))
                {
                    // Each slot gets its own key, so slot 2 plays under "avg2".
                    sound.PlaySound("avg" + i, audio.sound[i].file, audio.sound[i].delay);
                }
            }
        }

        /// <summary>見たシーンを記録し、位置を戻して、フローをルートに返す
        /// </summary>
        void EndScenario()
        {
            string name = avgDataUser.filename;
            // scenarioLog belongs to this user's data, while SetSceneLog below writes to the
            // system data shared by all saves.
            if (!avgDataUser.scenarioLog.Contains(name))
            {
                avgDataUser.scenarioLog.Add(name);
            }
            GameDatas.Instance.systemData.avgDataControl.SetSceneLog(name);
            // Reset so that the next normal entry starts at cut 0.
            avgDataUser.indexNum = 0;
            RootManager.GoRootNode();
        }
    }
}
