/*
 * Shows one map base's details in a UI panel: SetData copies a MapBaseDataSet into the name,
 * dominion, type and flag widgets, the attack marker, five resource slots and ten effect labels.
 * The four material values are scaled by a difficulty coefficient before display, and the attack
 * marker blinks when IsDominionPlayerToEnamy holds and the player can attack the base. The
 * properties and SetResource/GetResource let other code read or overwrite single widgets after
 * SetData has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DataSet;
using System.Collections.Generic;
using CoreSystem;

public class MapBaseInfoHandler : ComponentsBase
{
    /// <summary>
    /// 定国面のデータ.
    /// </summary>
    /// <remarks>
    /// 定国面のデータ参照.
    /// </remarks>
    public MapBaseDataSet view;
    
    /// <summary>
    /// 定国面のID.
    /// </summary>
    /// <remarks>
    /// 定国面のID参照.
    /// </remarks>
    public int id;
    
    /// <summary>
    /// 拠点名のText.
    /// </summary>
    /// <remarks>
    /// 拠点名のText参照.
    /// </remarks>
    [SerializeField, SetComponent("BaseName")]
    Text _baseName;
    /// <summary>
    /// Backing value for baseName; it stays null until the setter runs, because SetData writes the
    /// label directly and leaves it untouched.
    /// </summary>
    string _bName = null;

    [SetComponent("Dominion")]
    [SerializeField]
    Text _Dominion;
    
    [SerializeField, SetComponent("Type")]
    Text _Type;

    [SerializeField, SetComponent("Flag")]
    Image _Flag;

    /// <summary>
    /// Slots 0 to 3 hold the difficulty-scaled materials and slot 4 holds the unscaled wall value,
    /// as SetData fills them.
    /// </summary>
    [SerializeField, SetComponent("Resource/Value{0}", 5)]
    valueControl[] _Resource;

    /// <summary>
    /// Effect labels filled by SetData; entries past the last non-zero effect are cleared to an
    /// empty string.
    /// </summary>
    [SerializeField, SetComponent("Effect/Value{0}", 10)]
    valueControl[] _Effect;

    [SerializeField, SetComponent("Head")]
    GameObject _Head;

    [SerializeField, SetComponent("Attack")]
    CanvasGroup _Attack;

    public string baseName
    {
        get
        {
            return this._bName;
        }

        set
        {
            this._bName = value;
            // The label shows the current id as a prefix, for example id 12 and name "X" give
            // "12:X", so id must be set before this setter runs.
            this._baseName.text = this.id + ":" + this._bName;
        }
    }

    public string Dominion
    {
        get
        {
            return this._Dominion.text;
        }

        set
        {
            this._Dominion.text = value;
        }
    }

    public string Type
    {
        get
        {
            return this._Type.text;
        }

        set
        {
            this._Type.text = value;
        }
    }

    public void SetResource(int i, int n)
    {
        // An index at or beyond the array length, or an empty slot, is silently ignored.
        if ((this._Resource.Length > i) && (this._Resource[i] != null))
        {
            this._Resource[i].Set(n);
        }
    }

    public int GetResource(int i)
    {
        int v = 0;

        // Out-of-range or empty slots read as 0.
        if ((this._Resource.Length > i) && (this._Resource[i] != null))
        {
            // The stored value is truncated to int.
            v = (int)this._Resource[i].value1;
        }

        return (v);
    }


    /// <summary>
    /// コンポーネントリセット.
    /// </summary>
    /// <remarks>
    /// コンポーネントリセット.
    /// </remarks>
    public override void ResetControlComponents()
    {
        this.SetControlComponents();
    }

    /// <summary>
    /// コンポーネント再設定.
    /// </summary>
    /// <remarks>
    /// コンポーネント再設定.
    /// </remarks>
    public override void SetControlComponents()
    {
    }

    // Use this for initialization.
    /// <summary>
    /// Start.
    /// </summary>
    /// <remarks>
    /// Start.
    /// </remarks>
    void Start()
    {
        return;
    }

    // Update is called once per frame.
    /// <summary>
    /// Update.
    /// </summary>
    /// <remarks>
    /// Update.
    /// </remarks>
    void Update()
    {
        return;
    }

    // データのセット
    /// <summary>
    /// データ開示.
    /// </summary>
    /// <remarks>
    /// データを開示する.
    /// </remarks>
    public void SetData(MapBaseDataSet v)
    {
        view = v;
        id = view.id;
        // Sets the label directly, so no "id:" prefix is shown here, unlike the baseName setter.
        this._baseName.text = view.name;
        this._Head.SetActive(view.head);

        // The attack marker is shown only when the field map reports that the player can attack
        // this base.
        this._Attack.gameObject.SetActive(_userData.fieldMap.IsPlayerAttack(view));

        // Blinking needs both the dominion test and the marker already being active from the line
        // above.
        if (view.IsDominionPlayerToEnamy() && this._Attack.gameObject.activeSelf)
        {
            // Stops any tween already running on this group, so repeated SetData calls do not
            // stack fades.
            DG.Tweening.ShortcutExtensions.DOKill(this._Attack);
            this._Attack.alpha = 1.0f;
            // Fades alpha from 1 to 0 over one second on a linear curve; -1 loops it without end.
            DG.Tweening.TweenSettingsExtensions.SetLoops(
                DG.Tweening.TweenSettingsExtensions.SetEase(
                DG.Tweening.ShortcutExtensions46.DOFade(this._Attack, 0.0f, 1.0f),
                DG.Tweening.Ease.Linear), -1);
        }
        else
        {
            // Without blinking, the marker is left fully opaque and its tween is stopped.
            this._Attack.alpha = 1.0f;
            DG.Tweening.ShortcutExtensions.DOKill(this._Attack);

        }

        // dominion indexes both the party name table and the flag sprite table, so it must be
        // valid for both.
        this._Dominion.text = ExValue.partyValue[view.dominion];

        this._Flag.sprite = BinaryLoad.LoadSpriteMultiple("ui_icon_flags", ExValue.flagImage[view.dominion]);

        this._Type.text = HDDataSetDef.STRBASEINFO[view.admin];
        for (int s = 0; s < 4; s++)
        {
            // The coefficient table holds six entries per difficulty and only the first four are
            // used: difficulty 2 and s=1 give index 13, and a material of 100 with coefficient 1.5
            // shows 150, truncated by the int cast.
            int df = GameDatas.Instance.userData.gameData.difficulty * 6 + s;
            double xp = HDDataSetDef.DIFFICULTYCOEFF[df];
            SetResource(s, (int)(view.material[s] * xp));
        }

        List<string> rw = new List<string>();


        if (view.geographDataSet != null)
        {
            for (int r = 0; r < view.geographDataSet.effect.Length; r++)
            {
                // Stops at ten entries to match the ten effect labels.
                if (rw.Count == 10)
                {
                    break;
                }

                int n = view.geographDataSet.effect[r];
                // Zero effects are skipped, so non-zero ones pack into the labels in order; the
                // tribe name is taken from the same index r as the effect.
                if (n != 0)
                {
                    rw.Add(string.Format("{0}\n{1}", HDDataSetDef.STRTRIBE[r], n));
                }
            }
        }



        // Every label is rewritten, so text from an earlier base does not survive.
        for (int ix = 0; ix < 10; ix++)
        {
            if (ix < rw.Count)
            {
                this._Effect[ix].text = rw[ix];
            }
            else
            {
                this._Effect[ix].text = string.Empty;
            }
        }

        // The wall value is shown without difficulty scaling.
        this._Resource[4].Set(view.wall);

    }
}
