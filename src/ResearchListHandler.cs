/*
 * Lays out one research page as a 5x5 grid of 25 cells. SetupMatrixData selects the page toggle
 * and builds a 25-slot list with each page entry placed at its row index and linked to its grid
 * neighbours. OnCallUpdareDraw then opens the neighbours of entries that allow it, draws the
 * cells, wires keyboard navigation, shows the lab level and enables page toggles by their
 * conditions. GetData, GetExp and SetLevelUp index that list by grid position, so SetupMatrixData
 * must run first.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ResearchListHandler : ComponentsBase, ICallUpdareDraw {
	// 専用クラス
	public class matrixDatas {
		// 右ののマトリックス番号
		public int right;
		// 左ののマトリックス番号
		public int left;
		// 下の方向のマトリックス番号
		public int down;
		// 上の方向のマトリックス番号
		public int up;
		// 情報
		public DataSet.ResearchMatrixSet data;

		public matrixDatas () {
			right = -1;
			left = -1;
			down = -1;
			up = -1;
			data = null;
		}
	}

	[SetComponent ("top/level")]
	[SerializeField]
	private CoreSystem.valueControl _level;
	[SerializeField]
	[SetComponent ("top/levelbar")]
	private CoreSystem.valueControl _levelbar;
	[SetComponent ("top/pages/Toggle{0}", 9)]
	[SerializeField]
	private Toggle[] _Toggle;
	[SetComponent ("matrix/Res{0}", 25)]
	[SerializeField]
	private ResUnitHandler[] _Res;
	[SerializeField]
	[SetComponent ("matrix")]
	private CoreSystem.coreSelectedEventExpander _reciever = null;

	// マトリックスのデータをセット
	private List<matrixDatas> _datas;

	/// <summary>
	/// A single instance runs the level-up function named by each entry.
	/// </summary>
	private Conditions.ResearchMatrixFunctions _function = new Conditions.ResearchMatrixFunctions ();

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// ページを開けるかチェック
	public void SetPageOpen () {
		Conditions.ResearchMatrixConditions a = new Conditions.ResearchMatrixConditions ();
		for (int c = 0; c < 9; c++) {
			// Each of the nine page toggles is interactable only when its condition for that page
			// index holds.
			_Toggle [c].interactable = a.GetConditions (c);
		}
	}

	// 研究レベルの反映
	public void DrawDataLevel () {
		// Every 10 exp makes one lab level: 37 exp shows level 4 with the bar at 7.
		_level.value1 = _userData.forceData.labExp / 10 + 1;
		_levelbar.value1 = _userData.forceData.labExp % 10;
	}

	// 描画
	// d : データ
	public void DrawData (List<matrixDatas> d) {
		if (d == null) {
			return;
		}
		_datas = d;

		// The list must hold 25 slots; empty slots hide their cell and give it index -1.
		for (int ii = 0; ii < 25; ii++) {
			if (d [ii] != null) {
				_Res [ii].Set (d [ii].data);
				_Res [ii].SetActive (true, ii);
			} else {
				_Res [ii].SetActive (false, ii);
			}
		}

		// The cells are wired as a grid five wide, with the side links taken from the receiver's
		// navigation.
		UnityEngine.UI.Selectable[] n = NavigationSetters.ConvertArray<UnityEngine.UI.Selectable, ResUnitHandler>(_Res);
		NavigationSetters.SetterSelectable (n, 5);
		NavigationSetters.SideSetterSelectable (n, _reciever.navigation);
	}

	public void OnCallUpdareDraw () {
		// Open flags are updated before drawing so newly opened neighbours are shown open in the
		// same redraw.
		SetMatrixEnable (_datas);
		DrawData (_datas);
		DrawDataLevel ();
		SetPageOpen ();
	}

	// 指定ページのデータを取得
	// n : ページ
	private List<DataSet.ResearchMatrixSet> GetPage (int n) {
		List<DataSet.ResearchMatrixSet> ss = new List<DataSet.ResearchMatrixSet> ();

		foreach (DataSet.ResearchMatrixSet d in _userData.ResearchMatrixData) {
			if (d.page == n) {
				ss.Add (d);
			}
		}
		return ss;
	}

	// マトリックス番号をセットする
	public void SetupMatrixData (int n) {
		_Toggle [n].isOn = true;
		_datas = SetMatrixData (n);
	}

	private List<matrixDatas> SetMatrixData (int n) {
		
		List<matrixDatas> md = new List<matrixDatas> ();
		for (int ii = 0; ii < 25; ii++) {
			md.Add (null);
		}

		// 指定した列のデータを取り出す
		List<DataSet.ResearchMatrixSet> ms = GetPage (n);

		// 取り出した情報でマトリックス位置を決める
		foreach (DataSet.ResearchMatrixSet a in ms) {
			matrixDatas sdd = new matrixDatas ();
			// Row is a grid position from 0 to 24 in rows of five. Row 9, for example, has no
			// right link, left 8, down 14 and up 4.
			sdd.right = ((a.row % 5) != 4) ? a.row + 1 : -1;
			sdd.left = ((a.row % 5) != 0) ? a.row - 1 : -1;
			sdd.down = (a.row < 20) ? a.row + 5 : -1;
			sdd.up = (a.row > 4) ? a.row - 5 : -1;
			sdd.data = a;
			// If two entries share a row, the later one overwrites the earlier.
			md [a.row] = sdd;
		}

		// 範囲チェック、接続地点が無ければ接続リソースを削除
		foreach (matrixDatas a in md) {
			if (a == null) {
				continue;
			}
			// 右
			if (a.right != -1 && md [a.right] == null) {
				a.right = -1;
			}
			// 左
			if (a.left != -1 && md [a.left] == null) {
				a.left = -1;
			}
			// 下
			if (a.down != -1 && md [a.down] == null) {
				a.down = -1;
			}
			// 上
			if (a.up != -1 && md [a.up] == null) {
				a.up = -1;
			}
		}

		return md;
	}
		
	// 選択可能か設定
	public void SetupMatrixEnable () {
		SetMatrixEnable (_datas);
	}

	// 選択可能を設定する
	// mat : 配列
	private void SetMatrixEnable (List<matrixDatas> mat) {
		foreach (matrixDatas mas in mat) {
			if (mas == null) {
				continue;
			}
			// Opening only ever sets open to true; a cell is never closed here.
			if (mas.data.IsNextOpen) {
				// 右側を開放する
				if (mas.right != -1) {
					mat [mas.right].data.open = true;
				}
				// 左側を開放する
				if (mas.left != -1) {
					mat [mas.left].data.open = true;
				}
				// 下側を開放する
				if (mas.down != -1) {
					mat [mas.down].data.open = true;
				}
				// 上側を開放する
				if (mas.up != -1) {
					mat [mas.up].data.open = true;
				}
			}
		}
	}

	// 開発実装を呼ぶ
	public void SetLevelUp(int n) {
		// Runs the entry's function with the entry itself as argument and adds its exp, but only
		// for an open, not yet completed entry.
		if (_datas[n].data.open && !_datas[n].data.IsComp) {
			_function.callFunction (
				_datas [n].data.GetFunction (),
				new object[] { _datas [n].data },
				null);

			_userData.forceData.labExp += _datas [n].data.exp;
		}
	}

	// 経験値を取得する
	public int GetExp (int n) {
		// Empty slots give 0 exp; GetData, by contrast, expects a filled slot.
		if (_datas [n] != null) {
			return _datas[n].data.exp;
		}
		return 0;
	}

	// 研究施設の情報を取得
	public DataSet.ResearchMatrixSet GetData (int n) {
		return _datas [n].data;
	}
}
