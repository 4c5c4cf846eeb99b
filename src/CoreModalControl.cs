/*
 * Runs the UI modal system: a registry of control objects that each carry a ControlBase and a
 * GraphicRaycaster, a stack of open modals, and a queue of pending open and close steps.
 * activeModal, restorModal and switchModal do not act at once. They enqueue CueModals entries, and
 * ModalUpdater starts one entry per LateUpdate, only while the state is Standby. Awake registers
 * the controls and turns off their raycasters. Start then loads extra scenes, calls OnAddModal on
 * each control and queues the first modal. Update passes mouse, touch, cancel and key input to the
 * active control only while m_LockInput is true and the state is Standby.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Core/CoreModalControl")]
public class CoreModalControl : MonoBehaviour {

	/// <summary>
	/// ModalUpdater reads only Standby. The queued open and close steps set Open or Close, so after
	/// one of them runs, the queue pauses until SetStandby is called.
	/// </summary>
	public enum State
	{
		Start,
		Setting,
		Standby,
		modeling,
		Open,
		Close,
		OpenClose,
	}

	private State m_State = State.Start;
	public State ModalState { get { return m_State; } }

	[SerializeField]
	private EventSystem m_EventSystemTarget;
	public EventSystem EventSystemTarget{ get { return m_EventSystemTarget; } }

	/// <summary>
	/// Registered control objects. The set ignores duplicates, and activeModal, switchModal and
	/// restorModal act only on objects in it.
	/// </summary>
	private HashSet<GameObject> m_controlList = new HashSet<GameObject>();
	public GameObject[] controlList { get { return m_controlList.ToArray(); } }

	/// <summary>
	/// Open modals, with the most recent on top. activeModalExec pushes one entry here and one on
	/// m_modalButton at the same time.
	/// </summary>
	private Stack<GameObject> m_modalStack = new Stack<GameObject>();
	public GameObject[] modalStack { get { return m_modalStack.ToArray(); } }

	/// <summary>
	/// Objects to reselect when the modal beneath the top one is shown again. The pushed value is
	/// the caller's robj, or backupSelectTarget when robj is null.
	/// </summary>
	private Stack<GameObject> m_modalButton = new Stack<GameObject>();
	public GameObject[] modalButton { get { return m_modalButton.ToArray(); } }
	/// <summary>
	/// The control that receives OnClick, OnRightClick and OnKeyUpdate from Update.
	/// </summary>
	public GameObject avtiveGameObject;
	public string startGameObject;
	public string[] addSceneList;

	/// <summary>
	/// One queued step: an object and the coroutine to start for it. activeModal's duplicate check
	/// reads only obj. Action entries carry a null obj.
	/// </summary>
	public class CueModals
	{
		public string id;	/** ID/Guid */
		public GameObject obj;	/** obnject */
		public IEnumerator action;	/** event type */
		public CueModals(GameObject o, IEnumerator a, string i) {
			obj = o;
			action = a;
			// An empty or null id is replaced with a new Guid string. Every call in this class
			// passes string.Empty, so each entry gets a fresh Guid.
			if (string.IsNullOrEmpty(i)) {
				id = System.Guid.NewGuid().ToString();
			} else {
				id = i;
			}
		}
	}

	private Queue<CueModals> m_modalCue = new Queue<CueModals>();
	public CueModals[] modalCue { get { return m_modalCue.ToArray(); } }

	[System.NonSerialized]
	public List<GameObject> destroyPrefab = new List<GameObject>();

	private UnityEngine.UI.GraphicRaycaster m_graphicRaycaster = null;	// 有効にするコントロールオブジェクト

	public bool startLockInput = true;

	private static CoreModalControl m_instance;
	public static CoreModalControl Instance{ get { return m_instance; } }

	public bool isLockInput { get { return m_LockInput; } }
	private bool _masterLockInput = false;

	bool m_LockInput = false;

	bool _UnLockInputCancel;

	/// <summary>
	/// Seconds left to wait for the current additive scene. addModal sets it to 0 so
	/// LoadSceneTimeOut moves on as soon as that scene's control registers.
	/// </summary>
	private float m_sceneLoadWait;

	/// <summary>
	/// Pending reselection target. The next SetFocusActive call, which runs every Update, moves it
	/// into backupSelectTarget and sets focusActiveSelect, so the call in the following frame
	/// selects it.
	/// </summary>
	public static GameObject StackSelectTarget;
	public static void SetfocusActiveSelect() { focusActiveSelect = true; }
	public static void SetfocusActiveSelect(string g)
	{
		var obj = GameObject.Find(g);
		if (obj!=null) {
			SetfocusActiveSelect(obj);
		}
	}
	public static void SetfocusActiveSelect(GameObject g)
	{
		StackSelectTarget = g;
	}
	static bool focusActiveSelect = false;

	/// <summary>
	/// Returns true when the current EventSystem selection is the GameObject of any Selectable in
	/// b. It returns false for an empty array.
	/// </summary>
	public static bool IsCheckSelect(UnityEngine.UI.Selectable[] b)
	{
		var c = EventSystem.current.currentSelectedGameObject;
		foreach (UnityEngine.UI.Selectable a in b) {
			if (c == a.gameObject) {
				return true;
			}
		}
		return false;
	}


	public static bool IsTouch
	{
		get {
			return Input.touchCount > 0;
		}
	}
	public static int touchCount = 0;
	public static void SetTouch() { }

	public static int touchCountStack =1;

	/// <summary>
	/// Makes every CanvasScaler scale with screen size and match by Expand against m_ScreenSize,
	/// which defaults to 1280x720.
	/// </summary>
	void SetCanvasScaler()
	{
		UnityEngine.UI.CanvasScaler[] objs = GameObject.FindObjectsOfType<UnityEngine.UI.CanvasScaler>();

		foreach (UnityEngine.UI.CanvasScaler obj in objs) {
			obj.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
			obj.referenceResolution = m_ScreenSize;
			obj.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.Expand;
		}
	}

	[SerializeField]
	Vector2	m_ScreenSize = new Vector2(1280,720);

	/// <summary>
	/// m_LockInput starts from startLockInput. Each control's raycaster is turned off and
	/// navigation events are disabled, so UI input stays off until setLock(true).
	/// </summary>
	void Awake() {
		m_State = State.Start; Debug.Log("--------------------->State.Start");
		// プロパティ保存
		m_instance = this;
		GameDatas.GetInstance();
		m_graphicRaycaster = null;
		m_LockInput = startLockInput;

		// スタックのリセット
		m_modalStack.Clear();

		// ダイアログプレファブ
		var dpf = (GameObject)Resources.Load("DefaultDialogPrefab");
		// Both prefabs are instantiated before the ControlBase search below. A ControlBase on them
		// is therefore registered under the names set here, which lets GetModal("Dialog") find the
		// dialog.
		var dpo = GameObject.Instantiate(dpf);
		dpo.name = "Dialog";

		// ヘルププレファブ
		var dph = (GameObject)Resources.Load("DefaultHelpPrefab");
		var dpp = GameObject.Instantiate(dph);
		dpp.name = "HelpScene";

		// プロジェクト内全コントローラの検索
		ControlBase[] controlList = FindObjectsOfType<ControlBase>();
		m_controlList.Clear();

		// 初期化
		foreach (var control in controlList) {
			control.findSelectable();
			m_controlList.Add(control.gameObject);

			// コントロールは全部切る
			var graphicRaycaster = control.GetComponent<UnityEngine.UI.GraphicRaycaster>();
			// A raycaster is turned back on only when it becomes m_graphicRaycaster and
			// setLock(true) is called.
			graphicRaycaster.enabled = false;
		}

		if (Debug.isDebugBuild) {
			// DebugCanvas型
			var dbpf = (GameObject)Resources.Load("DebugCanvasScenePrefab");
			var dbpo = GameObject.Instantiate(dbpf);
		}

		EventSystemTarget.sendNavigationEvents = false;
	}

	/// <summary>
	/// Checks scenes that are already loaded, so LoadSceneTimeOut does not load a scene a second
	/// time.
	/// </summary>
	bool ContainsScene(string sceneName) {
		for(int i=0; i<SceneManager.sceneCount; i++) {
			if (SceneManager.GetSceneAt (i).name == sceneName) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses a 5-second timeout for each scene.
	/// </summary>
	void Start () {
		// load全部終わったら、最後にやる
		StartCoroutine (LoadSceneTimeOut(5));
	}

	/// <summary>
	/// For each scene in addSceneList, the coroutine waits up to `to` seconds, or not at all if the
	/// scene is already loaded. For example, two unloaded scenes with no addModal call take about
	/// 10 seconds plus frames. It then calls OnAddModal on each registered control and enqueues
	/// startGameObject. It sets Standby last, so the first LateUpdate after that opens the start
	/// modal.
	/// </summary>
	IEnumerator LoadSceneTimeOut(float to) {
		m_State = State.Setting; Debug.Log("--------------------->State.Setting");
		foreach (var n in addSceneList) {
			m_sceneLoadWait = to;
			if (!ContainsScene(n)) {
				SceneManager.LoadScene (n, LoadSceneMode.Additive);
			} else {
				m_sceneLoadWait = 0;
			}
			Debug.Log ("LoadSceneTimeOut.load= " + n);
			// 1フレーム休む
			yield return 0;

			while (m_sceneLoadWait > 0) {
				m_sceneLoadWait -= Time.deltaTime;
				yield return 0;
			}
			Debug.Log ("LoadSceneTimeOut.load.end");
		}

		// addModalを叩いて、murelarコントロールしている部分の初期化を行わせる
		foreach (var c in m_controlList) {
			Debug.Log ("OnAddModal= " + c);
			c.GetComponent<ControlBase> ().OnAddModal ();
		}

		// 初期化終了後、ここで初期画面起動
		if (!string.IsNullOrEmpty (startGameObject)) {
			Debug.Log ("activeModal= " + startGameObject);
			activeModal (startGameObject);
		}
		m_State = State.Standby;Debug.Log("--------------------->State.Stanby");
		yield break;
	}

	/// <summary>
	/// Starts at most one queued step per call. Every Exec coroutine in this class finishes in its
	/// first step, so its work runs inside StartCoroutine.
	/// </summary>
	public void ModalUpdater()
	{
		if (m_modalCue.Count > 0 && m_State == State.Standby) {
			StartCoroutine(m_modalCue.Dequeue().action);
		}
	}

	/// <summary>
	/// Checks every active Component with an `as` cast, so T may be an interface.
	/// </summary>
	public T[] FindObjectOfInterfaces<T>() where T : class
	{
		var list = new List<T> ();
		foreach (var c in GameObject.FindObjectsOfType<Component>()) {
			var i = c as T;
			if( i != null ) {
				list.Add (i);
			}
		}
		var array = new T[list.Count];
		int n = 0;
		foreach (var c in list) {
			array [n] = c;
			n++;
		}
		return array;
	}

	public static UnityEngine.EventSystems.PointerEventData GetPointerEventData()
	{
		return GetPointerEventData (-1);
	}

	/// <summary>
	/// Maps 0, 1 and 2 to the left, right and middle buttons. Any other value, such as the -1 from
	/// the overload above, leaves the button unset.
	/// </summary>
	public static UnityEngine.EventSystems.PointerEventData GetPointerEventData(int n)
	{
		var d = new UnityEngine.EventSystems.PointerEventData (EventSystem.current);
		switch (n) {
		case 0:
			d.button = UnityEngine.EventSystems.PointerEventData.InputButton.Left;
			break;
		case 1:
			d.button = UnityEngine.EventSystems.PointerEventData.InputButton.Right;
			break;
		case 2:
			d.button = UnityEngine.EventSystems.PointerEventData.InputButton.Middle;
			break;
		}

		return d;
	}

	public static UnityEngine.EventSystems.PointerEventData GetPointerEventDataLeft()
	{
		var d = new UnityEngine.EventSystems.PointerEventData (EventSystem.current);
		d.button = UnityEngine.EventSystems.PointerEventData.InputButton.Left;
		return d;
	}

	public void ExecuteClick(GameObject o)
	{
		ExecuteEventClick (o);
	}

	public void ExecuteEnter(GameObject o)
	{
		ExecuteEventEnter (o);
	}

	public void EventSubmit(GameObject o)
	{
		ExecuteEventSubmit (o);
	}

	public static bool ExecuteEventClick(string s)
	{
		return ExecuteEventClick (GameObject.Find (s), 0);
	}

	public static bool ExecuteEventClick(string s, int n)
	{
		return ExecuteEventClick (GameObject.Find (s), n);
	}

	public static bool ExecuteEventClick(GameObject s)
	{
		return ExecuteEventClick (s, 0);
	}

	/// <summary>
	/// Returns false for a null object. Otherwise it returns the result of ExecuteEvents.Execute
	/// with a pointer-click event for button n.
	/// </summary>
	public static bool ExecuteEventClick(GameObject g, int n)
	{
		bool b = false;
		if (g != null) {
			b = ExecuteEvents.Execute (g, GetPointerEventData(n), ExecuteEvents.pointerClickHandler);
		}
		return b;
	}

	public static bool ExecuteEventEnter(GameObject g)
	{
		bool b = false;
		if (g != null) {
			b = ExecuteEvents.Execute (g, GetPointerEventData (0), ExecuteEvents.pointerEnterHandler);
		}
		return b;
	}

	public static bool ExecuteEventSubmit(GameObject g)
	{
		bool b = false;
		if (g != null) {
			// Sends submit with null event data.
			b = ExecuteEvents.Execute (g, null, ExecuteEvents.submitHandler);
		}
		return b;
	}

	public void SetSelectFind(string s)
	{
		var g = GameObject.Find (s);
		if (g) {
			SetSelect (g);
		}
	}

	public void ClearSelect()
	{
		m_EventSystemTarget.SetSelectedGameObject (null, null);
	}

	public void SetSelect(GameObject obj)
	{
		if (obj) {
			m_EventSystemTarget.SetSelectedGameObject (obj);
		}
	}

	public GameObject GetSelect() {
		return m_EventSystemTarget.currentSelectedGameObject;
	}
	public bool GetSelect(GameObject g) {
		return m_EventSystemTarget.currentSelectedGameObject == g;
	}

	public GameObject SelectedGameObject { get { return m_EventSystemTarget.currentSelectedGameObject; } }


	public static GameObject prevSelectTarget
	{
		get;
		set;
	}

	public GameObject backupSelectTarget
	{
		get { return CoreSystem.coreExpanderEventBase.backupSelectTarget; }
	}

	/// <summary>
	/// Called every Update with the current focusActive value. While it is true, backupSelectTarget
	/// is reselected if the selection is missing, inactive or flagged. UnityEngine.Object's bool
	/// conversion treats a null or destroyed selection as false.
	/// </summary>
	public void SetFocusActive(bool b) {
		focusActive = b;
		if (focusActive) {
			if (SelectedGameObject==false || !SelectedGameObject.activeSelf || focusActiveSelect) {
				if (CoreSystem.coreExpanderEventBase.backupSelectTarget) {
					focusActiveSelect = false;
					SetSelect (CoreSystem.coreExpanderEventBase.backupSelectTarget);
				}
			}
		}
		// Runs after the reselect check, so a target moved here is selected on the next call, not
		// this one.
		if (StackSelectTarget != null) {
			focusActiveSelect = true;
			CoreSystem.coreExpanderEventBase.backupSelectTarget = StackSelectTarget;
			StackSelectTarget = null;
		}
	}
	public bool focusActive = true;

	public void TestFocusActive() {
	}

	public void ResetFocus() {
		SetSelect(null);
	}

	/// <summary>
	/// Quits after saving only when DialogControl.Quiting is set. Otherwise it cancels the quit and
	/// asks the registered "Dialog" control to show its quit dialog.
	/// </summary>
	void OnApplicationQuit() {
		if (DialogControl.Quiting) {
			// save
			GameDatas.Instance.saveSystemDatas();
			Application.Quit();
		} else {
			var dialog = GetModal ("Dialog");
			if (dialog!=null) {
				var dc = dialog.GetComponent<DialogControl>();
				dc.quitDialog();
			}
			Application.CancelQuit();
		}
	}


	void Update (){
		GameDatas.FullScreenCheck ();

		SetFocusActive (focusActive);

		// キーの取り込みを最初にする
		if (Input.GetButtonDown ("Quit")) {
			Application.Quit ();
		}
		// _paused holds the focus state, so input is passed on only while the window has focus.
		// The checks run in order: right click alone; then Cancel with no mouse button held and no
		// InputField selected, so Esc typed in a text field does not close a modal; then left
		// click or a new touch; otherwise a key update every frame.
		if (isLockInput && m_State == State.Standby) {
			if (_paused) {
				// PC用
				if (!Input.GetMouseButton(0) && Input.GetMouseButtonDown (1) && !Input.GetMouseButton(2)) {
					callRightClick ();
				} else if (Input.GetButtonDown ("Cancel") && !Input.GetMouseButton(0) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2)
					&& !(EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<UnityEngine.UI.InputField>() != null)) {	// Cancel == Esc
					callRightClick ();
				} else if ((Input.GetMouseButtonDown (0) || (IsTouch && Input.GetTouch(0).phase == TouchPhase.Began)) && !Input.GetMouseButton(1) && !Input.GetMouseButton(2)) {
					SetTouch ();
					callClick ();
				} else {
					callKeyUpdate ();
				}
			}
		}
	}

	/// <summary>
	/// Runs queued steps after all Update input has been handled in the frame.
	/// </summary>
	void LateUpdate(){
		ModalUpdater ();	// 最後にまとめて
	}

	void FixedUpdate(){
	}

	/// <summary>
	/// Set from OnApplicationFocus, so true means the window has focus. It starts as true.
	/// </summary>
	bool _paused = true;
	private void OnApplicationFocus(bool focusStatus){
		_paused = focusStatus;	// フォーカスあるないに関係なく管理すること！
	}

	/// <summary>
	/// Keeps the previous raycaster if obj is null or has no GraphicRaycaster.
	/// </summary>
	public void setGraphicRaycaster(GameObject obj)
	{
		if (obj) {
			var raycast = obj.GetComponent<UnityEngine.UI.GraphicRaycaster> ();
			if (raycast) {
				m_graphicRaycaster = raycast;
			}
		}
	}

	/// <summary>
	/// True enables the current raycaster and navigation events, and false disables them. After
	/// SetUnLockInputCancel, exactly one setLock(true) call is dropped. setLock(false) calls are
	/// not dropped and leave the flag set.
	/// </summary>
	public void setLock(bool b) {
		if (_UnLockInputCancel && b) {
			_UnLockInputCancel = false;
			return;
		}
		m_LockInput = b; Debug.Log("setLock= "+m_LockInput);
		if (m_graphicRaycaster) {
			m_graphicRaycaster.enabled = m_LockInput;
		}
		EventSystemTarget.sendNavigationEvents = m_LockInput;
	}

	/// <summary>
	/// When the call is dropped, the selection is not changed either.
	/// </summary>
	public void setLock(bool b, GameObject obj) {
		if (_UnLockInputCancel && b) {
			_UnLockInputCancel = false;
			return;
		}
		setLock(b);
		if (obj != null) {
			SetSelect(obj);
		}
	}

	public void setLock(bool b, string str) {
		if (_UnLockInputCancel && b) {
			_UnLockInputCancel = false;
			return;
		}
		setLock(b);
		if (!string.IsNullOrEmpty(str)) {
			SetSelectFind(str);
		}
	}

	public bool getLock() {
		return m_LockInput;
	}
	public void setMasterLock(bool b) {
		_masterLockInput = b;
	}
	public bool getMasterLock() {
		return _masterLockInput;
	}

	public void SetUnLockInputCancel() {
		_UnLockInputCancel = true;
	}

	public void activeModal(GameObject obj)
	{
		activeModal (obj, null);
	}

	public void activeModal(string s) {
		activeModal (GetModal (s), null);
	}
	public void activeModal(string s,GameObject o) {
		activeModal (GetModal (s), o);
	}
	public void activeModal(string s, string o) {
		activeModal (GetModal (s), GetModal (o));
	}

	/// <summary>
	/// Ignores obj if any queued entry already refers to it, including a queued close, and ignores
	/// objects that are not registered. Input is disabled now, not when the step runs.
	/// </summary>
	public void activeModal(GameObject obj, GameObject robj)
	{
		// 既に登録しているのを追加しない
		if (m_modalCue.Any (a => a.obj == obj)) {
			return;
		}
		if (m_controlList.Contains(obj))
		{
			setLock(false);
			m_modalCue.Enqueue(new CueModals(obj, activeModalExec (obj, robj), string.Empty));
			Debug.Log("activeModal.add= "+obj.name+"/"+robj+"= "+m_modalCue.Count);
		}
	}

	/// <summary>
	/// Pushes the return target and the modal, makes the modal active, points the raycaster at it
	/// and copies its focusActive before OnOpen. It does not enable input, which is left to a later
	/// setLock(true).
	/// </summary>
	IEnumerator activeModalExec(GameObject obj, GameObject robj)
	{
		m_State = State.Open;
		Debug.Log("activeModal.start= " + m_modalStack.Count);
		if (robj != null) {
			m_modalButton.Push(robj);
		} else {
			m_modalButton.Push(CoreSystem.coreExpanderEventBase.backupSelectTarget);
		}
		m_modalStack.Push(avtiveGameObject = obj);
		Debug.Log("activeModalExec= "+obj+"/"+robj+"/"+SelectedGameObject);
		setGraphicRaycaster(avtiveGameObject);
		focusActive = avtiveGameObject.GetComponent<ControlBase>().focusActive;
		obj.GetComponent<ControlBase>().OnOpen();
		yield break;
	}


	/// <summary>
	/// Closes every open modal, then runs ac once the queued close steps before it have run.
	/// </summary>
	public void restorModalEvent(System.Action ac)
	{
		restorModal (null, ac);
	}

	public void restorModal()
	{
		restorModal(avtiveGameObject);
	}

	public void restorModal(string s)
	{
		var obj = GameObject.Find (s);
		restorModal (obj);
	}

	public void restorModal(GameObject obj)
	{
		restorModal (obj, null);
	}

	/// <summary>
	/// When b is true, the next setLock(true) call is dropped.
	/// </summary>
	public void restorModal(GameObject obj, bool b)
	{
		if (b) {
			SetUnLockInputCancel();
		}
		restorModal(obj, null);
	}

	/// <summary>
	/// Closes modals from the top down to and including obj, or closes all of them when obj is
	/// null. For example, with stack [A,B,C] and C on top, restorModal(B) enqueues: close C, reopen
	/// B, close B, reopen A. Each reopen pops one return target, leaving [A]. If the stack empties,
	/// it is reset and ac is queued last.
	/// </summary>
	public void restorModal(GameObject obj, System.Action ac)
	{
		Debug.Log("restorModal= "+obj+"/"+ac);
		if ((m_controlList.Contains(obj) && m_modalStack.Contains(obj)) || obj == null) {
			while(m_modalStack.Count > 0) {
				var o = m_modalStack.Pop();
				m_modalCue.Enqueue(new CueModals(o, restorModalExec(o), string.Empty));

				// まだ・・・ある？
				if (m_modalStack.Count > 0) {
					m_modalCue.Enqueue(new CueModals(m_modalStack.Peek(), reactiveModalExec(m_modalStack.Peek(), m_modalButton.Pop()), string.Empty));
					Debug.Log("restorModal.add= " + m_modalStack.Count);
				}

				// 指定ならここで終了
				if (o == obj) {
					break;
				}
			}

			// 無くなったのでリセット
			if (m_modalStack.Count == 0) {
				resetModal();
				if (ac != null) {
					m_modalCue.Enqueue(new CueModals(null, NodeActionExec(ac), string.Empty));
				}
			}
			Debug.Log("m_modalCue.total= "+m_modalCue.Count);
		}
	}

	/// <summary>
	/// Loads the scene in single mode, which replaces all loaded scenes.
	/// </summary>
	IEnumerator LoadSceneExec(string scene)
	{
		Debug.Log("restorModalExec.LoadScene= " + m_modalStack.Count);
		SceneManager.LoadScene (scene);
		Debug.Log("restorModalExec.end");
		yield break;
	}
	/// <summary>
	/// Does not change State, so the next queued step can run on the following LateUpdate.
	/// </summary>
	IEnumerator NodeActionExec(System.Action ac)
	{
		Debug.Log("restorModalEvent.NodeActionExec= " + m_modalStack.Count);
		ac ();
		Debug.Log("restorModalEvent.end");
		yield break;
	}

	/// <summary>
	/// Makes the closing modal active and disables input before OnClose.
	/// </summary>
	IEnumerator restorModalExec(GameObject obj)
	{
		Debug.Log("restorModalExec.start= " + m_modalStack.Count);
		m_State = State.Close;
		avtiveGameObject = obj;
		setLock(false);
		if (avtiveGameObject) {
			avtiveGameObject.GetComponent<ControlBase> ().OnClose ();
		}
		Debug.Log("restorModalExec.end");
		yield break;
	}

	/// <summary>
	/// Shows an already stacked modal again without pushing anything, and restores its saved
	/// selection. SetSelect ignores a null robj.
	/// </summary>
	IEnumerator reactiveModalExec(GameObject obj, GameObject robj)
	{
		Debug.Log("reactiveModalExec.start= "+obj+"/"+robj+"= "+m_modalStack.Count);
		m_State = State.Open;
		avtiveGameObject = obj;
		setGraphicRaycaster(avtiveGameObject);
		focusActive = avtiveGameObject.GetComponent<ControlBase>().focusActive;
		avtiveGameObject.GetComponent<ControlBase> ().OnOpen ();
		SetSelect(robj);
		Debug.Log("reactiveModalExec.end= " + avtiveGameObject.name + " =" + m_modalStack.Count);
		yield break;
	}

	public void switchModal(string s) {
		var obj = GameObject.Find(s);
		switchModal(obj, null);
	}
	/// <summary>
	/// Enqueues three steps: close the top modal, reopen the one beneath it, then open obj. Stack
	/// Pop and Peek throw on an empty stack, so at least two modals must be open.
	/// </summary>
	public void switchModal(GameObject obj, GameObject robj)
	{
		if (m_controlList.Contains(obj))
		{
			var o = m_modalStack.Pop();
			m_modalCue.Enqueue(new CueModals(o, restorModalExec (o), string.Empty));
			m_modalCue.Enqueue(new CueModals(m_modalStack.Peek(), reactiveModalExec(m_modalStack.Peek(), m_modalButton.Pop()), string.Empty));
			m_modalCue.Enqueue(new CueModals(obj, activeModalExec (obj, robj), string.Empty));
		}
	}

	/// <summary>
	/// Lets ModalUpdater start the next queued step after an open or close step has set Open or
	/// Close.
	/// </summary>
	public void SetStandby()
	{
		m_State = State.Standby;
		Debug.Log("SendWaitUnlocked= "+m_State);
	}

	public bool IsStandby { get { return m_State == State.Standby; } }


	/// <summary>
	/// Clears only the modal stack and the active object. The return-target stack and the queue are
	/// left as they are.
	/// </summary>
	public void resetModal()
	{
		m_modalStack.Clear();
		avtiveGameObject = null;
		Debug.Log ("resetModal= " + m_modalStack.Count);
	}

	// 現在アクティブのゲームオブジェクトを追加する
	public void addModal(GameObject obj){
		if (!m_controlList.Contains (obj)) {
			m_controlList.Add (obj);
			var raycast = obj.GetComponent<UnityEngine.UI.GraphicRaycaster> ();
			raycast.enabled = false;
			ControlBase control = obj.GetComponent<ControlBase> ();
			control.OnAddModal ();

			// 読み込みウェイトを止める
			m_sceneLoadWait = 0;
			Debug.Log ("addModal("+obj+")= " + m_controlList.Count);
		}
	}

	public void delModal(GameObject obj) {
		if (m_controlList.Contains (obj)) {
			m_controlList.Remove (obj);
			Debug.Log("addModal("+obj+")= "+m_controlList.Count);
		}
	}

	/// <summary>
	/// Returns the first registered object whose name equals str, or null. HashSet order is not
	/// defined, so duplicate names can match either object.
	/// </summary>
	public GameObject GetModal(string str)
	{
		var g = m_controlList.FirstOrDefault(a => a.name.Equals(str));
		Debug.Log("GetModal= "+str+"=>"+g);
		return g;
	}

	public void callOpen(string str) {
		var g = m_controlList.FirstOrDefault (a => a.name.Equals (str));
		if (g != null) {
			activeModal(g);
			Debug.Log("callOpen= "+g);
		}
	}

	/// <summary>
	/// Calls OnOpen on the active control again without changing the stack or the queue.
	/// </summary>
	public void OnCallOpen()
	{
		avtiveGameObject.GetComponent<ControlBase>().OnOpen();
	}

	public void callClose(string str) {
		var g = m_controlList.FirstOrDefault (a => a.name.Equals (str));
		if (g != null) {
			restorModal(g);
			Debug.Log("callClose= "+g);
		}
	}


	private void callKeyUpdate()
	{
		if (avtiveGameObject) {
			avtiveGameObject.GetComponent<ControlBase> ().OnKeyUpdate ();
		}
	}

	private void callRightClick()
	{
		if (avtiveGameObject) {
			avtiveGameObject.GetComponent<ControlBase> ().OnRightClick ();
		}
		Debug.Log("callRightClick= "+m_modalStack.Count);
	}

	private void callClick() {
		if (avtiveGameObject) {
			avtiveGameObject.GetComponent<ControlBase> ().OnClick ();
		}
	}

	public ControlBase GetAvtiveControl()
	{
		if (avtiveGameObject == null) {
			return null;
		}
		return avtiveGameObject.GetComponent<ControlBase> ();
	}

	public void CallUpdateDrawEvent()
	{
		
		var control = GetAvtiveControl ();
		if (control != null) {
			control.CallUpdateDrawEvent ();
		}
	}

	public static void CheckPause()
	{
		CheckPause (string.Empty);
	}
	public static void CheckPause(string s)
	{
	}

}
