using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoreSystem;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The rules of the game's UI framework that the screens rest on, driven through the engine
    // stand-in's frame loop and input device, with the objects set up as a scene holds them.
    public class FrameworkTests : IDisposable
    {
        readonly Func<string, GameObject> m_prefabLoader = EngineHost.PrefabLoader;

        public FrameworkTests()
        {
            EngineHost.Reset();
        }

        public void Dispose()
        {
            EngineHost.PrefabLoader = m_prefabLoader;
            EngineHost.Reset();
        }

        // ---- scene pieces ----

        // The object at path under parent (made on the way), holding the given components.
        static GameObject At(Transform parent, string path, params Type[] components)
        {
            Transform t = parent;
            foreach (string n in path.Split('/'))
            {
                Transform c = t.Find(n);
                if (c == null)
                {
                    c = new GameObject(n).transform;
                    c.SetParent(t, false);
                }
                t = c;
            }
            foreach (Type c in components)
            {
                if (t.GetComponent(c) == null) t.gameObject.AddComponent(c);
            }
            return t.gameObject;
        }

        static GameObject[] Buttons(string name, int n)
        {
            return Enumerable.Range(0, n).Select(i => new GameObject(name + i, typeof(Button))).ToArray();
        }

        static EventSystem NewEventSystem()
        {
            return new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
        }

        // Sends each input line in its own frame; the names of the objects selected after each.
        static string Walk(params string[] lines)
        {
            var names = new List<string>();
            foreach (string line in lines)
            {
                EngineHost.SendInput(line);
                EngineHost.Frame();
                names.Add(EventSystem.current.currentSelectedGameObject.name);
            }
            return string.Join(" ", names);
        }

        // The dialog prefab that CoreModalControl loads: the box's parts at its CheckComponent paths,
        // the buttons answering through onButtonEvent as the prefab wires them.
        static GameObject DialogPrefab()
        {
            var go = new GameObject("DefaultDialogPrefab", typeof(GraphicRaycaster));
            var dialog = go.AddComponent<DialogControl>();
            At(go.transform, "Panel");
            At(go.transform, "Back/Panel/Text", typeof(Text));
            At(go.transform, "Back/Panel/Text2", typeof(Text));
            string[] buttons = { "yesButton", "noButton", "okButton" };
            bool[] answers = { true, false, true };
            for (int i = 0; i < buttons.Length; i++)
            {
                At(go.transform, "Back/Panel/" + buttons[i], typeof(Image), typeof(Button)).GetComponent<Button>()
                    .onClick.AddPersistentListener(dialog, "onButtonEvent", answers[i]);
            }
            Placeholders.Fill(dialog);
            return go;
        }

        // A scene's CoreModalControl (it makes the "Dialog" from the prefab), run until it stands by.
        static CoreModalControl ModalScene()
        {
            EventSystem es = NewEventSystem();
            EngineHost.PrefabLoader = p => p == "DefaultDialogPrefab" ? DialogPrefab() : new GameObject(p);
            var go = new GameObject("CoreModalControl");
            go.SetActive(false);
            var modal = go.AddComponent<CoreModalControl>();
            modal.addSceneList = new string[0];
            typeof(CoreModalControl).GetField("m_EventSystemTarget", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(modal, es);
            go.SetActive(true);
            EngineHost.RunFrames(2);
            return modal;
        }

        // ---- a dialog's answer ----

        // A queued yes/no box opens with its text and calls back with the button clicked; in Yes mode
        // "no" closes the box without calling back.
        [Theory]
        [InlineData(DialogControl.Mode.YesNo, "noButton", "False")]
        [InlineData(DialogControl.Mode.Yes, "noButton", "")]
        public void DialogCallsBackWithTheButtonClicked(DialogControl.Mode mode, string button, string expected)
        {
            DialogControl dialog = ModalScene().GetModal("Dialog").GetComponent<DialogControl>();
            var answers = new List<bool>();
            dialog.QueueDialog("Save?;Slot 1", answers.Add, mode);
            EngineHost.RunFrames(3);
            Assert.Equal("Save?", dialog.transform.Find("Back/Panel/Text").GetComponent<Text>().text);
            Assert.Empty(answers);

            EngineHost.SendInput("click " + button);
            EngineHost.RunFrames(3);

            Assert.Equal(expected, string.Join(" ", answers));
            Assert.False(dialog.CheckDialog());
            Assert.False(dialog.transform.Find("Panel").gameObject.activeSelf);
        }

        // An info box (QueueDialog with a time) and a switch dialog whose switch is off both answer
        // yes without a click: the info box once it opens, the switched-off one at once.
        [Fact]
        public void InfoAndSkippedSwitchDialogsAnswerYesWithoutAClick()
        {
            DialogControl dialog = ModalScene().GetModal("Dialog").GetComponent<DialogControl>();
            var answers = new List<bool>();
            dialog.QueueDialogSwitch("Skip?", answers.Add, DialogControl.Mode.YesNo, false);
            Assert.Equal(new[] { true }, answers);

            dialog.QueueDialog("Saving", answers.Add, 0);
            EngineHost.RunFrames(3);
            Assert.Equal("Saving", dialog.transform.Find("Back/Panel/Text").GetComponent<Text>().text);
            Assert.Equal(new[] { true, true }, answers);
        }

        // ---- the cue queue ----

        // Cues run in order; a view's own cue holds the queue until the view ends it (EndSynchronized),
        // and the callback comes when the queue is empty. The banner opens for 0.3 + 1 s, closes in 0.2 s.
        // The view has started (its Start sets the cue's separator) before the control queues cues.
        [Fact]
        public void CuesRunInOrderEachHoldingTheQueueUntilItsViewEndsIt()
        {
            var go = new GameObject("InfoCut");
            go.SetActive(false);
            var view = go.AddComponent<InfoCut1View>();
            Text text = At(go.transform, "cut1/Text", typeof(Text), typeof(valueControl)).GetComponent<Text>();
            Placeholders.Fill(view);
            go.SetActive(true);
            EngineHost.Frame();
            bool done = false;

            view.AddCue(new[] { "open,first,1,", "wait", "open,second,1," });
            view.ExecCue(() => done = true);
            EngineHost.RunSeconds(1f);
            Assert.Equal("first", text.text);
            Assert.True(text.transform.parent.gameObject.activeSelf);

            EngineHost.RunSeconds(1f);
            Assert.Equal("second", text.text);
            Assert.False(done);

            EngineHost.RunSeconds(2f);
            Assert.True(done);
            Assert.False(text.transform.parent.gameObject.activeSelf);

            // A callback that queues more cues and runs them chains the next sequence.
            bool chained = false;
            view.AddCue("open,third,1,");
            view.ExecCue(() => { view.AddCue("open,fourth,1,"); view.ExecCue(() => chained = true); });
            EngineHost.RunSeconds(4f);
            Assert.Equal("fourth", text.text);
            Assert.True(chained);
        }

        // ---- navigation wiring ----

        class Block : ComponentsBase
        {
        }

        // ComponentsBase's grid setter (the battle commands): rows and columns, no wrapping at the edges.
        [Fact]
        public void ComponentsBaseGridSetterStopsAtTheEdges()
        {
            EventSystem es = NewEventSystem();
            GameObject[] cells = Buttons("cell", 4);
#pragma warning disable 0612
            new GameObject("Block").AddComponent<Block>().SelectbleEventSetter(cells, 2);
#pragma warning restore 0612
            es.SetSelectedGameObject(cells[0]);

            Assert.Equal("cell0 cell1 cell1 cell3 cell3 cell2", Walk("Left", "Right", "Right", "Down", "Down", "Left"));
        }
    }
}
