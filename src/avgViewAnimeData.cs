/*
 * Serializable record of the animation names applied to the camera, background and sprites, with a
 * loop flag for each and a wait value. The copy constructor gives an independent duplicate,
 * because every field is a string or a value type.
 */
using System;


/// <summary>
/// アニメーションデータ
/// </summary>
[Serializable]
public class avgViewAnimeData
{

    /// <summary>カメラにかけるアニメーション
    /// </summary>
    public string camera_anime;

    /// <summary>背景にかけるアニメーション
    /// </summary>
    public string bg_anime;

    /// <summary>キャラクターにかけるアニメーション
    /// </summary>
    public string sprite_anime;

    /// <summary>カメラアニメのループ
    /// </summary>
    public bool camera_anime_loop;

    /// <summary>背景アニメのループ
    /// </summary>
    public bool bg_anime_loop;

    /// <summary>キャラクターアニメのループ
    /// </summary>
    public bool sprite_anime_loop;

    /// <summary>全アニメを待つ
    /// </summary>
    public int anime_wait;

    /// <summary>コンストラクタ
    /// </summary>
    public avgViewAnimeData()
    {
        // The defaults are no animation names, no looping and an anime_wait of 0.
        this.camera_anime = string.Empty;
        this.bg_anime = string.Empty;
        this.sprite_anime = string.Empty;
        this.camera_anime_loop = false;
        this.bg_anime_loop = false;
        this.sprite_anime_loop = false;
        this.anime_wait = 0;
    }

    /// <summary>コピーコンストラクタ
    /// </summary>
    /// <param name="d">対象データ</param>
    public avgViewAnimeData(avgViewAnimeData d)
    {
        // d must not be null; strings cannot be changed, so sharing them with d is harmless.
        this.camera_anime = d.camera_anime;
        this.bg_anime = d.bg_anime;
        this.sprite_anime = d.sprite_anime;
        this.camera_anime_loop = d.camera_anime_loop;
        this.bg_anime_loop = d.bg_anime_loop;
        this.sprite_anime_loop = d.sprite_anime_loop;
        this.anime_wait = d.anime_wait;
    }
}
