/*
 * Fills in one row of a battle result list with unit icons, an HP gauge and two counters. Init
 * caches the final-result object and the gauge parts, then blanks six enemy and six player icon
 * slots and every counter. ShowList is a coroutine that waits for FinalResultControl to start,
 * flips in the icons, then tweens the gauge and counters. When the damage tween ends, ResultTest
 * shows the row's result text and sets this row's flag in isEnd. Init must run before ShowList or
 * any property setter, since they use the components Init caches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace BattleSystem
{
    public class UnitListControl : MonoBehaviour
    {
        /// <summary>
        /// Both icon lists need at least six entries, because Init and ShowList index slots 0 to 5.
        /// </summary>
        [SerializeField]
        public List<GameObject> enemysUnitIcon;
        [SerializeField]
        public List<GameObject> playerUnitIcon;
        [SerializeField]
        public GameObject gauges;
        [SerializeField]
        public GameObject number;
        [SerializeField]
        public GameObject veteran;
        [SerializeField]
        public GameObject damage;
        [SerializeField]
        public GameObject results;

        /// <summary>
        /// Applied to icons whose entry contains '*'.
        /// </summary>
        [SerializeField]
        public Material grayscale;

        private GameObject finalResult;
        private Text gaugeText;
        private Image gaugeImage;
        /// <summary>
        /// HP 
        /// </summary>
        private int _HP;
        /// <summary>
        /// Veteran
        /// </summary>
        private int _V;
        /// <summary>
        /// Damage
        /// </summary>
        private int _D;

        /// <summary>
        /// Both tweens and Init read and write through this property, so every change also updates
        /// gaugeText.
        /// </summary>
        public int HPG
        {
            get
            {
                return this._HP;
            }
            set
            {
                this._HP = value;
                this.gaugeText.GetComponent<Text>().text = this._HP.ToString();
            }
        }

        public int DM1
        {
            get
            {
                return this._V;
            }
            set
            {
                this._V = value;
                this.veteran.GetComponent<Text>().text = this._V.ToString();
            }
        }

        public int DM2
        {
            get
            {
                return this._D;
            }
            set
            {
                this._D = value;
                this.damage.GetComponent<Text>().text = this._D.ToString();
            }
        }

        public void Init()
        {
            this.finalResult = GameObject.Find("FinalResult");
            
            this.gaugeText = this.gauges.transform.FindChild("HP").GetComponent<Text>();
            this.gaugeImage = this.gauges.transform.FindChild("gaug_hp").GetComponent<Image>();

            this.number.GetComponent<Text>().text = "00";
            this.veteran.GetComponent<Text>().text = "0";
            this.damage.GetComponent<Text>().text = "0";
            this.results.GetComponent<Text>().text = string.Empty;

            this.gaugeText.text = "0";
            this.gaugeImage.fillAmount = 0;

            for (int i = 0; i < 6; i++)
            {
                // ShowList mirrors enemy icons with an x scale of -1, so this restores their
                // normal facing.
                this.enemysUnitIcon[i].transform.localScale = Vector3.one;

                this.enemysUnitIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("battles/icblank");
                this.playerUnitIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("battles/icblank");
            }
        }

        public IEnumerator ShowList(ResultDivisionListCode div, int num)
        {
            // Polls once per frame until FinalResultControl reports it has started.
            while (!this.finalResult.GetComponent<FinalResultControl>().isStart)
            {
                yield return null;
            }

            // Staggers the rows, so row 3 waits 0.75 s.
            yield return new WaitForSeconds(0.25f * num);

            // Pads to two digits, so 7 becomes "07".
            this.number.GetComponent<Text>().text = string.Format("{0:00}", div.number);

            for (int i = 0; i < 6; i++)
            {
                // A missing or empty entry leaves the slot with the blank sprite from Init, and no
                // delay is added for it.
                if (div.enemysIcon.Count > i && div.enemysIcon[i] != string.Empty)
                {
                    this.enemysUnitIcon[i].transform.localScale = new Vector3(-1, 1, 1);
                    // TrimEnd drops only trailing '*' marks, so "path*" loads "path".
                    this.enemysUnitIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(div.enemysIcon[i].TrimEnd('*'));

                    // Any '*' in the entry selects grayscale. Otherwise the material is cleared so
                    // a grayscale from an earlier call does not stay.
                    if (div.enemysIcon[i].LastIndexOf('*') != -1)
                    {
                        this.enemysUnitIcon[i].GetComponent<Image>().material = this.grayscale;
                    }
                    else
                    {
                        this.enemysUnitIcon[i].GetComponent<Image>().material = null;
                    }

                    // A relative 1080-degree turn about x is three full flips in 0.5 s, ending at
                    // the starting angle.
                    this.enemysUnitIcon[i].transform.DORotate(new Vector3(1080, 0, 0), 0.5f).SetRelative();

                    // Each icon shown adds 0.05 s before the next slot.
                    yield return new WaitForSeconds(0.05f);
                }

                if (div.playerIcon.Count > i && div.playerIcon[i] != string.Empty)
                {
                    this.playerUnitIcon[i].GetComponent<Image>().sprite = Resources.Load<Sprite>(div.playerIcon[i].TrimEnd('*'));

                    if (div.playerIcon[i].LastIndexOf('*') != -1)
                    {
                        this.playerUnitIcon[i].GetComponent<Image>().material = this.grayscale;
                    }
                    else
                    {
                        this.playerUnitIcon[i].GetComponent<Image>().material = null;
                    }

                    this.playerUnitIcon[i].transform.DORotate(new Vector3(1080, 0, 0), 0.5f).SetRelative();

                    yield return new WaitForSeconds(0.05f);
                }
            }

            yield return new WaitForSeconds(0.5f);

            // hp[0] is the value shown and hp[0]/hp[1] the fill, so 30 of 120 fills 0.25. The
            // float cast keeps the division from rounding down to 0.
            DOTween.To(() => this.HPG, (n) => { this.HPG = n; }, div.hp[0], 1).SetEase(Ease.OutExpo);
            this.gaugeImage.DOFillAmount((float)div.hp[0] / div.hp[1], 1).SetEase(Ease.OutExpo);

            DOTween.To(() => this.DM1, (n) => { this.DM1 = n; }, div.veteran, 1).SetEase(Ease.OutExpo);
            // All four tweens last 1 s, and only this one calls ResultTest, which runs once the
            // counters finish.
            DOTween.To(() => this.DM2, (n) => { this.DM2 = n; }, div.damage, 1).SetEase(Ease.OutExpo).OnComplete(() => { this.ResultTest(div.resultText, num); });
            yield break;
        }   

        private void ResultTest(string v, int i)
        {
            this.results.GetComponent<Text>().text = v;
            this.results.GetComponent<RectTransform>().DOShakeAnchorPos(0.5f, 1, 10, 90, false, true);
            // Indexed by the same num that set the delay, so FinalResultControl can tell which row
            // has finished.
            this.finalResult.GetComponent<FinalResultControl>().isEnd[i] = true;
        }

        /// <summary>
        /// Ends at once without changing anything.
        /// </summary>
        public IEnumerator HideList()
        {
            yield break;
        }

        void Update()
        {

        }
    }
}
