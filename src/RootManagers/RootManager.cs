/*
 * Runs the game's flow as a graph of nodes, each naming a scene and a list of out links. On Start
 * it loads the node system data once, reloads the node file only when the current file changes,
 * and then handles the current node according to the mode set on this component. The loaded data
 * and event handlers are static, so they survive scene loads, while progress (current node, next
 * node, call stack, status) lives in GameDatas.Instance.rootManagerSave. The static helpers move
 * between nodes by editing that save state and loading the "RootManagerStart" or "RootManagerEnd"
 * scene. Node and scene events can redirect or skip steps through their return values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CoreSystem;

namespace RootManagers {
	public class RootManager : MonoBehaviour {
		public string debugStartFile = string.Empty;
		/// <summary>
		/// Set to true on every Start.
		/// </summary>
		public static bool isStart;
		/// <summary>
		/// Passed to GameDatas.Instance.loadProcess when mode is -1.
		/// </summary>
		public int debugStartNumber = 0;

		/// <summary>
		/// Selects the branch taken for the current node: -1 and 0 initialise, 1 enters the node, 2
		/// leaves it, 99 jumps to the debug node id.
		/// </summary>
		public int mode;

		/// <summary>
		/// Static, so the loaded graph stays in memory across scene loads; the system data is read
		/// only once per run.
		/// </summary>
		static NodeEditDataSave m_nodedatas = null;
		static NodeEditSystemData m_nodesystemdatas = null;

		public static NodeEditDataSave nodedatas{ get{ return m_nodedatas; } }
		public static NodeEditSystemData nodesystemdatas{ get{ return m_nodesystemdatas; } }

		GameDatas m_gdata{ get{ return GameDatas.Instance; } }
		RootManagerSaveSet m_rmsav{ get{ return GameDatas.Instance.rootManagerSave; } }

		[SerializeField]
		Image m_CanvasImage;
		[SerializeField]
		Image m_progressBar;

		public static readonly string titleSceneName = "TitleScene";

		/// <summary>
		/// Name of the node file now held in m_nodedatas; Start compares it with currentNode.file
		/// and rereads the file only on a change.
		/// </summary>
		static string backupFile = "none";

		public static defaultNodeEventClass nodeEvent{ get{ return m_nodeEvent; } }
		static defaultNodeEventClass m_nodeEvent = null;
		public static defaultRootClass sceneEvent{ get{ return m_sceneEvent; } }
		static defaultRootClass m_sceneEvent = null;

		// Use this for initialization
		void Start() {
			GameDatas.FullScreenCheck();
			isStart = true;

			// First Start only: loads the system data, builds a version string of the form
			// "major.minor text", clears nextNode and points the current node at id 0 of the
			// system's start file.
			if (m_nodesystemdatas == null) {
				m_nodesystemdatas = BinaryLoad.LoadFromBinaryFileZip<NodeEditSystemData> (Application.streamingAssetsPath + "/data/nodesystem.dat");
				GameDatas.Instance.gameVersion = m_nodesystemdatas.gameVersions.gameMajor + "." + m_nodesystemdatas.gameVersions.gameMiner + " " +m_nodesystemdatas.gameVersions.gameString ;
				m_rmsav.nextNode.Reset();
				m_rmsav.currentNode.Set(0, m_nodesystemdatas.startNode);
			}

			if(backupFile != m_rmsav.currentNode.file){
				backupFile = m_rmsav.currentNode.file;
				m_nodedatas = BinaryLoad.LoadFromBinaryFileZip<NodeEditDataSave> (Application.streamingAssetsPath + "/data/" + backupFile + ".dat");
			}

			// A failed load leaves an empty data set, so later lookups run against it instead of a
			// null reference.
			m_nodedatas = m_nodedatas ?? new NodeEditDataSave ();

			m_nodeEvent = m_nodeEvent ?? new defaultNodeEventClass ();
			m_sceneEvent = m_sceneEvent ?? new defaultRootClass ();

			Debug.Log("RootManager.Start ----------> " + m_rmsav.currentNode.file + "(" + m_rmsav.currentNode.id + ") <--------------------");

			// Hidden by default; modes -1 and 0 show it again when the node asks for a load image.
			if(m_CanvasImage != null){
				m_CanvasImage.gameObject.SetActive(false);
			}

			StartProcessExec ();
		}

		/// <summary>
		/// Coroutine that waits for the end of the current frame and then dispatches on mode for
		/// the current node, in the same way StartProcessExec does.
		/// </summary>
		IEnumerator StartExec(){
			yield return new WaitForEndOfFrame();

			RootManagerDataNode nd = m_nodedatas.findNodeDatas (m_rmsav.currentNode.id);

			if (nd != null) {

				switch (mode) { 
				case -1:
					if (nd.loadImage && m_CanvasImage != null) {
						m_CanvasImage.gameObject.SetActive (true);
						if (m_CanvasImage != null && !string.IsNullOrEmpty (nd.loadImageFile)) {
							m_CanvasImage.GetComponent<Image> ().sprite = BinaryLoad.Load<Sprite> (nd.loadImageFile);
						}
					}

					GameDatas.Instance.saveloadUserCheckAll ();

					SetIsNode ();

					m_rmsav.status = 1;
					m_rmsav.NodeName = nd.Name;
					m_rmsav.loadSceneName = nd.sceneName;
					if (nd.saveTitle != 0) {
						m_rmsav.SaveName = m_nodesystemdatas.saveTitle [nd.saveTitle];
					}

					eventCalls (nd, coreEventClassBase.EventType.Init);

					m_rmsav.status = 2;

					GameDatas.Instance.loadProcess (debugStartNumber);

					break;

				case 0:
					if (nd.loadImage && m_CanvasImage != null) {
						m_CanvasImage.gameObject.SetActive (true);
						if (m_CanvasImage != null && !string.IsNullOrEmpty (nd.loadImageFile)) {
							m_CanvasImage.GetComponent<Image> ().sprite = BinaryLoad.Load<Sprite> (nd.loadImageFile);
						}
					}

					GameDatas.Instance.saveloadUserCheckAll ();

					SetIsNode ();

					m_rmsav.status = 1;
					m_rmsav.NodeName = nd.Name;
					m_rmsav.loadSceneName = nd.sceneName;
					if (nd.saveTitle != 0) {
						m_rmsav.SaveName = m_nodesystemdatas.saveTitle [nd.saveTitle];
					}

					eventCalls (nd, coreEventClassBase.EventType.Init);

					m_rmsav.status = 2;

					if (!string.IsNullOrEmpty (m_rmsav.loadSceneName)) {
						SceneManager.LoadScene (m_rmsav.loadSceneName);
					}

					break;

				case 1:
					if (nd.stopSound) {
						SoundManager5.Instance.StopBgm ();
					}
					SoundManager5.Instance.StopSoundAll ();

					SetIsNode ();

					m_rmsav.status = 3;

					if (nd.saveTitle != 0) {
						m_rmsav.SaveName = m_nodesystemdatas.saveTitle [nd.saveTitle];
					}

					m_rmsav.NodeName = nd.Name;

					if (nd.outNode.Count > 0) {
						m_rmsav.nextNode.id = nd.outNode [0].id;
					}
					m_rmsav.nextNode.file = m_rmsav.currentNode.file;

					Debug.Log("RootManager.InNode " + m_rmsav.nextNode.file + "(" + m_rmsav.nextNode.id + ") --> " + m_rmsav.currentNode.file + "(" + m_rmsav.currentNode.id + ")");

					if (nd.nodeModeType == 7) { // サブ呼び出し
						Debug.Log("RootManager.SubNext " + m_rmsav.currentNode.file + "(" + m_rmsav.currentNode.id + ") --> " + nd.subFile + "(0)");

						eventCalls (nd, coreEventClassBase.EventType.Pre);

						m_rmsav.stackList.Add (new RootManagerSaveSet.isNodeData(m_rmsav.nextNode));

						m_rmsav.currentNode.Set(0, nd.subFile);

						startRootNode();

						break;

					} else if (nd.nodeModeType == 6) { // サブ戻り

						if (m_rmsav.stackList.Count > 0) {
							int stackIndex = m_rmsav.stackList.Count - 1;

							Debug.Log("RootManager.SubRetrun " + m_rmsav.currentNode.file + "(" + m_rmsav.currentNode.id + ") --> " + m_rmsav.stackList[stackIndex].file + "(" + m_rmsav.stackList[stackIndex].id+ ")");

							m_rmsav.currentNode.Set(m_rmsav.stackList [stackIndex]);

							m_rmsav.stackList.RemoveAt (stackIndex);
						}
						startRootNode ();

						break;
					} else if (nd.nodeModeType == 3) {
						Debug.Log("RootManager.End ");

						eventCalls (nd, coreEventClassBase.EventType.Pre);

						OnReturnTitle ();

						break;
					} else {

						bool eventSkip = nd.skipScreen;

						if (!GameDatas.isLoaded) {
							int evr = eventCalls (nd, coreEventClassBase.EventType.Pre);

							if (evr == 1) {
								eventSkip = true;
							}
							if (evr == 2) { // 画面表示中止。次へGo
								onEndNode (nd);

								startRootNode();

								break;
							}
							if (evr == 3) { // 画面表示中止。つぎのBootNodeをみる
								startRootNode ();

								break;
							}
						}

						Debug.Log("eventSkip1= " + eventSkip);

						if (nd.sceneType < m_nodesystemdatas.sceneTypes.Count) {
							m_rmsav.loadSceneName = m_nodesystemdatas.sceneTypes [nd.sceneType].Files;
						} else {
							m_rmsav.loadSceneName = string.Empty;
						}

						if (!string.IsNullOrEmpty (nd.sceneName) && nd.sceneName != "-") {
							m_rmsav.loadSceneName = nd.sceneName;
						}
						Debug.Log("loadSceneName= [" + m_rmsav.loadSceneName + "]");
						if (string.IsNullOrEmpty (m_rmsav.loadSceneName)) {
							eventSkip = true;
						}

						Debug.Log("eventSkip2= " + eventSkip);

						if (!eventSkip) {
							int tmpsceneret = m_sceneEvent.callFunction (m_nodesystemdatas.sceneTypes [nd.sceneType].Events, new object[]{ m_rmsav, nd, coreEventClassBase.EventType.Scene, nd.sceneOption, -1 });
							if (tmpsceneret > 0) {
								eventSkip = true;
							}
						}

						if (!eventSkip) {
							m_rmsav.status = 4;

							GameDatas.isLoaded = false;
							if (!string.IsNullOrEmpty (m_rmsav.loadSceneName)) {
								SceneManager.LoadScene(m_rmsav.loadSceneName);
							}
						}else if (nd.outNode.Count > 0) {
							onEndNode(nd, true);

							startRootNode();
						}else{
							break;
						}
					}
					break;

				case 2:
					GameDatas.isLoaded = false;

					onEndNode(nd, true);

					startRootNode();

					break;

				case 99:
					m_rmsav.status = 1;
					m_rmsav.NodeName = nd.Name;
					m_rmsav.loadSceneName = nd.sceneName;
					m_rmsav.SaveName = m_nodesystemdatas.saveTitle [nd.saveTitle];

					eventCalls (nd, coreEventClassBase.EventType.End);

					m_rmsav.currentNode.id = m_rmsav.debug;
					m_rmsav.debug = -1;

					startRootNode();
					break;
				}
				yield break;
			}
		}

		/// <summary>
		/// Looks up the current node by id and does nothing if it is not found; otherwise it runs
		/// the branch for mode.
		/// </summary>
		void StartProcessExec(){
			RootManagerDataNode nd = m_nodedatas.findNodeDatas (m_rmsav.currentNode.id);

			if (nd != null) {

				switch (mode) { 
				// Initial entry: it shows the optional load image, checks user saves and records
				// the visit, then runs Init events between status 1 and 2 before handing over to
				// loadProcess.
				case -1:
					if (nd.loadImage && m_CanvasImage != null) {
						m_CanvasImage.gameObject.SetActive (true);
						if (m_CanvasImage != null && !string.IsNullOrEmpty (nd.loadImageFile)) {
							m_CanvasImage.GetComponent<Image> ().sprite = BinaryLoad.Load<Sprite> (nd.loadImageFile);
						}
					}

					GameDatas.Instance.saveloadUserCheckAll ();

					SetIsNode ();

					m_rmsav.status = 1;
					m_rmsav.NodeName = nd.Name;
					m_rmsav.loadSceneName = nd.sceneName;
					// A saveTitle of 0 leaves SaveName as it was; any other value indexes the
					// system's saveTitle list.
					if (nd.saveTitle != 0) {
						m_rmsav.SaveName = m_nodesystemdatas.saveTitle [nd.saveTitle];
					}

					eventCalls (nd, coreEventClassBase.EventType.Init);

					m_rmsav.status = 2;

					GameDatas.Instance.loadProcess (debugStartNumber);

					break;

				// Same set-up as mode -1, but it then loads the node's own sceneName directly when
				// it is not empty.
				case 0:
					if (nd.loadImage && m_CanvasImage != null) {
						m_CanvasImage.gameObject.SetActive (true);
						if (m_CanvasImage != null && !string.IsNullOrEmpty (nd.loadImageFile)) {
							m_CanvasImage.GetComponent<Image> ().sprite = BinaryLoad.Load<Sprite> (nd.loadImageFile);
						}
					}

					GameDatas.Instance.saveloadUserCheckAll ();

					SetIsNode ();

					m_rmsav.status = 1;
					m_rmsav.NodeName = nd.Name;
					m_rmsav.loadSceneName = nd.sceneName;
					if (nd.saveTitle != 0) {
						m_rmsav.SaveName = m_nodesystemdatas.saveTitle [nd.saveTitle];
					}

					eventCalls (nd, coreEventClassBase.EventType.Init);

					m_rmsav.status = 2;

					if (!string.IsNullOrEmpty (m_rmsav.loadSceneName)) {
						SceneManager.LoadScene (m_rmsav.loadSceneName);
					}

					break;

				// Entering a node: BGM stops only if the node says so, while all other sounds
				// always stop.
				case 1:
					if (nd.stopSound) {
						SoundManager5.Instance.StopBgm ();
					}
					SoundManager5.Instance.StopSoundAll ();

					SetIsNode ();

					m_rmsav.status = 3;

					if (nd.saveTitle != 0) {
						m_rmsav.SaveName = m_nodesystemdatas.saveTitle [nd.saveTitle];
					}

					m_rmsav.NodeName = nd.Name;

					// By default the next node is the first out link in the same file; a node with
					// no links keeps the previous nextNode.id.
					if (nd.outNode.Count > 0) {
						m_rmsav.nextNode.id = nd.outNode [0].id;
					}
					m_rmsav.nextNode.file = m_rmsav.currentNode.file;

					Debug.Log("RootManager.InNode " + m_rmsav.nextNode.file + "(" + m_rmsav.nextNode.id + ") --> " + m_rmsav.currentNode.file + "(" + m_rmsav.currentNode.id + ")");

					// Sub call: the default next node is pushed as the return point, and the flow
					// restarts at node 0 of subFile.
					if (nd.nodeModeType == 7) { // サブ呼び出し

						Debug.Log("RootManager.SubNext " + m_rmsav.currentNode.file + "(" + m_rmsav.currentNode.id + ") --> " + nd.subFile + "(0)");
						eventCalls (nd, coreEventClassBase.EventType.Pre);

						m_rmsav.stackList.Add (new RootManagerSaveSet.isNodeData(m_rmsav.nextNode));

						m_rmsav.currentNode.Set(0, nd.subFile);

						startRootNode();

						break;

					} else if (nd.nodeModeType == 6) { // サブ戻り

						// Sub return pops the most recent return point; with an empty stack
						// currentNode is left unchanged before the restart.
						if (m_rmsav.stackList.Count > 0) {
							int stackIndex = m_rmsav.stackList.Count - 1;

							Debug.Log("RootManager.SubRetrun " + m_rmsav.currentNode.file + "(" + m_rmsav.currentNode.id + ") --> " + m_rmsav.stackList[stackIndex].file + "(" + m_rmsav.stackList[stackIndex].id+ ")");

							m_rmsav.currentNode.Set(m_rmsav.stackList [stackIndex]);

							m_rmsav.stackList.RemoveAt (stackIndex);
						}
						startRootNode ();

						break;
					} else if (nd.nodeModeType == 3) {
						Debug.Log("RootManager.End ");

						eventCalls (nd, coreEventClassBase.EventType.Pre);

						OnReturnTitle ();

						break;
					} else {

						bool eventSkip = nd.skipScreen;

						// Pre events run only when not resuming from a load. A result of 1 skips
						// the screen, 2 advances at once without Post events, and 3 restarts at
						// whatever currentNode now holds, which SetToRootNode (returning 3) can
						// set beforehand.
						if (!GameDatas.isLoaded) {
							int evr = eventCalls (nd, coreEventClassBase.EventType.Pre);

							if (evr == 1) {
								eventSkip = true;
							}
							if (evr == 2) { // 画面表示中止。次へGo
								onEndNode (nd);

								startRootNode();

								break;
							}
							if (evr == 3) { // 画面表示中止。つぎのBootNodeをみる
								startRootNode ();

								break;
							}
						}

						Debug.Log("eventSkip1= " + eventSkip);

						// The scene comes from the scene type table, and the node's own sceneName
						// overrides it unless that is empty or "-". For example, sceneType 2 whose
						// Files is "Battle" plus sceneName "-" gives "Battle"; an empty result
						// forces a skip.
						if (nd.sceneType < m_nodesystemdatas.sceneTypes.Count) {
							m_rmsav.loadSceneName = m_nodesystemdatas.sceneTypes [nd.sceneType].Files;
						} else {
							m_rmsav.loadSceneName = string.Empty;
						}

						if (!string.IsNullOrEmpty (nd.sceneName) && nd.sceneName != "-") {
							m_rmsav.loadSceneName = nd.sceneName;
						}
						Debug.Log("loadSceneName= [" + m_rmsav.loadSceneName + "]");
						if (string.IsNullOrEmpty (m_rmsav.loadSceneName)) {
							eventSkip = true;
						}

						Debug.Log("eventSkip2= " + eventSkip);

						// The scene type's event runs with the node's sceneOption, and a positive
						// result skips the scene.
						if (!eventSkip && nd.sceneType < m_nodesystemdatas.sceneTypes.Count) {
							int tmpsceneret = m_sceneEvent.callFunction (m_nodesystemdatas.sceneTypes [nd.sceneType].Events, new object[]{ m_rmsav, nd, coreEventClassBase.EventType.Scene, nd.sceneOption, -1 });
							if (tmpsceneret > 0) {
								eventSkip = true;
							}
						}

						// Shown: status becomes 4 and the scene loads. Skipped with links: advance
						// with Post events and restart. Skipped without links: nothing more
						// happens and status stays 3.
						if (!eventSkip) {
							m_rmsav.status = 4;

							GameDatas.isLoaded = false;
							if (!string.IsNullOrEmpty (m_rmsav.loadSceneName)) {
								SceneManager.LoadScene(m_rmsav.loadSceneName);
							}
						}else if (nd.outNode.Count > 0) {
							onEndNode(nd, true);

							startRootNode();
						}else{
							break;
						}
					}
					break;

				// Leaving a node: it advances along the out links with Post events, then restarts;
				// with no links onEndNode leaves currentNode unchanged.
				case 2:
					GameDatas.isLoaded = false;

					onEndNode(nd, true);

					startRootNode();

					break;

				// Debug jump: runs End events, moves the current id to the stored debug id, clears
				// it to -1, then restarts. saveTitle is indexed here even when it is 0.
				case 99:
					m_rmsav.status = 1;
					m_rmsav.NodeName = nd.Name;
					m_rmsav.loadSceneName = nd.sceneName;
					m_rmsav.SaveName = m_nodesystemdatas.saveTitle [nd.saveTitle];

					eventCalls (nd, coreEventClassBase.EventType.End);

					m_rmsav.currentNode.id = m_rmsav.debug;
					m_rmsav.debug = -1;

					startRootNode();
					break;
				}
			}
		}

		/// <summary>
		/// With out links it sets status 5, optionally runs Post events and moves currentNode to
		/// nextNode. Without links it only sets status 6.
		/// </summary>
		int onEndNode(RootManagerDataNode nd, bool ev=false){ // 1=次の処理へ 0=お終い
			GameDatas.isLoaded = false;

			if (nd.outNode.Count > 0) {
				m_rmsav.status = 5;

				if (ev) {
					eventCalls (nd, coreEventClassBase.EventType.Post);
				}

				// A pending out-link name from GoRootNode(string) or nextRootNode replaces the
				// next id and is then cleared; an unknown name gives id 0 through GetNodeId.
				if (!string.IsNullOrEmpty (m_rmsav.over)) {
					m_rmsav.nextNode.id = nd.GetNodeId (m_rmsav.over);
				}
				m_rmsav.over = string.Empty;

				Debug.Log("RootManager.Next " + m_rmsav.currentNode.file + "(" + m_rmsav.currentNode.id + ") --> " + m_rmsav.nextNode.file + "(" + m_rmsav.nextNode.id + ")");

				m_rmsav.currentNode.Set(m_rmsav.nextNode);

				return 1;
			}else{
				m_rmsav.status = 6;
			}

			return 0;
		}

		/// <summary>
		/// Each option of the form "handler@argument" calls nodeEvent, and options without '@' are
		/// ignored. Each call receives the previous result. For example, ["a@x", "memo", "b@y;z"]
		/// calls a with "x", then b with "y;z" and a's result, and returns b's result; with no
		/// calls it returns -1.
		/// </summary>
		int eventCalls(RootManagerDataNode nd, coreEventClassBase.EventType tp){ // -1=その他,0=止める,1=スキップ
			int ret = -1;
			foreach (string ev in nd.options) {
				if (ev.IndexOf ('@') == -1) {
					continue;
				}
				string[] events = ev.Split ('@');

				ret = nodeEvent.callFunction (events [0], new object[]{ m_rmsav, nd, tp, events [1] , ret});
			}
			return ret;
		}

		/// <summary>
		/// Loads the scene asynchronously with activation held back, so progress stops at 0.9. The
		/// bar follows progress until then, and the scene activates after one more second.
		/// </summary>
		IEnumerator loadStart(){
			AsyncOperation async = SceneManager.LoadSceneAsync (m_rmsav.loadSceneName);
			async.allowSceneActivation = false;
			while (async.progress < 0.9f) {
				if (m_progressBar != null) {
					m_progressBar.fillAmount = async.progress;
				}
				yield return new WaitForEndOfFrame ();
			}

			yield return new WaitForSeconds (1.0f);

			async.allowSceneActivation = true;
			yield return null;
		}

		// Update is called once per frame
		void Update() {
		}

		/// <summary>
		/// Adds the current file and id to the visited list only once; a duplicate leaves the list
		/// as is.
		/// </summary>
		public void SetIsNode(){
			m_rmsav.addInit ();

			RootManagerSaveSet.isNodeData find = m_rmsav.isNodes.Find (a => a.file == m_rmsav.currentNode.file && a.id == m_rmsav.currentNode.id);
			if (find != null) {
				return;
			}
			m_rmsav.isNodes.Add (new RootManagerSaveSet.isNodeData (m_rmsav.currentNode));
		}

		/// <summary>
		/// Resolves a node name in the node file now loaded.
		/// </summary>
		public static int GetNodeNo(string s){
			return m_nodedatas.findNodes (s);
		}

		public static void startRootNode(){
			SceneManager.LoadScene ("RootManagerStart");
		}
		/// <summary>
		/// An id of -1 or an empty file name keeps the current value; if both are kept, no scene is
		/// loaded.
		/// </summary>
		public static void startRootNode(int n, string s){
			if (n != -1) {
				GameDatas.Instance.rootManagerSave.currentNode.id = n;
			}
			if (!string.IsNullOrEmpty (s)) {
				GameDatas.Instance.rootManagerSave.currentNode.file = s;
			}

			if (n != -1 || !string.IsNullOrEmpty (s)) {
				SceneManager.LoadScene ("RootManagerStart");
			}
		}
		public static void startRootNode(string m, string s){
			// Looks the name up in the loaded file when s is empty or already loaded; otherwise it
			// reads file s from disk just for this lookup, using empty data if the load fails.
			int r = (string.IsNullOrEmpty (s) || s == backupFile) ? GetNodeNo(m) : (BinaryLoad.LoadFromBinaryFileZip<NodeEditDataSave> (Application.streamingAssetsPath + "/data/" + s + ".dat") ?? new NodeEditDataSave ()).findNodes (m);
			Debug.Log ("-------------------->" + r + "/" + s);

			startRootNode (r, s);
		}
		[System.Obsolete("GoRootNodeに変更")]
		public static void goRootNode(){
			GoRootNode ();
		}
		[System.Obsolete("GoRootNodeに変更")]
		public static void goRootNode(string s){
			GoRootNode (s);
		}
		[System.Obsolete("GoRootNodeに変更")]
		public static void goRootNode(int n){
			GoRootNode (n);
		}

		/// <summary>
		/// The forms of GoRootNode leave the current node through the "RootManagerEnd" scene. The
		/// string form names the out link to take through over; the int form sets the next id
		/// directly and clears over so onEndNode keeps that id.
		/// </summary>
		public static void GoRootNode(){
			SceneManager.LoadScene ("RootManagerEnd");
		}
		public static void GoRootNode(string s){
			GameDatas.Instance.rootManagerSave.over = s;
			SceneManager.LoadScene ("RootManagerEnd");
		}
		public static void GoRootNode(int n){
			RootManagerSaveSet m = GameDatas.Instance.rootManagerSave;
			m.nextNode.id = n;
			m.over = string.Empty;
			SceneManager.LoadScene ("RootManagerEnd");
		}
		/// <summary>
		/// Jumps straight to a node without following out links; -1 or an empty file keeps the
		/// current value.
		/// </summary>
		public static void GoToRootNode(int n, string s){
			RootManagerSaveSet m = GameDatas.Instance.rootManagerSave;
			if (!string.IsNullOrEmpty (s)) {
				m.currentNode.file = s;
			}
			if (n > -1) {
				m.currentNode.id = n;
			}
			m.over = string.Empty;
			SceneManager.LoadScene ("RootManagerStart");
		}
		/// <summary>
		/// Applies the same jump as GoToRootNode without loading a scene, and returns 3, the event
		/// result that makes the mode 1 handling restart at the new node.
		/// </summary>
		public static int SetToRootNode(int n, string s){
			RootManagerSaveSet m = GameDatas.Instance.rootManagerSave;
			if (!string.IsNullOrEmpty (s)) {
				m.currentNode.file = s;
			}
			if (n > -1) {
				m.currentNode.id = n;
			}
			m.over = string.Empty;

			return 3;
		}
		/// <summary>
		/// Only stores the out-link name; onEndNode reads it when the node is next left.
		/// </summary>
		public static void nextRootNode(string s){
			GameDatas.Instance.rootManagerSave.over = s;
		}

		/// <summary>
		/// Needs the system data loaded by an earlier Start. It resets the current node to id 0 of
		/// the start file, sets status 2 and resets user data before loading the title.
		/// </summary>
		public static void OnReturnTitle(){
			RootManagerSaveSet m = GameDatas.Instance.rootManagerSave;
			m.currentNode.Set(0, m_nodesystemdatas.startNode);
			m.status = 2;

			GameDatas.Instance.userData.OnReturnTitle ();

			SceneManager.LoadScene (titleSceneName);
		}
	}
}
