/*
 * Base for screen-space battle panels. A subclass attaches its panel to a canvas with SetCamera,
 * then places it over a world object with OnConvert or at a fixed spot with FixedCoordinate.
 * OnView and OnClose drive two flags, and Update destroys the object on the first frame after
 * OnClose.
 */
using UnityEngine;

	namespace BattleSystem {

	//--------------------
	// UIベースクラス
	//--------------------
	public abstract class PanelViewBase : MonoBehaviour {

		Camera _viweCamera;
		GameObject _HUD;

		bool _isShow;
		bool _isDestroy;

        protected BattleView BV;

		protected bool isDestroy{
			get { return _isDestroy; }
			private set{ _isDestroy = value; }
		}
		protected bool isShow{
			get { return _isShow; }
			private set{ _isShow = value; }
		}
		void Awake() {
			isDestroy = false;
			isShow = false;
            // Each panel looks up the object named CanvasUi in Awake, so that object must exist
            // and carry a BattleView component.
            BV = GameObject.Find("CanvasUi").GetComponent<BattleView>();
		}

		/// <summary>
		/// カメラポジションを取得
		/// </summary>
		/// <param name="c">camera</param>
		/// <param name="obj">表示先キャンバスのオブジェクト</param>
		protected void SetCamera(Camera c,GameObject obj) {
			// Must run before OnConvert, which reads both stored references.
			_viweCamera = c;
			_HUD = obj;
			transform.SetParent(_HUD.transform);
		}
		/// <summary>
		/// 座標に合わせて移動
		/// </summary>
		/// <param name="target">Target.</param>
		/// <param name="offset">Offset.</param>
		protected void OnConvert(Transform target, Vector2 offset) {
			// 画面のワールド座標⇒画面座標へ矯正処理
			Vector2 viewPos   = _viweCamera.WorldToViewportPoint(target.position);
			// The viewport position, 0 to 1, is scaled to the HUD size and shifted so 0.5 lands at
			// the centre; with width 800 and x 0.75, 600 - 400 gives 200 before the offset.
			RectTransform hud = _HUD.GetComponent<RectTransform>();
			// 変換後の座標を作る
			Vector2 worldObject = new Vector2(viewPos.x * hud.sizeDelta.x - (hud.sizeDelta.x * 0.5f) + offset.x, viewPos.y * hud.sizeDelta.y - (hud.sizeDelta.y * 0.5f) + offset.y);
			// 作った座標をキャラの頭上座標にする
			transform.GetComponent<RectTransform>().anchoredPosition = worldObject;
		}
		/// <summary>
		/// 固定座標
		/// </summary>
		protected void FixedCoordinate(int side) {
			// Side 0 goes 160 right of the anchor and any other side 160 left, both 85 down.
			int _X  = (side == 0)? 160: -160;
			transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(_X , -85f);
		}
        /// <summary>
        /// 表示
		/// </summary>
		protected void OnView() {
			isShow = true;
		}
		protected void OnDelete(int count) {
		}
		protected void OnClose() {
			isShow    = false;
            isDestroy = true;
		}
		void OnDestroy() {
			if( isDestroy ) {
				// The flag is reset before Destroy so that Unity's own OnDestroy call during
				// teardown finds it off.
				isDestroy = false;
				Object.Destroy(gameObject);
			}
		}
		void Update() {
			OnDestroy();
		}
	}
}
