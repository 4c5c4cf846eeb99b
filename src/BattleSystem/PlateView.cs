/*
 * Drives one world-anchored battle plate: Init passes a camera and object to the base class and
 * places the panel relative to a target, SetPlate loads its sprite and caption, and Play starts
 * one of five coroutines chosen by mode. Each coroutine colours the caption, shows the panel
 * through OnView and animates the RectTransform with DOTween, using durations obtained from BV.
 * Only the division and round plates call Delete, when their final rise finishes; Delete then runs
 * a staggered slide, shrink and fade before OnClose hands control back to the base.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

namespace BattleSystem
{
  /// <summary>
  /// ワールドに表示するプレートパネルの管理
  /// </summary>
  public class PlateView : PanelViewBase
  {
    // 管理番号
    int _target;
    /// <summary>
    /// 発動理由を表示するテキスト
    /// </summary>
    public Text txt;
    /// <summary>
    /// コンストラクタ
    /// prefabからの生成にこれが使われているため省略不可
    /// </summary>
    public PlateView()
    {
    }
    /// <summary>
    /// ワールド座標にUIを配置するための初期化
    /// カメラの情報と
    /// 楕円の位置情報を設定する
    /// </summary>
    /// <param name="cam">Cam.</param>
    /// <param name="obj">Object.</param>
    /// <param name="target">Target.</param>
    /// <param name="offset">Offset.</param>
    public void Init(Camera cam, GameObject obj, Transform target, Vector2 offset)
    {
      // The camera and object go to the base first, then OnConvert works from the target transform
      // and the offset.
      SetCamera(cam, obj);
      OnConvert(target, offset);
    }
    /// <summary>
    /// プレート情報の設定と初期化
    /// </summary>
    /// <param name="fn">Fn.</param>
    public void SetPlate(string fn)
    {
      // The part before the first ';' names the sprite and the part after it is the caption, so
      // "atk01;Counter" loads "plate/atk01" with caption "Counter". A string without ';' gives an
      // empty caption.
      var str = fn.Split(';');
      GetComponent<Image>().sprite = Resources.Load<Sprite>("plate/" + str[0]);
      txt.text = str.Length > 1 ? str [1] : string.Empty;
    }
    /// <summary>
    /// 戦闘時のプレートの表示を行う（防御専用）
    /// </summary>
    /// <param name="wait">表示時間.</param>
    /// <param name="divi">攻撃なのか防御なのかの判定.</param>
    /// <param name="unit">連携かどうか.</param>
    /// <param name="count">順番.</param>
    IEnumerator DefensePlate(float wait, int divi, int unit, int count)
    {
      // 色の設定(防御専用)
      txt.color = new Color((240f / 255f), (220f / 255f), (20f / 255f));
      Debug.Log ("　⇨[" + divi + "組" + unit + "番]防御パネル:" + txt.color);
      // divi 0 slides the plate 125 units left; any other value slides it right.
      int vec = divi == 0 ? -125 : 125;
      OnView();
      // From() makes the scale grow from 0 back to its current Y scale, so the plate unfolds
      // vertically.
      GetComponent<RectTransform>().DOScaleY(0, BV.SetMove(0.5f, true)).From();
      RectTransform RT = GetComponent<RectTransform>();
      // Each step in count stacks the plate 26 units higher above a 25-unit lift, so count 2
      // raises it by 77 before the slide.
      RT.anchoredPosition = new Vector2(RT.anchoredPosition.x, 25 + RT.anchoredPosition.y + count * 26);
      // The move is relative to the lifted position, and the delay grows with count so stacked
      // plates arrive one after another.
      RT.DOAnchorPos(new Vector2(vec, 0), BV.SetMove(0.25f, true)).SetDelay(count * BV.SetMove(0.1f, false)).SetRelative();

      yield return new WaitForSeconds(BV.SetWait(1f, false));
    }
    /// <summary>
    /// 戦闘時のプレートの表示を行う（攻撃専用）
    /// </summary>
    /// <param name="wait">表示時間.</param>
    /// <param name="divi">攻撃なのか防御なのかの判定.</param>
    /// <param name="unit">連携かどうか.</param>
    /// <param name="count">順番.</param>
    IEnumerator OffensePlate(float wait, int divi, int unit, int count)
    {
      // 色の設定(攻撃専用)
      txt.color = new Color((240f / 255f), (32f / 255f), (32f / 255f));
      Debug.Log ("　⇨[" + divi + "組" + unit + "番]攻撃パネル:" + txt.color);
      var vec1 = divi == 0 ? 550 : -550;
      var vec2 = divi == 0 ? 715 : -715;
      OnView();
      RectTransform RT = GetComponent<RectTransform>();
      // The plate starts off to one side at x 715 (or -715) and slides in to 550 (or -550), on a
      // row 30 units lower per count, so count 3 sits at y 250.
      RT.anchoredPosition = new Vector2(vec2, 340 - count * 30);
      RT.DOAnchorPos(new Vector2(vec1, 340 - count * 30), BV.SetMove(0.25f, true)).SetDelay(count * BV.SetWait(0.1f, false));
      // The unfold uses the same count-based delay as the slide, so both begin together.
      GetComponent<RectTransform>().DOScaleY(0, BV.SetMove(0.5f, true)).SetDelay(count * BV.SetWait(0.1f, false)).From();
      
      yield return new WaitForSeconds(BV.SetWait(1f, false));
    }
    /// <summary>
    /// 戦闘時のプレートの表示を行う（環境用）
    /// </summary>
    /// <param name="wait">表示時間.</param>
    /// <param name="divi">攻撃なのか防御なのかの判定.</param>
    /// <param name="unit">連携かどうか.</param>
    /// <param name="count">順番.</param>
    IEnumerator FieldPlate(float wait, int divi, int unit, int count)
    {
      // 色の設定(攻撃専用)
      txt.color = new Color((240f / 255f), (32f / 255f), (32f / 255f));
      Debug.Log ("　⇨[" + divi + "組" + unit + "番]環境パネル:" + txt.color);
      var vec = divi == 0 ? 25 : -25;
      OnView();
      GetComponent<RectTransform>().DOScaleY(0, BV.SetMove(0.5f, true)).From();
      RectTransform RT = GetComponent<RectTransform>();
      // Each step in count lifts the plate 24 units before the relative move.
      RT.anchoredPosition = new Vector2(RT.anchoredPosition.x, RT.anchoredPosition.y + count * 24);
      // divi 0 moves the plate by (30, 60) and any other value by (-20, 60), since the 5 is added
      // after the sign is chosen.
      RT.DOAnchorPos(new Vector2(vec + 5, 60), BV.SetMove(0.25f, true)).SetDelay(count * BV.SetMove(0.1f, false)).SetRelative();
      
      yield return new WaitForSeconds(BV.SetWait(1f, false));
    }

    /// <summary>
    /// 戦闘時のプレートの表示を行う（師団用）
    /// </summary>
    /// <param name="wait">表示時間.</param>
    /// <param name="d">攻撃なのか防御なのかの判定.</param>
    /// <param name="mode">表示モード.</param>
    /// <param name="i">順番.</param>
    IEnumerator DivisionPlate(float wait, int d, int mode, int i)
    {
      // 色の設定(攻撃専用)
      int delay = mode == 3 ? 22 : -22;
      txt.color = new Color((240f / 255f), (32f / 255f), (32f / 255f));
      Debug.Log ("　⇨[" + d + "組]師団パネル:" + txt.color);
      RectTransform RT = GetComponent<RectTransform>();
      // Unlike the other plates, x is set outright to ±200 instead of being offset from the
      // current position.
      RT.anchoredPosition = new Vector2(d == 0 ? 200 : - 200, RT.anchoredPosition.y + delay);
      OnView();
      RT.DOScaleY(60, BV.SetMove(0.75f, true)).From().SetEase(Ease.OutCubic);
      // After a delay the plate rises a further 25 units, and only when that finishes does removal
      // start, with i passed as the stagger count.
      RT.DOAnchorPosY(25, BV.SetMove(1.5f, true)).SetDelay(BV.SetMove(1f, true)).SetRelative().SetEase(Ease.OutCubic).OnComplete(() => {
        Delete(i);
      });

      yield break;
    }

    /// <summary>
    /// 戦闘時のプレートの表示を行う（一巡用）
    /// </summary>
    /// <param name="wait">表示時間.</param>
    /// <param name="d">攻撃なのか防御なのかの判定.</param>
    /// <param name="mode">表示モード.</param>
    /// <param name="i">順番.</param>
    IEnumerator RoundPlate(float wait, int d, int mode, int i)
    {
      // 色の設定(一巡用)
      txt.color = new Color(1, 1, 1);
      Debug.Log ("　⇨[" + d + "組]師団パネル:" + txt.color);
      RectTransform RT = GetComponent<RectTransform>();
      RT.anchoredPosition = new Vector2(RT.anchoredPosition.x, RT.anchoredPosition.y + 80);
      OnView();
      // The wait argument sets how long the rise takes, on top of the 80-unit lift already
      // applied.
      RT.DOAnchorPosY(20, BV.SetMove(wait, true)).SetDelay(BV.SetMove(0.5f, true)).SetRelative().SetEase(Ease.OutCubic).OnComplete(() => {
        Delete(i);
      });

      yield break;
    }

    /// <summary>
    /// Public entry to the private OnDelete, used by the division and round plates and open to
    /// outside callers.
    /// </summary>
    public void Delete(int count)
    {
      OnDelete(count);
    }

    /// <summary>
    /// トリガーによって再生する関数
    /// </summary>
    public void Play(float wait, int divi, int unit, int count, int mode)
    {
      // Any mode outside 0 to 5 starts nothing and leaves the plate hidden.
      switch (mode)
      {
        case 0:
          StartCoroutine(DefensePlate(wait, divi, unit, count));        // 防御
          break;
        case 1:
          StartCoroutine(OffensePlate(wait, divi, unit, count));        // 攻撃
          break;
        case 2:
          StartCoroutine(FieldPlate(wait, divi, unit, count));          // 環境
          break;
        case 3:
        case 4:
          StartCoroutine(DivisionPlate(wait, divi, mode, count));       // 師団
          break;
        case 5:
          StartCoroutine(RoundPlate(wait, divi, mode, count));       // 一巡
          break;
      }
    }


    /// <summary>
    /// 表示
    /// </summary>
    public new void OnView()
    {
      base.OnView();
      // The base work runs before the GameObject is activated. Because of 'new', this runs only
      // through a PlateView reference.
      gameObject.SetActive(true);
    }

    /// <summary>
    /// 消去
    /// カウントによって各プレートが消えるタイミングの調整
    /// </summary>
    void OnDelete(int count)
    {
      Debug.Log ("PanelView.消去(" + count + ")");
      base.OnDelete(count);
      RectTransform RT = GetComponent<RectTransform>();
      Sequence seq = DOTween.Sequence();
      // The slide down, shrink and fade follow an initial interval, and OnClose is called only
      // after all three finish.
      seq.AppendInterval(BV.SetMove(0.5f, true))
        .Append(RT.DOAnchorPosY(-25, BV.SetMove(0.75f, true)).SetRelative())
        .Join(RT.DOScaleY(0, BV.SetMove(0.5f, true)).SetDelay(BV.SetMove(0.5f, false)))
        .Join(GetComponent<Image>().DOFade(0, BV.SetMove(0.5f, true)).SetDelay(BV.SetMove(0.5f, false)))
        .AppendCallback(() => {
          OnClose();
        }).SetDelay(count * BV.SetMove(0.1f, true));
      Debug.Log("BV.SetMove(0.5f, true)=" + BV.SetMove(0.5f, true));
    }
    public void OnClose()
    {
      // Exposes the base close publicly for the sequence callback and outside callers.
      base.OnClose();
    }
  }
}
